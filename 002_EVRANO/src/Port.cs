using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// The port dialog: the serial, TCP and UDP ports that EVRANO sends to and receives from.
    /// </summary>
    internal class Port : Form
    {
    }
}
