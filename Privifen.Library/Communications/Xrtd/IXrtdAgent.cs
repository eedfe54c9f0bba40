namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// Describes a request-and-respone agent that can use any stream-based
    /// protocol for communication between two locations.
    /// </summary>
    public interface IXrtdAgent
    {
        /// <summary>
        /// Returns a response to a given request.
        /// </summary>
        /// <param name="request">The request to be interpreted.</param>
        /// <returns>The result of the request or null if no data is returned.</returns>
        XrtdResponse DoRequest(XrtdRequest request);
    }
}
