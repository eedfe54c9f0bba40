/*
 * Defines a typed DataTable of query parameters whose rows come out as QueryParamsRow. A new table
 * builds its columns in InitClass. The constructor that takes a DataTable copies only the name,
 * locale, namespace and prefix, so the column fields stay null until InitVars binds them. Rows
 * index by those fields, so InitVars has to run before any row property is read. Each row change
 * or deletion raises DataTable's own event first, then the typed event with the row cast to
 * QueryParamsRow.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The typed table of the queries' parameters, keyed by QueryName and Name.
	/// </summary>
	public class QueryParamsDataTable : DataTable
	{
		/// <summary>
		/// These are the column objects that QueryParamsRow indexes by. InitClass or InitVars sets
		/// them; until one of them has run, they are null.
		/// </summary>
		internal DataColumn columnQueryName;
		internal DataColumn columnName;
		internal DataColumn columnDescription;
		internal DataColumn columnType;
		internal DataColumn columnOptional;
		internal DataColumn columnValuesTable;
		internal DataColumn columnValuesQuery;
		internal DataColumn columnValuesFormat;
		internal DataColumn columnValuesFilter;
		internal DataColumn columnValuesField;

		public event QueryParamsRowChangeEventHandler QueryParamsRowChanging;
		public event QueryParamsRowChangeEventHandler QueryParamsRowChanged;
		public event QueryParamsRowChangeEventHandler QueryParamsRowDeleting;
		public event QueryParamsRowChangeEventHandler QueryParamsRowDeleted;

		public QueryParamsDataTable() : base(DataInterfaceDefinition.QueryParamsTable)
		{
			InitClass();
		}

		/// <summary>
		/// Takes the table's settings only; DataInterfaceDefinition merges its columns and rows in
		/// afterwards and then calls InitVars.
		/// </summary>
		internal QueryParamsDataTable(DataTable table) : base(table.TableName)
		{
			this.Locale=table.Locale;
			this.Namespace=table.Namespace;
			this.Prefix=table.Prefix;
		}

		public int Count
		{
			get { return this.Rows.Count; }
		}

		public DataColumn QueryNameColumn
		{
			get { return this.columnQueryName; }
		}

		internal void InitVars()
		{
			// The columns are looked up by name, and DataColumnCollection gives null for a name it
			// lacks. A merged schema missing a column leaves that field null with no error here;
			// the error only shows once a row reads it.
			this.columnQueryName=this.Columns["QueryName"];
			this.columnName=this.Columns["Name"];
			this.columnDescription=this.Columns["Description"];
			this.columnType=this.Columns["Type"];
			this.columnOptional=this.Columns["Optional"];
			this.columnValuesTable=this.Columns["ValuesTable"];
			this.columnValuesQuery=this.Columns["ValuesQuery"];
			this.columnValuesFormat=this.Columns["ValuesFormat"];
			this.columnValuesFilter=this.Columns["ValuesFilter"];
			this.columnValuesField=this.Columns["ValuesField"];
		}

		private void InitClass()
		{
			this.columnQueryName=this.Columns.Add("QueryName",typeof(string));
			this.columnName=this.Columns.Add("Name",typeof(string));
			this.columnDescription=this.Columns.Add("Description",typeof(string));
			this.columnType=this.Columns.Add("Type",typeof(Type));
			// Optional has no default value, so a row added without it holds DBNull.
			// QueryParamsRow.Optional casts straight to bool and then throws InvalidCastException.
			this.columnOptional=this.Columns.Add("Optional",typeof(bool));
			this.columnValuesTable=this.Columns.Add("ValuesTable",typeof(string));
			this.columnValuesQuery=this.Columns.Add("ValuesQuery",typeof(string));
			this.columnValuesFormat=this.Columns.Add("ValuesFormat",typeof(string));
			this.columnValuesFilter=this.Columns.Add("ValuesFilter",typeof(string));
			this.columnValuesField=this.Columns.Add("ValuesField",typeof(string));
			// The key has two parts, so Rows.Find needs both the query name and the parameter
			// name. Adding a second row with the same pair throws ConstraintException.
			this.PrimaryKey=new DataColumn[]{this.columnQueryName,this.columnName};
		}

		/// <summary>
		/// GetRowType and NewRowFromBuilder make DataTable build QueryParamsRow for NewRow and for
		/// merged or loaded rows. The casts in the event overrides below rely on this.
		/// </summary>
		protected override Type GetRowType()
		{
			return typeof(QueryParamsRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new QueryParamsRow(builder);
		}

		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			// The base call raises DataTable's general RowChanging event before the typed one. An
			// exception from either handler stops the change.
			base.OnRowChanging(e);
			if(QueryParamsRowChanging!=null)
				QueryParamsRowChanging(this,new QueryParamsRowChangeEvent((QueryParamsRow)e.Row,e.Action));
		}

		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			base.OnRowChanged(e);
			if(QueryParamsRowChanged!=null)
				QueryParamsRowChanged(this,new QueryParamsRowChangeEvent((QueryParamsRow)e.Row,e.Action));
		}

		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			base.OnRowDeleting(e);
			if(QueryParamsRowDeleting!=null)
				QueryParamsRowDeleting(this,new QueryParamsRowChangeEvent((QueryParamsRow)e.Row,e.Action));
		}

		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if(QueryParamsRowDeleted!=null)
				QueryParamsRowDeleted(this,new QueryParamsRowChangeEvent((QueryParamsRow)e.Row,e.Action));
		}
	}
}
