/*
 * Carries a download progress position to event handlers: the current file index and the total
 * file count, both fixed at construction.
 */
using System;
namespace Privifen.Library.Security.WebService
{
    public class DownloadStatusEventArgs : EventArgs
    {
        public readonly int CurrentFileIndex;
        public readonly int TotalFilesCount;
        public DownloadStatusEventArgs(int currentFileIndex, int totalFilesCount)
        {
            CurrentFileIndex = currentFileIndex;
            TotalFilesCount = totalFilesCount;
        }
    }
}
