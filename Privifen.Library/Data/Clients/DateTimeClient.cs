/*
 * Answers a DataCommand with the current time as a one-row DataSet. When the command text is
 * "Pattern" in any case, the first parameter is the format string. Otherwise the command text
 * itself is the format, the time is optionally shifted by an Offset in seconds, and an EndDateTime
 * parameter fills the Span column with the time remaining until that moment. Each call works on a
 * copy of a template, so results never share rows.
 */
using System;
using System.Data;

using Privifen.Library.Tools;

namespace Privifen.Library.Data.Clients
{
    /// <summary>
    /// Summary description for DateTimeClient.
    /// </summary>
    class DateTimeClient : ClientBase
    {
        /// <summary>
        /// Parameter names are looked up through ParameterCollection, which ignores case.
        /// </summary>
        public const string PatternCommand = "Pattern";
        public const string OffsetParam = "Offset";
        public const string EndParam = "EndDateTime";
        public const string SpanFormatParam = "SpanFormat";

        /// <summary>
        /// One table with string columns DateTime and Span and a single empty row, which
        /// ExecuteQuery copies on every call and then fills in.
        /// </summary>
        DataSet dataSetTemplate;

        #region Constructor
        /// <summary>
        /// Construct and initialize client
        /// </summary>
        public DateTimeClient(DataCommand command)
            : base(command)
        {
            dataSetTemplate = new DataSet("DateTimeSet");
            DataTable table = new DataTable("DateTimeTable");
            dataSetTemplate.Tables.Add(table);
            table.Columns.Add("DateTime", typeof(string));
            table.Columns.Add("Span", typeof(string));
            table.Rows.Add(table.NewRow());
        }

        #region Destructor
        /// <summary>
        /// Destructor for class
        /// </summary>                
        ~DateTimeClient()
        {
            // Passing false only marks the object disposed, since this client holds nothing to
            // release.
            Dispose(false);
        }
        #endregion Destructor
        #endregion Constructor

        #region IDisposable Members
        private bool disposed = false;
        /// <summary>
        /// Method to release the client's resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Do nothing if the object has already been disposed of.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources here.
                }
            }

            disposed = true;
        }
        #endregion

        public override DataSet ExecuteQuery()
        {
            // Takes the first parameter by position, whatever its name. For example, a value of
            // "yyyy-MM-dd" gives today's date in that form. The Span column is not set in this
            // branch, so it keeps the new row's default value.
            if (0 == string.Compare(command.CommandText, PatternCommand, true))
            {
                DataSet result = dataSetTemplate.Copy();
                if (command.Parameters.Count < 1)
                    throw new ArgumentException("Must have one parameter to query for DateTime pattern");
                result.Tables[0].Rows[0][0] = DateTime.Now.ToString(command.Parameters[0].ParameterValue.ToString());
                return result;
            }

            DataSet dataSet = dataSetTemplate.Copy();
            DateTime now = DateTime.Now;
            TimeSpan interval = new TimeSpan();
            string span = string.Empty;

            if (command.Parameters.Count > 0)
            {
                if (command.Parameters.Contains(OffsetParam))
                {
                    Parameter param = command.Parameters[OffsetParam];
                    double offset = 0.0;
                    // The Offset value must be an XmlNode array, or the cast throws. Text that
                    // does not parse leaves the offset at 0. For example, "90" moves the time 1.5
                    // minutes ahead and "-3600" moves it one hour back.
                    System.Xml.XmlNode[] nodes = (System.Xml.XmlNode[])param.ParameterValue;
                    string attrib = nodes[0].Value;
                    double.TryParse(attrib, out offset);
                    now = now.AddSeconds(offset);
                }
                if (command.Parameters.Contains(EndParam))
                {
                    Parameter param = command.Parameters[EndParam];
                    System.Xml.XmlNode[] nodes = (System.Xml.XmlNode[])param.ParameterValue;
                    DateTime endTime;
                    // Unparsable text leaves endTime at DateTime.MinValue, which gives a large
                    // negative interval. The interval is measured from a fresh DateTime.Now, so
                    // Offset does not change it.
                    DateTime.TryParse(nodes[0].Value, out endTime);
                    interval = endTime - DateTime.Now;

                    if (command.Parameters.Contains(SpanFormatParam))
                    {
                        Parameter spanParam = command.Parameters[SpanFormatParam];
                        System.Xml.XmlNode[] spanNodes = (System.Xml.XmlNode[])spanParam.ParameterValue;
                        // Format placeholders {0} to {4} are Days, Hours, Minutes, Seconds and
                        // Milliseconds, and {5} to {9} are the Total values. For example, "{0}d
                        // {1}h" with an interval of 1 day, 2 hours and 3 minutes gives "1d 2h".
                        object[] spanArgs = new object[]{ interval.Days, interval.Hours,
                             interval.Minutes, interval.Seconds, interval.Milliseconds,
                             interval.TotalDays, interval.TotalHours, interval.TotalMinutes,  
                             interval.TotalSeconds, interval.TotalMilliseconds }; 
                        span = string.Format(spanNodes[0].Value, spanArgs);
                    }
                    else
                    {
                        // Without SpanFormat, the TimeSpan's own text is used, for example
                        // "1.02:03:00" followed by any fractional seconds.
                        span = interval.ToString();
                    }
                }
            }

            // The command text is the DateTime format string, for example "HH:mm" gives the hour
            // and minute. Span stays an empty string when no EndDateTime was given.
            dataSet.Tables[0].Rows[0][0] = now.ToString(command.CommandText);
            dataSet.Tables[0].Rows[0][1] = span;

            return dataSet;
        }


    }
}
