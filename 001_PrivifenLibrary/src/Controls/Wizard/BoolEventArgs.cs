using System;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// Event data for a BoolEventHandler.
    /// </summary>
    public class BoolEventArgs : EventArgs
    {
    }
}
