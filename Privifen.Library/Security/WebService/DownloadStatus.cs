using System;
using System.Collections;
using System.Xml.Serialization;
namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// Represents a collection of <see cref="FileDownloadStatus"/> instances.
    /// </summary>
    public class DownloadResults : CollectionBase
    {
        /// <summary>
        /// Shared sentinel with no files whose Successful is always false.
        /// </summary>
        [XmlIgnore]
        internal static readonly DownloadResults Failure;

        private bool successful = true;

        /// <summary>
        /// Initializes a new instance of <see cref="Library.Security.WebService.DownloadResults"/>.
        /// </summary>
        public DownloadResults()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Library.Security.WebService.DownloadResults"/> with the given <paramref name="filesDownloaded"/>.
        /// </summary>
        /// <param name="filesDownloaded">The list of files downloaded.</param>
        public DownloadResults(FileDownloadStatus[] filesDownloaded)
        {
            foreach (FileDownloadStatus file in filesDownloaded)
            {
                Add(file);
            }
        }

        /// <summary>
        /// Gets a flag indicating if the download was successful.
        /// </summary>
        public bool Successful
        {
            get
            {
                // A result is successful only when the collection-level flag is set and every file
                // succeeded; an empty collection with the flag set counts as successful.
                if (!successful) return false;
                
                foreach (FileDownloadStatus fileStatus in List)
                {
                    if (!fileStatus.Successful) return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Removes the temporary files created as a result of a <see cref="DownloadResults"/>.
        /// </summary>
        public void CleanUp()
        {
            // The count is captured first because removals shrink the list; index only advances
            // past entries whose file was not found.
            int count = Count;
            int index = 0;

            for (int i = 0; i < count; i++ )
            {
                FileDownloadStatus fileStatus = this[index];
                // Entries whose local file is missing are kept, so after cleanup the collection
                // holds only those entries.
                if (System.IO.File.Exists(fileStatus.LocalPath))
                {
                    // The file is deleted before the entry is removed, so a failed delete throws
                    // and leaves the entry in place.
                    System.IO.File.Delete(fileStatus.LocalPath);
                    Remove(fileStatus);
                }
                else
                {
                    index++;
                }
            }
        }

        static DownloadResults()
        {
            // Created here so the private successful flag can be cleared on the shared instance.
            Failure = new DownloadResults(new FileDownloadStatus[0]);
            Failure.successful = false;
        }

        /// <summary>
        /// Gets or sets the <see cref="Library.Security.WebService.FileDownloadStatus"/> at the specified <paramref name="index"/>.
        /// </summary>
        public FileDownloadStatus this[int index]
        {
            get
            {
                return (FileDownloadStatus)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Adds the given <paramref name="value"/> to the DownloadResults.
        /// </summary>
        /// <param name="value">The <see cref="Library.Security.WebService.FileDownloadStatus"/> to add.</param>
        public int Add(FileDownloadStatus value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Gets the index of the <see cref="Library.Security.WebService.FileDownloadStatus"/> found in the DownloadResults.
        /// </summary>
        /// <param name="value">The <see cref="Library.Security.WebService.FileDownloadStatus"/> to find.</param>
        public int IndexOf(FileDownloadStatus value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a <see cref="Library.Security.WebService.FileDownloadStatus"/> into the DownloadResults at the specified <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index to insert the <see cref="Library.Security.WebService.FileDownloadStatus"/> at.</param>
        /// <param name="value">The <see cref="Library.Security.WebService.FileDownloadStatus"/> to insert.</param>
        public void Insert(int index, FileDownloadStatus value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes the given <see cref="Library.Security.WebService.FileDownloadStatus"/> if it exists in the DownloadResults.
        /// </summary>
        /// <param name="value">The <see cref="Library.Security.WebService.FileDownloadStatus"/> to remove.</param>
        public void Remove(FileDownloadStatus value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Determines if the DownloadResults contains the given <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The <see cref="Library.Security.WebService.FileDownloadStatus"/> to search for.</param>
        /// <returns>If the DownloadResults contains the given value.</returns>
        public bool Contains(FileDownloadStatus value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// These hooks make every insert, removal and replacement reject values that are not
        /// FileDownloadStatus.
        /// </summary>
        protected override void OnInsert(int index, Object value)
        {
            OnValidate(value);
        }

        protected override void OnRemove(int index, Object value)
        {
            OnValidate(value);
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            OnValidate(newValue);
        }

        protected override void OnValidate(Object value)
        {
            if (!(value is FileDownloadStatus))
            {
                throw new ArgumentException("Value must be of type FileDownloadStatus.");
            }
        }
    }

    /// <summary>
    /// Represents the results of a download of a file from the workstation to the data client.
    /// </summary>
    public class FileDownloadStatus
    {
        /// <summary>
        /// Indicates if the download of the requested file was successful.
        /// </summary>
        public bool Successful;

        /// <summary>
        /// Contains information about the exception that occured while attempting to download 
        /// the requested file. This value will be non-null if any exceptions occured.
        /// </summary>
        [XmlIgnore]
        public Exception ErrorException;

        /// <summary>
        /// The name of the requested file on the local machine after the download completes.
        /// </summary>
        public string LocalPath;

        /// <summary>
        /// The original location of the requested file on the remote machine.
        /// </summary>
        public string OriginalName;
    }
}
