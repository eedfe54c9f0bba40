using System;

namespace Privifen.Library.Communications.Rs232
{
    #region RS232 hardware timeout exception
    /// <summary>
    /// Class used to represent a hardware timeout exception.
    /// </summary>
    public class Rs232TimeoutException : Rs232PortException
    {
        #region Constructors
        /// <summary>
        /// Constructor that accepts a message that will be displayed when
        /// the rs-232 port exception has been raised.
        /// </summary>
        /// <param name="message">The message that will be displayed.</param>
        public Rs232TimeoutException(string message) :
            base(message)
        {
        }

        /// <summary>
        /// Constructor that accepts a message to be displayed along with a
        /// specific error code that was supplied from the device driver.
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="lastError">The error code recieved from the device driver</param>
        public Rs232TimeoutException(string message, Int32 lastError) :
            base(message, lastError)
        {

        }

        /// <summary>
        /// Constructor that accepts a message to be displayed as well as the original
        /// inner exception that occurred for debugging purposes.
        /// </summary>
        /// <param name="message">The message to be displayed.</param>
        /// <param name="innerException">The inner exception that occurred.</param>
        public Rs232TimeoutException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
        #endregion
    }
    #endregion
}
