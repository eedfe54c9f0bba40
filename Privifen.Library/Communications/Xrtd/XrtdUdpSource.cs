using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Globalization;

using Privifen.Library.Communications.Xrtd.Adapters;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Summary description for XrtdUdpSource.
	/// </summary>
	public class XrtdUdpSource : XrtdSource, System.IDisposable
	{
		// Constants
		const int			timeToLive		= 255;

		// Memebers
		Thread				serverThread;
		IPAddress			localAddress	= IPAddress.Any;
		XrtdUdpClient		client;
		IPAddress			multicastAddress;
		int					packetCount;
		IProtocolAdapter	adapter;

		// Construction
		public XrtdUdpSource()
		{
		}
		
		public XrtdUdpSource(string transport)
			: base(transport)
		{
		}

		// Properties
		public IPAddress	LocalAddress	
		{
			get
			{

				return localAddress;
				
			}
				
			set
			{
				
				localAddress = value;
				
			}
				
		}
		
		public static bool IsMulticastAddr(IPAddress hostIp)
		{
			// Make Sure Not Null
			if ( hostIp == null )
				return false;

			// Transport
			byte[] hostAddress = hostIp.GetAddressBytes();

			// Check For 224.0.0.0 To 239.255.255.255
			if ( hostAddress[0] >= 224 && hostAddress[0] <= 239 )
				return true;

			return false;
		}
		
		/// <summary>
		/// Any address whose first octet is 255 gives true.
		/// </summary>
		public static bool IsBroadcastAddr(IPAddress hostIp)
		{
			// Make Sure Not Null
			if ( hostIp == null )
				return false;

			// Transport
			byte[] hostAddress = hostIp.GetAddressBytes();

			// Check For 255.255.255.255
			if ( hostAddress[0] == 255 )
				return true;
			
			return false;
		}
		
		// Methods
		public override bool Listen()
		{
			// Create Adpater
			adapter = this.CreateAdapter();

			// Uri
			Uri uri = new Uri(this.Transport);

			// Setup Client
			client = new XrtdUdpClient(localAddress,uri.Port,65536,65536);
			// The URI host picks the multicast group, and its port is bound locally.
			// multicastAddress stays null for other hosts, so Dispose skips the drop.
			IPAddress hostIp = ResolveAddress(uri.Host);

			// Check For Mutlicast Addr
			if ( IsMulticastAddr(hostIp) == true )
			{
				// Setup
				multicastAddress = hostIp;

				// Join Group
				client.JoinMulticastGroup(hostIp,timeToLive);
			}

			// Setup
			this.serverThread				= new Thread(new ThreadStart(DoListen)); 
			// The thread is not a background thread, so it keeps the process alive until the
			// receive loop ends.
			this.serverThread.Name	= "XrtdUdpSource";

			// Start			
			this.serverThread.Start();

			// Ok
			return false;
		}

		public override void Stop()
		{
			// Suppress Errors
			try
			{
				// Close
				this.Dispose();
			}
			catch ( Exception ex )
			{
				Trace.WriteLine("XrtdUdpSource - " + ex.ToString());
			}
		}
		
		public void Dispose()
		{
			// Suppress Errors
			try
			{

				// The group is dropped before the client is closed, because dropping needs the
				// open client.
				if ( adapter is IDisposable )
			
					((IDisposable)(adapter)).Dispose();
			
				// Drop Group
				if ( multicastAddress != null )
				{
					// Drop Group
					client.DropMulticastGroup(multicastAddress);
					// Cleared so that a repeated Stop or Dispose does not drop the group again.
					multicastAddress = null;
				}

				// Close Client
				if ( client != null )
					client.Close();
			}
			catch ( Exception ex )
			{
				Trace.WriteLine("XrtdUdpSource - " + ex.ToString());
			}
		}
		
		// DoListen
		void DoListen()
		{
			try
			{
				// Do Listen
				this.DoListenInner();
			}
			catch ( ThreadInterruptedException ex )
			{
				Trace.WriteLine(ex.ToString());
			}
			catch ( Exception ex )
			{
				EventLogUtility.WriteEntry(ex);
			}
		}
		
		// DoListen
		public void DoListenInner()
		{
			// Only a failing Receive, as when the client is closed, ends this loop. The exception
			// is written to the console, and the thread then exits.
			try
			{
				// Settings
				IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any,0);

				// Read Datagrams
				for ( ; ; )
				{
					// Read Data Grams
					byte[] dataGram = client.Receive(ref remoteIpEndPoint);

					// A datagram that fails to process is written to the console and dropped, and the
					// loop reads the next one.
					try
					{
						// Dump
						packetCount++;

						// Dump
						this.NotifyReceiveBytes(dataGram,dataGram.Length);

						// Process Datagram
						XrtdMessageCollection 	requests = adapter.ProcessData(dataGram,dataGram.Length);
						// A null collection means no dispatch and no reply for this datagram.
						if ( requests != null )
						{
							foreach ( XrtdMessage message in requests )
							{
								// Check Response
								XrtdRequest request = (XrtdRequest)message;
								request.From = "udp://" + remoteIpEndPoint.ToString();
								request.SetRemoteIpEndPoint(remoteIpEndPoint);
								request.LocalHost = "udp://" + client.LocalEndPoint.ToString();
								request.AsyncRemoteHost = "udp://" + remoteIpEndPoint.Address  + ":" + client.LocalEndPoint.Port;

								// Dispatch Request
								XrtdResponse response = this.DispatchRequest(request);
								if ( response != null )
								{
									// Tranport
									byte[] buffer = Encoding.ASCII.GetBytes(response.ToString());

									// Finished Response
									this.client.Send(buffer,buffer.Length,remoteIpEndPoint);

									// Dispose
									response.Dispose();
									response = null;
								}
							}
						}
					}
					catch ( Exception ex )
					{
						// Output
						Console.WriteLine(ex.Message);
					}
				}
			}
			catch ( Exception ex )
			{
				// Output
				Console.WriteLine(ex.Message);
			}
		}
		
		// Equality + HashCode
		public static bool operator == (XrtdUdpSource xrtdSourceA, XrtdUdpSource xrtdSourceB)
		{
			// Equality compares ToString case-insensitively. GetHashCode lowercases it, so equal
			// sources hash alike.
			return Object.Equals(xrtdSourceA, xrtdSourceB);
		}
		
		public static bool operator != (XrtdUdpSource xrtdSourceA, XrtdUdpSource xrtdSourceB)
		{
			return !Object.Equals(xrtdSourceA, xrtdSourceB);
		}
		
		public override bool Equals(object compare)
		{
			// Make Sure Not Null
			if ( Object.ReferenceEquals(compare, null) )
				return false;

			// Compare
			if ( String.Compare(this.ToString(),compare.ToString(),true,CultureInfo.InvariantCulture) == 0 )
				return true;

			// Compare
			return false;
		}
		
		public override int GetHashCode()
		{
			return this.ToString().ToLower(CultureInfo.InvariantCulture).GetHashCode();
		}
		
		public override string ToString()
		{
			// Allocate Buffer
			StringBuilder buffer = new StringBuilder(base.ToString());

			// Append
			buffer.Append(", ");
			buffer.Append(this.LocalAddress.ToString());

			// Return String
			return buffer.ToString();
		}
	}
}
