using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Privifen.Library.Data.Did {
	/// <summary>
	/// Provides a .ini file summary
	/// </summary>
	/// <remarks>
	/// The InputTemplateFile class is used to parse and display a Privifen .ini file
	/// </remarks>
	[Serializable]
	public partial class InputTemplateFile : CollectionBase, IDisposable {

		#region Constants

		/// <summary>
		/// Buffer size passed to GetPrivateProfileString for every string read, so a name or
		/// description longer than this comes back cut short rather than failing.
		/// </summary>
		public const int MaxValueLength = 500;
		private const string templateSectionName = "Template";
		private const string numFieldsKeyName = "NumFields";
		private const string descKeyName = "Description";
		private const string fieldKeyNameFormat = "Field{0}";
		private const string nameKeyName = "Name";
		private const string lengthKeyName = "Length";

		#endregion


		#region Private Members

		private string path;	// The path to the template file
		private bool disposed;	// Indicates if this instance has been disposed

		#endregion

		#region Import external .dll functions

		/// <summary>
		/// String import function from kernel32.dll
		/// </summary>
		/// <param name="sectionName">Reference name to access the section</param>
		/// <param name="keyName">Reference name to access the item</param>
		/// <param name="defaultValue">The default value to place in the arguement if not found</param>
		/// <param name="returnedString">The returned arguement (must be defined with the proper size)</param>
		/// <param name="size">The maximum size of the arguements values</param>
		/// <param name="fileName">The file to query</param>
		/// <returns>An unsigned integer representing the number of values found</returns>
		[DllImport("kernel32.dll")]
		private static extern uint GetPrivateProfileString(
		   string sectionName, 
		   string keyName, 
		   string defaultValue, 
		   [Out] StringBuilder returnedString, 
		   int size, 
		   string fileName);

		/// <summary>
		/// Integer import function from kernel32.dll
		/// </summary>
		/// <param name="sectionName">Reference name to access the section</param>
		/// <param name="keyName">Reference name to access the integer</param>
		/// <param name="defaultValue">The default value to use if a match is not found</param>
		/// <param name="fileName">The file to query</param>
		/// <returns>An integer</returns>
		[DllImport("kernel32.dll")]
		private static extern int GetPrivateProfileInt (
			string sectionName, 
			string keyName,
			int defaultValue, 
			string fileName);
		
		#endregion

		#region Constructors/Dispose 

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">The file to parse</param>
		public InputTemplateFile(string path) {
			// Throws InvalidOperationException when the path is empty or the file does not exist.
			Load(path);
		}

		/// <summary>
		/// Load a new input template file
		/// </summary>
		/// <param name="path">The file to parse</param>
		/// <exception cref="InvalidOperationException">Thrown when the path IsNullOrEmpty or not a valid file</exception>
		public void Load(string path) {
			// Initialize the template
			Initialize();

			// Save the path and validate it
			this.path = path;
			// Runs after the list is cleared and the path is stored, so a failed load leaves an
			// empty list and the rejected path.
			Validate();

			// Get each template item
			GetString(templateSectionName, descKeyName, "");				// Template description
			// A missing or unreadable NumFields gives 0, and so does a non-positive count; either
			// way no fields are loaded.
			int numFields = GetInt(templateSectionName, numFieldsKeyName, 0);	// Number of fields in the template

			// Declare repeated vars
			string fieldName;
			string name;
			int length;
			// Fields are packed end to end. Lengths 3, 5 and 4 give offsets 0, 3 and 8, and the
			// record spans 12 characters.
			int currentOffset = 0;

			// Create the list of InputTemplateFields
			for (int iField = 0; iField < numFields; iField++) {
				// Sections are numbered from 1, so iField 0 reads section Field1.
				fieldName = String.Format(fieldKeyNameFormat, iField + 1);				// Is Field{0}

				// Get the field name (i.e. Field1 Name)
				name = GetString(fieldName, nameKeyName, "");
				// A field with no name is skipped without advancing the offset, so it takes no
				// room in the record.
				if ((name == null) || (name.Length < 1)) continue;

				// Get the field length
				length = GetInt(fieldName, lengthKeyName, 0);
				// A missing, zero or negative length is skipped the same way. The next field takes
				// this offset.
				if (length < 1) continue;

				// Field is valid -> add it
				List.Add(new InputTemplateItem(name, currentOffset, length));

				// Add length to offset
				currentOffset += length;
			}
		}

		/// <summary>
		/// Initializes the class
		/// </summary>
		public void Initialize() {
			// Remove each item in the list and set
			// the path to null
			List.Clear();
			// Until Load succeeds again, the profile reads use this null path.
			path = null;
		}

		/// <summary>
		/// Validates that the file exists
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws exception when:
		/// - Path is null or empty
		/// - Path does not exist
		/// </exception>
		private void Validate() {
			// Validate that path is an object
			if (path == null || path.Length < 1) {
				throw new InvalidOperationException("Path cannot be empty");
			}

			// Validate that path exists
			if (!File.Exists(path)) {
				// Existence is checked only here. A file removed later makes the reads return
				// their defaults instead of throwing.
				throw new InvalidOperationException("Path does not exist");
			}
		}

		/// <summary>
		/// Retrieves a PrivateProfileString from kernel32.dll
		/// </summary>
		/// <param name="sectionName">Reference name to access the section</param>
		/// <param name="keyName">Reference name to access the key</param>
		/// <param name="defaultValue">The default value to return if a match is not found</param>
		/// <returns>A string</returns>
		private string GetString(string sectionName, string keyName, string defaultValue) {
			// Declare a new string builder and get the string
			StringBuilder returnedString = new StringBuilder(InputTemplateFile.MaxValueLength);

			// Get the private profile string
			GetPrivateProfileString(sectionName, keyName, defaultValue, returnedString, returnedString.Capacity, path);

			// Return the string value
			return returnedString.ToString();
		}

		/// <summary>
		/// Retrieves a PrivateProfileInt from kernel32.dll
		/// </summary>
		/// <param name="sectionName">Reference name to access the section</param>
		/// <param name="keyName">Reference name to access the key</param>
		/// <param name="defaultValue">The default value to return if a match is not found</param>
		/// <returns>An integer</returns>
		private int GetInt(string sectionName, string keyName, int defaultValue) {
			// Returns defaultValue when the key or section is absent.
			return GetPrivateProfileInt(sectionName, keyName, defaultValue, path);
		}

		#endregion

		#region Destructor/Dispose

		/// <summary>
		/// Finalize method
		/// </summary>
		~InputTemplateFile() {
			// Passes false so the item list is not touched during finalization.
			Dispose(false);
		}

		/// <summary>
		/// Dispose our object
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Handles cleanup
		/// </summary>
		/// <param name="disposing">true if unmanaged are to be cleared</param>
		protected virtual void Dispose(bool disposing) {
			// Items are cleared only on an explicit Dispose. Repeat calls do nothing.
			if (!this.disposed) {
				if (disposing) {
					// Clear resources
					Clear();
				}
			}

			// Indicate resources have been disposed
			this.disposed = true;
		}
		#endregion
	}
}
