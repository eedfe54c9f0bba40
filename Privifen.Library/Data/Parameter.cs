using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Privifen.Library.Data
{
  /// <summary>
  /// Parameters are simply abstract pair variables. It is up to the derived class to implement what a pair is.
  /// Usually, a Parameter is used with a DataCommand. That is, everytime a query must be made, and it takes some sort of
  /// parameter Privifen.Library.Data is able to offer a consistent method to store those parameters.
  /// 
  /// This implementation of a parameter supports a way to store variable names and values which can then be transformed
  /// into a query string pattern used for database queries. 
  /// </summary>
  public class Parameter : ICloneable
  {
    #region Data members

    /// <summary>
    /// The name of a queries presentible parameter. As a query may be "select * from client where id = @id" the name of the
    /// parameter would be "id".
    /// </summary>
    private string parameterName;
    /// <summary>
    /// The value of a queries presentible parameter. Usually for every parameter name there is an associated value.
    /// </summary>
    private Object parameterValue;
    /// <summary>
    /// Some queries support multiple values for the same parameter name. For example: "select * from computers where type in ('laptop','desktop', 'ultrabook')"
    /// In this query there is a computer type "in" ARRAY 'laptop','desktop', 'ultrabook'. Naturally the current Privifen.Library
    /// does not support a pseudo-scripting mechanism for in over it would support the use of multiple Parameters, however, in order
    /// that the paramter name is even writable into a query it is necessary to transform a list of parameter values into something
    /// that would be acceptable for a query. The arraySeparator manages this. By dynamically writing a logical string particle through
    /// the use of arraySeparator it is possible to coallece any sort of variable perameterValue into a useful query parameter.
    /// </summary>
    private char arraySeparator = defaultArraySeparator;                  // Each ParameterValue can have an arraySeparator to deal with array values.
    #endregion

    private const char defaultArraySeparator = '|';

    #region Constructors

    public Parameter()
    {
    }

    public Parameter(string parameterName, object parameterValue)
    {
      this.ParameterName = parameterName;
      this.ParameterValue = parameterValue;
    }

    #endregion

    #region Properties

    public string ParameterName
    {
      get { return this.parameterName; }
      set { this.parameterName = value; }
    }

    public object ParameterValue
    {
      get { return parameterValue; }
      set { parameterValue = value; }
    }

    public char ArraySeparator
    {
      get { return arraySeparator; }
      set { arraySeparator = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Joins the items with ArraySeparator, with no quoting or escaping, so {"laptop","desktop"}
    /// with the default '|' gives "laptop|desktop". An empty array gives an empty string, and
    /// XmlText items contribute their Value rather than their type name.
    /// </summary>
    private string ArrayToQueryValue(Array parameterList)
    {
      StringBuilder parameterQueryString = new StringBuilder();
      bool firstItem = true;

      foreach (object currentItem in parameterList)
      {
        if (!firstItem)
        {
          // Apped a seppartor if it is not the first time around.
          parameterQueryString.Append(this.ArraySeparator);
        }
        firstItem = false;

        if (currentItem is XmlText) // This is specific to custom web gateways where an array is actually a text value
        {
          parameterQueryString.Append(((XmlText)currentItem).Value);
        }
        else
        {
          parameterQueryString.Append(currentItem.ToString());
        }
      }
      return parameterQueryString.ToString();
    }

    /// <summary>
    /// Arrays and ArrayLists are reduced to one separated string. Any other value, null included,
    /// comes back unchanged, so scalars keep their own type for the client to bind.
    /// </summary>
    public object ToQueryValue()
    {
      if (this.ParameterValue is Array)
      {
        return ArrayToQueryValue((Array)this.ParameterValue);
      }
      // ArrayList is not an array type, so IsArray misses it and ToArray is needed first.
      if (this.ParameterValue is System.Collections.ArrayList)
      {
        return ArrayToQueryValue(((System.Collections.ArrayList)this.ParameterValue).ToArray());
      }
      return this.ParameterValue;
    }

    /// <summary>
    /// Only the value reference is copied, so a copy holding an array shares that array with the
    /// source.
    /// </summary>
    public void Copy(Parameter source)
    {
      this.ParameterName = source.ParameterName;
      this.ParameterValue = source.ParameterValue;
      this.ArraySeparator = source.ArraySeparator;
    }

    public Parameter Clone()
    {
      Parameter newParameter = new Parameter();
      newParameter.Copy(this);
      return newParameter;
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #region Equality and Hashing

    /// <summary>
    /// Object.Equals handles null on either side before calling Equals, so null == null is true.
    /// </summary>
    public static bool operator ==(Parameter parameterA, Parameter parameterB)
    {
      return Object.Equals(parameterA, parameterB);
    }

    public static bool operator !=(Parameter parameterA, Parameter parameterB)
    {
      return !Object.Equals(parameterA, parameterB);
    }

    /// <summary>
    /// Equality is by the "name=value" text and is case-sensitive. So {1,2} with '|' equals a
    /// parameter holding "1|2", and any object whose ToString gives the same text also compares
    /// equal.
    /// </summary>
    public override bool Equals(Object compare)
    {
      if (compare != null && String.Compare(this.ToString(), compare.ToString(), false, CultureInfo.InvariantCulture) == 0)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Lower-casing keeps the hash consistent with Equals: equal text gives equal hashes.
    /// Parameters differing only in case share a hash without being equal.
    /// </summary>
    public override int GetHashCode()
    {
      return this.ToString().ToLower(CultureInfo.InvariantCulture).GetHashCode();
    }
    #endregion

    /// <summary>
    /// This text drives both Equals and GetHashCode, so changing the format changes both.
    /// </summary>
    public override string ToString()
    {
      return String.Format(@"{0}={1}", this.ParameterName, this.ToQueryValue());
    }
    #endregion
  }
}
