using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Globalization;

namespace Privifen.Library.Data
{
    /// <summary>
    /// Summary description for ParameterCollection.
    /// </summary>
	public class ParameterCollection : MarshalByRefObject, System.Data.IDataParameterCollection, ICloneable
	{
        /// <summary>
        /// Created lazily by Parameters. Count, IndexOf and Clear check it for null so that
        /// read-only calls on an empty collection don't allocate a list.
        /// </summary>
        private ArrayList parameters;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterCollection()
        {
        }

        private ArrayList Parameters
        {
            get
            {
                if (this.parameters == null)
                    parameters = new ArrayList();
                return this.parameters;
            }
        }

        #region private helper code

        /// <summary>
        /// Returns the index unchanged so the check and the lookup fit in one expression. A failed
        /// name lookup passes -1 here and throws.
        /// </summary>
        private int RangeCheck(int index)
        {
            if ((index < 0) || (index >= this.Count))
                throw new ArgumentOutOfRangeException("Parameter index invalid.");
            return index;
        }

        /// <summary>
        /// A missing name gives -1 and fails the range check, so lookup by name throws
        /// ArgumentOutOfRangeException rather than returning null.
        /// </summary>
        private int RangeCheck(string parameterName)
        {
            return this.RangeCheck(this.IndexOf(parameterName));
        }

        private void ValidateType(object item)
        {
            if (!(item is Parameter))
                throw new ArgumentException("Must be Parameter object");
        }
        /// <summary>
        /// Null parameters are rejected. A null or empty name is replaced with the first free
        /// "ParameterN", counting from 1: with Parameter1 and Parameter2 taken, the new name is
        /// Parameter3. The lookup ignores case, so an existing "parameter1" also counts as taken.
        /// </summary>
        private void Validate(Parameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("Parameter value is null.");
            if ((null == parameter.ParameterName) || (0 >= parameter.ParameterName.Length))
            {
                string paramName;
                int count = 1;
                do
                {
                    paramName = "Parameter" + count.ToString();
                    ++count;
                } while (0 <= IndexOf(paramName));
                parameter.ParameterName = paramName;
            }
        }

        /// <summary>
        /// The new value takes the same slot. Validation may rename an unnamed value before it is
        /// stored.
        /// </summary>
        private void Replace(int index, Parameter newValue)
        {
            this.Validate(newValue);
            this.Parameters[index] = newValue;
        }

        private void RemoveIndex(int index)
        {
            this.Parameters.RemoveAt(index);
        }
        #endregion  private helper code

        #region method IDataParameterCollection Interface

        /// <summary>
        /// Allows the '[]' to be used to find Parameters by Name
        /// </summary>
        public Parameter this[string parameterName]
        {
            get
            {
                int index = this.RangeCheck(parameterName);
                return (Parameter)Parameters[index];
            }
            set
            {
                int index = this.RangeCheck(parameterName);
                this.Replace(index, value);
            }
        }

        /// <summary>
        /// Allows the '[]' to be used to find Parameters by Index
        /// </summary>
        public Parameter this[int index]
        {
            get
            {
                this.RangeCheck(index);
                return (Parameter)this.Parameters[index];
            }
            set
            {
                this.RangeCheck(index);
                this.Replace(index, value);
            }
        }


        /// <summary>
        /// Adds a new Parameter to the collection
        /// </summary>
        public Parameter Add(Parameter value)
        {
            this.Validate(value);
            this.Parameters.Add(value);
            return value;
        }

        /// <summary>
        /// Creates a new Parameter with the specified name and value and 
        /// adds it to the collection.
        /// </summary>
        /// <param name="parameterName">The parameter name</param>
        /// <param name="value">The parameter value</param>
        public Parameter Add(string parameterName, object value)
        {
            return this.Add(new Parameter(parameterName, value));
        }

        /// <summary>
        /// Replaces the Parameters in this collection with the Parameters in the srouce collection
        /// </summary>
        public void Copy(ParameterCollection source)
        {
            //update/add data parameters
            int index;
            // The first pass updates parameters whose names match (ignoring case) in place, so
            // references held elsewhere stay valid, and adds clones of new ones. The loop below
            // then removes names absent from source. The index-- after RemoveAt re-examines the
            // slot the next item shifted into.
            foreach (Parameter parameter in source)
            {
                index = this.IndexOf(parameter.ParameterName);
                if (index >= 0)
                    this[index].Copy(parameter);
                else
                    this.Add(parameter.Clone());
            }

            //remove data parameters not in the source collection
            for (index = 0; index < this.Parameters.Count; index++)
                if (source.IndexOf(((Parameter)this.Parameters[index]).ParameterName) < 0)
                    this.RemoveAt(index--);
        }

        /// <summary>
        /// Every parameter arrives through Add as a clone, because the new collection starts empty.
        /// </summary>
        public ParameterCollection Clone()
        {
            ParameterCollection clone = new ParameterCollection();
            clone.Copy(this);
            return clone;
        }

        /// <summary>
        /// Non-Parameter values are rejected with ArgumentException before the typed indexer runs.
        /// </summary>
        object IDataParameterCollection.this[string parameterName]
        {
            get
            {
                return this[parameterName];
            }
            set
            {
                this.ValidateType(value);
                this[parameterName] = (Parameter)value;
            }
        }
        /// <summary>
        /// Removes the specified Parameter from the collection.
        /// </summary>
        public void RemoveAt(string parameterName)
        {
            int index = this.RangeCheck(parameterName);
            this.RemoveIndex(index);
        }

        /// <summary>
        /// Gets a value that indicates whether a Parameter with the specified name exists in the collection.
        /// </summary>
        public bool Contains(string parameterName)
        {
            return (-1 != this.IndexOf(parameterName));
        }

        /// <summary>
        /// Gets the location of the Parameter in the collection with the specified name.
        /// </summary>
        public int IndexOf(string parameterName)
        {
            // Names compare ignoring case, so "Offset" and "offset" find the same entry. Add does
            // not reject duplicate names, so the first match wins.
            if (null != parameters)
            {
                int index = 0;
                int count = this.parameters.Count;
                for (; index < count; index++)
                {
                    if (0 == string.Compare(parameterName, ((Parameter)parameters[index]).ParameterName, true))
                    {
                        return index;
                    }
                }
            }
            return -1;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion method IDataParameterCollection Interface

        #region method IList Interface

        /// <summary>
        /// Same type check as the name indexer, then the typed index setter does the range check.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this.ValidateType(value);
                this[index] = (Parameter)value;
            }
        }

        /// <summary>
        /// Removes the specified Parameter from the collection.
        /// </summary>
        public void RemoveAt(int index)
        {
            this.RangeCheck(index);
            this.RemoveIndex(index);
        }

        /// <summary>
        /// Inserts a Parameter into the collection at the specified index.
        /// </summary>
        public void Insert(int index, object value)
        {
            this.ValidateType(value);
            this.Validate((Parameter)value);
            this.Parameters.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified Parameter from the collection.
        /// </summary>
        public void Remove(object value)
        {
            // Removal is by reference, not by name. A different Parameter object with the same
            // name and value is not found, and the call throws.
            this.ValidateType(value);
            int index = IndexOf(value);
            if (-1 == index)
            {
                throw new ArgumentException("Cannot remove object that is not contained");
            }
            this.RemoveIndex(index);
        }

        /// <summary>
        /// Gets a value that indicates whether a Parameter exists in the collection.
        /// </summary>
        public bool Contains(object value)
        {
            return (-1 != this.IndexOf(value));
        }

        /// <summary>
        /// Clears the collection of all Parameters.
        /// </summary>
        public void Clear()
        {
            //cleanup if not empty
            if (0 < this.Count)
            {
                // Count is 0 when the list was never created, so the guard also keeps this from
                // touching a null list.
                parameters.Clear();
            }
        }

        /// <summary>
        /// Gets the location of the Parameter in the collection.
        /// </summary>
        public int IndexOf(object value)
        {
            // Matches by object identity. Null returns -1 without a type check, and a
            // non-Parameter value throws.
            if ((null != value) && (null != parameters))
            {
                this.ValidateType(value);
                int index = 0;
                int count = parameters.Count;
                for (; index < count; index++)
                {
                    if ((object)value == this.parameters[index])
                    {
                        return index;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds a Parameter to the collection.
        /// </summary>
        /// <param name="value">Parameter to add to the collection</param>
        /// <returns>Returns the location of the added DataParameter in the collection.</returns>
        public int Add(object value)
        {
            this.ValidateType(value);
            this.Add((Parameter)value);
            // Add always appends, so the new item sits at Count - 1.
            return this.Count - 1;
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get
            {
                if (this.parameters == null)
                    return 0;
                return parameters.Count;
            }
        }

        public void CopyTo(Array array, int index)
        {
            Parameters.CopyTo(array, index);
        }

        public object SyncRoot
        {
            // SyncRoot is the collection itself. IsSynchronized is false, so callers sharing it
            // across threads must lock on it.
            get { return this; }
        }
        #endregion method IList Interface

        #region method IEnumerable

        public IEnumerator GetEnumerator()
        {
            return Parameters.GetEnumerator();
        }
        #endregion

        #region method ICloneable

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion method ICloneable

        #region Overhead operators
        /// <summary>
        /// Test for equality
        /// </summary>
        /// <param name="collectionA">Collection A</param>
        /// <param name="collectionB">Collection B</param>
        /// <returns>True for match; otherwise false</returns>
        public static bool operator ==(ParameterCollection collectionA, ParameterCollection collectionB)
        {
            // object.Equals handles null on either side before it calls the instance Equals.
            return object.Equals(collectionA, collectionB);
        }

        /// <summary>
        /// Test For Unequality
        /// </summary>
        /// <param name="collectionA">Collection A</param>
        /// <param name="collectionB">Collection B</param>
        /// <returns>True for no match; otherwise false</returns>
        public static bool operator !=(ParameterCollection collectionA, ParameterCollection collectionB)
        {
            return !object.Equals(collectionA, collectionB);
        }

        /// <summary>
        /// Equality is by text. Two collections are equal when their ToString output matches
        /// exactly, case included, whatever their object identity.
        /// </summary>
        public override bool Equals(object compare)
        {
            if (compare != null && 0 == string.Compare(this.ToString(), compare.ToString(), false, CultureInfo.InvariantCulture))
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Equal collections have identical text, so lower-casing before hashing still gives
            // them equal hashes.
            return this.ToString().ToLower(CultureInfo.InvariantCulture).GetHashCode();
        }

        /// <summary>
        /// Joins each parameter's text with ", ". An empty collection yields an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder value = new StringBuilder();
            foreach (Parameter parameter in Parameters)
            {
                if (value.Length > 0)
                    value.Append(", ");
                value.Append(parameter.ToString());
            }
            return value.ToString();
        }
        #endregion Overhead operators
    }
}
