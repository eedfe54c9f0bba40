using System;
using System.Diagnostics;
using System.Net.Sockets;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Sends a request as XRTD text over a new TCP connection to the host and port of
	/// request.Host ("tcp://host:port"). No reply is read.
	/// </summary>
	public class XrtdTcpAgent : IXrtdAgent
	{
		public XrtdTcpAgent()
		{
		}

		public XrtdResponse DoRequest(XrtdRequest request)
		{
			TcpClient tcpClient = null;
			XrtdResponse response = new XrtdResponse();
			try
			{
				Uri uri = new Uri(request.Host);
				// The receiver must not route the request back to a tcp agent.
				request.Host = "localhost";

				tcpClient = new TcpClient(uri.Host, uri.Port);
				request.WriteTo(tcpClient.GetStream());

				response.SetStatus(XrtdStatus.CodeOk);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("XrtdTcpAgent - " + ex.Message);
				response.SetStatus(XrtdStatus.CodeServiceUnavailable);
			}
			finally
			{
				if (tcpClient != null)
					tcpClient.Close();
			}
			return response;
		}
	}
}
