using System;
using System.Data;
using System.Data.SqlClient;

namespace Privifen.Library.Data.Clients
{
    internal class SqlServerClient : ClientBase
    {
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the SqlServerClient class.
        /// </summary>
        /// <param name="command">The <see cref="DataCommand"/> command to utilize for communication to the database.</param>
        public SqlServerClient(DataCommand command) : base(command)
        {
        }

        /// <summary>
        /// Finalizes the object.
        /// </summary>
        ~SqlServerClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">Indicates whether the method was invoked from the IDisposable.Dispose implementation</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
            }
            this.disposed = true;
        }

        /// <summary>
        /// Prepares the object for communication to the Source.
        /// </summary>
        /// <returns>A prepared <see cref="System.Data.SqlClient.SqlConnection"/> object.</returns>
        private SqlConnection CreateConnection()
        {
            return new SqlConnection(command.Source.ConnectionString);
        }

        /// <summary>
        /// Prepares the object for communication to the Source.
        /// </summary>
        /// <returns>A prepared <see cref="System.Data.SqlClient.SqlCommand"/> object.</returns>
        private SqlCommand CreateCommand()
        {
            SqlCommand sqlCommand = new SqlCommand(command.CommandText, CreateConnection());
            // The cast keeps the numeric value, so the command type values must match
            // System.Data.CommandType's.
            sqlCommand.CommandType = (CommandType)command.CommandType;
            // The timeout is in seconds, and 0 means no limit.
            sqlCommand.CommandTimeout = command.CommandTimeout;
            foreach (Parameter parameter in command.Parameters)
            {
                string parameterName;
                // Names must be non-empty. A name without a leading '@' gets one, so "id" and
                // "@id" both become "@id".
                if (parameter.ParameterName[0] != '@')
                {
                    parameterName = "@" + parameter.ParameterName;
                }
                else
                {
                    parameterName = parameter.ParameterName;
                }
                // AddWithValue infers the SQL type from the runtime type of the value.
                sqlCommand.Parameters.AddWithValue(parameterName, parameter.ToQueryValue());
            }
            return sqlCommand;
        }

        /// <summary>
        /// Execute a DataCommand against a database source.
        /// </summary>
        /// <returns>Returns a filled <see cref="System.Data.DataSet"/> object.</returns>
        public override DataSet ExecuteQuery()
        {
            SqlDataAdapter sqlAdapter = null;
            SqlCommand sqlCommand = null;
            try
            {
                sqlCommand = CreateCommand();
                sqlAdapter = new SqlDataAdapter(sqlCommand);

                DataSet dataSet = new DataSet();
                // Fill opens the closed connection itself and closes it again afterwards, which is
                // why nothing calls Open.
                sqlAdapter.Fill(dataSet);
                return dataSet;
            }
            finally
            {
                if (sqlAdapter != null) sqlAdapter.Dispose();
                if (sqlCommand != null)
                {
                    // Disposing a SqlCommand does not dispose its connection. This connection is
                    // created only by CreateCommand and belongs to this call, so it is released
                    // here.
                    if (sqlCommand.Connection != null)
                        sqlCommand.Connection.Dispose();
                    sqlCommand.Dispose();
                }
            }

        }

    }
}
