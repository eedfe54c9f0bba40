using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The columns dialog: the titles, sizes and order of a range's columns.
    /// </summary>
    internal class HeaderConfig : Form
    {
        /// <summary>
        /// The columns as the last Execute left them.
        /// </summary>
        internal static Header[] Headers;

        internal static void Execute(Header[] headers)
        {
            Headers = headers;
        }
    }
}
