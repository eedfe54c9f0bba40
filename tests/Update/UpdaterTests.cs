using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.CSharp;
using Privifen.Library.Security.WebService;
using Privifen.Library.Tools.Update;
using Xunit;

namespace Privifen.Tests.Update
{
    /// <summary>
    /// The update service a caller hands in: it serves a version, a file list and the files
    /// of a folder.
    /// </summary>
    public class FolderUpdateService : IUpdateServiceProxy, IDownloadServiceProxy
    {
        /// <summary>
        /// Version reported to the updater. Tests set it equal to or different from the app's file
        /// version.
        /// </summary>
        public string Version;
        public string Folder;
        public string[] Files;
        /// <summary>
        /// Every local path handed to DownloadUpdate, in call order, recorded before the copy so it
        /// is kept even when the copy throws.
        /// </summary>
        public List<string> Downloaded = new List<string>();

        public string Url { get; set; }

        public string GetCurrentVersion()
        {
            return Version;
        }

        public string[] GetUpdateFileList()
        {
            return Files;
        }

        public void DownloadUpdate(string request, string localFilePath)
        {
            Downloaded.Add(localFilePath);
            // The request is a name from the file list, looked up in Folder. A name missing there
            // makes File.Copy throw FileNotFoundException, which the failure tests rely on.
            File.Copy(Path.Combine(Folder, request), localFilePath, true);
        }
    }

    /// <summary>
    /// A small application in two versions: each run writes its version into version.txt beside
    /// it; given the folder of the new version as its argument, it first installs updates from it
    /// on itself, as an application does.
    /// </summary>
    public class UpdatableApp : IDisposable
    {
        /// <summary>
        /// A unique temp folder per fixture, removed with all its contents by Dispose.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "privifen-update-" + Guid.NewGuid().ToString("N"));

        public UpdatableApp()
        {
            Build("1.0.0.0", Path.Combine(Root, "app"));
            Build("2.0.0.0", Path.Combine(Root, "server"));
        }

        public string AppPath { get { return Path.Combine(Path.Combine(Root, "app"), "App.exe"); } }
        public string Server { get { return Path.Combine(Root, "server"); } }

        static void Build(string version, string folder)
        {
            Directory.CreateDirectory(folder);
            // The compiled app's service reports the file version of the server's App.exe and
            // copies files from the server folder given as the first argument. After any install
            // it writes its own version to version.txt, so that file shows which build ran last.
            string source = "using System.Diagnostics; using System.IO; using System.Reflection; using Privifen.Library.Tools.Update;\n"
                + "[assembly: AssemblyFileVersion(\"" + version + "\")]\n"
                + "class App : IUpdateServiceProxy, IDownloadServiceProxy {\n"
                + "  string server;\n"
                + "  public string Url { get; set; }\n"
                + "  public string GetCurrentVersion() { return FileVersionInfo.GetVersionInfo(Path.Combine(server, \"App.exe\")).FileVersion; }\n"
                + "  public string[] GetUpdateFileList() { return new string[] { \"App.exe\" }; }\n"
                + "  public void DownloadUpdate(string request, string localFilePath) { File.Copy(Path.Combine(server, request), localFilePath, true); }\n"
                + "  static void Main(string[] args) {\n"
                + "    App service = new App();\n"
                + "    if (args.Length > 0) { service.server = args[0]; Updater.CreateUpdater(service, service).InstallUpdates(); }\n"
                + "    string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);\n"
                + "    File.WriteAllText(Path.Combine(folder, \"version.txt\"), \"" + version + "\"); } }\n";
            // The app references the updater library and needs a copy of it beside the executable
            // to load at run time.
            string library = typeof(Updater).Assembly.Location;
            CompilerParameters parameters = new CompilerParameters(new string[] { "System.dll", library }, Path.Combine(folder, "App.exe"));
            parameters.GenerateExecutable = true;
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // A compile error fails the fixture here instead of showing up later as a missing
            // executable.
            Assert.Empty(results.Errors);
            File.Copy(library, Path.Combine(folder, Path.GetFileName(library)));
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    public class UpdaterTests : IClassFixture<UpdatableApp>
    {
        // The updater is a singleton: every test hands in the same service and sets it up.
        static readonly FolderUpdateService service = new FolderUpdateService();
        readonly Updater updater = Updater.CreateUpdater(service, service);
        readonly UpdatableApp app;

        public UpdaterTests(UpdatableApp app)
        {
            this.app = app;
            service.Folder = app.Server;
            service.Files = new string[] { "App.exe" };
            service.Downloaded.Clear();
            updater.MainAppPath = app.AppPath;
        }

        [Fact]
        public void CheckForUpdatesWhenTheServiceVersionDiffersFromTheApplications()
        {
            service.Version = "1.0.0.0";
            // Equal versions report no update. A different one, here a lower one, still reports an
            // update.
            Assert.False(updater.CheckForUpdates());
            service.Version = "0.9.0.0";
            Assert.True(updater.CheckForUpdates());

            // Without a path, the application is the running program, not the Mono runtime.
            updater.MainAppPath = null;
            // GetCommandLineArgs()[0] is the path of the running program, whose version the
            // updater compares when MainAppPath is null.
            service.Version = FileVersionInfo.GetVersionInfo(Environment.GetCommandLineArgs()[0]).FileVersion;
            Assert.NotNull(service.Version);
            Assert.False(updater.CheckForUpdates());
        }

        [Fact]
        public void ApplicationThatInstallsUpdatesOnItselfExitsAndComesBackAsTheNewVersion()
        {
            string versionFile = Path.Combine(Path.GetDirectoryName(app.AppPath), "version.txt");
            // The application's temp folder, where the update helper is written, is the fixture's.
            using (Process running = Process.Start(new ProcessStartInfo(app.AppPath, "\"" + app.Server + "\"") { UseShellExecute = false, EnvironmentVariables = { { "TMPDIR", app.Root } } }))
            {
                // Up to 60 s for the first process to exit.
                Assert.True(running.WaitForExit(60000), "InstallUpdates did not return");
            }

            // The new build runs after the old process has ended, so this polls up to 100 × 200
            // ms, 20 s in all, for version.txt to read 2.0.0.0.
            for (int i = 0; i < 100 && (!File.Exists(versionFile) || File.ReadAllText(versionFile) != "2.0.0.0"); i++)
            {
                Thread.Sleep(200);
            }
            Assert.Equal("2.0.0.0", File.ReadAllText(versionFile));
            // Shows the executable itself was replaced, not only version.txt rewritten.
            Assert.Equal("2.0.0.0", FileVersionInfo.GetVersionInfo(app.AppPath).FileVersion);
        }

        [Fact]
        public void InstallUpdatesEndsInUpdateExceptionWhenNotNeededOrADownloadFails()
        {
            // A service version equal to the app's gives UpdateError.UpdateNotNeeded.
            service.Version = FileVersionInfo.GetVersionInfo(app.AppPath).FileVersion;
            Assert.Equal(UpdateError.UpdateNotNeeded, Assert.Throws<UpdateException>(() => updater.InstallUpdates()).UpdateError);

            service.Files = new string[] { "App.exe", "Missing.dll" };
            // Missing.dll is not in the server folder, so its download fails and
            // InstallUpdates(false) reports FileDownloadFailure.
            Assert.Equal(UpdateError.FileDownloadFailure, Assert.Throws<UpdateException>(() => updater.InstallUpdates(false)).UpdateError);
            // Both files were attempted, and no downloaded copy is left on disk afterwards.
            Assert.Equal(2, service.Downloaded.Count);
            Assert.False(File.Exists(service.Downloaded[0]) || File.Exists(service.Downloaded[1]));
        }

        [Fact]
        public void DownloadFilesReportsEachFileAndKeepsTheOneThatFailed()
        {
            BatchDownloader downloader = new BatchDownloader(service);
            List<string> progress = new List<string>();
            // Each event carries a zero-based file index and the total count.
            downloader.DownloadStatus += (sender, e) => progress.Add(e.CurrentFileIndex + "/" + e.TotalFilesCount);

            // The failing file comes first, which shows the batch goes on past a failure.
            DownloadResults results = downloader.DownloadFiles(new string[] { "Missing.dll", "App.exe" });

            Assert.Equal(new string[] { "0/2", "1/2" }, progress);
            Assert.False(results.Successful);
            // Result entries follow request order, and the failed one keeps its exception.
            Assert.IsType<FileNotFoundException>(results[0].ErrorException);
            Assert.True(results[1].Successful);
            Assert.Equal("App.exe", results[1].OriginalName);
            results.CleanUp();
        }

        [Fact]
        public void DownloadResultsRoundTripThroughXmlAndCleanUpRemovesTheDownloadedFiles()
        {
            // The same name twice gives two result entries.
            service.Files = new string[] { "App.exe", "App.exe" };
            DownloadResults results = new BatchDownloader(service).DownloadFiles(service.Files);
            XmlSerializer serializer = new XmlSerializer(typeof(DownloadResults));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, results);

            // Deserialized results keep the local paths and original names, so a saved list can
            // still be cleaned up.
            DownloadResults read = (DownloadResults)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.True(read.Successful);
            Assert.Equal(new string[] { results[0].LocalPath, results[1].LocalPath }, new string[] { read[0].LocalPath, read[1].LocalPath });
            Assert.Equal("App.exe", read[1].OriginalName);

            // Deleting the second file beforehand shows that CleanUp drops the entry it removed
            // and keeps the one whose file was already gone.
            File.Delete(read[1].LocalPath);
            read.CleanUp();
            Assert.False(File.Exists(results[0].LocalPath));
            Assert.Equal(results[1].LocalPath, Assert.Single(read.Cast<FileDownloadStatus>()).LocalPath);
        }
    }
}
