/*
 * Checks the XRTD text form of messages. Requests and responses written by XrtdWriter are read
 * back by XrtdReader with the same encoding. Other tests cover query strings, bodies read in short
 * pieces, the end of input, a version set before the scheme, and hex unescaping. Each round trip
 * writes into a MemoryStream, rewinds it to 0 and reads from that start.
 */
using System.IO;
using System.Text;
using Privifen.Library.Communications.Xrtd;
using Xunit;

namespace Privifen.Tests.Communications
{
    public class XrtdMessageTests
    {
        [Fact]
        public void RequestWrittenAsTextReadsBackWithHeadersAndBody()
        {
            XrtdRequest request = new XrtdRequest();
            request.Method = "RTD::DATA";
            // On reading, the query part is split off the URL, so Url comes back as "/sign" and
            // Sign becomes a header with the value "3".
            request.Url = "/sign?Sign=3";
            request.Headers["Offset"] = "12";
            // A header section longer than the reader's buffer.
            request.Headers["Padding"] = new string('p', 1200);
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes("HELLO"));

            MemoryStream stream = new MemoryStream();
            new XrtdWriter(stream, Encoding.ASCII).WriteRequest(request);
            stream.Position = 0;
            XrtdRequest read = new XrtdReader(stream, Encoding.ASCII).ReadRequest();

            Assert.Equal("RTD::DATA", read.Method);
            Assert.Equal("/sign", read.Url);
            Assert.Equal("3", read.Headers["Sign"]);
            Assert.Equal("12", read.Headers["Offset"]);
            Assert.Equal("HELLO", Encoding.ASCII.GetString(((MemoryStream)read.Body).ToArray()));
            // The body is written once.
            Assert.Equal(request.ToString().Length, stream.Length);
        }

        /// <summary>
        /// A body stream that gives at most three bytes a read, as a network stream may.
        /// </summary>
        class Trickle : MemoryStream
        {
            public Trickle(byte[] data) : base(data) { }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // Each read is capped at three bytes, so "ROW ONE" arrives as 3, 3 and 1 bytes; a
                // writer must keep reading until Read returns 0.
                return base.Read(buffer, offset, System.Math.Min(count, 3));
            }
        }

        [Fact]
        public void BodyReadInShortPiecesIsWrittenWhole()
        {
            XrtdRequest request = new XrtdRequest();
            request.Method = "SHOW";
            request.Body = new Trickle(Encoding.ASCII.GetBytes("ROW ONE"));

            // The body comes right after the blank line that ends the headers, and it must arrive
            // whole even though it was read in pieces.
            Assert.EndsWith("\r\n\r\nROW ONE", request.ToString());
        }

        [Fact]
        public void ReaderGivesNoMessageOnceTheInputHasEnded()
        {
            XrtdReader reader = new XrtdReader("SHOW /sign\r\nText: 12345\r\n\r\n");
            Assert.Equal("SHOW", reader.ReadRequest().Method);
            // Once the one message has been consumed, ReadRequest returns null instead of
            // throwing, and input that is only a blank line also gives no message.
            Assert.Null(reader.ReadRequest());
            Assert.Null(new XrtdReader("\r\n").ReadResponse());
        }

        [Fact]
        public void VersionSetBeforeTheSchemeIsKept()
        {
            XrtdResponse response = new XrtdResponse();
            response.SetStatus(XrtdStatus.CodeOk);
            response.Version = "HTTP/1.0";
            // The scheme is set after the version, and the initial line still shows HTTP/1.0, so
            // setting the scheme does not overwrite a version that was set explicitly.
            response.Scheme = XrtdScheme.Http;

            Assert.Equal("HTTP/1.0 200 OK", response.InitialLine);
        }

        [Fact]
        public void UnescapingWithoutSpecialCharactersKeepsADelimiterAfterEscapedBytes()
        {
            // With the flag true, %C3%A9 is decoded as UTF-8 to é, a literal # stays as it is, and
            // an escaped %23 stays escaped, so it cannot become a delimiter.
            Assert.Equal("\u00e9#x", XrtdMessage.HexUnescape("%C3%A9#x", true));
            Assert.Equal("\u00e9%23x", XrtdMessage.HexUnescape("%C3%A9%23x", true));
        }

        [Fact]
        public void ResponseWrittenAsUnicodeTextReadsBack()
        {
            XrtdResponse response = new XrtdResponse();
            response.SetStatus(XrtdStatus.CodeBadRequest);
            response.Headers["Sign"] = "7";

            MemoryStream stream = new MemoryStream();
            // Encoding.Unicode is UTF-16, two bytes per character, so the reader must be given the
            // same encoding to find the line breaks.
            new XrtdWriter(stream, Encoding.Unicode).WriteResponse(response);
            stream.Position = 0;
            XrtdResponse read = new XrtdReader(stream, Encoding.Unicode).ReadResponse();

            Assert.Equal(400, read.StatusCode);
            // Only the status code was set, and the standard description for 400 comes back with
            // it.
            Assert.Equal("Bad Request", read.StatusDescription);
            Assert.Equal("7", read.Headers["Sign"]);
        }
    }
}
