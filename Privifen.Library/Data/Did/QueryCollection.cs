using System.Collections;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// Collection of IQuery objects.
	/// </summary>
	public class QueryCollection : CollectionBase
	{
		public QueryCollection()
		{
		}

		/// <summary>
		/// One Query for each row of the table, in row order.
		/// </summary>
		public QueryCollection(QueriesDataTable queriesTable)
		{
			foreach (QueriesRow row in queriesTable.Rows)
			{
				Add(new Query(row));
			}
		}

		public virtual void Add(IQuery value)
		{
			this.List.Add(value);
		}

		public virtual IQuery this[int index]
		{
			get { return (IQuery)this.List[index]; }
		}
	}
}
