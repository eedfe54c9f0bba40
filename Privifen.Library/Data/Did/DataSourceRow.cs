using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// A row of the DataSource table: one DID property.
	/// </summary>
	public class DataSourceRow : DataRow
	{
		private DataSourceDataTable tableDataSource;

		internal DataSourceRow(DataRowBuilder builder) : base(builder)
		{
			this.tableDataSource=(DataSourceDataTable)this.Table;
		}

		public string Property
		{
			get { return (string)this[this.tableDataSource.columnProperty]; }
			set { this[this.tableDataSource.columnProperty]=value; }
		}

		/// <summary>
		/// An empty value reads as null.
		/// </summary>
		public string Value
		{
			get { return this[this.tableDataSource.columnValue] as string; }
			set { this[this.tableDataSource.columnValue]=value; }
		}
	}
}
