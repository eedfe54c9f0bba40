using System;
using System.Data;

namespace Privifen.Library.Data.Clients
{
    /// <summary>
    /// Summary description for TextFileClient.
    /// </summary>
    class TextFileClient : ClientBase
    {
        #region Constructor
        /// <summary>
        /// Construct and initialize client
        /// </summary>
        public TextFileClient(DataCommand command)
            : base(command)
        {
        }

        #region Destructor
        /// <summary>
        /// Destructor for class
        /// </summary>                
        ~TextFileClient()
        {
            // Passes false so the managed branch is skipped during finalization.
            Dispose(false);
        }
        #endregion Destructor
        #endregion Constructor

        #region IDisposable Members
        private bool disposed = false;
        /// <summary>
        /// Method to release the client's resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no resources yet. disposed is set on every call, so repeated calls do nothing
        /// further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Do nothing if the object has already been disposed of.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources here.
                }
            }

            disposed = true;
        }
        #endregion

        /// <summary>
        /// Always returns null; this client produces no DataSet.
        /// </summary>
        public override DataSet ExecuteQuery()
        {
            return null;
        }
    }
}
