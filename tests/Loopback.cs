/*
 * Loopback networking helpers for tests. Free ports come from binding to port 0 and reading the
 * port the system chose. The receivers bind at once and hand back a function that blocks later, so
 * a test calls ReceiveTcp or ReceiveUdp, passes the port to the code under test, runs it, then
 * calls the function. Waits throw an xunit failure after ten seconds.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Privifen.Tests
{
    /// <summary>
    /// Loopback peers for the tests: free ports, and listeners that keep what arrives.
    /// </summary>
    public static class Loopback
    {
        public static int FreeTcpPort()
        {
            // Port 0 makes the system pick an unused port; Stop releases it, so something else may
            // claim it before the caller binds.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// Accepts one connection on a new listener and returns all it sends until it closes.
        /// </summary>
        public static Func<byte[]> ReceiveTcp(out int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return () =>
            {
                try
                {
                    // Poll counts microseconds, so 10000000 is ten seconds; without it a missing
                    // sender would block AcceptTcpClient forever.
                    Assert(listener.Server.Poll(10000000, SelectMode.SelectRead), "no connection");
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        MemoryStream received = new MemoryStream();
                        // CopyTo returns only once the sender closes its end, so senders must
                        // close the connection.
                        client.GetStream().CopyTo(received);
                        return received.ToArray();
                    }
                }
                finally
                {
                    // The listener is stopped even on failure, so the returned function accepts at
                    // most one connection.
                    listener.Stop();
                }
            };
        }

        /// <summary>
        /// Binds a new UDP client on loopback and returns a function reading its next datagram.
        /// </summary>
        public static Func<byte[]> ReceiveUdp(out int port)
        {
            UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // After 10000 ms without a datagram, Receive throws instead of blocking.
            client.Client.ReceiveTimeout = 10000;
            port = ((IPEndPoint)client.Client.LocalEndPoint).Port;
            return () =>
            {
                try
                {
                    IPEndPoint from = null;
                    return client.Receive(ref from);
                }
                finally
                {
                    // Closing here makes a second call of the returned function fail.
                    client.Close();
                }
            };
        }

        public static void SendTcp(int port, byte[] data)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                // Disposing the client closes the connection, which ends the receiver's CopyTo.
                client.GetStream().Write(data, 0, data.Length);
            }
        }

        public static void SendUdp(int port, byte[] data)
        {
            using (UdpClient client = new UdpClient())
            {
                client.Send(data, data.Length, "127.0.0.1", port);
            }
        }

        /// <summary>
        /// Waits up to ten seconds for an event to be set.
        /// </summary>
        public static void Wait(WaitHandle handle, string what)
        {
            Assert(handle.WaitOne(10000), what + " did not happen");
        }

        static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new Xunit.Sdk.XunitException(message);
        }
    }
}
