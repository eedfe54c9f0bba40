using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The pane under the header in the actions pane: the current sheet's settings.
    /// </summary>
    internal class TaskPane : UserControl
    {
        public void CooperateHeaderChange()
        {
        }

        public void CooperateWithSheetChange(SheetSetting setting)
        {
        }

        public void CooperatePortChange()
        {
        }
    }
}
