/*
 * A typed DataTable with two string columns, Property and Value, keyed on Property. The public
 * constructor builds that schema itself. The internal constructor copies only the source table's
 * settings: the columns arrive later through a merge, and InitVars then binds the column fields to
 * them by name. The row-change overrides pass each base DataTable event on to the matching typed
 * event, with the row cast to DataSourceRow. Enumerating the table walks its rows.
 */
using System;
using System.Collections;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The typed table of the DID's properties: one Property (the key) and its Value per row.
	/// </summary>
	public class DataSourceDataTable : DataTable, IEnumerable
	{
		/// <summary>
		/// Stays null until InitClass or InitVars runs.
		/// </summary>
		internal DataColumn columnProperty;
		internal DataColumn columnValue;

		public event DataSourceRowChangeEventHandler DataSourceRowChanging;
		public event DataSourceRowChangeEventHandler DataSourceRowChanged;
		public event DataSourceRowChangeEventHandler DataSourceRowDeleting;
		public event DataSourceRowChangeEventHandler DataSourceRowDeleted;

		public DataSourceDataTable() : base(DataInterfaceDefinition.DataSourceTable)
		{
			InitClass();
		}

		/// <summary>
		/// Takes the table's settings only; DataInterfaceDefinition merges its columns and rows in
		/// afterwards and then calls InitVars.
		/// </summary>
		internal DataSourceDataTable(DataTable table) : base(table.TableName)
		{
			this.Locale=table.Locale;
			this.Namespace=table.Namespace;
			this.Prefix=table.Prefix;
		}

		public int Count
		{
			get { return this.Rows.Count; }
		}

		public DataSourceRow AddDataSourceRow(string Property, string Value)
		{
			DataSourceRow row=(DataSourceRow)NewRow();
			// The ItemArray order has to match the column order, Property then Value. Because
			// Property is the primary key, a duplicate property throws ConstraintException and a
			// null property throws NoNullAllowedException.
			row.ItemArray=new object[]{Property,Value};
			this.Rows.Add(row);
			return row;
		}

		public DataSourceRow FindByProperty(string Property)
		{
			// Searches on the primary key and returns null when no row has that Property.
			return (DataSourceRow)this.Rows.Find(new object[]{Property});
		}

		public IEnumerator GetEnumerator()
		{
			// Yields DataRow objects, which a caller casts to DataSourceRow.
			return this.Rows.GetEnumerator();
		}

		internal void InitVars()
		{
			// A name lookup returns null when the merged table has no column by that name.
			this.columnProperty=this.Columns["Property"];
			this.columnValue=this.Columns["Value"];
		}

		private void InitClass()
		{
			this.columnProperty=this.Columns.Add("Property",typeof(string));
			this.columnValue=this.Columns.Add("Value",typeof(string));
			this.PrimaryKey=new DataColumn[]{this.columnProperty};
		}

		protected override Type GetRowType()
		{
			// Together with NewRowFromBuilder, this makes NewRow and the table's row arrays
			// produce DataSourceRow objects.
			return typeof(DataSourceRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new DataSourceRow(builder);
		}

		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			// The base call runs first, so plain RowChanging subscribers see a change before typed
			// subscribers do.
			base.OnRowChanging(e);
			if(DataSourceRowChanging!=null)
				DataSourceRowChanging(this,new DataSourceRowChangeEvent((DataSourceRow)e.Row,e.Action));
		}

		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			base.OnRowChanged(e);
			if(DataSourceRowChanged!=null)
				DataSourceRowChanged(this,new DataSourceRowChangeEvent((DataSourceRow)e.Row,e.Action));
		}

		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			base.OnRowDeleting(e);
			if(DataSourceRowDeleting!=null)
				DataSourceRowDeleting(this,new DataSourceRowChangeEvent((DataSourceRow)e.Row,e.Action));
		}

		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if(DataSourceRowDeleted!=null)
				DataSourceRowDeleted(this,new DataSourceRowChangeEvent((DataSourceRow)e.Row,e.Action));
		}
	}
}
