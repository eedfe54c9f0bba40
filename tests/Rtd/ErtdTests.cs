/*
 * Round-trip tests for the ERTD wire format: ErtdAgentAdapter encodes an XrtdRequest's headers
 * into a packet, and LegacyRtd decodes packets back into requests. Request takes headers as
 * alternating name and value pairs. Decode feeds one whole packet and expects exactly one request,
 * so the tests check the field widths and padding the encoding applies. The decoder keeps state
 * between ProcessData calls: it returns null until a frame is complete and valid, and it reads
 * only the byte count it is given.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Privifen.Library.Communications.Xrtd;
using Privifen.Library.Communications.Xrtd.Adapters;
using RTD;
using Xunit;

namespace Privifen.Tests.Rtd
{
    public class ErtdTests
    {
        static XrtdRequest Request(ErtdCommands command, params string[] headers)
        {
            XrtdRequest request = new XrtdRequest();
            request.Headers["Command"] = ((int)command).ToString();
            // Arguments are read in pairs, so an odd count would index past the end.
            for (int i = 0; i < headers.Length; i += 2)
                request.Headers[headers[i]] = headers[i + 1];
            return request;
        }

        static byte[] Encode(XrtdRequest request)
        {
            return ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request)).ToArray();
        }

        static XrtdRequest Decode(byte[] packet)
        {
            // The UDP source only satisfies the constructor; nothing is sent or received.
            XrtdMessageCollection requests = new LegacyRtd(new XrtdUdpSource("udp://127.0.0.1:1")).ProcessData(packet, packet.Length);
            Assert.NotNull(requests);
            return (XrtdRequest)Assert.Single(requests);
        }

        [Fact]
        public void EncodedCommandsDecodeBackToTheirHeaders()
        {
            List<XrtdRequest> requests = new List<XrtdRequest>
            {
                Request(ErtdCommands.BlankSign, "Sign", "4"),
                Request(ErtdCommands.Dimming, "Sign", "2", "Dimming", "55"),
                Request(ErtdCommands.StartSequence, "Sign", "1", "DisplayMode", "2", "NumberOfTimes", "3", "Drive", "C", "Library", "LIB", "Sequence", "SEQ"),
                Request(ErtdCommands.SelectFrame, "Sign", "1", "Frame", "12"),
                Request(ErtdCommands.StartSchedule, "Sign", "1", "Drive", "D", "Library", "LIB", "Schedule", "SCH"),
                Request(ErtdCommands.EndSchedule, "Sign", "9"),
                Request(ErtdCommands.OpenWindow, "Sign", "1", "Window", "2", "WindowCommand", "1", "Row", "3", "Column", "4"),
            };
            string[][] expected =
            {
                new[] { "RTD::BLANKSIGN", "Sign", "04" },
                new[] { "RTD::DIMMING", "Sign", "02", "Dimming", "55" },
                new[] { "RTD::STARTSEQUENCE", "DisplayMode", "2", "NumberOfTimes", "00003", "Library", "     LIB", "Sequence", "     SEQ" },
                new[] { "RTD::SELECTFRAME", "Frame", "0012" },
                new[] { "RTD::STARTSCHEDULE", "Drive", "D", "Library", "     LIB", "Schedule", "     SCH" },
                new[] { "RTD::ENDSCHEDULE", "Sign", "09" },
                new[] { "RTD::OPENWINDOW", "Window", "02", "WindowCommand", "1", "Row", "000003", "Column", "000004" },
            };
            for (int i = 0; i < requests.Count; i++)
            {
                XrtdRequest decoded = Decode(Encode(requests[i]));
                Assert.Equal(expected[i][0], decoded.Method);
                for (int h = 1; h < expected[i].Length; h += 2)
                    Assert.Equal(expected[i][h + 1], decoded.Headers[expected[i][h]]);
            }
        }

        [Fact]
        public void DataPacketCarriesBufferModeOffsetAndBody()
        {
            XrtdRequest request = Request(ErtdCommands.Data, "DestinationBuffer", "5", "UpdateMode", "1", "Offset", "40");
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes("PAGE ONE"));
            byte[] packet = Encode(request);

            // The last three bytes are left out of the comparison; the eight-digit field after the
            // first byte equals the body's length, 8 for "PAGE ONE".
            Assert.Equal("\u001600000008\u0001004" + "5" + "1" + "00040\u0002PAGE ONE\u0004", Encoding.ASCII.GetString(packet, 0, packet.Length - 3));
            XrtdRequest decoded = Decode(packet);
            Assert.Equal("RTD::DATA", decoded.Method);
            Assert.Equal("5", decoded.Headers["DestinationBuffer"]);
            // The offset comes back as "00040", not "40", because it is carried as five digits.
            Assert.Equal("00040", decoded.Headers["Offset"]);
            Assert.Equal("PAGE ONE", Encoding.ASCII.GetString(((MemoryStream)decoded.Body).ToArray()));
        }

        [Fact]
        public void BlankRtdSendsTheWholeDestinationBufferDigit()
        {
            byte[] packet = Encode(Request(ErtdCommands.BlankRtd, "DestinationBuffer", "5", "UpdateMode", "2", "WindowCommand", "0", "Offsets", "10, 20", "Lengths", "3, 4"));
            // At index 13 the Data packet above carries its buffer digit, then the mode digit;
            // here that gives buffer 5, mode 2 and window command 0.
            Assert.Equal("520", Encoding.ASCII.GetString(packet, 13, 3));
        }

        [Fact]
        public void DecoderSkipsABadChecksumAndJoinsSplitFrames()
        {
            XrtdRequest request = Request(ErtdCommands.Dimming, "Sign", "2", "Dimming", "55");
            byte[] packet = Encode(request);
            LegacyRtd decoder = new LegacyRtd(new XrtdUdpSource("udp://127.0.0.1:1"));

            byte[] bad = (byte[])packet.Clone();
            // Changing a byte near the end corrupts the checksum, and the decoder drops the frame,
            // returning null.
            bad[bad.Length - 2] = (byte)'Z';
            Assert.Null(decoder.ProcessData(bad, bad.Length));

            byte[] first = new byte[5], rest = new byte[packet.Length - 5];
            System.Array.Copy(packet, first, 5);
            System.Array.Copy(packet, 5, rest, 0, rest.Length);
            // A partial frame returns null, but its bytes are kept and joined with the next call's
            // data.
            Assert.Null(decoder.ProcessData(first, first.Length));
            Assert.Equal("RTD::DIMMING", ((XrtdRequest)decoder.ProcessData(rest, rest.Length)[0]).Method);
        }

        [Fact]
        public void DecoderReadsOnlyTheGivenCountOfAReusedBuffer()
        {
            byte[] packet = Encode(Request(ErtdCommands.Dimming, "Sign", "2", "Dimming", "55"));
            byte[] earlier = Encode(Request(ErtdCommands.BlankSign, "Sign", "4"));
            // The buffer still holds a packet of an earlier read after this read's bytes.
            byte[] received = new byte[packet.Length + earlier.Length];
            packet.CopyTo(received, 0);
            earlier.CopyTo(received, packet.Length);
            LegacyRtd decoder = new LegacyRtd(new XrtdUdpSource("udp://127.0.0.1:1"));

            // Only packet.Length bytes are decoded, so the older packet left in the rest of the
            // buffer yields no second request.
            Assert.Equal("RTD::DIMMING", ((XrtdRequest)Assert.Single(decoder.ProcessData(received, packet.Length))).Method);
        }

        [Fact]
        public void UnknownCommandEncodesToNothing()
        {
            // A command number the adapter does not handle gives a null stream, not an empty
            // packet.
            Assert.Null(new ErtdAgentAdapter().ConvertRequestToStream(Request((ErtdCommands)50)));
        }
    }
}
