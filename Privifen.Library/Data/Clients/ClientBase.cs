/*
 * Abstract base for data clients that run a DataCommand and return the result as a DataSet. It
 * keeps the command for subclasses and a started flag that Start and Stop toggle. Subclasses
 * supply ExecuteQuery and Dispose.
 */
using System;
using System.Data;
using System.Net.Sockets;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Discovery;
using System.Web.Services.Protocols;
using System.CodeDom;

namespace Privifen.Library.Data.Clients
{
    /// <summary>
    /// Summary description for ClientBase.
    /// </summary>
    public abstract class ClientBase : IDisposable
    {
        protected DataCommand command;
        private bool isStarted;

        protected ClientBase(DataCommand command)
        {
            // A client cannot exist without a command, so a null argument throws
            // ArgumentNullException.
            if (null == command)
                throw new ArgumentNullException("DdsClient() command cannot be null");
            this.command = command;
        }

        public abstract DataSet ExecuteQuery();

        private bool IsStarted
        {
            get
            {
                return this.isStarted;
            }
        }


        /// <summary>
        /// Start and Stop only set the flag. Overrides need to call the base to keep the flag in
        /// step.
        /// </summary>
        public virtual void Start()
        {
            isStarted = true;
        }

        public virtual void Stop()
        {
            isStarted = false;
        }

        #region IDisposable Members
        /// <summary>
        /// Method to release the client's resources
        /// </summary>
        public abstract void Dispose();
        #endregion
    }
}
