using System.Web;

namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// Status codes of responses. They are the HTTP status numbers, so a response can be sent
    /// under the Http scheme as it is.
    /// </summary>
    public sealed class XrtdStatus
    {
        public const int CodeOk = 200;
        public const int CodeNoContent = 204;
        public const int CodeBadRequest = 400;
        public const int CodeServiceUnavailable = 503;

        private XrtdStatus()
        {
        }

        /// <summary>
        /// Gets the description of a status code, such as "OK" for 200.
        /// </summary>
        public static string StatusMessage(int statusCode)
        {
            return HttpWorkerRequest.GetStatusDescription(statusCode);
        }
    }
}
