/*
 * Runs two data providers through DataSource and DataCommand. DateTimeClient formats the current
 * time and a countdown. FileDownload fetches URL|path pairs from a local HttpListener into the
 * shared content folder and removes files older than the command's expiration. The collection
 * attribute keeps these tests from running in parallel with others that use the common application
 * data folder.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Privifen.Library.Data;
using Xunit;

namespace Privifen.Tests.Data
{
    [Collection("CommonApplicationData")]
    public class ClientTests
    {
        [Fact]
        public void DateTimeGivesTheTimeInAFormatAndACountdown()
        {
            DataSource source = new DataSource();
            source.Provider = "DateTimeClient";
            DateTime end = DateTime.Now.AddDays(1).AddHours(2).AddMinutes(30);

            // With the command text "pattern", the output format comes from the format parameter.
            // Any other text is itself the format, and the "Pattern" case below throws, so the
            // keyword match is case sensitive.
            DataCommand pattern = new DataCommand(source, "pattern");
            pattern.Parameters.Add("format", "yyyy");
            DataCommand countdown = new DataCommand(source, "yyyy-MM-dd HH:mm");
            // An offset of -86400 seconds shifts the shown time back one day.
            countdown.Parameters.Add("Offset", CommonData.Nodes("-86400"));
            countdown.Parameters.Add("EndDateTime", CommonData.Nodes(end.ToString("s")));
            countdown.Parameters.Add("SpanFormat", CommonData.Nodes("{0}d {1:00}h"));
            // One expected value is taken before the query and one after, so the check still
            // passes if the minute changes while the query runs.
            string before = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm");
            DataRow year = pattern.ExecuteQuery().Tables[0].Rows[0];
            DataRow row = countdown.ExecuteQuery().Tables[0].Rows[0];

            Assert.Equal(DateTime.Now.ToString("yyyy"), year["DateTime"]);
            Assert.Contains(row["DateTime"], new[] { before, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm") });
            // The end is 1 day, 2 hours and 30 minutes ahead, and "{0}d {1:00}h" gives "1d 02h".
            // The day offset did not turn this into 2d, so the span is counted from now.
            Assert.Equal("1d 02h", row["Span"]);
            Assert.Throws<ArgumentException>(() => new DataCommand(source, "Pattern").ExecuteQuery());
        }

        [Fact]
        public void FileDownloadFetchesPairsAndDeletesOnlyExpiredFiles()
        {
            string content = Path.Combine(CommonData.Root, "Privifen", "VNet4", "Content");
            string folder = "Test" + Guid.NewGuid().ToString("N");
            // The server thread answers only /a.txt, with "fresh"; every other path gets a 404.
            string url = "http://127.0.0.1:" + Loopback.FreeTcpPort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        if (context.Request.Url.AbsolutePath == "/a.txt")
                        {
                            byte[] body = Encoding.ASCII.GetBytes("fresh");
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        else
                            context.Response.StatusCode = 404;
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            server.Start();
            try
            {
                Directory.CreateDirectory(Path.Combine(content, folder));
                string stale = Path.Combine(content, folder, "stale.txt");
                string recent = Path.Combine(content, folder, "recent.txt");
                File.WriteAllText(stale, "old");
                File.WriteAllText(recent, "old");
                // stale.txt is two hours old, past the 3600-second expiration set below, while
                // recent.txt was just written.
                File.SetLastWriteTime(stale, DateTime.Now.AddHours(-2));
                DataSource source = new DataSource();
                source.Provider = "FileDownload";
                DataCommand command = new DataCommand(source, "");
                command.DataExpirationTime = 3600;
                foreach (string name in new[] { "a.txt", "stale.txt", "recent.txt" })
                    command.Parameters.Add(name, CommonData.Nodes(url + name + "|" + folder + "/" + name));

                Assert.Null(command.ExecuteQuery());

                Assert.Equal("fresh", File.ReadAllText(Path.Combine(content, folder, "a.txt")));
                // stale.txt and recent.txt both got a 404, and only the file older than the
                // expiration is deleted.
                Assert.False(File.Exists(stale));
                Assert.True(File.Exists(recent));
            }
            finally
            {
                listener.Stop();
                server.Join();
                CommonData.Clean(Path.Combine(content, folder));
            }
        }
    }
}
