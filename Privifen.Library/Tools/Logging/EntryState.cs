namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// Defines the Entry states available when modifying an existent database entry.
    /// </summary>
    internal enum EntryState
    {
        /// <summary>
        /// Tracks whether an existing entry must be written back, removed or left alone.
        /// </summary>
        Unchanged,
        Modified,
        Deleted
    }
}
