using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Privifen.Tests
{
    /// <summary>
    /// A serial port and its peer: a socat pseudo-terminal pair linked as COM3 and peer in a new
    /// folder that KERNEL32_COMM_DIR names for the kernel32 stand-in (so one pair at a time).
    /// </summary>
    public sealed class SerialPair : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "privifen-comm-" + Guid.NewGuid().ToString("N"));
        readonly Process socat;
        readonly FileStream peer;

        public readonly string Port = "COM3";

        public SerialPair()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("KERNEL32_COMM_DIR", folder);
            string port = Path.Combine(folder, Port), peerPath = Path.Combine(folder, "peer");

            ProcessStartInfo info = new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + peerPath);
            info.UseShellExecute = false;
            socat = Process.Start(info);
            for (int i = 0; i < 100 && !(File.Exists(port) && File.Exists(peerPath)); i++)
                Thread.Sleep(50);
            peer = new FileStream(peerPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        }

        /// <summary>
        /// The settings of the port's terminal, as stty prints them.
        /// </summary>
        public string Settings()
        {
            return Run("stty", "-a -F " + Path.Combine(folder, Port));
        }

        /// <summary>
        /// Whether this process holds a file open on the port's terminal.
        /// </summary>
        public bool OpenHere()
        {
            string device = Run("readlink", "-f " + Path.Combine(folder, Port)).Trim();
            return Run("find", "/proc/" + Process.GetCurrentProcess().Id + "/fd -lname " + device).Length > 0;
        }

        static string Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        public void Send(byte[] data)
        {
            peer.Write(data, 0, data.Length);
            peer.Flush();
        }

        /// <summary>
        /// Reads what the peer receives until count bytes came or a second passed without more.
        /// </summary>
        public byte[] Receive(int count)
        {
            MemoryStream received = new MemoryStream();
            byte[] buffer = new byte[4096];
            while (received.Length < count)
            {
                Task<int> read = peer.ReadAsync(buffer, 0, buffer.Length);
                if (!read.Wait(received.Length == 0 ? 10000 : 1000))
                    break;
                received.Write(buffer, 0, read.Result);
            }
            return received.ToArray();
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            peer.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
