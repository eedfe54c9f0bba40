using System;
using System.Globalization;
using System.Text;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// One entry of the log: a line of six quoted, comma-separated fields in log.csv.
    /// </summary>
    internal class LogEntry
    {
        private string className;
        private string method;
        private int errorLevel;
        private DateTime timestamp;
        private string message;
        private bool uploaded;
        private EntryState state;

        public LogEntry(string className, string method, int errorLevel, DateTime timestamp, string message, bool uploaded)
        {
            this.className = className;
            this.method = method;
            this.errorLevel = errorLevel;
            this.timestamp = timestamp;
            this.message = message;
            this.uploaded = uploaded;
            this.state = EntryState.Unchanged;
        }

        public string Class
        {
            get { return this.className; }
        }

        public string Method
        {
            get { return this.method; }
        }

        public int ErrorLevel
        {
            get { return this.errorLevel; }
        }

        public DateTime Timestamp
        {
            get { return this.timestamp; }
        }

        public string Message
        {
            get { return this.message; }
        }

        public bool Uploaded
        {
            get { return this.uploaded; }
        }

        public EntryState LogEntryState
        {
            get { return this.state; }
        }

        /// <summary>
        /// Marks the entry as uploaded, so the log file is written back with the new flag.
        /// </summary>
        public void HasBeenUploaded()
        {
            this.uploaded = true;
            this.state = EntryState.Modified;
        }

        /// <summary>
        /// Marks the entry as deleted; it is left out when the log file is saved.
        /// </summary>
        public void DeleteEntry()
        {
            this.state = EntryState.Deleted;
        }

        /// <summary>
        /// The entry as LogFile reads it: class, method, level, time, message and uploaded flag,
        /// each in double quotes with inner quotes doubled, separated by commas.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            object[] fields = new object[] { this.className, this.method, this.errorLevel,
                this.timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), this.message, this.uploaded };

            foreach (object field in fields)
            {
                if (builder.Length != 0)
                {
                    builder.Append(',');
                }

                builder.Append('"').Append(Convert.ToString(field).Replace("\"", "\"\"")).Append('"');
            }

            return builder.ToString();
        }
    }
}
