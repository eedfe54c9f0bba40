using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// The mapping dialog: which package fields go to which columns of a range.
    /// </summary>
    internal class MappingConfig : Form
    {
        internal static void Execute(DataMap map)
        {
        }
    }
}
