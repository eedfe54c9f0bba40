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
        /// Told what a range display sent: the transport, the time and the text.
        /// </summary>
        public MonitorStream MonitorStream;

        public void AddDisplay(RangeSetting setting)
        {
        }

        public void Button_Click(KeySetting key)
        {
        }

        public void UpdateFunctionButtons()
        {
        }
    }
}
