/*
 * Checks the named-pipe transport in two ways: a PipeServer answering raw byte requests from
 * PipeClient, and an XrtdEngine pipe source answering an XRTD request sent through XrtdPipeAgent.
 * Each test uses its own pipe name, so one run cannot reach another test's server.
 */
using System;
using System.Text;
using Privifen.Library.Communications.Pipe;
using Privifen.Library.Communications.Xrtd;
using Xunit;

namespace Privifen.Tests.Communications
{
    public class PipeTests
    {
        /// <summary>
        /// The GUID in N format is 32 hex digits with no hyphens, so every call gives a name no
        /// other test is using.
        /// </summary>
        static string NewName()
        {
            return "privifen-test-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void ServerAnswersEachClientRequestUntilStopped()
        {
            string name = NewName();
            PipeServer server = new PipeServer(name, data => Encoding.ASCII.GetBytes("RE " + Encoding.ASCII.GetString(data)));
            server.Start();

            Assert.Equal("RE ONE", Encoding.ASCII.GetString(PipeClient.DoRequest(".", name, Encoding.ASCII.GetBytes("ONE"), 5000)));
            Assert.Equal("RE TWO", Encoding.ASCII.GetString(PipeClient.DoRequest(".", name, Encoding.ASCII.GetBytes("TWO"), 5000)));

            server.Stop();
            Assert.False(server.IsStarted);
            // After Stop nothing answers, so the request with a 500 ms timeout must come back null
            // instead of a reply.
            Assert.Null(PipeClient.DoRequest(".", name, Encoding.ASCII.GetBytes("THREE"), 500));
        }

        /// <summary>
        /// An agent that answers with the request's Text header and body.
        /// </summary>
        class Echo : IXrtdAgent
        {
            /// <summary>
            /// Copies the Text header into Shown and returns the body's bytes in a new stream. The
            /// cast means the request body must be a MemoryStream, and ToArray takes its whole
            /// content whatever its position.
            /// </summary>
            public XrtdResponse DoRequest(XrtdRequest request)
            {
                XrtdResponse response = new XrtdResponse();
                response.SetStatus(XrtdStatus.CodeOk);
                response.Headers["Shown"] = request.Headers["Text"];
                response.Body = new System.IO.MemoryStream(((System.IO.MemoryStream)request.Body).ToArray());
                return response;
            }
        }

        [Fact]
        public void PipeAgentGetsThePipeSourcesResponse()
        {
            string transport = "pipe://./" + NewName();
            using (XrtdEngine engine = new XrtdEngine())
            {
                engine.MapMethod("SHOW", new Echo());
                engine.Start();
                XrtdSource source = engine.AddSource(transport);

                XrtdRequest request = new XrtdRequest();
                request.Method = "SHOW";
                request.Host = transport;
                request.Headers["Text"] = "12345";
                request.Body = new System.IO.MemoryStream(Encoding.ASCII.GetBytes("BODY"));
                // The agent is separate from the engine, and the request reaches the source only
                // through a Host that holds the same transport string.
                XrtdResponse response = new XrtdPipeAgent().DoRequest(request);

                Assert.Equal(XrtdStatus.CodeOk, response.StatusCode);
                Assert.Equal("12345", response.Headers["Shown"]);
                Assert.Equal("BODY", Encoding.ASCII.GetString(((System.IO.MemoryStream)response.Body).ToArray()));
                engine.RemoveSource(source);
            }
        }
    }
}
