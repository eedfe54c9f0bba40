namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// The kinds of update error that an <see cref="UpdateException"/> reports.
    /// </summary>
    public enum UpdateError
    {
        InternalFailure,
        InvalidCommandArguments,
        UpdateNotNeeded,
        FileDownloadFailure
    }
}
