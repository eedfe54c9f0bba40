using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// The ITF dialog: writes a range's columns as an ITF template file.
    /// </summary>
    internal class Itf : Form
    {
    }
}
