using System;
using System.Data;

using Privifen.Library.Data.Clients;

namespace Privifen.Library.Data
{
    /// <summary>
    /// A query against a DataSource: its text, type, timeout and parameters. ExecuteQuery runs it
    /// through the client that the source's Provider names.
    /// </summary>
    public class DataCommand
    {
        private DataSource source;
        private string commandText = string.Empty;
        private DataCommandType commandType = DataCommandType.Default;
        private int commandTimeout = 30;
        private int dataExpirationTime;
        private ParameterCollection parameters = new ParameterCollection();

        public DataCommand()
        {
        }

        public DataCommand(DataSource source, string commandText)
        {
            this.Source = source;
            this.CommandText = commandText;
        }

        public DataSource Source
        {
            get { return source; }
            set { source = value; }
        }

        public string CommandText
        {
            get { return commandText; }
            set { commandText = value; }
        }

        public DataCommandType CommandType
        {
            get { return commandType; }
            set { commandType = value; }
        }

        /// <summary>
        /// Seconds the database clients wait for the command; 0 means no limit.
        /// </summary>
        public int CommandTimeout
        {
            get { return commandTimeout; }
            set { commandTimeout = value; }
        }

        /// <summary>
        /// Seconds after its last write that a file the FileDownload client can no longer fetch is
        /// deleted; 0 keeps it.
        /// </summary>
        public int DataExpirationTime
        {
            get { return dataExpirationTime; }
            set { dataExpirationTime = value; }
        }

        public ParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Source.Provider is the class name of the client, as IDid.Provider describes it: a client
        /// of Privifen.Library.Data.Clients by its name in any case ("OdbcClient", "XmlFileClient",
        /// "FileDownload"), or else the full type name of another ClientBase. The client is created
        /// with this command as its only argument, runs the query and is disposed.
        /// </summary>
        public DataSet ExecuteQuery()
        {
            Type clientType = typeof(ClientBase).Assembly.GetType(typeof(ClientBase).Namespace + "." + source.Provider, false, true);
            if (clientType == null)
                clientType = Type.GetType(source.Provider, true, true);
            using (ClientBase client = (ClientBase)Activator.CreateInstance(clientType, new object[] { this }))
            {
                return client.ExecuteQuery();
            }
        }
    }
}
