using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The row and action of a change in the QueryResults table.
	/// </summary>
	public class QueryResultsRowChangeEvent : EventArgs
	{
		private QueryResultsRow eventRow;
		private DataRowAction eventAction;

		public QueryResultsRowChangeEvent(QueryResultsRow row, DataRowAction action)
		{
			this.eventRow=row;
			this.eventAction=action;
		}

		public QueryResultsRow Row
		{
			get { return this.eventRow; }
		}

		public DataRowAction Action
		{
			get { return this.eventAction; }
		}
	}
}
