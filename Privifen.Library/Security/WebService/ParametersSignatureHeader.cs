using System.Web.Services.Protocols;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// SOAP header carrying the client's signature of a web method's plain parameters.
    /// </summary>
    public class ParametersSignatureHeader : SoapHeader
    {
        public byte[] Signature;
    }
}
