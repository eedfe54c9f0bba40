namespace Privifen.Library.Tools.Update
{
    /// <summary>
    /// Represents <see cref="IUpdateService">UpdateService</see> information needed for a proxy.
    /// </summary>
    public interface IUpdateServiceProxy : IUpdateService
    {
        /// <summary>
        /// Address of the update service the proxy calls.
        /// </summary>
        string Url{get;set;}
    }
}
