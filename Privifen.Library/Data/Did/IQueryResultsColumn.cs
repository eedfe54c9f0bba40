using System;
namespace Privifen.Library.Data.Did
{
    /// <summary>
    /// Represents DXX query results column information.
    /// </summary>
    public interface IQueryResultsColumn
    {
        /// <summary>
        /// Gets and sets the parent query for parameter input.
        /// </summary>
        string QueryName { get; set; }
        /// <summary>
        /// Gets and sets the formal column name in the query results.
        /// </summary>
        string ColumnName { get; set; }
        /// <summary>
        /// Gets and sets the documentation for this output field.
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Gets and sets the data type of this output data columns.
        /// </summary>
        Type Type { get; set; }
        /// <summary>
        /// Gets and sets the byte offset from the beginning of the results.
        /// </summary>
        int Offset { get; set; }
        /// <summary>
        /// Gets and sets the length of data in this into result buffer.
        /// </summary>
        int Length { get; set; }
        /// <summary>
        /// Gets and sets if this query is visible to user requests.
        /// </summary>
        bool Show { get; set; }
        /// <summary>
        /// Gets and sets a query to provide valid values for this parameter.
        /// </summary>
        string ValuesQuery { get; set; }
        /// <summary>
        /// Gets and sets the type of filtering to apply to the column.
        /// </summary>
        string ValuesFormat { get; set; }
        /// <summary>
        /// Gets and sets an XPath filter to remove objects in a raw Xml source.
        /// </summary>
        string ValuesFilter { get; set; }
        /// <summary>
        /// Gets and sets the column field to use for parameter values.
        /// </summary>
        string ValuesField { get; set; }
    }
}
