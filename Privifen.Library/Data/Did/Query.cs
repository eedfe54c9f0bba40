using System;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// A DID query as an IQuery, read from and written to its row in the Queries table.
	/// </summary>
	public class Query : IQuery
	{
		private QueriesRow row;

		public Query(QueriesRow row)
		{
			this.row=row;
		}

		/// <summary>
		/// The query's QueryName.
		/// </summary>
		public string Name
		{
			get { return row.QueryName; }
			set { row.QueryName=value; }
		}

		public string QueryText
		{
			get { return row.QueryText; }
			set { row.QueryText=value; }
		}

		/// <summary>
		/// The row keeps the type as the number of the DataCommandType.
		/// </summary>
		public DataCommandType QueryType
		{
			get { return (DataCommandType)row.QueryType; }
			set { row.QueryType=(int)value; }
		}

		public string Description
		{
			get { return row.Description; }
		}

		public float QueryInterval
		{
			get { return row.QueryInterval; }
		}

		public bool Dynamic
		{
			get { return row.Dynamic; }
		}

		public bool Show
		{
			get { return row.Show; }
		}

		public QueryParameterCollection Parameters
		{
			get { return new QueryParameterCollection(row.QueryName,((DataInterfaceDefinition)row.Table.DataSet).QueryParams); }
		}

		/// <summary>
		/// The ColumnName of each result column, in row order.
		/// </summary>
		public string[] DataFields
		{
			get
			{
				QueryResultsRow[] results=row.GetQueryResultsRows();
				string[] fields=new string[results.Length];
				for(int index=0;index<results.Length;index++)
					fields[index]=results[index].ColumnName;
				return fields;
			}
		}

		/// <summary>
		/// The Description of each result column, which holds the name the column was given before
		/// CorrectQueryResultsColumnName made it a column name.
		/// </summary>
		public string[] DataFieldFriendlyNames
		{
			get
			{
				QueryResultsRow[] results=row.GetQueryResultsRows();
				string[] names=new string[results.Length];
				for(int index=0;index<results.Length;index++)
					names[index]=results[index].Description;
				return names;
			}
		}
	}
}
