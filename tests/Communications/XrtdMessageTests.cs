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

        [Fact]
        public void ResponseWrittenAsUnicodeTextReadsBack()
        {
            XrtdResponse response = new XrtdResponse();
            response.SetStatus(XrtdStatus.CodeBadRequest);
            response.Headers["Sign"] = "7";

            MemoryStream stream = new MemoryStream();
            new XrtdWriter(stream, Encoding.Unicode).WriteResponse(response);
            stream.Position = 0;
            XrtdResponse read = new XrtdReader(stream, Encoding.Unicode).ReadResponse();

            Assert.Equal(400, read.StatusCode);
            Assert.Equal("Bad Request", read.StatusDescription);
            Assert.Equal("7", read.Headers["Sign"]);
        }
    }
}
