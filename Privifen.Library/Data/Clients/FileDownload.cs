/*
 * Downloads files listed in a DataCommand's parameters to local paths. The constructor reads the
 * text of each parameter's first XML node as "source|destination" and stores it in a two-column
 * table. ExecuteQuery walks that table, puts relative destinations under a shared content folder,
 * downloads each file to a ".tmp" file and swaps it in only after success. When a download fails,
 * an existing copy older than the command's expiration time is deleted. A failure on one pair
 * never stops the others, and ExecuteQuery always returns null.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Net;

namespace Privifen.Library.Data.Clients
{
	/// <summary>
	/// Client for downloading files
	/// </summary>
	internal class FileDownload : ClientBase
	{
		/// <summary>
		/// Static, so every instance resolves relative destinations under the same folder inside
		/// CommonApplicationData.
		/// </summary>
		private static string destRoot = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			"Privifen", "VNet4", "Content");
		/// <summary>
		/// One row per command parameter: column 0 holds the source URL and column 1 the
		/// destination path.
		/// </summary>
		private string[,] sourceDest;
		private bool disposed = false;
		/// <summary>
		/// Initializes a new instance of the object
		/// </summary>
		public FileDownload(DataCommand command) : base(command)
		{
			// Make sure the destination root is there
			Directory.CreateDirectory(destRoot);

			// Prepare a client
			sourceDest = new string[this.command.Parameters.Count, 2];
			for (int x = 0; x < this.command.Parameters.Count; x++)
			{
				// Split up the parameter into source andn destination
				XmlNode[] sqlXmlPath = (XmlNode[]) this.command.Parameters[x].ParameterValue;
				string path = sqlXmlPath[0].InnerText;
				string[] split = path.Split('|');
				// A value without a '|' leaves its row null, and the path setup in ExecuteQuery
				// then skips that row.
				if (split.Length >= 2)
				{
					sourceDest[x, 0] = split[0];
					sourceDest[x, 1] = split[1];
				}
			}
		}

		/// <summary>
		/// Calls destructor after gc disposal
		/// </summary>
		~FileDownload()
		{
			Dispose(false);
		}

		/// <summary>
		/// Disposes of this object
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleanup objects
		/// </summary>
		/// <param name="disposing">Called from disposal or garbage collection</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
			}
			disposed = true;
		}

		/// <summary>
		/// Downloads one or more files based on a source and destionation URL
		/// </summary>
		/// <returns></returns>
		public override DataSet ExecuteQuery()
		{
			WebClient client = new WebClient();

			string source = string.Empty;
			string dest = string.Empty;
			string tempFile = string.Empty;

			// Length counts every element of the 2D array, so halving it gives the row count: 3
			// parameters give 6 elements and 3 passes.
			for (int x = 0; x < sourceDest.Length / 2; x++)
			{
				// Get the path data fields for this index
				try
				{
					source = sourceDest[x, 0];
					dest = sourceDest[x, 1];

					// If this is not an absolute path, put the file in the common app content area
					if (!Path.IsPathRooted(dest))
					{
						// For example "img\a.png" becomes the content root followed by
						// "img\a.png".
						dest = Path.Combine(destRoot, dest);
					}

					// Create a folder
					Directory.CreateDirectory(Path.GetDirectoryName(dest));

					// Use a temp file
					tempFile = dest + ".tmp";
				}
				catch { continue; }

				// Try to download the file with a temp name
				try
				{
					// Downloading to the temp name leaves the current destination file untouched
					// if the transfer fails partway.
					client.DownloadFile(source, tempFile);

					// If that worked, delete the actual destination file
					if (File.Exists(dest))
					{
						File.Delete(dest);
					}

					// Rename the temp file since it was downloaded correctly
					File.Move(tempFile, dest);
				}
				catch
				{
					// The download failed.  If a file exists and it is past its 
					// last write date + the expiration, get rid of it.  This will only happen 
					// when the download does not work after a period of time for this particular file.
					CheckFileExpiration(dest);
				}
			}

			client.Dispose();
			return null;
		}

		#region internals
		private void CheckFileExpiration(string file)
		{
			if (this.command.DataExpirationTime > 0 && File.Exists(file))
			{
				// Check the expiration date.  If its past that date, try to delete it
				DateTime lastWrite = File.GetLastWriteTime(file);
				// DataExpirationTime is compared against the file's age in seconds: with 3600, a
				// file last written 7200 seconds ago is deleted.
				if ((DateTime.Now - lastWrite).TotalSeconds > this.command.DataExpirationTime)
				{
					try
					{
						// This can fail if the file is in use
						File.Delete(file);
					}
					catch
					{
						Trace.WriteLine("Error deleting file " + file);
					}
				}
			}
		}
		#endregion
	}
}
