/*
 * Sends a request once over a serial port. XrtdRs232Source applies port settings taken from
 * request.Host, the adapter turns the request into bytes, and those bytes are written without
 * reading any reply. Success gives CodeOk; any exception gives CodeBadRequest with the traced
 * message.
 */
using System;

using System.Diagnostics;
using System.IO;
using System.IO.Ports;

using Privifen.Library.Communications.Rs232;
using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    public class XrtdRs232AgentEx : XrtdAgent
    {
        public XrtdRs232AgentEx(string transport)
            : base(transport)
        {
        }

        public override XrtdResponse DoRequest(XrtdRequest request)
        {
            Rs232Port port = new Rs232Port();
            XrtdResponse response = new XrtdResponse();

            try
            {
                XrtdRs232Source.SetPortProperties(port, request.Host);

                port.Open();
                // The cast expects the adapter to return a MemoryStream. A null from a failed
                // conversion throws at GetBuffer and ends up as CodeBadRequest.
                MemoryStream memStream = (MemoryStream)adapter.ConvertRequestToStream(request);
                // GetBuffer returns the underlying array, which may be longer than the packet
                // data, so only Length bytes are written.
                port.Write(memStream.GetBuffer(), 0, (int)memStream.Length);
                memStream.Close();

                response.SetStatus(XrtdStatus.CodeOk);
                return response;
            }
            catch (Exception ex)
            {
                string msg = "XrtdRs232AgentEx/DoRequest: " + ex.Message;
                response.StatusCode = XrtdStatus.CodeBadRequest;
                response.StatusDescription = msg;
                Trace.WriteLine(msg);
            }
            finally
            {
                // The port is closed and disposed on every path, so each request opens a fresh
                // port.
                if (port != null)
                {
                    port.Close();
                    port.Dispose();
                }
            }
            return response;
        }
    }
}
