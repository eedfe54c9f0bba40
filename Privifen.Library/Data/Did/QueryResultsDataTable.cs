/*
 * Defines the typed DataTable of query result columns, keyed by query name and column name, whose
 * rows come out as QueryResultsRow. AddQueryResultsRow adds rows: it takes the query name from a
 * QueriesRow and leaves the display and value-lookup columns at their defaults.
 * FindByQueryNameColumnName finds rows again. A table built from another DataTable has no column
 * fields until InitVars binds them by name. Row changes are raised again as typed events after the
 * base events.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The typed table of the queries' result columns, keyed by QueryName and ColumnName.
	/// </summary>
	public class QueryResultsDataTable : DataTable
	{
		/// <summary>
		/// These are the column objects QueryResultsRow reads and writes through. They stay null
		/// until InitClass or InitVars has run.
		/// </summary>
		internal DataColumn columnQueryName;
		internal DataColumn columnColumnName;
		internal DataColumn columnDescription;
		internal DataColumn columnType;
		internal DataColumn columnOffset;
		internal DataColumn columnLength;
		internal DataColumn columnShow;
		internal DataColumn columnValuesQuery;
		internal DataColumn columnValuesFormat;
		internal DataColumn columnValuesFilter;
		internal DataColumn columnValuesField;

		public event QueryResultsRowChangeEventHandler QueryResultsRowChanging;
		public event QueryResultsRowChangeEventHandler QueryResultsRowChanged;
		public event QueryResultsRowChangeEventHandler QueryResultsRowDeleting;
		public event QueryResultsRowChangeEventHandler QueryResultsRowDeleted;

		public QueryResultsDataTable() : base(DataInterfaceDefinition.QueryResultsTable)
		{
			InitClass();
		}

		/// <summary>
		/// Takes the table's settings only; DataInterfaceDefinition merges its columns and rows in
		/// afterwards and then calls InitVars.
		/// </summary>
		internal QueryResultsDataTable(DataTable table) : base(table.TableName)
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

		/// <summary>
		/// The parent row supplies only QueryName; no DataRelation or parent link is set. A null
		/// parent throws NullReferenceException after NewRow, before anything is added.
		/// </summary>
		public QueryResultsRow AddQueryResultsRow(QueriesRow parentQueriesRowByQueriesQueryResults, string ColumnName, string Description, Type Type, int Offset, int Length)
		{
			QueryResultsRow row=(QueryResultsRow)NewRow();
			row.QueryName=parentQueriesRowByQueriesQueryResults.QueryName;
			row.ColumnName=ColumnName;
			row.Description=Description;
			row.Type=Type;
			row.Offset=Offset;
			row.Length=Length;
			// Rows.Add enforces the key: if the pair of query name and column name is already
			// present, it throws ConstraintException and the row stays out of the table.
			this.Rows.Add(row);
			return row;
		}

		/// <summary>
		/// Key values go in key column order, QueryName first. Find returns null when no row
		/// matches, and the cast passes that null on.
		/// </summary>
		public QueryResultsRow FindByQueryNameColumnName(string QueryName, string ColumnName)
		{
			return (QueryResultsRow)this.Rows.Find(new object[]{QueryName,ColumnName});
		}

		internal void InitVars()
		{
			this.columnQueryName=this.Columns["QueryName"];
			this.columnColumnName=this.Columns["ColumnName"];
			this.columnDescription=this.Columns["Description"];
			this.columnType=this.Columns["Type"];
			this.columnOffset=this.Columns["Offset"];
			this.columnLength=this.Columns["Length"];
			this.columnShow=this.Columns["Show"];
			this.columnValuesQuery=this.Columns["ValuesQuery"];
			this.columnValuesFormat=this.Columns["ValuesFormat"];
			this.columnValuesFilter=this.Columns["ValuesFilter"];
			this.columnValuesField=this.Columns["ValuesField"];
		}

		private void InitClass()
		{
			this.columnQueryName=this.Columns.Add("QueryName",typeof(string));
			this.columnColumnName=this.Columns.Add("ColumnName",typeof(string));
			this.columnDescription=this.Columns.Add("Description",typeof(string));
			this.columnType=this.Columns.Add("Type",typeof(Type));
			// Offset and Length have no defaults. AddQueryResultsRow always sets them, but rows
			// added any other way hold DBNull, and the int properties then throw.
			this.columnOffset=this.Columns.Add("Offset",typeof(int));
			this.columnLength=this.Columns.Add("Length",typeof(int));
			this.columnShow=this.Columns.Add("Show",typeof(bool));
			this.columnValuesQuery=this.Columns.Add("ValuesQuery",typeof(string));
			this.columnValuesFormat=this.Columns.Add("ValuesFormat",typeof(string));
			this.columnValuesFilter=this.Columns.Add("ValuesFilter",typeof(string));
			this.columnValuesField=this.Columns.Add("ValuesField",typeof(string));
			// AddQueryResultsRow sets the first six columns; a new column is shown, with no values
			// lookup.
			this.columnShow.DefaultValue=true;
			// Empty strings rather than DBNull mean the value-lookup properties of a new row
			// return "" and not null.
			this.columnValuesQuery.DefaultValue=string.Empty;
			this.columnValuesFormat.DefaultValue=string.Empty;
			this.columnValuesFilter.DefaultValue=string.Empty;
			this.columnValuesField.DefaultValue=string.Empty;
			this.PrimaryKey=new DataColumn[]{this.columnQueryName,this.columnColumnName};
		}

		protected override Type GetRowType()
		{
			return typeof(QueryResultsRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new QueryResultsRow(builder);
		}

		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			// The base event is raised first; the typed event then receives the same row cast to
			// QueryResultsRow and the same action.
			base.OnRowChanging(e);
			if(QueryResultsRowChanging!=null)
				QueryResultsRowChanging(this,new QueryResultsRowChangeEvent((QueryResultsRow)e.Row,e.Action));
		}

		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			base.OnRowChanged(e);
			if(QueryResultsRowChanged!=null)
				QueryResultsRowChanged(this,new QueryResultsRowChangeEvent((QueryResultsRow)e.Row,e.Action));
		}

		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			base.OnRowDeleting(e);
			if(QueryResultsRowDeleting!=null)
				QueryResultsRowDeleting(this,new QueryResultsRowChangeEvent((QueryResultsRow)e.Row,e.Action));
		}

		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if(QueryResultsRowDeleted!=null)
				QueryResultsRowDeleted(this,new QueryResultsRowChangeEvent((QueryResultsRow)e.Row,e.Action));
		}
	}
}
