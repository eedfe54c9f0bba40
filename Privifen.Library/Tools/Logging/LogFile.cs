using System;
using System.IO;
using System.Text;
using System.Collections;

namespace Privifen.Library.Tools.Logging
{
	/// <summary>
	/// LogFile is a class that represents a log file
	/// Has methods to read and write log entries
	/// </summary>
	class LogFile
	{
		// The Log that will house all the entries from the file
		private LogEntry[] log;

		// The Uri that defines where this log file is located. 
		private readonly string logFilePath;

		// A flag to find out if the log file has been modified
		private bool modified;

		// Lock for thread safety
		private readonly object logLock = new object(); 

		/// <summary>
		/// Constructor
		/// </summary>
		public LogFile(string logPath)
		{
			// Verify that the file exists
			if (!File.Exists(logPath))
			{
				throw new FileNotFoundException(logPath+" does not exist.");
			}

			// Set the uri of the log file
			logFilePath=logPath;

			// Set modified flag
			modified=false;

			// Load the log file
			LoadLogFile();
		}

		/// <summary>
		/// Loads the log file into the log
		/// </summary>
		private void LoadLogFile()
		{
			// Place the entries in an arrays list
			ArrayList log=new ArrayList();

			// Open the file with a StreamReader
			using(StreamReader reader=new StreamReader(logFilePath))
			{
				// Keep reading until we hit the end of the stream
				while(!reader.EndOfStream)
				{
					string className=ReadField(reader);
					// Each field is followed by exactly one separator character; anything other
					// than a comma here means the record is not the expected six quoted fields,
					// and the whole load fails rather than skipping the record.
					if(Convert.ToChar(reader.Read())!=',') 
					{
						throw new IOException("The entry can not be read");
					}
					string methodName=ReadField(reader);
					if(Convert.ToChar(reader.Read())!=',') 
					{
						throw new IOException("The entry can not be read");
					}
					string errorLevel=ReadField(reader);
					if(Convert.ToChar(reader.Read())!=',') 
					{
						throw new IOException("The entry can not be read");
					}
					string time=ReadField(reader);
					if(Convert.ToChar(reader.Read())!=',') 
					{
						throw new IOException("The entry can not be read");
					}
					string message=ReadField(reader);
					if(Convert.ToChar(reader.Read())!=',') 
					{
						throw new IOException("The entry can not be read");
					}
					string uploaded=ReadField(reader);
					// The last field must be followed by a CR LF pair, which is what Logger and
					// SaveLog write on every platform; a file saved with bare LF line endings fails
					// to load here.
					if(Convert.ToChar(reader.Read())!='\r') 
					{
						throw new IOException("The entry can not be read");
					}
					if(Convert.ToChar(reader.Read())!='\n') 
					{
						throw new IOException("The entry can not be read");
					}
					// Create the strings back into the proper formats, then add them to the log.
					try
					{
						// Conversion failures drop only this entry, while the structural checks
						// above abort the whole load. The error level, time and uploaded flag are
						// parsed with the current culture, so a file written under one culture may
						// lose entries when read under another.
						log.Add(new LogEntry(className,methodName,Convert.ToInt32(errorLevel),Convert.ToDateTime(time),message,Convert.ToBoolean(uploaded)));
					}
					catch
					{
						// Discard the entry as it is corrupt in soem way. 
					}
				}
			}

			// Load the log into the LogFile
			lock(logLock) this.log=(LogEntry[])log.ToArray(typeof(LogEntry));
		}

		/// <summary>
		/// Reads a single field from the stream that is wrapped in quotes
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		private string ReadField(StreamReader reader) 
		{
			// A field must start with a double quote; unquoted fields are never accepted.
			if(Convert.ToChar(reader.Read())!='\"') 
			{
				throw new IOException("The field can not be read");
			}

			StringBuilder builder=new StringBuilder();

			bool reading=true;
			while(reading) 
			{
				char next=Convert.ToChar(reader.Read());
				// A doubled quote stands for one literal quote, for example "a""b" reads as a"b. A
				// single quote ends the field only when the next character is a comma or CR.
				if(next=='\"') 
				{
					// Peek returns -1 at end of stream, and Convert.ToChar throws on -1, so a file
					// cut off right after a closing quote raises an exception rather than an
					// IOException.
					char peek=Convert.ToChar(reader.Peek());
					switch(peek) 
					{
						case '\"':
							builder.Append(next);
							reader.Read();
							continue;
						case ',':
						// The terminating comma or CR is left unread so the caller can check it as
						// the separator.
						case '\r':
							reading=false;
							continue;
						default:
							throw new IOException("The field can not be read");
					}
				}
				else
				{
					builder.Append(next);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates a new instance of the Log class out of the logFile class entries 
		/// </summary>
		/// <returns></returns>
		public Log GetLog()
		{
			// MinValue and MaxValue make the inclusive range cover every timestamp.
			return GetLog(DateTime.MinValue,DateTime.MaxValue);
		}

		/// <summary>
		/// Creates a new instance of the log with only the entries added after the startTime, and
		/// before the endTime
		/// </summary>
		/// <param name="startTime">start time</param>
		/// <param name="endTime">end time, inclusive</param>
		/// <returns></returns>
		public Log GetLog(DateTime startTime, DateTime endTime)
		{
			Log returnLog=new Log();

			lock(logLock) 
			{
				foreach(LogEntry entry in log) 
				{
					// Both bounds are inclusive. Entries marked Deleted by a purge stay in the
					// array until the next save and are skipped here.
					if((entry.LogEntryState!=EntryState.Deleted) && 
						(entry.Timestamp>=startTime) && 
						(entry.Timestamp<=endTime))
					{
						// Add this entry to the dataset
						returnLog.Entries.AddEntriesRow(entry.Class,entry.Method,entry.ErrorLevel,entry.Timestamp,entry.Message,entry.Uploaded);
					}
				}
			}

			return returnLog;
		}

		/// <summary>
		/// Saves the log to disk.
		/// </summary>
		public void SaveLog() 
		{
			// The whole save holds the log's lock, so an entry marked while it writes is not
			// cleared from the modified flag unsaved, and two saves do not share the temp file.
			lock(logLock)
			// Check to see if it needs to save
			if(modified) 
			{
				// Save this file to a temporary file
				string tempName=Path.GetFileNameWithoutExtension(logFilePath);
				// The temporary file shares the log's folder, so the later move never crosses
				// volumes; for example logs\app.log uses logs\app.tmp.
				tempName=String.Format("{0}.tmp",tempName);
				string tempFile=Path.Combine(Path.GetDirectoryName(logFilePath),tempName);
				// Check to see if the file exists, and ifso delete it
				if(File.Exists(tempFile)) 
				{
					// StreamWriter would overwrite an existing file anyway; deleting it first
					// removes any leftover from an earlier interrupted save.
					File.Delete(tempFile);
				}
				
				// Flag if any entries were written out
				bool wroteEntries=false;
				using(StreamWriter writer=new StreamWriter(tempFile)) 
				{
					// Lock the log down while we write
					lock(logLock)
					{
						// Ite the log, writing it out if it is not deleted.
						foreach(LogEntry entry in log) 
						{
							if(entry.LogEntryState!=EntryState.Deleted)
							{
								writer.Write(entry.ToString()+"\r\n");
								wroteEntries=true;
							}
						}
					}
					writer.Close();
				}
				// Delete the original file, we will ovewrite it with the temp file.
				if(File.Exists(logFilePath)) 
				{
					// File.Move throws when the target exists, so the original has to be removed
					// first. Between this delete and the move, the log exists only as the temp
					// file.
					File.Delete(logFilePath);
				}
			
				// When every entry is deleted, no file is left at the log path at all, and a later
				// constructor call on that path throws FileNotFoundException.
				if(wroteEntries) 
				{
					// Move the temp file to overwrite the original file
					if(File.Exists(tempFile))
					{
						File.Move(tempFile,logFilePath);
					}
				}
				else
				{
					// Delete the temp file because the original file is empty
					if(File.Exists(tempFile)) 
					{
						File.Delete(tempFile);
					}
				}

				// Done, so clear the modified flag
				modified=false;
			}
		}

		/// <summary>
		/// Returns a new Log with the entires that have yet to be uploaded, and meet the
		/// criteria of the upload configuration. 
		/// </summary>
		/// <param name="uploadConfig"></param>
		/// <returns></returns>
		public Log GetUploadLog(LogConfig uploadConfig) 
		{
			return GetUploadLog(uploadConfig,DateTime.MinValue,DateTime.MaxValue);
		}

		/// <summary>
		/// Returns a new Log with the entries that have yet to be uploaded, and that meet the
		/// criteria of the upload configuration, and between the start and end times
		/// </summary>
		/// <param name="uploadConfig"></param>
		/// <param name="startTime"></param>
		/// <param name="endTime"></param>
		/// <returns></returns>
		public Log GetUploadLog(LogConfig uploadConfig,DateTime startTime, DateTime endTime)
		{
			// Create a new log
			Log returnLog=new Log();

			// Loop through the entries, and find which ones should be uploaded
			lock(logLock) 
			{
				// Loop through all the log entries
				foreach(LogEntry entry in log) 
				{
					if((entry.LogEntryState!=EntryState.Deleted) && 
						(!entry.Uploaded) &&
						(entry.Timestamp>=startTime) &&
							(entry.Timestamp<=endTime)) 
					{
						// Find a specific rule to deal with this
						LogConfig.ConfigRow configRow=uploadConfig.Config.FindByClassMethodErrorLevel(entry.Class,entry.Method,entry.ErrorLevel);
						// A matching rule can exclude an entry; entries with no rule are uploaded
						// by default.
						if(configRow!=null) 
						{
							// Upload if the configuration state says to upload
							if(configRow.Upload) 
							{
								// Adding an entry also marks it uploaded, so a second call returns
								// only newer entries. The mark is lost unless SaveLog is called
								// afterwards.
								AddEntryToDataset(returnLog,entry);
							}
						}
						else 
						{
							// Upload becasue no specific rule existed, and all entries are uploaded by default
							AddEntryToDataset(returnLog,entry);
						}
					}
				}
			}

			// Return the new log
			return returnLog;
		}

		/// <summary>
		/// Adds an entry to a data set
		/// </summary>
		/// <param name="returnDataset"></param>
		/// <param name="entry"></param>
		private void AddEntryToDataset(Log returnDataset, LogEntry entry) 
		{
			// The row is added before HasBeenUploaded runs, so the returned row still carries the
			// entry's earlier uploaded value.
			returnDataset.Entries.AddEntriesRow(entry.Class,entry.Method,entry.ErrorLevel,entry.Timestamp,entry.Message,entry.Uploaded);
			// Mark this entry as uploaded, because it is being added to the data set.
			entry.HasBeenUploaded();
			// Set the modified flag, because the log has change
			modified=true;
		}

		/// <summary>
		/// Purges the log based upon a configuration
		/// </summary>
		/// <param name="config"></param>
		public void PurgeLog(LogConfig config)
		{
			// Get the current time to base the purges upon
			DateTime now=DateTime.Now;

			// Check each entry and see if it meets the configuration creteria
			lock(logLock) 
			{
				foreach(LogEntry entry in log) 
				{
					// Already deleted entries are skipped; purging changes only the state flag and
					// never shrinks the array.
					if(entry.LogEntryState!=EntryState.Deleted) 
					{
						// Find a specific purge setting for this entry
						LogConfig.ConfigRow row=config.Config.FindByClassMethodErrorLevel(entry.Class,entry.Method,entry.ErrorLevel);
						// A specific class, method and error level rule takes priority over the
						// default interval for the error level.
						if(row!=null) 
						{
							// Delete the entry if the entry is older than what is specified
							DeleteEntry(now,entry,row.PurgeIntervalInDays);
						}
						else 
						{
							// Get the default behaviors based upon the error level
							switch(entry.ErrorLevel) 
							{
								// Error levels are expected in steps of 100; any other value falls
								// back to the unknown interval.
								case (int)ErrorLevel.Trace:
									DeleteEntry(now,entry,LoggingCommon.TracePurgeIntervalInDays);
									break;
								case (int)ErrorLevel.Information:
									DeleteEntry(now,entry,LoggingCommon.InformationPurgeIntervalInDays);
									break;
								case (int)ErrorLevel.Warning:
									DeleteEntry(now,entry,LoggingCommon.WarningPurgeIntervalInDays);
									break;
								case (int)ErrorLevel.SeriousWarning:
									DeleteEntry(now,entry,LoggingCommon.SeriousWarningPurgeIntervalInDays);
									break;
								case (int)ErrorLevel.Error:
									DeleteEntry(now,entry,LoggingCommon.ErrorPurgeIntervalInDays);
									break;
								case (int)ErrorLevel.CriticalError:
									DeleteEntry(now,entry,LoggingCommon.CriticalErrorPurgeIntervalInDays);
									break;
								default:
									DeleteEntry(now,entry,LoggingCommon.UnknownPurgeIntervalInDays);
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes the entry using the current time, the entry, and the purge
		/// Interval in days specified.
		/// </summary>
		/// <param name="now"></param>
		/// <param name="entry"></param>
		/// <param name="purgeIntervalInDays"></param>
		private void DeleteEntry(DateTime now, LogEntry entry, int purgeIntervalInDays) 
		{
			// Get the number of ticks passed between now and the entry timetime
			if((now.Ticks-entry.Timestamp.Ticks)>(new TimeSpan(purgeIntervalInDays,0,0,0)).Ticks) 
			{
				// The entry must be strictly older than the interval; with 7 days, an entry
				// exactly 7 days old is kept. Only the state flag changes here, and the entry
				// leaves the file on the next SaveLog.
				entry.DeleteEntry();
				modified=true;
			}
		}
	}
}
