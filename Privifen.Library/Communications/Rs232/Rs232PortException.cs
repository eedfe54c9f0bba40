using System;

namespace Privifen.Library.Communications.Rs232
{
    #region RS232 Port Exception
    /// <summary>
    /// Class used to denote an rs-232 port exception
    /// </summary>
    public class Rs232PortException : ApplicationException
    {
        #region Memebers
        /// <summary>
        /// Instance of the last error returned from a call to the the win32
        /// api
        /// </summary>
        private Int32 lastError;
        #endregion

        #region Properties
        /// <summary>
        /// Read-only access to the last error value of the hardware device.
        /// </summary>
        public Int32 LastError
        {
            // Reads zero when the exception was built from a message alone or with an inner
            // exception, since only the error-code constructor sets the field. Callers cannot tell
            // such a zero from a driver code of zero.
            get { return lastError; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor that accepts a message that will be displayed when
        /// the rs-232 port exception has been raised.
        /// </summary>
        /// <param name="message">The message that will be displayed.</param>
        public Rs232PortException(string message) : 
            base(message)
        {
        }

        /// <summary>
        /// Constructor that accepts a message to be displayed along with a
        /// specific error code that was supplied from the device driver.
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="lastError">The error code recieved from the device driver</param>
        public Rs232PortException(string message, Int32 lastError) :
            base(message)
        {
            // This is the only place the field is assigned, so the code is fixed once the
            // exception is built. Rs232TimeoutException reaches it through its own error-code
            // constructor.
            this.lastError = lastError;
        }

        /// <summary>
        /// Constructor that accepts a message to be displayed as well as the original
        /// inner exception that occurred for debugging purposes.
        /// </summary>
        /// <param name="message">The message to be displayed.</param>
        /// <param name="innerException">The inner exception that occurred.</param>
        public Rs232PortException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
        #endregion
    }
    #endregion
}
