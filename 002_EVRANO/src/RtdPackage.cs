using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// The package dialog: the suites of packages that input ports receive.
    /// </summary>
    internal class RtdPackage : Form
    {
    }
}
