/*
 * Serves a DataCommand whose query yields no data. The constructor only passes the command to the
 * base class, ExecuteQuery always returns null, and the dispose methods only record that disposal
 * has happened.
 */
using System;
using System.Data;
using Privifen.Library.Data;

namespace Privifen.Library.Data.Clients
{
	/// <summary>
	/// Client for SqlXml commands that returns no data
	/// </summary>
	internal class SqlXmlClient : ClientBase
	{
		private bool disposed = false;

		/// <summary>
		/// Initializes a new instance of the DataClient
		/// </summary>
		public SqlXmlClient(DataCommand command) : base(command)
		{
		}

		/// <summary>
		/// Calls destructor after gc disposal
		/// </summary>
		~SqlXmlClient()
		{
			Dispose(false);
		}

		/// <summary>
		/// Disposes of this object
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleanup objects
		/// </summary>
		/// <param name="disposing">Called from disposal or garbage collection</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
			}
			disposed = true;
		}

		/// <summary>
		/// Returns no data since this is not a valid option
		/// </summary>
		/// <returns></returns>
		public override DataSet ExecuteQuery()
		{
			// Callers get null here rather than an empty DataSet, so they must check for null
			// before using the result.
			return null;
		}
	}
}
