/*
 * Runs the host from its start and checks the header's menus and its new-version check. The
 * version tests install a loopback HTTP proxy as the default web proxy before opening, so the
 * host's request for its version file reaches VersionProxy. The proxy either answers with a
 * version or closes the connection, and the test then waits for the notice in the ticker queue or
 * sees that none came. VersionProxy runs its accept loop on its own thread and records each
 * request line; disposing it stops the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EVRANO;
using Privifen.Sports.About;
using Xunit;

namespace Privifen.Tests.Evrano
{
    // The task pane header's Help > About, View > Toolbars and new-version check, each run from
    // the host's start.
    public partial class WorkbookTests
    {
        /// <summary>
        /// The exact text the ticker queue must hold when the remote version is higher.
        /// </summary>
        const string Notice = "A newer version EVRANO now available at updates.example/downloads/Sports_Products/EVRANO/";

        [Fact]
        public void AboutShowsTheTitleAndVersionAndClosesWithItsButton()
        {
            Run(() => Excel.Open(excel =>
            {
                excel.Type("menu Help/About");
                formAbout about = null;
                Until(() => (about = excel.Ui(() => Application.OpenForms.OfType<formAbout>().FirstOrDefault())) != null, "the about box");
                Assert.Equal(new[] { "EVRANO", "Version 2.0.0.0" }, excel.Ui(() => about.Controls.OfType<Label>().Select(label => label.Text).ToArray()));
                excel.Ui(() =>
                {
                    // The box has a single button, and its click must close the box.
                    about.Controls.OfType<Button>().Single().PerformClick();
                    return true;
                });
                Until(() => excel.Ui(() => !Application.OpenForms.OfType<formAbout>().Any()), "the closed about box");
            }));
        }

        [Fact]
        public void ToolbarsHideAndShowAPane()
        {
            Run(() => Excel.Open(excel =>
            {
                Control settings = excel.Ui(() => Globals.TaskPane.Controls.OfType<PropertyGrid>().Single());
                Assert.True(excel.Ui(() => settings.Visible));
                // The same menu item toggles: the first click hides the settings grid and the
                // second shows it again.
                excel.Type("menu View/Toolbars/Settings");
                Until(() => !excel.Ui(() => settings.Visible), "the hidden pane");
                excel.Type("menu View/Toolbars/Settings");
                Until(() => excel.Ui(() => settings.Visible), "the shown pane");
            }));
        }

        [Fact]
        public void HigherRemoteVersionShowsTheNotice()
        {
            Run(() => CheckVersion("9.0.0.0", true));
        }

        [Fact]
        public void EqualRemoteVersionShowsNothing()
        {
            Run(() => CheckVersion("2.0.0.0", false));
        }

        [Fact]
        public void UnansweredVersionCheckShowsNothing()
        {
            // With null, the proxy closes each connection unanswered.
            Run(() => CheckVersion(null, false));
        }

        /// <summary>
        /// Starts the host with a loopback proxy as the default web proxy, which answers the
        /// version check with the version given (or closes the connection unanswered), and sees
        /// whether the notice reaches the header's ticker.
        /// </summary>
        static void CheckVersion(string version, bool notice)
        {
            using (VersionProxy proxy = new VersionProxy(version))
            {
                // Set before Excel.Open so the check made at start goes through the proxy.
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", proxy.Port);
                Excel.Open(excel =>
                {
                    // One request is expected when unanswered and two when answered; Serve records
                    // a request only after writing any reply, so the count never runs ahead of the
                    // responses.
                    Until(() => proxy.Requests.Count == (version == null ? 1 : 2), "the version check");
                    // Every request, answered or not, asks for the same version file with an
                    // absolute-URI request line, as requests sent to a proxy do.
                    Assert.All(proxy.Requests, line => Assert.Equal("GET http://updates.example/downloads/Sports_Products/EVRANO/version.xml HTTP/1.1", line));
                    // The notice waits in the ticker's queue behind the two tips, which take 20 s each.
                    Func<bool> queued = () => Globals.Messages2MessagerCenter.ToArray().Any(item => (string)((object[])item)[1] == Notice);
                    if (notice)
                    {
                        Until(queued, "the notice");
                    }
                    else
                    {
                        // Nothing signals that the notice is absent, so a fixed wait gives the
                        // check time to finish before the queue is read.
                        Thread.Sleep(2000);
                        Assert.False(queued());
                        // The status line still reads Ready.
                        Assert.Equal("status Ready", excel.Print().Last());
                    }
                });
            }
        }

        /// <summary>
        /// An HTTP proxy on loopback that answers every request with a version.xml, or closes it
        /// unanswered when it has no version.
        /// </summary>
        sealed class VersionProxy : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which Port reads once the listener has
            /// started.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly Thread thread;
            public readonly List<string> Requests = new List<string>();

            public VersionProxy(string version)
            {
                listener.Start();
                // The listener starts before the thread, so the port is already open when the
                // constructor returns.
                thread = new Thread(() => Serve(version));
                thread.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
            }

            void Serve(string version)
            {
                try
                {
                    while (true)
                    {
                        // One request per connection; the using closes the connection after the
                        // reply, matching Connection: close.
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                            // Only the request line is kept; the header lines are read and dropped
                            // up to the blank line that ends them.
                            string request = reader.ReadLine();
                            while (reader.ReadLine().Length > 0)
                            {
                            }
                            if (version != null)
                            {
                                byte[] body = Encoding.ASCII.GetBytes("<EVRANO version=\"" + version + "\"/>");
                                // Content-Length lets the client read the whole body before the
                                // connection closes.
                                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                                stream.Write(head, 0, head.Length);
                                stream.Write(body, 0, body.Length);
                            }
                            // Locked because this thread adds requests while the test thread
                            // counts them.
                            lock (Requests)
                            {
                                Requests.Add(request);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                    // The listener stopped.
                }
            }

            public void Dispose()
            {
                // Stopping the listener makes the blocked AcceptTcpClient throw a SocketException,
                // which ends Serve; Join then waits for the thread to exit.
                listener.Stop();
                thread.Join();
            }
        }
    }
}
