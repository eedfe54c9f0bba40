using System;
namespace Privifen.Library.Data.Did
{
    /// <summary>
    /// Interface for creating, updating and deleting
    /// Parameters in the DB schema./
    /// <seealso cref="QueryParameter"/>
    /// </summary>
    public interface IQueryParameter
    {
        /// <summary>
        /// Gets the new query parameter name.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the new query parameter command object name.
        /// </summary>
        string QueryName { get; }
        /// <summary>
        /// Gets the new query parameter source table.
        /// </summary>
        string ValuesTable { get; }
        /// <summary>
        /// Gets the new query parameter filter.
        /// </summary>
        string ValuesFilter { get; }
        /// <summary>
        /// Gets the new query parameter cosmetic format string.
        /// </summary>
        string ValuesFormat { get; }
        /// <summary>
        /// Gets the new query parameter text-based query.
        /// </summary>
        string ValuesQuery { get; }
        /// <summary>
        /// Gets the new query parameter description.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Gets the new query parameter value field.
        /// </summary>
        string ValuesField { get; }
        /// <summary>
        /// Gets the new query parameter optional setting.
        /// </summary>
        bool Optional { get; }
        /// <summary>
        /// Gets the parameter data type.
        /// </summary>
        Type Type { get; }
    }
}
