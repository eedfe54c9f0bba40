using System;
using System.IO;
using System.Xml;

namespace Privifen.Tests.Data
{
    /// <summary>
    /// The data folders live under CommonApplicationData, shared by every test that uses them:
    /// those tests run one at a time (collection "CommonApplicationData") and call Clean.
    /// </summary>
    public static class CommonData
    {
        public static readonly string Root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Deletes the file or folder at path, then each parent folder left empty, up to Root.
        /// </summary>
        public static void Clean(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
            else if (Directory.Exists(path))
                Directory.Delete(path, true);
            for (string folder = Path.GetDirectoryName(path); folder.Length > Root.Length; folder = Path.GetDirectoryName(folder))
            {
                if (!Directory.Exists(folder) || Directory.GetFileSystemEntries(folder).Length > 0)
                    break;
                Directory.Delete(folder);
            }
        }

        /// <summary>
        /// A parameter value as a web gateway hands it on: an array of XML nodes.
        /// </summary>
        public static XmlNode[] Nodes(string text)
        {
            return new XmlNode[] { new XmlDocument().CreateTextNode(text) };
        }
    }
}
