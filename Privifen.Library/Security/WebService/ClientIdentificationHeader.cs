using System;
using System.Web.Services.Protocols;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// SOAP header naming the calling client.
    /// </summary>
    public class ClientIdentificationHeader : SoapHeader
    {
        public Guid ClientId;
    }
}
