using System;
using System.Windows.Forms;
using Privifen.Library.Communications.Xrtd;
using System.IO.Ports;

namespace Privifen.Library.Communications.Rs232
{
    /// <summary>
    /// Delegate for forwarding serial-received data to virtual terminals.
    /// </summary>
    public delegate byte[] DataReceivedHandler(byte[] data);
    /// <summary>
    /// Describes serial parity
    /// </summary>
    public enum DataParity
    {
        /// <summary>
        /// Interprets no parity
        /// </summary>
        None,
        /// <summary>
        /// Interprets odd parity
        /// </summary>
        Odd,
        /// <summary>
        /// Interprets even parity
        /// </summary>
        Even,
        /// <summary>
        /// Interprets mark parity
        /// </summary>
        Mark
    }
    /// <summary>
    /// Describes serial stop bit.
    /// </summary>
    public enum DataStopBit
    {
        /// <summary>
        /// Interprets one serial stop bit.
        /// </summary>
        One,
        /// <summary>
        /// Interprets one and one-half serial stop bit.
        /// </summary>
        OneFive,
        /// <summary>
        /// Interprets two serial stop bit.
        /// </summary>
        Two
    }
}
