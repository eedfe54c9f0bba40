/*
 * A typed DataTable holding one row per query, keyed on QueryName, with nine columns: text fields,
 * an int QueryType, a float QueryInterval and the bool flags Dynamic and Show. The public
 * constructor builds the schema in InitClass. The internal constructor copies only the table
 * settings: DataInterfaceDefinition merges in the columns and rows, then calls InitVars to bind
 * the column fields by name. QueriesRow reads and writes its values through these column fields,
 * so they have to be bound before any row is used. The row-change overrides pass base events on as
 * typed QueriesRowChangeEvent notifications.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// The typed table of the DID's queries, keyed by QueryName; parameters and result columns are its child rows.
	/// </summary>
	public class QueriesDataTable : DataTable
	{
		/// <summary>
		/// These fields are set by InitClass or InitVars, and QueriesRow indexes its values through
		/// them.
		/// </summary>
		internal DataColumn columnQueryName;
		internal DataColumn columnCategory;
		internal DataColumn columnDescription;
		internal DataColumn columnQueryText;
		internal DataColumn columnQueryType;
		internal DataColumn columnQueryInterval;
		internal DataColumn columnDynamic;
		internal DataColumn columnValuesQuery;
		internal DataColumn columnShow;

		public event QueriesRowChangeEventHandler QueriesRowChanging;
		public event QueriesRowChangeEventHandler QueriesRowChanged;
		public event QueriesRowChangeEventHandler QueriesRowDeleting;
		public event QueriesRowChangeEventHandler QueriesRowDeleted;

		public QueriesDataTable() : base(DataInterfaceDefinition.QueriesTable)
		{
			InitClass();
		}

		/// <summary>
		/// Takes the table's settings only; DataInterfaceDefinition merges its columns and rows in
		/// afterwards and then calls InitVars.
		/// </summary>
		internal QueriesDataTable(DataTable table) : base(table.TableName)
		{
			this.Locale=table.Locale;
			this.Namespace=table.Namespace;
			this.Prefix=table.Prefix;
		}

		public int Count
		{
			get { return this.Rows.Count; }
		}

		/// <summary>
		/// Returns the key column. It is null until InitClass or InitVars has run.
		/// </summary>
		public DataColumn QueryNameColumn
		{
			get { return this.columnQueryName; }
		}

		public QueriesRow this[int index]
		{
			// The cast holds because NewRowFromBuilder makes every row a QueriesRow. An index
			// outside 0 to Count-1 throws IndexOutOfRangeException.
			get { return (QueriesRow)this.Rows[index]; }
		}

		public QueriesRow NewQueriesRow()
		{
			// The new row is detached. It joins the table only through AddQueriesRow, and its int,
			// float and bool columns stay DBNull until they are set.
			return (QueriesRow)NewRow();
		}

		public void AddQueriesRow(QueriesRow row)
		{
			// Adding a row whose QueryName is null, or already in the table, throws, because
			// QueryName is the primary key.
			this.Rows.Add(row);
		}

		public QueriesRow AddQueriesRow(string QueryName, string Category, string Description, string QueryText, int QueryType, float QueryInterval, bool Dynamic, string ValuesQuery, bool Show)
		{
			QueriesRow row=NewQueriesRow();
			// The array order must match the column order in InitClass. QueryType, QueryInterval,
			// Dynamic and Show are boxed as int, float, bool and bool to fit their columns.
			row.ItemArray=new object[]{QueryName,Category,Description,QueryText,QueryType,QueryInterval,Dynamic,ValuesQuery,Show};
			this.Rows.Add(row);
			return row;
		}

		public QueriesRow FindByQueryName(string QueryName)
		{
			// Searches on the primary key and returns null when no query has that name.
			return (QueriesRow)this.Rows.Find(new object[]{QueryName});
		}

		internal void InitVars()
		{
			// Each name has to match a merged column exactly; a missing column leaves its field
			// null.
			this.columnQueryName=this.Columns["QueryName"];
			this.columnCategory=this.Columns["Category"];
			this.columnDescription=this.Columns["Description"];
			this.columnQueryText=this.Columns["QueryText"];
			this.columnQueryType=this.Columns["QueryType"];
			this.columnQueryInterval=this.Columns["QueryInterval"];
			this.columnDynamic=this.Columns["Dynamic"];
			this.columnValuesQuery=this.Columns["ValuesQuery"];
			this.columnShow=this.Columns["Show"];
		}

		private void InitClass()
		{
			this.columnQueryName=this.Columns.Add("QueryName",typeof(string));
			this.columnCategory=this.Columns.Add("Category",typeof(string));
			this.columnDescription=this.Columns.Add("Description",typeof(string));
			this.columnQueryText=this.Columns.Add("QueryText",typeof(string));
			this.columnQueryType=this.Columns.Add("QueryType",typeof(int));
			// QueryInterval is a float column, and QueriesRow unboxes it as float.
			this.columnQueryInterval=this.Columns.Add("QueryInterval",typeof(float));
			this.columnDynamic=this.Columns.Add("Dynamic",typeof(bool));
			this.columnValuesQuery=this.Columns.Add("ValuesQuery",typeof(string));
			this.columnShow=this.Columns.Add("Show",typeof(bool));
			// The primary key makes QueryName unique and non-null, and Rows.Find depends on it.
			this.PrimaryKey=new DataColumn[]{this.columnQueryName};
		}

		protected override Type GetRowType()
		{
			return typeof(QueriesRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			// Every row the table creates is a QueriesRow, which is why casts to QueriesRow
			// elsewhere hold.
			return new QueriesRow(builder);
		}

		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			// The base call runs first, so plain RowChanging subscribers see a change before typed
			// subscribers do.
			base.OnRowChanging(e);
			if(QueriesRowChanging!=null)
				QueriesRowChanging(this,new QueriesRowChangeEvent((QueriesRow)e.Row,e.Action));
		}

		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			base.OnRowChanged(e);
			if(QueriesRowChanged!=null)
				QueriesRowChanged(this,new QueriesRowChangeEvent((QueriesRow)e.Row,e.Action));
		}

		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			base.OnRowDeleting(e);
			if(QueriesRowDeleting!=null)
				QueriesRowDeleting(this,new QueriesRowChangeEvent((QueriesRow)e.Row,e.Action));
		}

		/// <summary>
		/// The deleted row is cast and passed on with the same Action, so handlers can tell a
		/// deletion apart from other changes.
		/// </summary>
		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if(QueriesRowDeleted!=null)
				QueriesRowDeleted(this,new QueriesRowChangeEvent((QueriesRow)e.Row,e.Action));
		}
	}
}
