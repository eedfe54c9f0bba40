using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Privifen.Library.Security.WebService;

namespace Privifen.Library.Tools.Update.Client
{
    /// <summary>
    /// The update helper program. UpdateProcess starts it with the application's path and a file
    /// of serialized DownloadResults and waits for it: it spawns itself into a new process and
    /// returns, and that process waits for the application to exit, puts the downloaded files
    /// beside it, and starts it again.
    /// </summary>
    internal class UpdateProcessor
    {
        /// <summary>Set in the environment of the spawned process</summary>
        private const string SpawnedVariable = "PRIVIFEN_UPDATE_PROCESSOR_SPAWNED";

        private static void Main(string[] args)
        {
            CommandLineArgs commandLineArgs = CommandLineArgs.Parse(args);

            if (Environment.GetEnvironmentVariable(SpawnedVariable) == null)
            {
                ProcessStartInfo psi = new ProcessStartInfo(Assembly.GetEntryAssembly().Location,
                    "\"" + commandLineArgs.ClientExecutablePath + "\" \"" + commandLineArgs.DownloadResultsPath + "\"");
                psi.UseShellExecute = false;
                psi.EnvironmentVariables[SpawnedVariable] = "1";
                Process.Start(psi);
                return;
            }
            // The application started again below does not inherit the mark.
            Environment.SetEnvironmentVariable(SpawnedVariable, null);

            DownloadResults downloadResults;
            using (FileStream fs = File.OpenRead(commandLineArgs.DownloadResultsPath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DownloadResults));
                downloadResults = (DownloadResults)serializer.Deserialize(fs);
            }

            while (IsRunning(commandLineArgs.ClientExecutablePath))
            {
                Thread.Sleep(500);
            }

            string folder = Path.GetDirectoryName(commandLineArgs.ClientExecutablePath);
            foreach (FileDownloadStatus fileStatus in downloadResults)
            {
                File.Copy(fileStatus.LocalPath, Path.Combine(folder, Path.GetFileName(fileStatus.OriginalName)), true);
            }
            downloadResults.CleanUp();
            File.Delete(commandLineArgs.DownloadResultsPath);

            Process.Start(commandLineArgs.ClientExecutablePath);
        }

        /// <summary>
        /// Whether a process runs the application. Under Mono every program runs as the runtime,
        /// so there the processes that have the application's file mapped are looked for.
        /// </summary>
        private static bool IsRunning(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(path)).Length > 0;

            foreach (string process in Directory.GetDirectories("/proc"))
            {
                try
                {
                    if (File.ReadAllText(Path.Combine(process, "maps")).Contains(path))
                        return true;
                }
                catch (Exception)
                {
                    // Not a process, one that has ended, or one that may not be read.
                }
            }
            return false;
        }
    }
}
