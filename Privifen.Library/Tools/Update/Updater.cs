/*
 * Checks an update server for a different build of the application and installs it. A single
 * shared Updater is built once from proxies for the update-query service and the file-download
 * service, and later factory calls return that first instance. InstallUpdates compares the local
 * file version with the server's version, then gets the file list and downloads every file. It
 * then hands the results to an update process that spawns and replaces the files. Download errors
 * are logged and raised as UpdateException, while version lookup errors surface as
 * InvalidOperationException.
 */
using Privifen.Library.Security.WebService;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Web.Services.Protocols;


namespace Privifen.Library.Tools.Update
{
	/// <summary>
	/// Provides object oriented access to the installation of updates. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// The update process of an application may be initiated by including the following line in
	/// the code:
	/// <code>Privifen.Library.Tools.Update.Updater.CreateUpdater(m_webService).InstallUpdates();</code>
	/// Where m_webService it the object in the application that is connected to the web service.
	/// </para>
	/// <para>
	/// The application that uses the update service specifies the server on which the update
	/// packages are to be found by setting <see cref="UpdateServerUrl" />.
	/// </para>
	/// The <see cref="Privifen.Library.Tools.Update.Updater" /> is designed to be a Singleton pattern.
	/// The singleton can be created with the <see cref="CreateUpdater" /> method and the created
	/// instance can be accessed with the <see cref="Privifen.Library.Tools.Update.Updater.Instance" /> property.
	/// </remarks>
	public class Updater
	{
		/// <summary>
		/// Null or empty means GetLocalVersion reads the running executable instead; also handed on
		/// to the spawned update process.
		/// </summary>
		private string mainAppPath;
		/// <summary>
		/// Only stored here and copied onto the update process before it spawns.
		/// </summary>
		private string selfTerminateService;
		/// <summary>
		/// Both proxies are set once by the constructor and never replaced afterwards.
		/// </summary>
		private IUpdateServiceProxy  updateServiceProxy;
		private IDownloadServiceProxy downloadServiceProxy;
		
		//The part of the Singleton pattern.
		private static Updater instance;
		
		
		/// <summary>
		/// Private, so the static CreateUpdater methods are the only way to obtain an instance.
		/// </summary>
		private Updater(IUpdateServiceProxy updateServiceProxy, IDownloadServiceProxy downloadServiceProxy)
		{
			this.downloadServiceProxy = downloadServiceProxy;
			this.updateServiceProxy = updateServiceProxy;
		}

		/// <summary>
		/// Creates (if necessary) and returns a new <see cref="Privifen.Library.Tools.Update.Updater" /> singleton, using
		/// the object provided as a packaged-in-one-object version of the <see cref="IUpdateServiceProxy" />
		/// interface and the <see cref="IDownloadServiceProxy" /> interface.
		/// </summary>
		/// <param name="updateSupportingWebService">The object that implements both the <see cref="IUpdateServiceProxy" /> interface
		/// and the <see cref="IDownloadServiceProxy" /> interface which which will back the
		/// <see cref="Privifen.Library.Tools.Update.Updater" /> singleton.</param>
		/// <returns>An instance of the <see cref="Privifen.Library.Tools.Update.Updater" /> singleton.</returns>
		/// <exception cref="ArgumentException">
		/// When <paramref name="updateSupportingWebService" /> does not implement both the
		/// <see cref="IUpdateServiceProxy" /> interface and the <see cref="IDownloadServiceProxy" />
		/// interface.
		/// </exception>
		/// <example>The following example illustrates normal usage of this method:
		/// <code>
		/// private MyWebServiceProxy p = new MyWebServiceProxy();
		/// Privifen.Library.Tools.Update.Updater u = Privifen.Library.Tools.Update.Updater.CreateUpdater(p);
		/// </code></example>
		public static Updater CreateUpdater(object updateSupportingWebService)
		{
			//Short circuit execution if there is an instance already to prevent (or cut down on) unneccessary failed cast attempts.
			if( instance != null )
				return instance;
			
			// The same object is cast to each interface in turn; as yields null rather than
			// throwing, so each failure is reported with the name of the missing interface.
			IUpdateServiceProxy updateServiceProxy = updateSupportingWebService as IUpdateServiceProxy;
			
			if( updateServiceProxy == null )
				throw new ArgumentException("UpdateSupportingWebService must implement " + typeof(IUpdateServiceProxy).Name + ".", "updateSupportingWebService");
			
			IDownloadServiceProxy downloadServiceProxy = updateSupportingWebService as IDownloadServiceProxy;
			
			if( downloadServiceProxy == null )
				throw new ArgumentException("UpdateSupportingWebService must implement " + typeof(IDownloadServiceProxy).Name + ".", "updateSupportingWebService");
			
			// The overload's null checks cannot fire from here, since both casts have already
			// succeeded.
			return CreateUpdater(updateServiceProxy, downloadServiceProxy);
		}
		
		
		/// <summary>
		/// Creates (if necessary) and returns a new <see cref="Privifen.Library.Tools.Update.Updater" /> singleton, using
		/// the <see cref="IUpdateServiceProxy" /> provided as the proxy object that it uses to
		/// communicate with the update server.
		/// </summary>
		/// <param name="updateServiceProxy">
		/// The <see cref="IUpdateServiceProxy" />-impementing object which will be put into service
		/// to communicate with the update server.
		/// </param>
		/// <param name="downloadServiceProxy">
		/// The <see cref="IDownloadServiceProxy" /> which which will be put into service to communicate
		/// with the update server.
		/// </param>
		public static Updater CreateUpdater(IUpdateServiceProxy updateServiceProxy, IDownloadServiceProxy downloadServiceProxy)
		{
			if( updateServiceProxy == null )
				throw new ArgumentNullException("updateServiceProxy");
			
			if( downloadServiceProxy == null )
				throw new ArgumentNullException("downloadServiceProxy");
			
			// When an instance already exists, the proxies passed here are ignored, though they
			// were still checked for null above.
			if( instance == null )
				instance = new Updater(updateServiceProxy, downloadServiceProxy);

			//Return the newly created singleton.
			return instance;
		}
		
		
		/// <summary>
		/// Returns the singleton instance of <see cref="Privifen.Library.Tools.Update.Updater" />.
		/// </summary>
		/// <remarks>
		/// The property must be created before it can be accessed with a call to <see cref="CreateUpdater" />.
		/// </remarks>
		public static Updater Instance
		{
			get
			{
				// Throws rather than creating one, since no proxies are available to build it.
				if( instance == null )
					throw new InvalidOperationException("The " + typeof(Updater).Name + " must be created"
						+ " before this property can be accessed.");
				
				return instance;
			}
		}
		
		
		/// <summary>
		/// Given that the
		/// <see cref="Privifen.Library.Tools.Update.Updater.UpdateServerUrl" /> has been
		/// specified as the update package location, returns <c>true</c> if the version of the 
		/// update packages in that location is different than the version of the running executable.
		/// Most likely an update should be made if so.
		/// </summary>
		/// <remarks>
		/// <see cref="Privifen.Library.Tools.Update.Updater.InstallUpdates()"/>
		/// </remarks>
		/// <returns><c>true</c> if the versions of the update packages and the
		/// running executable are different, <c>false</c> otherwise.</returns>
		public bool CheckForUpdates()
		{
			return  GetLocalVersion() != GetServerVersion();			
		}
		
		
		/// <summary>
		/// Installs updates, after checking that there actually are updates to install.
		/// </summary>
		public void InstallUpdates()
		{
			// Checks by default, so nothing is downloaded when the versions already match.
			InstallUpdates(true);
		}
		
		/// <summary>
		/// Installs updates, and if <paramref name="checkForUpdates" /> is <c>true</c>, checks to see
		/// if there actually are any updates available.
		/// </summary>
		/// <param name="checkForUpdates">
		/// <c>true</c> to check for updates before downloading update packages,
		/// <c>false</c> otherwise.
		/// </param>
		public void InstallUpdates(bool checkForUpdates)
		{
			Trace.WriteLine("Updater.InstallUpdates");
			
			if( checkForUpdates )
			{
				// Matching versions are reported as an exception, not a return value, so callers
				// must catch UpdateException to treat this case as normal.
				if( !CheckForUpdates() )
					throw new UpdateException(UpdateError.UpdateNotNeeded);
			}
			
			Trace.WriteLine("Updater.InstallUpdates - DownlaodFiles");
			
			// DownloadFiles never throws; every failure comes back as DownloadResults.Failure.
			DownloadResults results = DownloadFiles();
			
			if( !results.Successful )
			{
				// Cleaned up here because the exception that follows leaves the caller with no
				// reference to these results.
				results.CleanUp();
				throw new UpdateException(UpdateError.FileDownloadFailure);
			}
			
			Trace.WriteLine("Updater.InstallUpdates - Update process");
			
			//This "process" will spawn itself into a new process before this method returns, so we should be free of a lock on the
			// executable files.
			UpdateProcess process = new UpdateProcess(results);
			// The values are read once here, so setting the properties after this point does not
			// reach this process object.
			process.MainAppPath = this.MainAppPath;
			process.SelfTerminateService = this.SelfTerminateService;
			process.Spawn();
		}
		
		/// <summary>
		/// Gets or sets the URL of the update server.
		/// </summary>
		/// <example>
		/// <code>
		/// private void CheckUpdate_Click(object sender, System.EventArgs e)
		/// {
		/// if(!Privifen.Library.Tools.Update.Updater.Instance.CheckForUpdates())
		/// {
		/// MessageBox.Show("Already up to date");
		/// }
		/// else
		/// {
		/// MessageBox.Show("Update Available");
		/// }
		/// }
		/// </code>
		/// </example>
		public string UpdateServerUrl
		{
			// Kept on the update proxy itself, so the same URL serves both the version check and
			// the file list request. With the single-argument factory, the download proxy is that
			// same object.
			get { return updateServiceProxy.Url; }
			set { updateServiceProxy.Url = value; }
		}

		/// <summary>
		/// The path of the main executable file, including the file name.
		/// This is the file that will be checked to see if an update is needed.
		/// </summary>
		public string MainAppPath
		{
			get { return mainAppPath; }
			set { mainAppPath = value; }
		}

		/// <summary>
		/// Only copied onto the update process in InstallUpdates; this class never reads it
		/// otherwise.
		/// </summary>
		public string SelfTerminateService
		{
			get { return selfTerminateService; }
			set { selfTerminateService = value; }
		}

		/// <summary>
		/// Asks the update service for the file names, then fetches them all through the download
		/// service.
		/// </summary>
		private DownloadResults DownloadFiles()
		{
			try
			{
				BatchDownloader downloader = new BatchDownloader(downloadServiceProxy);

				string[] fileList = updateServiceProxy.GetUpdateFileList();

				return downloader.DownloadFiles(fileList);
			}
			catch(SoapException exc)
			{
				// Both handlers act the same: trace the exception, write it to the event log and
				// return the shared Failure result.
				Trace.WriteLine(exc.ToString());
				EventLogUtility.WriteEntry(exc);
				return DownloadResults.Failure;
			}
			catch(Exception exc)
			{
				Trace.WriteLine(exc.ToString());
				EventLogUtility.WriteEntry(exc);
				return DownloadResults.Failure;
			}
		}


		/// <summary>
		/// Returns the current file version (as a string) of the main executable file for the application.
		/// </summary>
		/// <remarks>
		/// <see cref="Privifen.Library.Tools.Update.Updater.MainAppPath" />
		/// </remarks>
		/// <returns>The current file version string.</returns>
		public string GetLocalVersion()
		{
			try
			{
				string fileName;

				// An empty MainAppPath falls back to the running executable, just like null.
				if(MainAppPath != null && MainAppPath.Length > 0)
				{
					fileName = MainAppPath;
				}
				else
				{
					fileName = Application.ExecutablePath;
				}

				FileVersionInfo exeInfo = FileVersionInfo.GetVersionInfo( fileName );
				return exeInfo.FileVersion;
			}
			catch(Exception exc)
			{
				// Any failure, such as no file at MainAppPath, is wrapped so callers see a single
				// exception type.
				throw new InvalidOperationException("There was an error obtaining the local file version.", exc);
			}
		}
		
		
		private string GetServerVersion()
		{
			try
			{
				// Failures are wrapped as InvalidOperationException. Through CheckForUpdates and
				// InstallUpdates they propagate as that type, unlike download errors, which become
				// UpdateException.
				return updateServiceProxy.GetCurrentVersion();
			}
			catch(Exception exc)
			{
				throw new InvalidOperationException("There was an error while attempting to discover the"
					+ " software version available on the update server.", exc);
			}
		}
	}
}
