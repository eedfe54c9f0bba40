/*
 * Exercises the serial layer against a SerialPair: the code under test opens its Port, while the
 * test writes and reads the other side through Send and Receive and checks OpenHere. Cases cover
 * Rs232Port settings and failures, Rs232Server callbacks, stopping, buffer resizing and
 * finalization, and the XRTD rs232 source and factory agent carrying packets built by
 * ErtdAgentAdapter. Callbacks set events that the test waits on, so the assertions run only after
 * the other thread has acted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Privifen.Library.Communications.Rs232;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xunit;

namespace Privifen.Tests.Communications
{
    public class SerialTests
    {
        [Fact]
        public void PortOpensWithItsSettingsAndWritesToThePeer()
        {
            using (SerialPair pair = new SerialPair())
            using (Rs232Port port = new Rs232Port())
            {
                // The lowercased name must still open the pair's port, and the settings below are
                // then read back from the pair.
                port.Port = pair.Port.ToLower();
                port.Baud = 19200;
                port.DataBits = 7;
                port.Parity = DataParity.Odd;
                port.StopBits = DataStopBit.Two;
                port.Open();

                // A pseudo-terminal keeps eight data bits and no parity enable, but shows the rest.
                string settings = pair.Settings();
                Assert.Contains("speed 19200 baud", settings);
                Assert.Contains(" parodd ", settings);
                Assert.Contains(" cstopb ", settings);

                port.Write("HELLO\n");
                // Six bytes were written but seven are asked for, so any byte added on the way
                // would fail the comparison.
                Assert.Equal("HELLO\n", Encoding.ASCII.GetString(pair.Receive(7)));
                port.Close();

                port.Port = "COM1";
                // With the port switched to COM1, Open is expected to throw Rs232PortException on
                // this host.
                Assert.Throws<Rs232PortException>(() => port.Open());
            }
        }

        [Fact]
        public void ServerHandsThePeersBytesToItsCallbackAndWritesTheReply()
        {
            using (SerialPair pair = new SerialPair())
            {
                byte[] received = null;
                // The callback runs on the server's reading thread. It keeps the bytes it was
                // given, and the bytes it returns are what the peer must receive.
                Rs232Server server = new Rs232Server(data => { received = data; return Encoding.ASCII.GetBytes("PONG"); });
                server.Port = pair.Port;
                server.Start();

                pair.Send(Encoding.ASCII.GetBytes("PING"));
                Assert.Equal("PONG", Encoding.ASCII.GetString(pair.Receive(4)));
                Assert.Equal("PING", Encoding.ASCII.GetString(received));

                server.Stop();
                Assert.False(server.IsStarted);
            }
        }

        [Fact]
        public void PortThatFailsToConfigureIsLeftClosed()
        {
            using (SerialPair pair = new SerialPair())
            using (Rs232Port port = new Rs232Port())
            {
                port.Port = pair.Port;
                // A zero baud rate must make Open fail, and the two asserts below check that the
                // failure leaves the port closed both in the object and at the pair.
                port.Baud = 0;
                Assert.Throws<Rs232PortException>(() => port.Open());
                Assert.False(port.IsOpen());
                Assert.False(pair.OpenHere());
            }
        }

        [Fact]
        public void DroppedOpenPortIsClosedWhenFinalized()
        {
            using (SerialPair pair = new SerialPair())
            {
                // The port is held only in this array's slot until it is dropped, and no stack of
                // this thread ever holds it, so no collection can close it before that.
                Rs232Port[] held = new Rs232Port[1];
                Thread opener = new Thread(() =>
                {
                    held[0] = new Rs232Port();
                    held[0].Port = pair.Port;
                    held[0].Open();
                });
                opener.Start();
                opener.Join();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.True(pair.OpenHere());

                // Clearing the only reference makes the port unreachable, so the next collection
                // runs its finalizer, which must close it.
                held[0] = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.False(pair.OpenHere());
            }
        }

        [Fact]
        public void ServerReadsIntoItsBufferWhenReadBufferSizeGrowsWhileStarted()
        {
            using (SerialPair pair = new SerialPair())
            {
                MemoryStream received = new MemoryStream();
                AutoResetEvent got = new AutoResetEvent(false);
                // Writes happen on the server thread under a lock on received, and each call sets
                // got so the test can wait for a read.
                Rs232Server server = new Rs232Server(data => { lock (received) received.Write(data, 0, data.Length); got.Set(); return null; });
                server.Port = pair.Port;
                // The server starts with a four-byte buffer that grows only afterwards, so reads
                // after the first byte must use the new size.
                server.ReadBufferSize = 4;
                server.Start();
                pair.Send(Encoding.ASCII.GetBytes(">"));
                Loopback.Wait(got, "First read");

                server.ReadBufferSize = 8;
                pair.Send(Encoding.ASCII.GetBytes("ABCDEFGHIJKL"));
                // The peer sends 13 bytes in all, one '>' and then twelve letters, so the loop
                // waits up to 20 times 500 ms for that total before stopping the server.
                for (int i = 0; i < 20 && received.Length < 13; i++)
                    got.WaitOne(500);
                server.Stop();
                Assert.Equal(">ABCDEFGHIJKL", Encoding.ASCII.GetString(received.ToArray()));
            }
        }

        [Fact]
        public void ServerStartRefusesWhileTheThreadOfItsLastStopStillRuns()
        {
            using (SerialPair pair = new SerialPair())
            {
                AutoResetEvent busy = new AutoResetEvent(false);
                Rs232Server server = new Rs232Server(data =>
                {
                    busy.Set();
                    // A callback busy for longer than Stop waits for the reading thread, twice.
                    Stopwatch watch = Stopwatch.StartNew();
                    while (watch.ElapsedMilliseconds < 12000)
                        Thread.SpinWait(1000);
                    return null;
                });
                server.Port = pair.Port;
                server.Start();
                pair.Send(Encoding.ASCII.GetBytes("PING"));
                // Waiting until the callback has begun makes sure Stop is called while the reading
                // thread is busy inside it.
                Loopback.Wait(busy, "Callback");

                server.Stop();
                // Stop returned without the thread ending, so the server still reports itself
                // started.
                Assert.True(server.IsStarted);
                // The exception is recorded rather than asserted at once, so the second Stop
                // always runs before any assertion can fail.
                Exception refused = Record.Exception(() => server.Start());
                server.Stop();
                Assert.IsType<InvalidOperationException>(refused);
                Assert.False(server.IsStarted);
                Assert.False(pair.OpenHere());
            }
        }

        class Recorder : IXrtdAgent
        {
            /// <summary>
            /// Last is set before Done is signalled, so after waiting on Done the test can read the
            /// dispatched request.
            /// </summary>
            public XrtdRequest Last;
            public AutoResetEvent Done = new AutoResetEvent(false);

            public XrtdResponse DoRequest(XrtdRequest request)
            {
                Last = request;
                Done.Set();
                return null;
            }
        }

        [Fact]
        public void Rs232SourceDispatchesTheDecodedRtdPacket()
        {
            XrtdRequest request = new XrtdRequest();
            request.Headers["Command"] = ((int)ErtdCommands.Data).ToString();
            request.Headers["DestinationBuffer"] = "0";
            request.Headers["UpdateMode"] = "1";
            request.Headers["Offset"] = "7";
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes("ROW ONE"));
            // The packet comes from the same adapter that encodes ERTD requests, so the source
            // must decode exactly what the adapter produced.
            byte[] packet = ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request)).ToArray();

            Recorder recorder = new Recorder();
            using (SerialPair pair = new SerialPair())
            using (XrtdEngine engine = new XrtdEngine())
            {
                engine.MapMethod("RTD::DATA", recorder);
                engine.Start();
                XrtdSource source = engine.AddSource("rs232://" + pair.Port + "?baud=9600&databits=8&parity=none?protocol=rtd");

                pair.Send(packet);
                Loopback.Wait(recorder.Done, "Dispatch");
                // The Offset header was given as 7 and comes back as 00007, five digits with
                // leading zeros, after going through the packet.
                Assert.Equal("00007", recorder.Last.Headers["Offset"]);
                Assert.Equal("ROW ONE", Encoding.ASCII.GetString(((MemoryStream)recorder.Last.Body).ToArray()));
                engine.RemoveSource(source);
            }
        }

        [Fact]
        public void Rs232SourceStoppedAgainAfterListeningAgainClosesItsPort()
        {
            using (SerialPair pair = new SerialPair())
            {
                XrtdRs232Source source = new XrtdRs232Source("rs232://" + pair.Port + "?baud=9600?protocol=rtd");
                Assert.True(source.Listen());
                source.Stop();
                // A second Listen after Stop must succeed and reopen the port, and the Stop that
                // follows must close that new opening too.
                Assert.True(source.Listen());
                Assert.True(pair.OpenHere());
                source.Stop();
                Assert.False(pair.OpenHere());
            }
        }

        [Fact]
        public void FactoryRs232AgentWritesExactlyTheErtdPacket()
        {
            XrtdRequest request = new XrtdRequest();
            request.Headers["Command"] = ((int)ErtdCommands.BlankRtd).ToString();
            request.Headers["DestinationBuffer"] = "1";
            request.Headers["UpdateMode"] = "0";
            request.Headers["WindowCommand"] = "0";
            request.Headers["Offsets"] = "0, 10, 20, 30, 40, 50, 60, 70, 80, 90";
            request.Headers["Lengths"] = "10, 10, 10, 10, 10, 10, 10, 10, 10, 10";
            MemoryStream packet = (MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request);
            // The packet's stream has grown past its content, so its buffer holds unused bytes.
            Assert.True(packet.GetBuffer().Length > packet.Length);

            using (SerialPair pair = new SerialPair())
            {
                string transport = "rs232://" + pair.Port + "?baud=9600&databits=8&parity=none&protocol=rtd";
                request.Host = transport;
                // The factory chooses the agent from the transport string, and the request's Host
                // is set to the same string first.
                XrtdResponse response = XrtdFactory.CreateAgent(transport).DoRequest(request);

                Assert.Equal(XrtdStatus.CodeOk, response.StatusCode);
                // ToArray gives only the packet's content and leaves out the spare buffer bytes.
                // Asking for one byte more than that means any extra byte written would fail the
                // comparison.
                Assert.Equal(packet.ToArray(), pair.Receive((int)packet.Length + 1));
            }
        }
    }
}
