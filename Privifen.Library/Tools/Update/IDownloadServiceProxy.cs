namespace Privifen.Library.Tools.Update
{
    public interface IDownloadServiceProxy
    {
        /// <summary>
        /// Fetches the update named by request and writes it to localFilePath.
        /// </summary>
        void DownloadUpdate(string request, string localFilePath);
    }
}
