using System;
using System.Text;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Runtime;
using System.Diagnostics;
using System.Globalization;

using DataInterfaceDefinition = Privifen.Library.Data.Did.DataInterfaceDefinition;
using Privifen.Library.Data.Did;
using Privifen.Library.Xml;

namespace Privifen.Library.Data
{
    /// <summary>
    /// Describes a data source: provider, connection string, data interface definition
    /// and related settings, persisted as XML in the data source folder.
    /// </summary>
	public class DataSource : IDisposable, ICloneable
	{
        #region Variables
        /// <summary>
        /// The extension is stored without the dot. The search pattern and the persist path both
        /// add it, giving "*.dsrc" and "Plant.dsrc".
        /// </summary>
        public const string FileExtension = "dsrc";
        public const string SpecialFolderId = "<DataSources>";
        private string name;
        private bool disposed = false;

        private string provider;
        private string connectionString;
        private string didName;
        private string xslStyleSheetPath;
		private DataInterfaceDefinition did;

        /// <summary>
        /// Both lists start empty rather than null, so Copy and ToString can add to or walk them
        /// before anything is loaded.
        /// </summary>
        private StringCollection listenerUris = new StringCollection();
        private StringCollection dataFileDownloads = new StringCollection();

        private static string companyFolderName = "Privifen";
        private static string ddsFolderName = "DDS";
        private static string dataSourceFolderName = "DataSources";
        #endregion

        #region Properties
        public string Name
        {
            get { return name; }
        }

        [XmlIgnore]
        public static string DDSFolderName
        {
            get { return DataSource.ddsFolderName; }
            set { DataSource.ddsFolderName = value; }
        }

        [XmlIgnore]
        public static string DataSourceFolderName
        {
            get { return DataSource.dataSourceFolderName; }
            set { DataSource.dataSourceFolderName = value; }
        }

        /// <summary>
        /// Each read creates any missing level of CommonApplicationData\Privifen\DDS\DataSources,
        /// so callers can read or write without checking the folder first. Changing DDSFolderName
        /// or DataSourceFolderName moves every later Load, Save and search.
        /// </summary>
        public static string SystemDataSourcesPath
        {
            get
            {
                string programDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string companyFolderPath = Path.Combine(programDataPath, DataSource.companyFolderName);

                if (!Directory.Exists(companyFolderPath))
                    Directory.CreateDirectory(companyFolderPath);

                string ddsFolderPath = Path.Combine(companyFolderPath, DataSource.ddsFolderName);
                if (!Directory.Exists(ddsFolderPath))
                    Directory.CreateDirectory(ddsFolderPath);

                string dataSourceFolderPath = Path.Combine(ddsFolderPath, DataSource.dataSourceFolderName);
                if (!Directory.Exists(dataSourceFolderPath))
                    Directory.CreateDirectory(dataSourceFolderPath);

                return dataSourceFolderPath;
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Loads all the DataSource(s) located in this system
        /// </summary>
        /// <returns>An array of DataSource objects</returns>
        public static DataSource[] GetSystemDataSources()
        {
            string sourceSearch = String.Format("*.{0}", DataSource.FileExtension);

            // GetFiles returns full paths. Load reduces each one to its file name again through
            // GetPersistPath.
            string[] files = Directory.GetFiles(DataSource.SystemDataSourcesPath, sourceSearch);
            ArrayList list = new ArrayList();
            DataSource dataSource;

            foreach (string fileName in files)
            {
                // Load returns null for a file it cannot read, so one bad file is left out instead
                // of failing the whole list.
                dataSource = DataSource.Load(fileName);
                if (dataSource != null)
                {
                    list.Add(dataSource);
                }
            }

            // An empty folder gives an empty array, never null.
            return (DataSource[])(list.ToArray(typeof(DataSource)));
        }

        #endregion

        #region Instance Methods
        /// <summary>
        /// Persists the data source to the data source folder.
        /// </summary>
        public void Save(string name)
        {
            // Any folder or extension in the name is discarded, so the file always goes to the
            // data source folder. Save does not set Name; only Load does.
            string persistPath = GetPersistPath(name);

            FileStream fileStream = null;
            try
            {
                // FileMode.Create truncates an existing file, so saving under an existing name
                // overwrites that data source.
                fileStream = File.Open(persistPath, FileMode.Create);
                DataSource.Serializer.Serialize(fileStream, this);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Loads a DataSource from the specified name.
        /// </summary>
        /// <param name="name">Name of the DataSource.  Can be the full path or the file name of the DataSource.</param>
        /// <returns>DataSource as loaded from disk</returns>
        public static DataSource Load(string name)
        {
            // The directory part of the name is ignored. A full path to another folder still
            // resolves into the data source folder.
            string persistPath = GetPersistPath(name);

            // See if this data source exists
            if (!File.Exists(persistPath))
                return null;

            FileStream fileStream = null;
            try
            {
                fileStream = File.Open(persistPath, FileMode.Open);
                // A malformed or locked file raises here and ends in the catch below, which turns
                // it into a null result.
                DataSource source = (DataSource)DataSource.Serializer.Deserialize(fileStream);

                // Name has no setter, so XmlSerializer never writes it. It is rebuilt from the
                // file name on every load.
                source.name = Path.GetFileNameWithoutExtension(name);

                return source;
            }
            catch (Exception e)
            {
                // Output exception to trace for debugging purposes, then
                // gracefully ignore exceptions.
                Trace.WriteLine(e.ToString());
                return null;
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Creates a potential DataSource path based upon the file name.
        /// </summary>
        /// <param name="name">Name may contain the complete path, filename, or file extension.</param>
        /// <returns>Returns full path with file name and extension.</returns>
        public static string GetPersistPath(string name)
        {
            // Strip away the path (if exists) and the file extension (if exists)
            // in order to add the path and correct extension.
            name = Path.GetFileNameWithoutExtension(name);
            // Only the last extension is stripped. For example, "C:\x\Plant.old.dsrc" becomes
            // "Plant.old", then "Plant.old.dsrc" in the data source folder.
            string sourceName = String.Format("{0}.{1}", name, DataSource.FileExtension);

            // Return the path of the store (within our DATA folder) so that we can persist from now until
            // we can load from the same path again.
            return Path.Combine(DataSource.SystemDataSourcesPath, sourceName);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// The finalizer passes false so the definition object is not touched from the finalizer
        /// thread.
        /// </summary>
        ~DataSource()
        {
            Dispose(/* disposing */ false);
        }

        /// <summary>
        /// Dispose of the Data Interface Definition
        /// </summary>
        public void Dispose()
        {
            this.Dispose(/* disposing */ true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Main Dispose Method
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls harmless; the definition is disposed at most
            // once.
            if (!this.disposed)
            {
                if (disposing)
                {
				    if (did != null)
				    {
                        did.Dispose();
                        did = null;
                    }
                }
            }

            this.disposed = true;
        }
        #endregion

        #region Serializer
        private static XmlSerializer Serializer
        {
            get
            {
                // Load and Save take their serializer from XmlSerializerCache instead of
                // constructing one per call.
                return XmlSerializerCache.GetXmlSerializer(typeof(DataSource));
            }
        }
        #endregion

        #region Public Properties
        public string Provider
        {
            get { return provider; }
            set { provider = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public string DidName
        {
			get { return didName; }
			set { didName = value; }
		}

		/// <summary>
		/// Did is read-only, so it is not serialized; only DidName is persisted. The definition is
		/// loaded on first read. That read throws when DidName is empty, and returns null when the
		/// definition file is missing, in which case each read tries again.
		/// </summary>
		public DataInterfaceDefinition Did
		{
			get 
			{
				if( did == null )
					LoadDid();

				return did;
			}
		}

        public StringCollection ListenerUris
        {
			get { return listenerUris; }
            set { listenerUris = value; }
        }

        /// <summary>
        /// Each download is written as a &lt;File&gt; element inside the list.
        /// </summary>
        [XmlArrayItem(ElementName="File")]
        public StringCollection DataFileDownloads
        {
            get { return dataFileDownloads; }
            set { dataFileDownloads = value; }
        }

        public string XslStyleSheetPath
        {
            get { return xslStyleSheetPath; }
            set { xslStyleSheetPath = value; }
        }

		#endregion

		#region Public Methods
        public void LoadDid()
        {
            // The old definition is disposed and cleared first, so a call that throws or finds no
            // file leaves Did null.
            if (did != null)
            {
                did.Dispose();
            }
            did = null;
            if (didName == null || didName.Length < 1)
            {
                throw new InvalidOperationException("Must set Did name before loading");
            }
            string didPath = DataInterfaceDefinition.GetDidPath(didName);

            // A missing definition file is not an error; Did simply stays null.
            if (!File.Exists(didPath))
                return;

            DataInterfaceDefinition definition = new DataInterfaceDefinition();
            definition.Load(didPath);
            // ListenerUris is replaced by the definition's single ListenerUri, discarding any URIs
            // read from the .dsrc file.
            listenerUris.Clear();
            if (definition.ListenerUri != null && definition.ListenerUri.Length > 0)
            {
                listenerUris.Add(definition.ListenerUri);
            }
            did = definition;
        }

        /// <summary>
        /// This copies the settings, making new string lists. It does not copy Name or the loaded
        /// definition; the copy loads its own definition when Did is first read.
        /// </summary>
        public void Copy(DataSource source)
        {
            Provider = source.Provider;
            ConnectionString = source.ConnectionString;
            this.DidName = source.DidName;
            ListenerUris.Clear();
            if (source.listenerUris != null)
            {
                foreach (string uri in source.listenerUris)
                {
                    listenerUris.Add(uri);
                }
            }
            dataFileDownloads.Clear();
            if (source.dataFileDownloads != null)
            {
                foreach (string file in source.dataFileDownloads)
                {
                    dataFileDownloads.Add(file);
                }
            }
            XslStyleSheetPath = source.XslStyleSheetPath;
        }
        public DataSource Clone()
        {
            // The clone has a null Name until it is saved and loaded again.
            DataSource dataSource = new DataSource();
            dataSource.Copy(this);
            return dataSource;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// DataSource.Equals(a, b) resolves to Object.Equals, which handles null operands. Two
        /// nulls compare equal and never reach the instance Equals.
        /// </summary>
        public static bool operator ==(DataSource sourceA, DataSource sourceB)
        {
            return DataSource.Equals(sourceA, sourceB);
        }

        public static bool operator !=(DataSource sourceA, DataSource sourceB)
        {
            return !(DataSource.Equals(sourceA, sourceB));
        }

		public override bool Equals(Object compare)
		{
            // Equality is decided by the ToString text. Provider, connection string, DidName,
            // listener URIs and downloads must match, in the same order; Name and
            // XslStyleSheetPath play no part.
            if (compare != null && String.Compare(this.ToString(), compare.ToString(), /* ignoreCase */ false, CultureInfo.InvariantCulture) == 0)
            {
				return true;
            }
            else
            {
				return false;
            }
		}
		
		public override int GetHashCode()
		{
            return ToString().ToLower(CultureInfo.InvariantCulture).GetHashCode();
		}
		#endregion

        #region Overrides
        /// <summary>
        /// Returns the Data Source object as a string
        /// </summary>
        /// <returns>Returns the string for the object</returns>
        public override string ToString()
        {
            // Fields are joined with ", ", for example "P, C, D, u1, f1". A null field adds
            // nothing but keeps its separator.
            StringBuilder output = new StringBuilder(Provider);
            output.Append(", ");
            output.Append(ConnectionString);
            output.Append(", ");
            output.Append(DidName);
            if (listenerUris != null)
            {
                foreach (string uri in listenerUris)
                {
                    output.Append(", ");
                    output.Append(uri);
                }
            }
            if (dataFileDownloads != null)
            {
                foreach (string file in dataFileDownloads)
                {
                   output.Append(", ");
                   output.Append(file);
                }
            }
            return output.ToString();
        }
        #endregion
    }
}
