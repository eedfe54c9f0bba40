using System;
using System.Collections;
using System.Diagnostics;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The display manager: a RangeDisplay for each data range, which sends the range to the
    /// ports its keys name.
    /// </summary>
    internal class Display
    {
        /// <summary>
        /// Keyed by the range ID.
        /// </summary>
        private Hashtable displays = new Hashtable();

        /// <summary>
        /// Told what a range display sent: the transport, the time and the text.
        /// </summary>
        public MonitorStream MonitorStream;

        /// <summary>
        /// Gives the range its display, once.
        /// </summary>
        public void AddDisplay(RangeSetting setting)
        {
            try
            {
                if (!displays.Contains(setting.ID))
                {
                    displays.Add(setting.ID, new RangeDisplay(this, setting));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Display/AddDisplay: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the key's script on the display of the key's range.
        /// </summary>
        public void Button_Click(KeySetting key)
        {
            RangeDisplay display = (RangeDisplay)displays[key.Row.DataRangeID];
            if (display != null)
            {
                display.ButtonClick_Fired(key.Row.ID);
            }
        }

        /// <summary>
        /// Drops the timed senders whose commands the keys no longer hold.
        /// </summary>
        public void UpdateFunctionButtons()
        {
            foreach (RangeDisplay display in displays.Values)
            {
                display.UpdateFunctionButtons();
            }
        }
    }
}
