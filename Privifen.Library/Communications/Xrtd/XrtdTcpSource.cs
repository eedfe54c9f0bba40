/*
 * Listen turns Transport into a URI and starts a TcpListener on LocalAddress at that URI's port.
 * It then starts a foreground thread that accepts clients until the listener is stopped. Each
 * client runs on its own background thread with its own adapter, reading chunks of up to 64 KiB
 * and sending every response as ASCII text. Stop calls Dispose, which stops the listener, and the
 * accept loop then ends through its exception handler. Connections that are already open run on
 * until their clients close them.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Privifen.Library.Communications.Xrtd.Adapters;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Listens on the TCP port of its transport. Each connection gets its own adapter and thread:
	/// what arrives is handed to ReceiveBytes, decoded and dispatched, and each response is
	/// written back on the connection.
	/// </summary>
	public class XrtdTcpSource : XrtdSource, System.IDisposable
	{
		Thread			serverThread;
		/// <summary>
		/// Defaults to all interfaces. Its value is read only when Listen runs, so it has to be set
		/// before Listen.
		/// </summary>
		IPAddress		localAddress	= IPAddress.Any;
		TcpListener		listener;

		public XrtdTcpSource()
		{
		}

		public XrtdTcpSource(string transport)
			: base(transport)
		{
		}

		public IPAddress LocalAddress
		{
			get { return localAddress; }
			set { localAddress = value; }
		}

		public override bool Listen()
		{
			Uri uri = new Uri(this.Transport);

			listener = new TcpListener(localAddress, uri.Port);
			listener.Start();

			// A new thread is foreground by default, so this accept thread keeps the process alive
			// until Stop is called.
			this.serverThread		= new Thread(new ThreadStart(DoListen));
			this.serverThread.Name	= "XrtdTcpSource";
			this.serverThread.Start();

			return true;
		}

		public override void Stop()
		{
			try
			{
				this.Dispose();
			}
			catch ( Exception ex )
			{
				Trace.WriteLine("XrtdTcpSource - " + ex.ToString());
			}
		}

		public void Dispose()
		{
			// Before Listen runs the listener is null, so Dispose then does nothing.
			if ( listener != null )
				listener.Stop();
		}

		void DoListen()
		{
			// Stop closes the listener, which ends the accept loop with an exception.
			try
			{
				for ( ; ; )
				{
					TcpClient connection = listener.AcceptTcpClient();
					Thread thread = new Thread(new ParameterizedThreadStart(DoConnection));
					thread.Name = "XrtdTcpSource connection";
					// Background threads let the process exit while clients are still connected.
					thread.IsBackground = true;
					thread.Start(connection);
				}
			}
			catch ( SocketException ex )
			{
				// Stopping the listener makes AcceptTcpClient throw a SocketException, which is
				// traced here. Any other exception goes to the event log.
				Trace.WriteLine("XrtdTcpSource - " + ex.Message);
			}
			catch ( Exception ex )
			{
				EventLogUtility.WriteEntry(ex);
			}
		}

		void DoConnection(object state)
		{
			TcpClient connection = (TcpClient)state;
			// One adapter per connection keeps any state it holds between reads tied to that
			// client only.
			IProtocolAdapter adapter = this.CreateAdapter();
			try
			{
				NetworkStream stream = connection.GetStream();
				IPEndPoint remote = (IPEndPoint)connection.Client.RemoteEndPoint;
				byte[] data = new byte[65536];
				int count;
				// Read returns 0 once the remote side closes the connection, and that ends the
				// loop.
				while ( (count = stream.Read(data, 0, data.Length)) > 0 )
				{
					// Copying gives the adapter an array of exactly count bytes, so the shared 64
					// KiB buffer can be reused by the next Read. For example, a 300-byte segment
					// becomes a 300-byte array.
					byte[] received = new byte[count];
					Array.Copy(data, received, count);
					this.NotifyReceiveBytes(received, count);

					XrtdMessageCollection requests = adapter.ProcessData(received, count);
					// A null collection means this read produced no requests, so the loop goes
					// back to reading.
					if ( requests == null )
						continue;

					foreach ( XrtdMessage message in requests )
					{
						// Every message from the adapter is treated as a request. Anything else
						// throws here, is caught below and ends the connection.
						XrtdRequest request = (XrtdRequest)message;
						request.From = "tcp://" + remote.ToString();
						request.SetRemoteIpEndPoint(remote);
						request.LocalHost = "tcp://" + connection.Client.LocalEndPoint.ToString();

						XrtdResponse response = this.DispatchRequest(request);
						if ( response != null )
						{
							// Encoding.ASCII turns any character outside 7-bit ASCII into '?'.
							byte[] buffer = Encoding.ASCII.GetBytes(response.ToString());
							stream.Write(buffer, 0, buffer.Length);
							response.Dispose();
						}
					}
				}
			}
			catch ( Exception ex )
			{
				Trace.WriteLine("XrtdTcpSource - " + ex.Message);
			}
			finally
			{
				// The finally block always runs, so the adapter is disposed and the socket closed
				// on every way out, including an exception or the client closing.
				if ( adapter is IDisposable )
					((IDisposable)adapter).Dispose();
				connection.Close();
			}
		}
	}
}
