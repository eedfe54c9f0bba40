// Stand-in for the docking library's DockingWindowListMenuItem
// (Darwen.Windows.Forms.Controls.Docking): a menu item that lists the panes of a control, each
// checked while it is shown; clicking one hides or shows that pane.
using System.Windows.Forms;

namespace Darwen.Windows.Forms.Controls.Docking
{
    public class DockingWindowListMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Lists the panes (child controls) of control, and those added to it later.
        /// </summary>
        public void Initialise(Control control)
        {
            DropDownItems.Clear();
            foreach (Control pane in control.Controls)
            {
                AddPane(pane);
            }
            control.ControlAdded += delegate(object sender, ControlEventArgs e) { AddPane(e.Control); };
        }

        private void AddPane(Control pane)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(pane.Text.Length > 0 ? pane.Text : pane.Name);
            item.CheckOnClick = true;
            item.Checked = true;
            item.CheckedChanged += delegate { pane.Visible = item.Checked; };
            DropDownItems.Add(item);
        }
    }
}
