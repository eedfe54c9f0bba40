using System;
using System.Data;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// Typed data set of the logging rules (loggingConfig.xml): one Config row per class, method
    /// and error level, saying whether such entries are uploaded and how many days they are kept
    /// (0 turns their logging off).
    /// </summary>
    public class LogConfig : DataSet
    {
        private ConfigDataTable tableConfig;

        public LogConfig()
        {
            this.DataSetName = "LogConfig";
            this.tableConfig = new ConfigDataTable();
            base.Tables.Add(this.tableConfig);
        }

        public ConfigDataTable Config
        {
            get { return this.tableConfig; }
        }

        /// <summary>
        /// The rules, keyed by class, method and error level.
        /// </summary>
        public class ConfigDataTable : DataTable
        {
            internal ConfigDataTable()
                : base("Config")
            {
                DataColumn classColumn = this.Columns.Add("Class", typeof(string));
                DataColumn methodColumn = this.Columns.Add("Method", typeof(string));
                DataColumn errorLevelColumn = this.Columns.Add("ErrorLevel", typeof(int));
                this.Columns.Add("Upload", typeof(bool));
                this.Columns.Add("PurgeIntervalInDays", typeof(int));
                this.PrimaryKey = new DataColumn[] { classColumn, methodColumn, errorLevelColumn };
            }

            public ConfigRow FindByClassMethodErrorLevel(string Class, string Method, int ErrorLevel)
            {
                return (ConfigRow)this.Rows.Find(new object[] { Class, Method, ErrorLevel });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ConfigRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ConfigRow);
            }
        }

        /// <summary>
        /// One rule.
        /// </summary>
        public class ConfigRow : DataRow
        {
            internal ConfigRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public bool Upload
            {
                get { return (bool)this["Upload"]; }
            }

            public int PurgeIntervalInDays
            {
                get { return (int)this["PurgeIntervalInDays"]; }
            }
        }
    }
}
