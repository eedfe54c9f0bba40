using System.Web.Services.Protocols;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// SOAP header (in and out) carrying the session name and the call authorization, signed by the
    /// client on the way in and by the server on the way out.
    /// </summary>
    public class AuthorizationHeader : SoapHeader
    {
        public string SessionName;
        public byte[] CallAuthorization;
        public byte[] Signature;
    }
}
