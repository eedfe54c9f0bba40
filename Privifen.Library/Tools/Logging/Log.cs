using System;
using System.Data;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// Typed data set of log entries, as LogFile hands them out.
    /// </summary>
    public class Log : DataSet
    {
        private EntriesDataTable tableEntries;

        public Log()
        {
            this.DataSetName = "Log";
            this.tableEntries = new EntriesDataTable();
            base.Tables.Add(this.tableEntries);
        }

        public EntriesDataTable Entries
        {
            get { return this.tableEntries; }
        }

        /// <summary>
        /// The entries: one row per log entry, with the fields of a log.csv line.
        /// </summary>
        public class EntriesDataTable : DataTable
        {
            internal EntriesDataTable()
                : base("Entries")
            {
                this.Columns.Add("Class", typeof(string));
                this.Columns.Add("Method", typeof(string));
                this.Columns.Add("ErrorLevel", typeof(int));
                this.Columns.Add("Timestamp", typeof(DateTime));
                this.Columns.Add("Message", typeof(string));
                this.Columns.Add("Uploaded", typeof(bool));
            }

            public DataRow AddEntriesRow(string Class, string Method, int ErrorLevel, DateTime Timestamp, string Message, bool Uploaded)
            {
                return this.Rows.Add(new object[] { Class, Method, ErrorLevel, Timestamp, Message, Uploaded });
            }
        }
    }
}
