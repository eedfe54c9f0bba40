using System;
namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// Event signature for progress changes of the update processor.
    /// </summary>
    internal delegate void UpdateProcessorProgressChangedHandler(Object sender, UpdateProcessorProgressChangedEventArgs e);
}
