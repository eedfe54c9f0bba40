/*
 * Sends a request once as a single UDP datagram to the host and port parsed from request.Host as a
 * URI. The host name is resolved through XrtdSource.ResolveAddress, and no reply is awaited.
 * Success gives CodeOk; any exception gives CodeBadRequest with the traced message.
 */
using System;

using System.IO;

using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    public class XrtdUdpAgentEx : XrtdAgent
    {
        private IPAddress localAddress = IPAddress.Any;

        public XrtdUdpAgentEx(string transport)
            : base(transport)
        {
        }

        public IPAddress LocalAddress
        {
            get { return localAddress; }
            set { localAddress = value; }
        }

        public override XrtdResponse DoRequest(XrtdRequest request)
        {
            UdpClient udpClient = null;
            XrtdResponse response = new XrtdResponse();

            try
            {
                Uri uri = new Uri(request.Host);
                // The URI is parsed before Host is overwritten, so any Host the adapter serialises
                // reads "localhost". The caller's request object keeps that change.
                request.Host = "localhost";

                IPAddress address = XrtdSource.ResolveAddress(uri.Host);
                IPEndPoint ipEndPoint = new IPEndPoint(address, uri.Port);

                MemoryStream memStream = (MemoryStream)adapter.ConvertRequestToStream(request);

                udpClient = new UdpClient();
                // The whole packet goes out as one datagram of Length bytes from the underlying
                // buffer, which may be longer than the data. A null stream from a failed
                // conversion throws here and becomes CodeBadRequest.
                udpClient.Send(memStream.GetBuffer(), (int)memStream.Length, ipEndPoint);
                memStream.Close();

                response.StatusCode = XrtdStatus.CodeOk;
                response.StatusDescription = XrtdStatus.StatusMessage(response.StatusCode);

                return response;
            }
            catch (Exception ex)
            {
                string msg = "XrtdUdpAgentEx/DoRequest: " + ex.Message;
                response.StatusCode = XrtdStatus.CodeBadRequest;
                response.StatusDescription = msg;
                Trace.WriteLine(msg);
            }
            finally
            {
                if (udpClient != null)
                {
                    // The client is closed on every path once it has been created.
                    udpClient.Close();
                }
            }
            return response;
        }
    }
}
