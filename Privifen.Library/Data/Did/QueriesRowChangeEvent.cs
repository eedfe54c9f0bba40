using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The row and action of a change in the Queries table.
	/// </summary>
	public class QueriesRowChangeEvent : EventArgs
	{
		private QueriesRow eventRow;
		private DataRowAction eventAction;

		public QueriesRowChangeEvent(QueriesRow row, DataRowAction action)
		{
			this.eventRow=row;
			this.eventAction=action;
		}

		public QueriesRow Row
		{
			get { return this.eventRow; }
		}

		public DataRowAction Action
		{
			get { return this.eventAction; }
		}
	}
}
