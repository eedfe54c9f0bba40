/*
 * Exposes one parameter row through IQueryParameter as read-only typed properties. Each property
 * reads its column through the column fields kept by the owning QueryParamsDataTable.
 */
using System;
using System.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// A row of the QueryParams table: one parameter of a query.
	/// </summary>
	public class QueryParamsRow : DataRow, IQueryParameter
	{
		private QueryParamsDataTable tableQueryParams;

		internal QueryParamsRow(DataRowBuilder builder) : base(builder)
		{
			// The owning table is cast and cached once, so each property indexes by a DataColumn
			// instead of looking the column up by name.
			this.tableQueryParams=(QueryParamsDataTable)this.Table;
		}

		public string QueryName
		{
			// The "as string" properties turn DBNull into null, so a text column left empty gives
			// null rather than throwing.
			get { return this[this.tableQueryParams.columnQueryName] as string; }
		}

		public string Name
		{
			get { return this[this.tableQueryParams.columnName] as string; }
		}

		public string Description
		{
			get { return this[this.tableQueryParams.columnDescription] as string; }
		}

		public Type Type
		{
			// Type and Optional cast directly, so DBNull in either column throws
			// InvalidCastException.
			get { return (Type)this[this.tableQueryParams.columnType]; }
		}

		public bool Optional
		{
			get { return (bool)this[this.tableQueryParams.columnOptional]; }
		}

		public string ValuesTable
		{
			get { return this[this.tableQueryParams.columnValuesTable] as string; }
		}

		public string ValuesQuery
		{
			get { return this[this.tableQueryParams.columnValuesQuery] as string; }
		}

		public string ValuesFormat
		{
			get { return this[this.tableQueryParams.columnValuesFormat] as string; }
		}

		public string ValuesFilter
		{
			get { return this[this.tableQueryParams.columnValuesFilter] as string; }
		}

		public string ValuesField
		{
			get { return this[this.tableQueryParams.columnValuesField] as string; }
		}
	}
}
