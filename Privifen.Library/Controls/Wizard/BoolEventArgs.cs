using System;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// Event data for a BoolEventHandler.
    /// </summary>
    public class BoolEventArgs : EventArgs
    {
        private bool value;

        public BoolEventArgs(bool value)
        {
            this.value = value;
        }

        /// <summary>Gets the value the event reports</summary>
        public bool Value
        {
            get { return this.value; }
        }
    }
}
