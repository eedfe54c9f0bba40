using System;
using System.Diagnostics;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The pane under the header in the actions pane: the current sheet's settings and its
    /// ranges in a property grid. Its methods may be called from any thread.
    /// </summary>
    internal class TaskPane : UserControl
    {
        private PropertyGrid propertyGrid = new PropertyGrid();

        public TaskPane()
        {
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.Name = "Settings";
            Controls.Add(propertyGrid);
            Name = "TaskPane";
        }

        /// <summary>
        /// The titles of the shown ranges changed.
        /// </summary>
        public void CooperateHeaderChange()
        {
            OnUiThread(delegate { propertyGrid.Refresh(); });
        }

        /// <summary>
        /// Shows the sheet that became current.
        /// </summary>
        public void CooperateWithSheetChange(SheetSetting setting)
        {
            OnUiThread(delegate { propertyGrid.SelectedObject = setting; });
        }

        /// <summary>
        /// The ports changed.
        /// </summary>
        public void CooperatePortChange()
        {
            OnUiThread(delegate { propertyGrid.Refresh(); });
        }

        private void OnUiThread(MethodInvoker action)
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TaskPane: " + ex.Message);
            }
        }
    }
}
