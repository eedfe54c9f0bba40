/*
 * Wraps one result-column row behind IQueryResultsColumn with typed read-write properties. Each
 * property goes straight to the DataRow indexer, using the column fields of the owning
 * QueryResultsDataTable. AddQueryResultsRow fills a new row through these setters before adding it
 * to the table.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// A row of the QueryResults table: one result column of a query.
	/// </summary>
	public class QueryResultsRow : DataRow, IQueryResultsColumn
	{
		private QueryResultsDataTable tableQueryResults;

		internal QueryResultsRow(DataRowBuilder builder) : base(builder)
		{
			// The table is cached once so the properties can reach its column fields without
			// looking columns up by name.
			this.tableQueryResults=(QueryResultsDataTable)this.Table;
		}

		public string QueryName
		{
			get { return this[this.tableQueryResults.columnQueryName] as string; }
			// On a row already in the table, changing QueryName or ColumnName changes its key. A
			// pair that collides with another row throws ConstraintException.
			set { this[this.tableQueryResults.columnQueryName]=value; }
		}

		public string ColumnName
		{
			get { return this[this.tableQueryResults.columnColumnName] as string; }
			set { this[this.tableQueryResults.columnColumnName]=value; }
		}

		public string Description
		{
			get { return this[this.tableQueryResults.columnDescription] as string; }
			set { this[this.tableQueryResults.columnDescription]=value; }
		}

		public Type Type
		{
			get { return (Type)this[this.tableQueryResults.columnType]; }
			set { this[this.tableQueryResults.columnType]=value; }
		}

		public int Offset
		{
			// Offset, Length and Show cast directly, so DBNull throws InvalidCastException. Show
			// defaults to true, and AddQueryResultsRow sets the other two.
			get { return (int)this[this.tableQueryResults.columnOffset]; }
			set { this[this.tableQueryResults.columnOffset]=value; }
		}

		public int Length
		{
			get { return (int)this[this.tableQueryResults.columnLength]; }
			set { this[this.tableQueryResults.columnLength]=value; }
		}

		public bool Show
		{
			get { return (bool)this[this.tableQueryResults.columnShow]; }
			set { this[this.tableQueryResults.columnShow]=value; }
		}

		public string ValuesQuery
		{
			// "as string" gives null for DBNull. New rows hold the table's empty-string default
			// instead, so they give "".
			get { return this[this.tableQueryResults.columnValuesQuery] as string; }
			set { this[this.tableQueryResults.columnValuesQuery]=value; }
		}

		public string ValuesFormat
		{
			get { return this[this.tableQueryResults.columnValuesFormat] as string; }
			set { this[this.tableQueryResults.columnValuesFormat]=value; }
		}

		public string ValuesFilter
		{
			get { return this[this.tableQueryResults.columnValuesFilter] as string; }
			set { this[this.tableQueryResults.columnValuesFilter]=value; }
		}

		public string ValuesField
		{
			get { return this[this.tableQueryResults.columnValuesField] as string; }
			set { this[this.tableQueryResults.columnValuesField]=value; }
		}
	}
}
