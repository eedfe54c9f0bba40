using System.IO;
namespace Privifen.Library.Communications.Xrtd.Adapters
{
    /// <summary>
    /// Represents a network formatter that understands(parses) the
    /// structure of an incoming request according to a given protocol.
    /// </summary>
    public interface IProtocolAdapter
    {
    /// <summary>
        /// Interprets one request at a time based on the current protocol type.
        /// </summary>
        /// <param name="message">The request to be interpreted.</param>
        /// <returns>The request interpreted from the message.</returns>
        XrtdRequest ProcessMessage(byte[] message);

        /// <summary>
        /// Interprets one request at a time based on the current protocol type.
        /// </summary>
        /// <param name="message">The request to be interpreted.</param>
        /// <returns>The request interpreted from the message.</returns>
        XrtdRequest ProcessMessage(Stream message);

        /// <summary>
        /// Interprets one set of data at a time based on the current protocol type.
        /// </summary>
        /// <param name="data">The request to be interpreted.</param>
        /// <param name="bytes">The length of the data buffer array.</param>
        /// <returns>The list of full-formed message requests received so far.</returns>
        XrtdMessageCollection ProcessData(byte[] data, int bytes);
    }
}
