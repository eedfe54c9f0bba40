/*
 * Wraps UdpClient so that every constructor throws away the socket the base class created and
 * installs its own IPv4 datagram socket, configured before it is bound. Options such as
 * ReuseAddress and the buffer sizes are set first because they must be in place before Bind,
 * DisableConnectionReset runs next, and Bind comes last. Send(Stream) splits a stream into
 * datagrams through the base Send.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace Privifen.Library.Communications.Xrtd
{
	public class XrtdUdpClient : UdpClient
	{
		public XrtdUdpClient()
		{
			// The base constructor has already made a socket, so it is closed first to release
			// that handle before the Client property is replaced.
			Client.Close();
			this.Client = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Dgram,
				System.Net.Sockets.ProtocolType.Udp);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			DisableConnectionReset();
			// Port 0 lets the operating system pick a free port, and LocalEndPoint then reports
			// the one it chose.
			Client.Bind(new IPEndPoint(IPAddress.Any, 0));
		}
		public XrtdUdpClient(IPAddress localAddress)
		{
			Client.Close();
			this.Client = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Dgram,
				System.Net.Sockets.ProtocolType.Udp);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			DisableConnectionReset();
			Client.Bind(new IPEndPoint(localAddress, 0));

		}
		/// <summary>
		/// The port is bound as given, and this constructor does not set ReuseAddress.
		/// </summary>
		public XrtdUdpClient(int port)
		{
			Client.Close();
			this.Client = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Dgram,
				System.Net.Sockets.ProtocolType.Udp);
			DisableConnectionReset();
			Client.Bind(new IPEndPoint(IPAddress.Any, port));
		}
		public XrtdUdpClient(int port, int rxBuffer, int txBuffer)
		{
			Client.Close();
			this.Client = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Dgram,
				System.Net.Sockets.ProtocolType.Udp);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, rxBuffer);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, txBuffer);
			DisableConnectionReset();
			Client.Bind(new IPEndPoint(IPAddress.Any, port));
		}
		public XrtdUdpClient(IPAddress localAddress, int port, int rxBuffer, int txBuffer)
		{
			Client.Close();
			this.Client = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Dgram,
				System.Net.Sockets.ProtocolType.Udp);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, rxBuffer);
			Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, txBuffer);
			DisableConnectionReset();
			Client.Bind(new IPEndPoint(localAddress, port));
		}

		/// <summary>
		/// Sets SIO_UDP_CONNRESET off. The control code exists on Windows only; elsewhere there
		/// is nothing to turn off.
		/// </summary>
		void DisableConnectionReset()
		{
			try
			{
				// A failure here is ignored, so construction still succeeds and the socket keeps
				// its default reset behavior.
				Client.IOControl(unchecked((int)0x9800000C), BitConverter.GetBytes((uint)0), null);
			}
			catch (SocketException)
			{
			}
		}

		public Socket Socket
		{
			get {return this.Client;}
		}

		public IPEndPoint LocalEndPoint
		{
			get {return (IPEndPoint)this.Client.LocalEndPoint;}
		}

		public int Send(Stream source, IPEndPoint endPoint)
		{
			int totalSent = 0;

			// Each read of up to 8192 bytes goes out as one datagram to endPoint, with no framing
			// between pieces. If Read fills the buffer each time, a 20000-byte stream gives
			// datagrams of 8192, 8192 and 3616 bytes. An empty stream sends nothing and returns 0.
			byte[] buffer = new byte[8192];
			int count;
			while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				totalSent += base.Send(buffer, count, endPoint);
			}
			return totalSent;
		}
	}
}
