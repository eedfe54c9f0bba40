using System;
using System.Collections.Generic;
using System.Collections;

namespace Privifen.Library.Tools
{
    /// <summary>
    /// Defines an Action that can be undone.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Performs an undo of an Action.
        /// <param name="modifiedObjects">The objects that have been modified 
        /// by the Action that has been undone.</param>
        /// </summary>
        void Undo(IList modifiedObjects);
    }
}
