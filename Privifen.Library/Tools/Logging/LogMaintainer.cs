using System;
using System.IO;
using System.Text;
using System.Timers;
using System.Threading;

namespace Privifen.Library.Tools.Logging
{
	/// <summary>
	/// This class periodically renames the most recent log file.
	/// The name given to it is the date and time at which the renaming
	/// occurred.  It also is periodically called to cause purging of
	/// log files.
	/// </summary>
	public sealed class LogMaintainer
	{
        private static LogMaintainer instance = new LogMaintainer();
		System.Timers.Timer timer;
		TimeSpan purgeWindow;
        int renamingState;
        Logger logger;
        bool timerHasBeenStarted; // should only be altered on main thread

		DateTime lastPurgeTime; // the last time the log was purged

		private LogMaintainer()
		{
			//The Log Maintainer has to be infinitely static because its
			//lifetime is the lifetime of the application.  Instantiation is
            //controlled through the Start() function.
            renamingState = (int) RenameLogState.LogRenamed;
			logger = Logger.Instance;
			timer = new System.Timers.Timer(LoggingCommon.RenameInterval.TotalMilliseconds);
			timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
			// The purge window is 11/20 of the rename interval. Ticks arrive one interval apart
			// and the window spans twice that minus a little, ±0.55 of an interval, so at least
			// one tick falls inside it. For a 60-minute interval the window is 33 minutes.
			purgeWindow = new TimeSpan(LoggingCommon.RenameInterval.Ticks * 11 / 20);
			lastPurgeTime = DateTime.MinValue;
		}

        private static LogMaintainer Instance
        {
            get { return instance; }
        }

        public static void Start()
        {
            Instance.timer.Start();
            Instance.timerHasBeenStarted = true;
        }

        ~LogMaintainer()
		{
            // The finalizer does a last flush and rename only if Start ran. It spins until no
            // timer callback is mid-rename and claims the state itself, so that callback cannot
            // rename at the same moment.
            if (timerHasBeenStarted)
            {
                timer.Stop();
                //Wait until any renaming in progress has finished.
                while (Interlocked.CompareExchange(ref renamingState,
                    (int)RenameLogState.RenamingLog,
                    (int)RenameLogState.LogRenamed) != (int)RenameLogState.LogRenamed)
                {
                    Thread.Sleep(0);
                }
                RenameLog();
            }
            timer.Dispose();
		}

		#region Log Maintenance

		/// <summary>
		/// This method causes old log files to be deleted if they qualify
		/// for deletion.  Other threads should not access/modify the log
		/// file while log files are being deleted.
		/// </summary>
		public static void PurgeLog()
		{
			//Get all the files in the log file directory.
			foreach(string filePath in Directory.GetFiles(LoggingCommon.LogLocation))
			{
				string[] directories = filePath.Split(Path.DirectorySeparatorChar);
				string fileName = directories[directories.Length - 1];
				//Match the file name to the log file format.
				if (LoggingCommon.LogFilenameFormat.IsMatch(fileName))
				{
					try
					{
						LogFile logFile = new LogFile(filePath);
						//Call purge on the file.
						logFile.PurgeLog(LoggingCommon.LoggingConfig);
						//Save any changes to the log file.
						logFile.SaveLog();
					}
					catch(Exception)
					{
						//Do nothing
					}
				}
			}
		}

		/// <summary>
		/// Called each time need to rename.
		/// </summary>
		void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
            // Claim the renaming state atomically. A timer tick that arrives while a rename is
            // still running is skipped instead of overlapping it.
            if (Interlocked.CompareExchange(ref renamingState,
                    (int)RenameLogState.RenamingLog,
                    (int)RenameLogState.LogRenamed) == (int)RenameLogState.LogRenamed)
            {
                RenameLog();
                if (IsTimeToPurge())
                {
                    // The purge runs on its own thread so the timer callback is not held up by
                    // walking every log file.
                    Thread thread = new Thread(new ThreadStart(ScheduledLogPurge));
                    thread.Name = "Purge Log Thread";
                    thread.Priority = ThreadPriority.Normal;
                    thread.Start();
                }
            }
		}

		private void ScheduledLogPurge()
		{
			// lastPurgeTime is set when the purge starts, not when it finishes. This keeps a slow
			// purge from being started again within the 2× window check.
			lastPurgeTime = DateTime.Now;
			PurgeLog();
		}


		/// <summary>
		/// Log file renaming is quite convoluted.  The point is to locate a log file
		/// in the log file directory, then rename it with the current time/date.
		/// </summary>
		private void RenameLog()
		{
			//Make sure all messages in the buffer are flushed to
			//file before the file in which they will be written
			//is actually renamed.
			logger.WriteBufferToLog(-1);

			//Only do anything if a logging file exists to begin with.
			if (File.Exists(Path.Combine(LoggingCommon.LogLocation, LoggingCommon.LogFileName)))
			{
				string newLogFileName;

				//Allow no access at all to log file
				//while renaming takes place.
				lock(LoggingCommon.LogLock)
				{
					// The new name comes from GetDateTimeString, for example
					// 2005-06-09_15.52.27.csv. Two renames within the same second would target the
					// same name.
					newLogFileName = Path.Combine(LoggingCommon.LogLocation, String.Format("{0}.csv", GetDateTimeString(DateTime.Now)));
					int attempts = 0;
					//Simple back-off error handling.
					do
					{
						attempts++;
						try
						{
							// If every attempt fails, the loop ends after RetriesLimit tries with
							// about one second between them, and log.csv stays in place. The lock
							// is held for the whole time.
							File.Move(Path.Combine(LoggingCommon.LogLocation, LoggingCommon.LogFileName), newLogFileName);
							break;
						}
						catch //IOException in class library might be too specific
						{
							//Brief pause before trying again.
							Thread.Sleep(1000);
						}
					} while (attempts < LoggingCommon.RetriesLimit);
				}
			}
            // Release the renaming state on every path, including when log.csv does not exist, or
            // no later rename could run.
            this.renamingState = (int)RenameLogState.LogRenamed;
		}


		/// <summary>
		/// Generate a string representing the date and time.
		/// </summary>
		/// <param name="time">The current time.</param>
		/// <returns>The date and time represented in a string format.
		/// Specifically, 15:52:27 2005/06/09 will be:
		/// 2005-06-09_15.52.27</returns>
		private string GetDateTimeString(DateTime time)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("{0:D4}", time.Year);
			stringBuilder.Append("-");
			stringBuilder.AppendFormat("{0:D2}", time.Month);
			stringBuilder.Append("-");
			stringBuilder.AppendFormat("{0:D2}", time.Day);
			stringBuilder.Append("_");
			stringBuilder.AppendFormat("{0:D2}", time.Hour);
			stringBuilder.Append(".");
			stringBuilder.AppendFormat("{0:D2}", time.Minute);
			stringBuilder.Append(".");
			stringBuilder.AppendFormat("{0:D2}", time.Second);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Determines whether it is time to consider purging the logs.
		/// </summary>
		/// <returns>Whether it is time to consider purging the logs.</returns>
        /// <remarks>This function attempts to handle a purge time close to midnight
        /// by shifting both the purge time and the current time by twelve hours,
        /// so that the comparison does not wrap around the day boundary.</remarks>
		private bool IsTimeToPurge()
		{
            TimeSpan twelveHours = new TimeSpan(12, 0, 0);
            TimeSpan twentyFourHours = new TimeSpan(24, 0, 0);

            DateTime now = DateTime.Now;
			//It has to have been more than twice the purge window since the last purge,
			//or the log may be purged more than once for the same purge time.
            if (now - lastPurgeTime <= purgeWindow + purgeWindow)
            {
                return false;
            }

            // Purge time is within the purge window after midnight.
			if (LoggingCommon.PurgeTime <= purgeWindow)
			{
                // Shift the purge time forward by 12 hours.
                TimeSpan continuingPurgeTime = LoggingCommon.PurgeTime + twelveHours;
                // Shift the current time back by 12 hours.
                DateTime compareMeTo = now - twelveHours;
                // This uses Math.Abs, so a tick up to one window before or after the purge time
                // counts as a match.
                if (Math.Abs(continuingPurgeTime.Ticks - compareMeTo.TimeOfDay.Ticks) <= purgeWindow.Ticks)
                {
			        return true;
                }
			}
            // If purgeTime + purgeWindow reaches or goes past midnight.
			else if (LoggingCommon.PurgeTime + purgeWindow >= twentyFourHours)
			{
                // Shift the purge time back by 12 hours.
                TimeSpan continuingPurgeTime = LoggingCommon.PurgeTime - twelveHours;
                // Shift the current time forward by 12 hours.
                DateTime compareMeTo = now + twelveHours;
                if (Math.Abs(continuingPurgeTime.Ticks - compareMeTo.TimeOfDay.Ticks) <= purgeWindow.Ticks)
                {
			        return true;
                }
			}
			// The purge time is away from midnight, so compare directly.
            else
            {
                TimeSpan timeToCompareTo = now.TimeOfDay;
                if (Math.Abs(LoggingCommon.PurgeTime.Ticks - timeToCompareTo.Ticks) <= purgeWindow.Ticks)
                {
                    return true;
                }
            }

			return false;
		}

		/// <summary>
		/// Small state enumeration to make sure we don't overlap renaming
        /// or purging the log.
		/// </summary>
        private enum RenameLogState
        {
            /// <summary>
            /// The numeric values matter because renamingState is stored as an int for
            /// Interlocked.CompareExchange.
            /// </summary>
            RenamingLog = 0, LogRenamed = 1
        }

		#endregion
	}
}
