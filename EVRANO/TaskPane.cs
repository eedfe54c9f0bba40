using System;
using System.Diagnostics;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The pane under the header in the actions pane: the current sheet's settings and its
    /// ranges in a property grid, and below them the traffic the ports received and sent. Its
    /// methods may be called from any thread.
    /// </summary>
    internal class TaskPane : UserControl
    {
        private PropertyGrid propertyGrid = new PropertyGrid();
        private ListView traffic = new ListView();

        public TaskPane()
        {
            propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.Name = "Settings";
            traffic.Dock = DockStyle.Bottom;
            traffic.Name = "Traffic";
            traffic.View = View.Details;
            traffic.Columns.Add("Port");
            traffic.Columns.Add("Time");
            traffic.Columns.Add("Data");
            Controls.Add(propertyGrid);
            Controls.Add(traffic);
            Name = "TaskPane";
            DataInput.MonitorStream += new MonitorStream(Monitor);
            Globals.DisplayManager.MonitorStream += new MonitorStream(Monitor);
            // The handle is made on the thread that creates the pane, so calls from other threads
            // go to it even before the pane is shown.
            CreateHandle();
        }

        protected override void Dispose(bool disposing)
        {
            DataInput.MonitorStream -= new MonitorStream(Monitor);
            Globals.DisplayManager.MonitorStream -= new MonitorStream(Monitor);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lists what a port received or sent.
        /// </summary>
        private void Monitor(string transport, DateTime time, string log)
        {
            OnUiThread(delegate { traffic.Items.Add(new ListViewItem(new string[] { transport, time.ToString("T"), log })); });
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

        /// <summary>
        /// A range's setting changed: a changed column title is written to the title row, the
        /// title row is highlighted where it now is, and the title and data are read again.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            RangeSetting range = null;
            for (GridItem item = e.ChangedItem; (item != null) && (range == null); item = item.Parent)
            {
                if (item.Value is Header)
                {
                    Globals.MessageDispatcher.DispatchHeaderMessage2Excel((Header)item.Value);
                }
                range = item.Value as RangeSetting;
            }
            if (range != null)
            {
                Globals.MessageDispatcher.DispatchHighlightTitleRangeMessage2Excel(range);
                Globals.MessageDispatcher.DispatchRefreshTitleMessage2Excel(range, new UpdateRange(range, true));
                Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(range, new UpdateRange(range, false));
            }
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
