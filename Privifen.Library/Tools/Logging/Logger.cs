using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// Singleton class used to log events and errors to a pipe delimited file.
    /// A filter can be configured so that only certain classes, methods, and error levels will be logged.
    /// </summary>
    public sealed class Logger
    {
        /// <summary>
        /// The current instance
        /// </summary>
        static Logger instance = new Logger();

        /// <summary>
        /// The location in memory of messages that have not been logged yet
        /// </summary>
        private Buffer buffer;

        /// <summary>
        /// The last time the buffer was wrote out to the log
        /// </summary>
        private DateTime lastWriteLog;

        /// <summary>
        /// A state flag to indicate the buffer is being written out to log
        /// </summary>
        private int bufferWriteState;

        /// <summary>
        /// Prevents instantiation
        /// </summary>
        private Logger()
        {
            // The logger starts in the idle state so that the first buffer-full event or flush can
            // claim the write.
            this.bufferWriteState = (int)BufferWriteState.BufferWritten;
            this.buffer = new Buffer(LoggingCommon.BufferSize);
            // The handler is attached once here; every full buffer tries to start a background
            // write.
            this.buffer.OnBufferFull += new System.EventHandler(this.buffer_OnBufferFull);
            this.lastWriteLog = DateTime.Now;
        }

        /// <summary>
        /// Special destructor so that contents in the buffer get written to the log
        /// </summary>
        ~Logger()
        {
            // Keeps writing until the buffer is empty so that entries still in memory at
            // finalization are not lost, but gives up after RetriesLimit writes so that a log that
            // cannot be written does not hold finalization forever. PrepareToWrite runs before
            // each WriteLog, in the same order WriteBufferToLog uses.
            for (int writes = 0; this.buffer.Count != 0 && writes < LoggingCommon.RetriesLimit; writes++)
            {
                this.buffer.PrepareToWrite();
                this.WriteLog();
            }
        }

        /// <summary>
        /// Gets the current instance of this singleton
        /// </summary>
        public static Logger Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Flushes the buffer to the log.  This call is not thread safe.  Only call this method if you need
        /// to know when the buffer is written - such as before a controlled shutdown or archiving operation.
        /// </summary>
        /// <param name="timeoutInMilliseconds">The amount of milliseconds to wait before abandoning the attempt to write,
        /// -1 for an infinite wait</param>
        public void WriteBufferToLog(int timeoutInMilliseconds)
        {
            // Validate the timeout value
            if (timeoutInMilliseconds != -1 && timeoutInMilliseconds <= 0)
            {
                throw new ArgumentException("The timeout value must be greater than 0, or set to System.Threading.Timeout.Infinite (-1)");
            }

            DateTime startTime = DateTime.Now;
            // A value of -1 gives a negative TimeSpan, but it is never compared because of the -1
            // check below.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, timeoutInMilliseconds);
            bool completed = false;

            do
            {
                // Only a caller that moves the state from BufferWritten to BufferBeingWrote may
                // write. A write already started by the buffer-full handler makes this loop wait
                // until WriteLog sets the state back to BufferWritten.
                if (Interlocked.CompareExchange(ref this.bufferWriteState, (int)BufferWriteState.BufferBeingWrote, (int)BufferWriteState.BufferWritten)
                    == (int)BufferWriteState.BufferWritten)
                {
                    // PrepareToWrite comes before WriteLog here, as in the finalizer. The
                    // buffer-full path calls WriteLog directly.
                    this.buffer.PrepareToWrite();
                    this.WriteLog();

                    completed = true;
                }
                else
                {
                    // The wait is a spin with Thread.Sleep(0), so it uses CPU while another write
                    // holds the state.
                    if (timeoutInMilliseconds != -1 && (DateTime.Now - startTime) > ts)
                    {
                        throw new IOException("Timed out waiting to write the buffer to the log file");
                    }

                    Thread.Sleep(0);
                }
            } while (!completed);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        public void AddLogEntry(string className, string methodName, int errorLevel, DateTime time, string message)
        {
            // Entries rejected by the filter never reach the buffer, so they never count towards
            // filling it.
            if (this.DoesEntryGetLogged(className, methodName, errorLevel))
            {
                LogEntry entry = new LogEntry(className, methodName, errorLevel, time, message, false);
                this.buffer.AddToBuffer(entry);
            }
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        public void AddLogEntry(string className, string methodName, ErrorLevel errorLevel, DateTime time, string message)
        {
            this.AddLogEntry(className, methodName, (int)errorLevel, time, message);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        /// <param name="ex">The exception to log</param>
        /// <param name="addCurrentCallStack">Indicates whether to log the current call stack</param>
        public void AddLogEntry(string className, string methodName, int errorLevel, DateTime time, string message, Exception ex, bool addCurrentCallStack)
        {
            StringBuilder entryMessage = new StringBuilder();

            // Check if a additional message is given
            if (!string.IsNullOrEmpty(message))
            {
                entryMessage.Append(message);

                // Add a new line if the exception or call stack are to be added
                if (ex != null || addCurrentCallStack)
                {
                    // A blank line separates the message from the exception text or call stack
                    // that follows.
                    entryMessage.Append("\r\n\r\n");
                }
            }
            
            // Loop through innerexceptions
            while (ex != null)
            {
                // Append the message and stack trace of the exception
                entryMessage.Append(ex.Message);
                // Every exception in the InnerException chain is added, outermost first, each with
                // its own stack trace.
                entryMessage.Append("\r\n\r\nStack trace of exception\r\n");
                entryMessage.Append(ex.StackTrace);

                // Moving to the inner exception ends the loop when the chain runs out.
                ex = ex.InnerException;

                // Add a new line if there is another exception or the call stack is to be added
                if (ex != null || addCurrentCallStack)
                {
                    entryMessage.Append("\r\n\r\n");
                }
           }

            // Tack on the current call stack if requested
            if (addCurrentCallStack)
            {
                entryMessage.Append("Current stack trace\r\n");
                // The argument true asks for file and line information when it is available.
                entryMessage.Append(new StackTrace(true).ToString());
            }

            // Add the new log entry
            this.AddLogEntry(className, methodName, errorLevel, time, entryMessage.ToString());
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        /// <param name="ex">The exception to log</param>
        /// <param name="addCurrentCallStack">Indicates whether to log the current call stack</param>
        public void AddLogEntry(string className, string methodName, ErrorLevel errorLevel, DateTime time, string message, Exception ex, bool addCurrentCallStack)
        {
            this.AddLogEntry(className, methodName, (int)errorLevel, time, message, ex, addCurrentCallStack);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="ex">The exception to log</param>
        /// <param name="addCurrentCallStack">Indicates whether to log the current call stack</param>
        public void AddLogEntry(string className, string methodName, int errorLevel, DateTime time, Exception ex, bool addCurrentCallStack)
        {
            // An empty message skips the leading text, so the entry starts with the exception.
            this.AddLogEntry(className, methodName, errorLevel, time, string.Empty, ex, addCurrentCallStack);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="ex">The exception to log</param>
        /// <param name="addCurrentCallStack">Indicates whether to log the current call stack</param>
        public void AddLogEntry(string className, string methodName, ErrorLevel errorLevel, DateTime time, Exception ex, bool addCurrentCallStack)
        {
            this.AddLogEntry(className, methodName, (int)errorLevel, time, ex, addCurrentCallStack);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        /// <param name="ex">The exception to log</param>
        public void AddLogEntry(string className, string methodName, int errorLevel, DateTime time, string message, Exception ex)
        {
            this.AddLogEntry(className, methodName, errorLevel, time, message, ex, false);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="message">The message to log</param>
        /// <param name="ex">The exception to log</param>
        public void AddLogEntry(string className, string methodName, ErrorLevel errorLevel, DateTime time, string message, Exception ex)
        {
            this.AddLogEntry(className, methodName, (int)errorLevel, time, message, ex);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="ex">The exception to log</param>
        public void AddLogEntry(string className, string methodName, int errorLevel, DateTime time, Exception ex)
        {
            this.AddLogEntry(className, methodName, errorLevel, time, string.Empty, ex);
        }

        /// <summary>
        /// Logs a new entry into the buffer
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method</param>
        /// <param name="errorLevel">The error level</param>
        /// <param name="time">The time the entry was written</param>
        /// <param name="ex">The exception to log</param>
        public void AddLogEntry(string className, string methodName, ErrorLevel errorLevel, DateTime time, Exception ex)
        {
            this.AddLogEntry(className, methodName, (int)errorLevel, time, ex);
        }

        /// <summary>
        /// Handle the buffer being full.  Attempt to write the buffer to the log.
        /// </summary>
        /// <param name="sender">The buffer itself</param>
        /// <param name="e">Empty</param>
        private void buffer_OnBufferFull(object sender, EventArgs e)
        {
            // Check if a log write is already in progress
            if (Interlocked.CompareExchange(ref this.bufferWriteState, (int)BufferWriteState.BufferBeingWrote, (int)BufferWriteState.BufferWritten)
                    == (int)BufferWriteState.BufferWritten)
            {
                // WriteLog runs on its own thread so the caller adding the entry that filled the
                // buffer does not block on file I/O. The state was already set to BufferBeingWrote
                // above, and WriteLog resets it when it finishes.
                Thread newThread = new Thread(new ThreadStart(WriteLog));

                newThread.Name = "Log Writer Thread";
                newThread.Priority = ThreadPriority.Normal;

                // Write the buffer to the log
                newThread.Start();
            }
        }

        /// <summary>
        /// Writes the buffer out to the log
        /// </summary>
        private void WriteLog()
        {
            LogEntry[] entries;
            string filename;

            bool retryOut = true;
            int retries = 0;

            // Ensure only one thread is writing to the log at once
            lock (LoggingCommon.LogLock)
            {
                // Copy the contents of the buffer to the log
                entries = this.buffer.GetBuffer();

                // Check the buffer size
                this.AdjustBufferSize();

                // Get the location to write the log
                filename = Path.Combine(LoggingCommon.LogLocation, LoggingCommon.LogFileName);

                // Attempts are capped at RetriesLimit. If every attempt fails, the entries stay in
                // the buffer because ClearBuffer is never reached, and the state is still reset
                // below so later writes can go ahead.
                while (retryOut && retries < LoggingCommon.RetriesLimit)
                {
                    retries++;

                    try
                    {
                        // An empty batch skips opening the file but still counts as success, which
                        // updates lastWriteLog and clears the buffer.
                        if (entries.Length != 0)
                        {
                            // The true argument opens log.csv for appending, so earlier entries
                            // are kept.
                            using (StreamWriter sw = new StreamWriter(filename, true))
                            {
                                // Convert each log entry to a string, and append the log
                                foreach (LogEntry entry in entries)
                                {
                                    sw.Write(entry.ToString() + "\r\n");
                                }

                                // Close the file
                                sw.Close();
                            }
                        }

                        // Reset retry state
                        retryOut = false;
                        // The time is recorded only after a successful attempt, so failed writes
                        // make the next measured period longer. A longer period pushes the buffer
                        // size down.
                        this.lastWriteLog = DateTime.Now;

                        // The entries were written, so they can be removed from the buffer
                        this.buffer.ClearBuffer();
                    }
                    catch (IOException ex)
                    {
                        // This compares against the exact framework message text, so it only
                        // matches when that text comes back word for word. Any other wording falls
                        // through to the one-second retry.
                        if (ex.Message == "There is not enough space on the disk.\r\n")
                        {
                            // No sense in retrying
                            retryOut = false;
                        }
                        else
                        {
                            // Retry again in a second to give time to release the file
                            Thread.Sleep(1000);
                        }
                    }
                    catch
                    {
                        // Retry again in a second to give time to release the file
                        Thread.Sleep(1000);
                    }
                }

                // Allow new log writes
                this.bufferWriteState = (int)BufferWriteState.BufferWritten;
            }
        }

        /// <summary>
        /// Adjusts the buffer size upwards or downwards depending on load conditions
        /// </summary>
        private void AdjustBufferSize()
        {
            // Don't adjust the buffer if it's not enabled to do so
            if (!LoggingCommon.IsBufferAdjustable)
            {
                return;
            }

            // Calculate how long it took for the log to get written out
            TimeSpan writePeriod = DateTime.Now - this.lastWriteLog;

            int newBufferSize = 0;

            // A period shorter than MinBufferWriteWait grows the buffer, and one longer than
            // MaxBufferWriteWait shrinks it. Anything in between leaves the size unchanged.
            if (writePeriod < LoggingCommon.MinBufferWriteWait)
            {
                // The entries are being written out too fast, the buffer size should be increased.  This
                // should help the number of entries written at a time.
                if (this.buffer.BufferSize > 2)
                {
                    // Grows the size by a third. With integer division, sizes of 2 or less would
                    // not change (2 * 4 / 3 = 2), so those are stepped up by one instead. For
                    // example, 9 becomes 12, and 2 becomes 3.
                    newBufferSize = this.buffer.BufferSize * 4 / 3;
                }
                else
                {
                    newBufferSize = this.buffer.BufferSize + 1;
                }

                // Check if the new buffer size can't exceed the max
                if (LoggingCommon.IsThereAMaxBufferSize && newBufferSize > LoggingCommon.MaxBufferSize)
                {
                    this.buffer.BufferSize = LoggingCommon.MaxBufferSize;
                    return;
                }

                this.buffer.BufferSize = newBufferSize;
                return;
            }
            else if (writePeriod > LoggingCommon.MaxBufferWriteWait)
            {
                // The entries are being written out too slow, the buffer size should be decreased.  This should speed 
                // up the amount of time it takes to write entries out
                newBufferSize = this.buffer.BufferSize * 3 / 4;

                // Check if the new buffer size will fall lower than the minimum
                if (newBufferSize < LoggingCommon.MinBufferSize)
                {
                    this.buffer.BufferSize = LoggingCommon.MinBufferSize;
                    return;
                }

                this.buffer.BufferSize = newBufferSize;
            }
        }

        /// <summary>
        /// Checks if a particular entry is logged based on the logging filter
        /// </summary>
        /// <param name="className">The name of the class</param>
        /// <param name="methodName">The name of the method that the entry was created in</param>
        /// <param name="errorLevel">The type of entry that was created</param>
        /// <returns>True is the entry is to be logged, false if it is not</returns>
        private bool DoesEntryGetLogged(string className, string methodName, int errorLevel)
        {
            // Search the filter based on the arguments
            LogConfig.ConfigRow row = LoggingCommon.LoggingConfig.Config.FindByClassMethodErrorLevel(className, methodName, errorLevel);

            // If the row is null the class, method, and error level weren't found in the filter
            if (row == null)
            {
                // By default entries are logged if nothing is filled in the filter
                return true;
            }
            else
            {
                // If the purge interval is 0 then log writes from this type of call is turned off, otherwise log
                // the entry
                if (row.PurgeIntervalInDays == 0)
                {
                    // A PurgeIntervalInDays of 0 on a matching row turns off logging for that
                    // class, method and level. Any other value logs the entry.
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// State descriptor
        /// </summary>
        private enum BufferWriteState
        {
            /// <summary>
            /// The buffer hasn't written out to the log file
            /// </summary>
            BufferWritten = 0,

            /// <summary>
            /// The buffer is being written out to the log file
            /// </summary>
            BufferBeingWrote = 1
        }
    }
}
