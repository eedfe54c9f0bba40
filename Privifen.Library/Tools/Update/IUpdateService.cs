namespace Privifen.Library.Tools.Update
{
    public interface IUpdateService
    {
        /// <summary>
        /// Reports the current version and the list of files that make up an update.
        /// </summary>
        string GetCurrentVersion();
        string[] GetUpdateFileList();
    }
}
