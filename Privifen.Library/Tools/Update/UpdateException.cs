/*
 * Exception that carries an UpdateError code alongside the usual message; the one-argument
 * constructor uses String.Empty as the message, so handlers can branch on the code.
 */
using System;

namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// Represents an update error that ocurred.
    /// </summary>
    public class UpdateException : Exception
    {
        /// <summary>
        /// The update error code associated with the error.
        /// </summary>
        public readonly UpdateError UpdateError;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="updateError">The update error code associated with the error.</param>
        public UpdateException(UpdateError updateError)
            : this(updateError, String.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="updateError">The update error code associated with the error.</param>
        /// <param name="message">The exception message.</param>
        public UpdateException(UpdateError updateError, string message)
            : base(message)
        {
            // The field is readonly, so this constructor fixes the code for the exception's
            // lifetime.
            UpdateError = updateError;
        }
    }
}
