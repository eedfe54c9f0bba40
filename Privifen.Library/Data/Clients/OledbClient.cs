using System;
using System.Data;
using System.Data.OleDb;
using Privifen.Library.Data.Did;

namespace Privifen.Library.Data.Clients {
	/// <summary>
	/// A client for OleDb connections
	/// </summary>
	internal class OledbClient : Privifen.Library.Data.Clients.ClientBase {
		#region Member Variables

		private bool disposed;

		#endregion

		#region Constructors/Destructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="command">The DataCommand used to construct this Client</param>
		public OledbClient(DataCommand command) : 
			 base(command) {}

		/// <summary>
		/// Default destructor
		/// </summary>
		~OledbClient() {
			Dispose(false);
		}

		/// <summary>
		/// Disposes our resources
		/// </summary>
		public override void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Handles cleanup
		/// </summary>
		/// <param name="disposing">true if unmanaged are to be cleared</param>
		protected virtual void Dispose(bool disposing) {
			if (!disposed) {
			}

			//Indicate resources have been disposed
			disposed = true;
		}

		#endregion

		/// <summary>
		/// Creates the OleDbConnection from the command's
		/// connection string
		/// </summary>
		/// <returns>An OleDbConnection with the connection string attached</returns>
		private OleDbConnection CreateConnection() {
			// Creates a new connection on every call. The caller owns it and must dispose it.
			return new OleDbConnection(command.Source.ConnectionString);
		}

		/// <summary>
		/// Creates the DotNet OleDbCommand
		/// </summary>
		/// <returns>A Oledb command ready to be executed</returns>
		private OleDbCommand CreateCommand() {
			// The connection is left closed. Fill opens it and closes it again.
			OleDbCommand oleDbCommand = new OleDbCommand(this.command.CommandText, CreateConnection());
			// Relies on command.CommandType having the same numeric values as
			// System.Data.CommandType.
			oleDbCommand.CommandType = (System.Data.CommandType) command.CommandType;
			oleDbCommand.CommandTimeout = this.command.CommandTimeout;

			//Make sure we add our parameters to the command
			foreach (Parameter parameter in this.command.Parameters) {
				// OLE DB binds parameters by position, not name, so this order must match the
				// placeholders in CommandText.
				oleDbCommand.Parameters.AddWithValue(parameter.ParameterName, parameter.ToQueryValue());
			}

			//Return the command
			return oleDbCommand;
		}

		//Documentation specified in parent class
		public override DataSet ExecuteQuery() {
			// Declared outside the try so that finally can dispose whichever objects were created
			// before a failure.
			OleDbCommand cmd = null;
			OleDbDataAdapter adapter = null;
			try {
				//Run the command
				cmd = CreateCommand();
				adapter = new OleDbDataAdapter(cmd);

				//Place the result into a dataset
				DataSet ds = new DataSet();
				// Each result set becomes its own table (Table, Table1, ...). An exception leaves
				// ds unreturned.
				adapter.Fill(ds);

				//Return the dataset
				return ds;
			}
			finally {
				if(adapter != null) adapter.Dispose();
				if (cmd != null) {
					// Disposing the command does not dispose its connection, so it is released
					// here explicitly.
					if (cmd.Connection != null) cmd.Connection.Dispose();
					cmd.Dispose();
				}
			}
		}

	}
}
