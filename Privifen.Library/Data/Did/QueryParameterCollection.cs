/*
 * A typed list of IQueryParameter items built on CollectionBase. It can start empty, be copied
 * from an array or another collection, or be filled from the rows of a QueryParamsDataTable whose
 * QueryName matches a given name. The nested Enumerator wraps the base enumerator and casts each
 * item, so foreach yields IQueryParameter values.
 */
using System;
using System.Collections;
using System.Data;

namespace Privifen.Library.Data.Did
{
	
	/// <summary>
	/// Collection of QueryParameter objects.
	/// </summary>
	public class QueryParameterCollection : CollectionBase
	{
		public QueryParameterCollection()
		{
		}

		public QueryParameterCollection(string queryName, QueryParamsDataTable queryParamsTable)
		{
			if (queryName == null) { throw new ArgumentNullException("queryName"); }
			if (queryParamsTable == null) { throw new ArgumentNullException("queryParamsTable"); }
			// The caller's filter on the shared default view is saved so it can be put back in the
			// finally block, even if a row cast fails.
			string rowFilter = queryParamsTable.DefaultView.RowFilter;
			try
			{
				// Single quotes are doubled to escape them in the filter expression; for example,
				// O'Brien becomes QueryName='O''Brien'.
				queryParamsTable.DefaultView.RowFilter = string.Format("QueryName='{0}'",queryName.Replace("'", "''"));
				foreach (DataRowView rowView in queryParamsTable.DefaultView)
				{
					// Each matching row is cast to QueryParamsRow and passed to Add, which takes
					// IQueryParameter.
					Add((QueryParamsRow)rowView.Row);
				}
			}
			finally
			{
				queryParamsTable.DefaultView.RowFilter = rowFilter;
			}
		}
		
		public QueryParameterCollection(IQueryParameter[] items)
		{
			this.AddRange(items);
		}
		
		public QueryParameterCollection(QueryParameterCollection items)
		{
			this.AddRange(items);
		}
		
		public virtual void AddRange(IQueryParameter[] items)
		{
			foreach (IQueryParameter item in items)
			{
				this.List.Add(item);
			}
		}
		
		public virtual void AddRange(QueryParameterCollection items)
		{
			foreach (IQueryParameter item in items)
			{
				this.List.Add(item);
			}
		}
		
		public virtual void Add(IQueryParameter value)
		{
			this.List.Add(value);
		}

		public virtual bool Contains(IQueryParameter value)
		{
			return this.List.Contains(value);
		}

		public virtual int IndexOf(IQueryParameter value)
		{
			return this.List.IndexOf(value);
		}

		public virtual void Insert(int index, IQueryParameter value)
		{
			this.List.Insert(index, value);
		}

		public virtual IQueryParameter this[int index]
		{
			get { return (IQueryParameter)this.List[index]; }
			set { this.List[index] = value; }
		}

		public virtual void Remove(IQueryParameter value)
		{
			this.List.Remove(value);
		}

		public class Enumerator : IEnumerator
		{
			System.Collections.IEnumerator wrapped;
			
			public Enumerator(QueryParameterCollection collection)
			{
				// The cast calls the base CollectionBase enumerator; calling this class's
				// GetEnumerator here would create a new Enumerator again, endlessly.
				this.wrapped = ((System.Collections.CollectionBase)collection).GetEnumerator();
			}
	
			public IQueryParameter Current
			{
				get { return (IQueryParameter)(this.wrapped.Current); }
			}
	
			object System.Collections.IEnumerator.Current
			{
				get { return (IQueryParameter)(this.wrapped.Current); }
			}
	
			public bool MoveNext()
			{
				return this.wrapped.MoveNext();
			}
			
			public void Reset()
			{
				this.wrapped.Reset();
			}
		}

		/// <summary>
		/// foreach over this collection, as in AddRange, uses this typed enumerator.
		/// </summary>
		public virtual Enumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
	}

}
