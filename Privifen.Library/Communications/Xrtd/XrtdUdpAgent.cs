using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Sends a request as XRTD text in datagrams to the host and port of request.Host
	/// ("udp://host:port"). No reply is read.
	/// </summary>
	public class XrtdUdpAgent : IXrtdAgent
	{
		public XrtdUdpAgent()
		{
		}

		public XrtdResponse DoRequest(XrtdRequest request)
		{
			XrtdUdpClient udpClient = null;
			XrtdResponse response = new XrtdResponse();
			try
			{
				Uri uri = new Uri(request.Host);
				// The receiver must not route the request back to a udp agent.
				request.Host = "localhost";
				IPEndPoint endPoint = new IPEndPoint(XrtdSource.ResolveAddress(uri.Host), uri.Port);

				MemoryStream stream = new MemoryStream();
				request.WriteTo(stream);
				stream.Position = 0;

				udpClient = new XrtdUdpClient();
				udpClient.Send(stream, endPoint);

				response.SetStatus(XrtdStatus.CodeOk);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("XrtdUdpAgent - " + ex.Message);
				response.SetStatus(XrtdStatus.CodeServiceUnavailable);
			}
			finally
			{
				if (udpClient != null)
					udpClient.Close();
			}
			return response;
		}
	}
}
