/*
 * Gives typed access to one query row through the column fields of its parent QueriesDataTable.
 * The string properties read through "as string", so an unset value comes back as null. The int,
 * float and bool properties unbox directly, so reading them while the value is DBNull throws
 * InvalidCastException. GetQueryResultsRows follows the QueriesQueryResults relation to the child
 * result rows.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// A row of the Queries table: one query of the DID. Query gives it as an IQuery.
	/// </summary>
	public class QueriesRow : DataRow
	{
		private QueriesDataTable tableQueries;

		internal QueriesRow(DataRowBuilder builder) : base(builder)
		{
			// The cast holds because only QueriesDataTable.NewRowFromBuilder creates this row. It
			// caches the table so each property can reach the table's column fields.
			this.tableQueries=(QueriesDataTable)this.Table;
		}

		public string QueryName
		{
			// "as string" turns a DBNull value into null rather than throwing.
			get { return this[this.tableQueries.columnQueryName] as string; }
			set { this[this.tableQueries.columnQueryName]=value; }
		}

		public string Category
		{
			get { return this[this.tableQueries.columnCategory] as string; }
			set { this[this.tableQueries.columnCategory]=value; }
		}

		public string Description
		{
			get { return this[this.tableQueries.columnDescription] as string; }
			set { this[this.tableQueries.columnDescription]=value; }
		}

		public string QueryText
		{
			get { return this[this.tableQueries.columnQueryText] as string; }
			set { this[this.tableQueries.columnQueryText]=value; }
		}

		public int QueryType
		{
			// Unboxing needs a stored int, so a row whose QueryType was never set throws here.
			get { return (int)this[this.tableQueries.columnQueryType]; }
			set { this[this.tableQueries.columnQueryType]=value; }
		}

		public float QueryInterval
		{
			get { return (float)this[this.tableQueries.columnQueryInterval]; }
			// The value is stored boxed as float, matching the column type, so this getter unboxes
			// it without conversion.
			set { this[this.tableQueries.columnQueryInterval]=value; }
		}

		public bool Dynamic
		{
			get { return (bool)this[this.tableQueries.columnDynamic]; }
			set { this[this.tableQueries.columnDynamic]=value; }
		}

		public string ValuesQuery
		{
			get { return this[this.tableQueries.columnValuesQuery] as string; }
			set { this[this.tableQueries.columnValuesQuery]=value; }
		}

		public bool Show
		{
			get { return (bool)this[this.tableQueries.columnShow]; }
			set { this[this.tableQueries.columnShow]=value; }
		}

		public QueryResultsRow[] GetQueryResultsRows()
		{
			// The relation is looked up by name on every call. A query with no result rows gives
			// an empty array.
			return (QueryResultsRow[])GetChildRows(this.Table.ChildRelations["QueriesQueryResults"]);
		}
	}
}
