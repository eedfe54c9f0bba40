using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The row and action of a change in the DataSource table.
	/// </summary>
	public class DataSourceRowChangeEvent : EventArgs
	{
		private DataSourceRow eventRow;
		private DataRowAction eventAction;

		public DataSourceRowChangeEvent(DataSourceRow row, DataRowAction action)
		{
			this.eventRow=row;
			this.eventAction=action;
		}

		public DataSourceRow Row
		{
			get { return this.eventRow; }
		}

		public DataRowAction Action
		{
			get { return this.eventAction; }
		}
	}
}
