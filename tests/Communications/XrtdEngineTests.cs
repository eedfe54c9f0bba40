/*
 * Exercises the XRTD engine end to end over loopback sockets. Each test maps a method name to an
 * agent, starts the engine, adds a source by transport URI, sends bytes to it, then blocks on
 * events before checking what the agent received. Recorder is that agent: it keeps the last
 * request and signals an AutoResetEvent, so the test thread waits until dispatch has happened
 * instead of racing it. DataPacket builds its bytes with the ERTD adapter's own encoder, so the
 * engine's decoder must read back exactly what the library writes. Each engine sits in a using
 * block, so its sockets close even when an assertion fails.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xunit;

namespace Privifen.Tests.Communications
{
    public class XrtdEngineTests
    {
        /// <summary>
        /// An agent that keeps the requests it is given.
        /// </summary>
        class Recorder : IXrtdAgent
        {
            /// <summary>
            /// This is written when the engine dispatches and is read by the test only after Done
            /// or RequestDispatched has fired, so the asserts never see an unset value.
            /// </summary>
            public XrtdRequest Last;
            public AutoResetEvent Done = new AutoResetEvent(false);

            public XrtdResponse DoRequest(XrtdRequest request)
            {
                Last = request;
                Done.Set();
                // A null response is enough here, because the tests check only what came in.
                return null;
            }
        }

        static byte[] DataPacket(string text)
        {
            XrtdRequest request = new XrtdRequest();
            // The command goes in as the numeric value of ErtdCommands.Data, written as decimal
            // text.
            request.Headers["Command"] = ((int)ErtdCommands.Data).ToString();
            request.Headers["DestinationBuffer"] = "0";
            request.Headers["UpdateMode"] = "1";
            // The first test expects this value back as "00007", so the round trip through the
            // packet pads it to five digits.
            request.Headers["Offset"] = "7";
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes(text));
            // ToArray copies the whole written content of the stream, whatever its position, so no
            // rewind is needed.
            return ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request)).ToArray();
        }

        [Theory]
        [InlineData("udp")]
        [InlineData("tcp")]
        public void SourceRaisesReceiveBytesAndDispatchesTheDecodedRequest(string scheme)
        {
            Recorder recorder = new Recorder();
            AutoResetEvent bytes = new AutoResetEvent(false);
            AutoResetEvent dispatched = new AutoResetEvent(false);
            // The free port is picked for the same kind of socket that the source will bind.
            int port = scheme == "udp" ? Loopback.FreeUdpPort() : Loopback.FreeTcpPort();
            using (XrtdEngine engine = new XrtdEngine())
            {
                // The ?protocol=rtd query on the source below makes its bytes decode into requests
                // that carry this method name.
                engine.MapMethod("RTD::DATA", recorder);
                engine.RequestDispatched += (listener, request, response) => dispatched.Set();
                engine.Start();
                XrtdSource source = engine.AddSource(scheme + "://127.0.0.1:" + port + "?protocol=rtd");
                // The handler is attached before the packet is sent, so the single send below is
                // seen.
                source.ReceiveBytes += (data, size) => bytes.Set();

                byte[] packet = DataPacket("ROW ONE");
                if (scheme == "udp")
                    Loopback.SendUdp(port, packet);
                else
                    Loopback.SendTcp(port, packet);

                // Raw bytes are confirmed first and dispatch second; both waits must pass before
                // recorder.Last is read.
                Loopback.Wait(bytes, "ReceiveBytes");
                // The README's example waits so for the agent to have had the request.
                Loopback.Wait(dispatched, "RequestDispatched");
                Assert.Equal("00007", recorder.Last.Headers["Offset"]);
                Assert.Equal("ROW ONE", Encoding.ASCII.GetString(((MemoryStream)recorder.Last.Body).ToArray()));
                // From carries the sender's address under the source's scheme; the sender's port
                // varies, so only the prefix is checked.
                Assert.StartsWith(scheme + "://127.0.0.1:", recorder.Last.From);
                engine.RemoveSource(source);
            }
        }

        /// <summary>
        /// Each case makes the first datagram's Content-Length unreadable, either not a number or
        /// negative. The second, well-formed datagram must still reach the recorder, which shows
        /// that the UDP source drops a bad datagram and keeps receiving.
        /// </summary>
        [Theory]
        [InlineData("some")]
        [InlineData("-1000")]
        public void UdpSourceGoesOnAfterADatagramItCannotRead(string contentLength)
        {
            Recorder recorder = new Recorder();
            int port = Loopback.FreeUdpPort();
            using (XrtdEngine engine = new XrtdEngine())
            {
                engine.MapMethod("SHOW", recorder);
                engine.Start();
                // With no protocol query, datagrams are parsed as text messages made of an initial
                // line, headers and a blank line.
                XrtdSource source = engine.AddSource("udp://127.0.0.1:" + port);

                Loopback.SendUdp(port, Encoding.ASCII.GetBytes("SHOW /\r\nContent-Length: " + contentLength + "\r\n\r\n"));
                Loopback.SendUdp(port, Encoding.ASCII.GetBytes("SHOW /\r\nText: 12345\r\n\r\n"));

                Loopback.Wait(recorder.Done, "Dispatch");
                // Only the second datagram carries a Text header, so this value proves which
                // message was dispatched.
                Assert.Equal("12345", recorder.Last.Headers["Text"]);
                engine.RemoveSource(source);
            }
        }

        [Fact]
        public void SourceLoadedFromXmlTakesTheSchemeOfItsTransport()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<source transport=\"udp://127.0.0.1:9000\"/>");
            XrtdSource source = new XrtdUdpSource();
            // Load reads the transport attribute, and the scheme is taken from that URI's prefix.
            source.Load(document.DocumentElement);

            Assert.Equal("udp://127.0.0.1:9000", source.Transport);
            Assert.Equal(XrtdScheme.Udp, source.Scheme);
        }

        [Fact]
        public void TcpSourceWithTheStandardAdapterTakesWhatTheLibraryAgentSends()
        {
            Recorder recorder = new Recorder();
            int port = Loopback.FreeTcpPort();
            using (XrtdEngine engine = new XrtdEngine())
            {
                engine.MapMethod("SHOW", recorder);
                engine.Start();
                // This source has no protocol query, so it uses the standard adapter, the same
                // text form that XrtdTcpAgent writes.
                XrtdSource source = engine.AddSource("tcp://127.0.0.1:" + port);

                XrtdRequest request = new XrtdRequest();
                request.Method = "SHOW";
                request.Host = "tcp://127.0.0.1:" + port;
                request.Body = new MemoryStream(Encoding.ASCII.GetBytes("12345"));
                // The recorder returns null, yet the agent gets CodeOk, so the engine answers on
                // its own when an agent gives no response.
                Assert.Equal(XrtdStatus.CodeOk, new XrtdTcpAgent().DoRequest(request).StatusCode);

                Loopback.Wait(recorder.Done, "Dispatch");
                Assert.Equal("12345", Encoding.ASCII.GetString(((MemoryStream)recorder.Last.Body).ToArray()));
                engine.RemoveSource(source);
            }
        }
    }
}
