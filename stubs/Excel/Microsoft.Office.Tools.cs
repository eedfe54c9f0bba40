// Stand-in for Microsoft.Office.Tools (the VSTO runtime's document-level controls): the actions
// pane, a plain UserControl that stacks its controls and that the host docks beside the sheet.
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public class ActionsPane : UserControl, ISupportInitialize
    {
        /// <summary>
        /// The pane of the workbook host item that is its container, which the host shows.
        /// </summary>
        public ActionsPane(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeServiceProvider,
            string primaryCookie, object container, string identifier)
        {
            Name = identifier;
            Microsoft.Office.Tools.Excel.Workbook workbook = container as Microsoft.Office.Tools.Excel.Workbook;
            if (workbook != null)
            {
                workbook.Native.ActionsPane = this;
            }
        }

        /// <summary>
        /// Stacks the controls from the top in the order they were added; the last one takes
        /// the rest of the pane.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            foreach (Control control in Controls)
            {
                control.Dock = DockStyle.Top;
            }
            e.Control.Dock = DockStyle.Fill;
            e.Control.BringToFront();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
