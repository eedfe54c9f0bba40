/*
 * Sends a request once over a new TCP connection to the host and port parsed from request.Host as
 * a URI. It reports CodeOk as soon as the bytes are written and reads no reply; any exception
 * gives CodeBadRequest.
 */
using System;

using System.IO;
using System.IO.Ports;

using System.Diagnostics;

using System.Net.Sockets;

using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    public class XrtdTcpAgentEx : XrtdAgent
    {
        public XrtdTcpAgentEx(string transport)
            : base(transport)
        {
        }

        public override XrtdResponse DoRequest(XrtdRequest request)
        {
            TcpClient tcpClient = null;
            XrtdResponse response = new XrtdResponse();

            try
            {
                Uri uri = new Uri(request.Host);
                // The URI is parsed before Host is overwritten, so any Host the adapter serialises
                // reads "localhost". The caller's request object keeps that change.
                request.Host = "localhost";
                MemoryStream memStream = (MemoryStream)adapter.ConvertRequestToStream(request);

                tcpClient = new TcpClient(uri.Host, uri.Port);
                // WriteTo copies the whole buffer regardless of position, which Ertd packets leave
                // at the end.
                memStream.WriteTo(tcpClient.GetStream());
                memStream.Close();

                response.StatusCode = XrtdStatus.CodeOk;
                response.StatusDescription = XrtdStatus.StatusMessage(response.StatusCode);

                return response;
            }
            catch (Exception ex)
            {
                string msg = "XrtdTcpAgentEx/DoRequest: " + ex.Message;
                response.StatusCode = XrtdStatus.CodeBadRequest;
                response.StatusDescription = msg;
                Trace.WriteLine(msg);
            }
            finally
            {
                if (tcpClient != null)
                {
                    // The connection is closed on every path once it exists.
                    tcpClient.Close();
                }
            }
            return response;
        }
    }
}
