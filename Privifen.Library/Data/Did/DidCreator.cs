using System;
using System.IO;
using System.Collections;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// Creates data interface definitions.
	/// </summary>
	public sealed class DidCreator
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		private DidCreator()
		{
		}

		/// <summary>
		/// Create an instance of the class.
		/// </summary>
		/// <returns>An instance of the created object.</returns>
		public static IDid CreateNew()
		{
			// Returns an empty definition with the four typed tables and their relations already
			// built.
			return new DataInterfaceDefinition();
		}

		/// <summary>
		/// Create an instance from a file.
		/// </summary>
		/// <param name="filePath">The path of the file to load.</param>
		/// <returns>A Did loaded from the file.</returns>
		public static IDid CreateFromFile(string filePath)
		{
			DataInterfaceDefinition did=new DataInterfaceDefinition();
			did.Load(filePath);
			return did;
		}

		/// <summary>
		/// Create an instance from the specified name.
		/// </summary>
		/// <param name="name">The name of the Did.</param>
		/// <returns>The cerated Did with the specified name.</returns>
		public static IDid CreateByName(string name)
		{
			DataInterfaceDefinition did=new DataInterfaceDefinition();
			did.LoadByName(name);
			return did;
		}

		/// <summary>
		/// Create all of the system DIDs.
		/// </summary>
		/// <returns></returns>
		public static IDid[] CreateSystemDids()
		{
			// Get the available names.
			string[] names=GetSystemDidNames();
			// Create an output array.
			ArrayList output=new ArrayList(names.Length);
			// Populate the array.
			foreach(string name in names)
			{
				// A definition that fails to load is traced and left out, so the result may hold
				// fewer items than there are names; one bad file never stops the rest.
				try
				{	output.Add(CreateByName(name));	}
				catch(Exception e)
				{	System.Diagnostics.Trace.WriteLine("DataInterfaceDefinition - "+e.ToString());	}
			}
			// Convert and return the array.
			return (IDid[])output.ToArray(typeof(IDid));
		}

		/// <summary>
		/// Get the names of all the system DIDs.
		/// </summary>
		/// <returns>An array containing the names of the system DIDs.</returns>
		private static string[] GetSystemDidNames()
		{
			// Make sure the directory exists.
			string didDirectory=DataInterfaceDefinition.DidFolder;
			// DidFolder always creates the folder, so this branch is reached only if the folder is
			// removed in between.
			if(!Directory.Exists(didDirectory))
				return new string[0];
			// Get the files in the directory.
			string[] files=Directory.GetFiles(didDirectory);
			// Create an output array.
			ArrayList output=new ArrayList(files.Length);
			// Get the extension maintainer.
			string extension="." + DataInterfaceDefinition.FileExtension;
			// Loop through the files.
			string name;
			// The extension check ignores case, so .DID files also count.
			foreach(string file in files)
			{
				// Ignore files without the did extension.
				if(String.Compare(Path.GetExtension(file),extension,true)!=0)
					continue;
				// Get the filename, minus the extension.
				name=Path.GetFileNameWithoutExtension(file);
				// Add the name to the array.
				output.Add(name);
			}
			// Convert and return the array.
			return (string[])output.ToArray(typeof(string));
		}
	}
}
