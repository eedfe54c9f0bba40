namespace Privifen.Library.Data
{
    /// <summary>
    /// Indicates the command type to use when executing a database command.
    /// </summary>
    public enum DataCommandType
    {
        /// <summary>
        /// Values match System.Data.CommandType so they can be cast directly; XPath has no database
        /// counterpart.
        /// </summary>
        StoredProcedure = 4,    // System.Data.CommandType.StoredProcedure
        TableDirect = 512,      // System.Data.CommandType.TableDirect, doesn't exist before version 2.0
        Text = 1,               // System.Data.CommandType.Text
        /// <summary>
        /// Default equals Text, so ToString on the value 1 may give either name.
        /// </summary>
        Default = 1,            // 1 - Text
        XPath = 2               // Non-database command type
    }
}
