using System;
using System.IO;
using Privifen.Library.Tools.Update;
namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// Downloads a list of files through an <see cref="IDownloadServiceProxy"/>, each into a
    /// temporary file of its own.
    /// </summary>
    public class BatchDownloader
    {
        private IDownloadServiceProxy downloadServiceProxy;

        /// <summary>
        /// Raised as each file starts, with its index in the list and the number of files.
        /// </summary>
        public event DownloadStatusEventHandler DownloadStatus;

        public BatchDownloader(IDownloadServiceProxy downloadServiceProxy)
        {
            this.downloadServiceProxy = downloadServiceProxy;
        }

        /// <summary>
        /// Downloads every file of the list. A file that fails is kept in the results with its
        /// exception, and the rest are still downloaded.
        /// </summary>
        public DownloadResults DownloadFiles(string[] fileList)
        {
            DownloadResults results = new DownloadResults();
            for (int i = 0; i < fileList.Length; i++)
            {
                if (DownloadStatus != null)
                    DownloadStatus(this, new DownloadStatusEventArgs(i, fileList.Length));

                FileDownloadStatus fileStatus = new FileDownloadStatus();
                fileStatus.OriginalName = fileList[i];
                fileStatus.LocalPath = Path.GetTempFileName();
                try
                {
                    downloadServiceProxy.DownloadUpdate(fileList[i], fileStatus.LocalPath);
                    fileStatus.Successful = true;
                }
                catch (Exception e)
                {
                    fileStatus.ErrorException = e;
                }
                results.Add(fileStatus);
            }
            return results;
        }
    }
}
