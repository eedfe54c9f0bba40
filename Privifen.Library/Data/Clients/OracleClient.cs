using System;
using System.Data;
using System.Xml.Schema;

using Privifen.Library.Data.Did;

namespace Privifen.Library.Data.Clients
{
    /// <summary>
    /// Client that runs a DataCommand against an Oracle database.
    /// </summary>
    internal class OracleClient : ClientBase
    {
        #region Overrides
        #region IDisposable Members
        /// <summary>
        /// This client holds no connection between calls. The connection, command and adapter all
        /// live only inside ExecuteQuery.
        /// </summary>
        private bool disposed = false;

        ~OracleClient()
        {
            Dispose( /* disposing */ false);
        }

        /// <summary>
        /// Dispose of the OracleClient
        /// </summary>
        public override void Dispose()
        {
            this.Dispose( /* disposing */ true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Main Dispose Method
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a OracleClient that will be used to populate a DataSet.
        /// </summary>
        /// <param name="command">DataCommand instance that is used for the parameters
        /// of the Query.</param>
        public OracleClient(DataCommand command) : base(command)
        { }
        #endregion

        #region Private Methods
        private System.Data.OracleClient.OracleConnection CreateConnection()
        {
            // A new connection is made for every command. ExecuteQuery disposes it together with
            // the command.
            return new System.Data.OracleClient.OracleConnection(command.Source.ConnectionString);
        }

        private System.Data.OracleClient.OracleCommand CreateCommand()
        {
            System.Data.OracleClient.OracleCommand queryCommand = new System.Data.OracleClient.OracleCommand(command.CommandText, CreateConnection());
            // This cast assumes the numeric values of DataCommand's CommandType match
            // System.Data.CommandType.
            queryCommand.CommandType = (System.Data.CommandType)command.CommandType;

            foreach (Parameter parameter in command.Parameters)
            {
                queryCommand.Parameters.AddWithValue(parameter.ParameterName, parameter.ToQueryValue());
            }

            return queryCommand;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Performs the query and populates a new DataSet with the results.
        /// </summary>
        /// <returns>Populated DataSet instance.</returns>
        public override DataSet ExecuteQuery()
        {
            System.Data.OracleClient.OracleCommand queryCommand = null;
            System.Data.OracleClient.OracleDataAdapter adapter = null;

            try
            {
                queryCommand = CreateCommand();
                adapter = new System.Data.OracleClient.OracleDataAdapter(queryCommand);
                DataSet dataSet = new DataSet();

                // Fill opens the connection itself when it is closed and closes it again
                // afterwards, so no explicit Open is needed.
                adapter.Fill(dataSet);

                return dataSet;
            }
            finally
            {
                // This runs whether Fill succeeds or throws. The adapter is disposed, then the
                // command's connection, then the command, and any exception still reaches the
                // caller.
                if (adapter != null)
                    adapter.Dispose();

                if (queryCommand != null)
                {
                    if (queryCommand.Connection != null)
                        queryCommand.Connection.Dispose();

                    queryCommand.Dispose();
                }
            }
        }
        #endregion
    }
}
