/*
 * Tests that XrtdFactory builds a TCP, UDP or RS-232 agent from a transport URI, and that
 * XrtdEngine routes requests by host. Dimming builds the same request each time, and Packet
 * encodes it with ErtdAgentAdapter to give the bytes expected on the wire. Loopback listeners
 * return a function that yields what was received, so each test compares those bytes with the
 * expected ones. When a send fails, the agent answers BadRequest with a prefixed error instead of
 * throwing.
 */
using System;
using System.IO;
using System.Text;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xunit;

namespace Privifen.Tests.Rtd
{
    public class AgentTests
    {
        static XrtdRequest Dimming(string host)
        {
            XrtdRequest request = new XrtdRequest();
            request.Host = host;
            // The command travels as the enum's numeric value in text, the form the ERTD adapter
            // reads.
            request.Headers["Command"] = ((int)ErtdCommands.Dimming).ToString();
            request.Headers["Sign"] = "3";
            request.Headers["Dimming"] = "80";
            return request;
        }

        static byte[] Packet()
        {
            // Encoded with no host, so the packet does not depend on the transport URI in the
            // request.
            return ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(Dimming(null))).ToArray();
        }

        [Theory]
        [InlineData("tcp")]
        [InlineData("udp")]
        public void FactoryAgentSendsExactlyTheErtdPacket(string scheme)
        {
            int port;
            Func<byte[]> received = scheme == "tcp" ? Loopback.ReceiveTcp(out port) : Loopback.ReceiveUdp(out port);
            string transport = scheme + "://127.0.0.1:" + port + "?protocol=rtd";

            XrtdResponse response = XrtdFactory.CreateAgent(transport).DoRequest(Dimming(transport));

            Assert.Equal(XrtdStatus.CodeOk, response.StatusCode);
            // The agent sends exactly the adapter's encoding, byte for byte, over both TCP and
            // UDP.
            Assert.Equal(Packet(), received());
        }

        [Theory]
        [InlineData("tcp://127.0.0.1:{0}?protocol=rtd", "XrtdTcpAgentEx/DoRequest: ")]
        [InlineData("udp://no-such-host.invalid:{0}?protocol=rtd", "XrtdUdpAgentEx/DoRequest: ")]
        [InlineData("rs232://COM99?protocol=rtd", "XrtdRs232AgentEx/DoRequest: ")]
        public void FactoryAgentThatCannotSendAnswersBadRequestWithTheError(string format, string prefix)
        {
            // The TCP case targets a free port with nothing listening; the UDP host cannot
            // resolve, and COM99 is taken not to exist.
            string transport = string.Format(format, Loopback.FreeTcpPort());
            XrtdResponse response = XrtdFactory.CreateAgent(transport).DoRequest(Dimming(transport));

            Assert.Equal(XrtdStatus.CodeBadRequest, response.StatusCode);
            Assert.StartsWith(prefix, response.StatusDescription);
            // The prefix must be followed by the error text itself.
            Assert.True(response.StatusDescription.Length > prefix.Length);
        }

        [Fact]
        public void FactoryGivesNoAgentForAnUnknownScheme()
        {
            Assert.Null(XrtdFactory.CreateAgent("ftp://127.0.0.1:1"));
        }

        [Fact]
        public void EngineRoutesTcpAndUdpHostsToTheLibraryAgents()
        {
            using (XrtdEngine engine = new XrtdEngine())
            {
                int tcpPort, udpPort;
                Func<byte[]> tcp = Loopback.ReceiveTcp(out tcpPort);
                Func<byte[]> udp = Loopback.ReceiveUdp(out udpPort);

                XrtdRequest toTcp = Dimming("tcp://127.0.0.1:" + tcpPort);
                toTcp.Method = "RTD::DIMMING";
                Assert.Equal(XrtdStatus.CodeOk, engine.DispatchRequest(null, toTcp).StatusCode);
                // The engine sends the request's text form here, not the ERTD packet the factory
                // agent sends.
                Assert.Equal(toTcp.ToString(), Encoding.ASCII.GetString(tcp()));
                // After dispatch the request's text carries Host: localhost instead of the tcp URI
                // it was given.
                Assert.Contains("Host: localhost", toTcp.ToString());

                XrtdRequest toUdp = Dimming("udp://127.0.0.1:" + udpPort);
                toUdp.Method = "RTD::DIMMING";
                Assert.Equal(XrtdStatus.CodeOk, engine.DispatchRequest(null, toUdp).StatusCode);
                Assert.Equal(toUdp.ToString(), Encoding.ASCII.GetString(udp()));

                // A host with no scheme gets no agent, and dispatch answers BadRequest.
                Assert.Equal(XrtdStatus.CodeBadRequest, engine.DispatchRequest(null, Dimming("sign7")).StatusCode);
            }
        }
    }
}
