namespace Privifen.Library.Data.Did
{
    /// <summary>
    /// Interface for creating, updating and deleting
    /// Queries in the DB schema./
    /// <seealso cref="Query"/>
    /// </summary>
    public interface IQuery
    {
        /// <summary>
        /// Gets and sets the given nick name for an SQL statement.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets and sets the text of the command.
        /// </summary>
        string QueryText { get; set; }
        /// <summary>
        /// Gets and sets the type of command being used.
        /// </summary>
        DataCommandType QueryType { get; set; }
        /// <summary>
        /// Gets the description of the SQL statement.
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Gets the new query timing setting.
        /// </summary>
        float QueryInterval { get; }
        /// <summary>
        /// Gets if query filters and execution are defined through data columns.
        /// </summary>
        bool Dynamic { get; }
        /// <summary>
        /// Gets the new query enabled setting.
        /// </summary>
        bool Show { get; }
        /// <summary>
        /// Gets the list of parameters defined for filtered SQL and Stored Procedures.
        /// </summary>
        QueryParameterCollection Parameters { get; }
        /// <summary>
        /// Gets the list of result names used for query output headers.
        /// </summary>
        string[] DataFields { get; }
        /// <summary>
        /// Gets the list of project-defined names matching the result names.
        /// </summary>
        string[] DataFieldFriendlyNames { get; }
    }
}
