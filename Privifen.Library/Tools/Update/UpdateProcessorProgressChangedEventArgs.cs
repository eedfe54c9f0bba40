using System.ComponentModel;
namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// Progress of the update processor, as a percentage and a user state.
    /// </summary>
    internal class UpdateProcessorProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public UpdateProcessorProgressChangedEventArgs(int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
        }
    }
}
