using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The row and action of a change in the QueryParams table.
	/// </summary>
	public class QueryParamsRowChangeEvent : EventArgs
	{
		private QueryParamsRow eventRow;
		private DataRowAction eventAction;

		public QueryParamsRowChangeEvent(QueryParamsRow row, DataRowAction action)
		{
			this.eventRow=row;
			this.eventAction=action;
		}

		public QueryParamsRow Row
		{
			get { return this.eventRow; }
		}

		public DataRowAction Action
		{
			get { return this.eventAction; }
		}
	}
}
