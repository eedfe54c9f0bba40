using System.Windows.Forms;

namespace Privifen.Sports.About
{
    /// <summary>
    /// The about box: the product's title and version, and the text of a rich-text file.
    /// </summary>
    public class formAbout : Form
    {
        private string title;
        private string version;
        private string filePath;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
    }
}
