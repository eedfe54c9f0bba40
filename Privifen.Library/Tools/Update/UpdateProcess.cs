/*
 * Hands a finished download to a separate helper program. Spawn copies the helper executable out
 * of this assembly's resources into a new temp folder and saves the DownloadResults as XML in a
 * temp file. It then starts the helper with the main program's path and that file's path as quoted
 * arguments. After that it either stops the named Windows service or blocks until the helper
 * exits, so MainAppPath and SelfTerminateService must be set before calling Spawn.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Privifen.Library.Security.WebService;
using System.ServiceProcess;


namespace Privifen.Library.Tools.Update
{
	internal class UpdateProcess
	{
		/// <summary>
		/// This must equal the full manifest name of the embedded helper, or GetProcessorExeStream
		/// throws an UpdateException.
		/// </summary>
		public const string ManifestResourceName = "Privifen.Library.Tools.Update.Client.UpdateProcessor.exe";

		private string mainAppPath;
		private string selfTerminateService;

		public DownloadResults downloadResults;

		public UpdateProcess(DownloadResults downloadResults)
		{
			this.downloadResults = downloadResults;
		}
		public string MainAppPath
		{
			get { return mainAppPath; }
			set { mainAppPath = value; }
		}

		public string SelfTerminateService
		{
			get
			{
				return selfTerminateService;
			}
			set
			{
				selfTerminateService = value;
			}
		}

		public void Spawn()
		{
			// The check comes before anything is written to disk, so a failed download starts no
			// helper.
			if (!downloadResults.Successful)
				throw new InvalidOperationException("DownloadResults must be successful.");

			Trace.WriteLine("UpdateProcesses.Start");

			string exePath = WriteUpdateProcessorExe();

			Trace.WriteLine("UpdateProcesses.Start - write complete");

			ProcessStartInfo psi = new ProcessStartInfo();

			psi.FileName = exePath;
			psi.Arguments = CreateCommandArgs();
			Trace.WriteLine(psi.Arguments);
			psi.UseShellExecute = false;
			psi.CreateNoWindow = false;
			psi.RedirectStandardOutput = false;

			Trace.WriteLine("UpdateProcesses.Start - start update process");

			Process updateProcess = Process.Start(psi);

			Trace.WriteLine("UpdateProcesses.Start - update process started");

			// With a service name set, Spawn asks that service to stop and returns without
			// waiting; otherwise it blocks until the helper exits. Close then only releases the
			// process handle.
			if (SelfTerminateService != null && SelfTerminateService.Length > 0)
			{
				Trace.WriteLine("UpdateProcesses.Start - self terminate");
				ServiceController sc = new ServiceController(SelfTerminateService);
				sc.Stop();
				sc.Dispose();
			}
			else
			{
				Trace.WriteLine("UpdateProcesses.Start - wait for update process to complete");
				updateProcess.WaitForExit();
			}
			updateProcess.Close();
		}

		private string WriteUpdateProcessorExe()
		{
			Stream src = GetProcessorExeStream();
			// Each run makes a folder of a random name in the temp folder, so no other user can
			// know the helper's path and put another program there before it is started.
			string tempPath = Path.Combine(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), "Privifen.UpdateProcessor.exe");
			FileStream dest = null;
			
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
				dest = File.Create(tempPath);
				byte[] buffer = new byte[1024];
				// Copies in 1024-byte blocks until Read returns 0. The finally block closes both
				// streams even if the copy fails, though the new folder and any partial file
				// remain.
				int n = src.Read(buffer, 0, 1024);
				while (n > 0)
				{
					dest.Write(buffer, 0, n);
					n = src.Read(buffer, 0, 1024);
				}
			}
			finally
			{
				src.Close();
				if (dest != null)
					dest.Close();
			}
			return tempPath;
		}

		private string SerializeDownloadResults()
		{
			FileStream fs = null;
			try
			{
				//save to file
				string path = Path.GetTempFileName();
				// GetTempFileName has already created the empty file, so opening it with
				// FileMode.Open succeeds. The file is left in place for the helper to read.
				fs = new FileStream(path, FileMode.Open);
				XmlSerializer serializer = new XmlSerializer(typeof(DownloadResults));
				serializer.Serialize(fs, downloadResults);
				return path;
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		private Stream GetProcessorExeStream()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();

			Stream stream = assembly.GetManifestResourceStream(ManifestResourceName);
			if (stream != null) return stream;

			throw new UpdateException(UpdateError.InternalFailure, "The embedded update processor stream was missing.");
		}

		private string CreateCommandArgs()
		{
			StringBuilder args = new StringBuilder();

			// Each path is wrapped in quotes so spaces survive. With MainAppPath C:\App\Main.exe
			// and results file C:\Temp\tmp1.tmp, the result is a leading space followed by
			// "C:\App\Main.exe" "C:\Temp\tmp1.tmp". An empty MainAppPath falls back to the running
			// program's own path.
			args.Append(" \"");

			if (MainAppPath != null && MainAppPath.Length > 0)
				args.Append(MainAppPath);
			else
				args.Append(System.Windows.Forms.Application.ExecutablePath);

			args.Append("\" ");

			string responsePath = SerializeDownloadResults();

			args.Append("\"");
			args.Append(responsePath);
			args.Append("\"");

			return args.ToString();
		}

	}
}
