/*
 * Tests for the logging library that run against the real log folder, rules file and per-process
 * logger. LogFolder is the shared fixture: it writes the rules file and empties the folder before
 * the first test, and flushes the logger and deletes the folder after the last one. Each test
 * flushes whatever earlier tests left in the buffer and clears the CSV files, then logs through
 * Logger.Instance. It compares the exact CSV text with rows built by Line, or drives LogMaintainer
 * and LoggingCommon.LoggingConfig directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Privifen.Library.Tools.Logging;
using Xunit;

namespace Privifen.Tests.Logging
{
    /// <summary>
    /// The log folder (LogLocation in App.config) with the rules file the logging tests share; the
    /// logger and its settings are one per process, so these tests run one at a time.
    /// </summary>
    public class LogFolder : IDisposable
    {
        /// <summary>
        /// Two rules for class Pump: Run at level 100 with a purge interval of 0 and no upload, and
        /// Stop at level 200, uploaded and kept 30 days; the tests below look rules up by class,
        /// method and level.
        /// </summary>
        public const string Rules =
            "<LogConfig>" +
            "<Config><Class>Pump</Class><Method>Run</Method><ErrorLevel>100</ErrorLevel>" +
            "<Upload>false</Upload><PurgeIntervalInDays>0</PurgeIntervalInDays></Config>" +
            "<Config><Class>Pump</Class><Method>Stop</Method><ErrorLevel>200</ErrorLevel>" +
            "<Upload>true</Upload><PurgeIntervalInDays>30</PurgeIntervalInDays></Config>" +
            "</LogConfig>";

        public LogFolder()
        {
            // The rules file is written before any test in the collection runs, so every test
            // reads these rules.
            File.WriteAllText(Path.Combine(LoggingCommon.LogLocation, "loggingConfig.xml"), Rules);
            Clear();
        }

        public static string LogCsv
        {
            get { return Path.Combine(LoggingCommon.LogLocation, LoggingCommon.LogFileName); }
        }

        public static string[] CsvFiles()
        {
            // The pattern matches log.csv, rolled log files and copies such as .csv.bak; sorting
            // by name gives Read a fixed order for concatenation.
            return Directory.GetFiles(LoggingCommon.LogLocation, "*.csv*").OrderBy(f => f).ToArray();
        }

        public static void Clear()
        {
            foreach (string file in CsvFiles())
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// All that is logged: log.csv, and what the maintainer's timer may have rolled out of it.
        /// </summary>
        public static string Read()
        {
            return string.Concat(CsvFiles().Select(File.ReadAllText));
        }

        public static void Wait(Func<bool> condition, int seconds)
        {
            // Polls every 100 ms until the condition holds or the time runs out; it never throws
            // on timeout, so the assert that follows reports the failure.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            // Flushes buffered entries first, so nothing is still being written when the whole
            // folder is deleted.
            Logger.Instance.WriteBufferToLog(5000);
            Directory.Delete(LoggingCommon.LogLocation, true);
        }
    }

    /// <summary>
    /// Every test class in this collection shares one LogFolder, and xUnit does not run tests in
    /// the same collection in parallel.
    /// </summary>
    [CollectionDefinition("Logging")]
    public class LoggingCollection : ICollectionFixture<LogFolder>
    {
    }

    [Collection("Logging")]
    public class LoggingTests
    {
        // Recent, so that a purge the maintainer's timer may start keeps these entries.
        private static readonly DateTime Time = DateTime.Now;

        private static string Line(string className, string method, int level, DateTime time, string message)
        {
            // Builds an expected CSV row: every field is quoted, quotes in the message are
            // doubled, the time has milliseconds in invariant culture, the row ends with "False",
            // and lines end in CRLF.
            return string.Format(CultureInfo.InvariantCulture, "\"{0}\",\"{1}\",\"{2}\",\"{3:yyyy-MM-dd HH:mm:ss.fff}\",\"{4}\",\"False\"\r\n",
                className, method, level, time, message.Replace("\"", "\"\""));
        }

        [Fact]
        public void LoggerWritesTheEntriesTheRulesLetThrough()
        {
            // Entries left by earlier tests are written out before the files are deleted, so they
            // cannot show up in this test's output.
            Logger.Instance.WriteBufferToLog(5000);
            LogFolder.Clear();

            // Pump.Run at Trace is turned off by its rule; the others have none, or a kept one.
            Logger.Instance.AddLogEntry("Pump", "Run", ErrorLevel.Trace, Time, "dropped");
            // Error is written as level 500 and has no Pump.Run rule at that level; the quotes
            // come out doubled in the row.
            Logger.Instance.AddLogEntry("Pump", "Run", ErrorLevel.Error, Time, "say \"hi\", then stop");
            // The exception's message is appended to the entry's message, separated by blank lines
            // and followed by a stack-trace heading that stays empty here.
            Logger.Instance.AddLogEntry("Pump", "Stop", 200, Time, "stopped", new InvalidOperationException("no power"));
            Logger.Instance.WriteBufferToLog(5000);

            // The exception was never thrown, so it has no stack trace.
            Assert.Equal(Line("Pump", "Run", 500, Time, "say \"hi\", then stop")
                + Line("Pump", "Stop", 200, Time, "stopped\r\n\r\nno power\r\n\r\nStack trace of exception\r\n"),
                LogFolder.Read());
        }

        [Fact]
        public void FullBufferIsWrittenByItself()
        {
            Logger.Instance.WriteBufferToLog(5000);
            LogFolder.Clear();

            // App.config sets a buffer of three entries.
            for (int i = 0; i < 3; i++)
            {
                Logger.Instance.AddLogEntry("Pump", "Fill", ErrorLevel.Warning, Time, "level " + i);
            }

            string expected = Line("Pump", "Fill", 300, Time, "level 0") + Line("Pump", "Fill", 300, Time, "level 1")
                + Line("Pump", "Fill", 300, Time, "level 2");
            // No explicit flush: the third entry fills the buffer, and the wait gives the
            // background write time to finish.
            LogFolder.Wait(() => LogFolder.Read() == expected, 10);
            Assert.Equal(expected, LogFolder.Read());
        }

        [Fact]
        public void MaintainerRollsTheLogToADatedFile()
        {
            Logger.Instance.WriteBufferToLog(5000);
            LogFolder.Clear();

            // Starts the timer that rolls log.csv into a file named in LogFilenameFormat.
            LogMaintainer.Start();
            Logger.Instance.AddLogEntry("Pump", "Roll", ErrorLevel.Error, Time, "rolled");

            // App.config sets the shortest interval, one minute; the roll writes the buffer first.
            Func<string[]> rolled = () => LogFolder.CsvFiles().Where(f => LoggingCommon.LogFilenameFormat.IsMatch(Path.GetFileName(f))).ToArray();
            // The wait is 90 seconds, allowing for a one-minute interval plus the write.
            LogFolder.Wait(() => rolled().Length != 0, 90);
            Assert.Single(rolled());
            Assert.Equal(Line("Pump", "Roll", 500, Time, "rolled"), File.ReadAllText(rolled()[0]));
            // After the roll no log.csv is left, because nothing has been logged since.
            Assert.False(File.Exists(LogFolder.LogCsv));
            LogFolder.Clear();
        }

        [Fact]
        public void PurgeDropsEntriesOlderThanTheirLevelOrRuleKeepsThem()
        {
            LogFolder.Clear();
            DateTime now = DateTime.Now;
            // The message holds quotes and a line break, so the purge has to parse quoted
            // multi-line fields and write them back unchanged.
            string recentTrace = Line("Tank", "Drain", 100, now.AddHours(-1), "said \"low\", then\r\nstopped");
            string oldByRule = Line("Pump", "Stop", 200, now.AddDays(-10), "kept 30 days by its rule");
            // Of these four rows, the trace two days old and the information ten days old are past
            // their keep times; the other two are kept.
            string all = Line("Tank", "Drain", 100, now.AddDays(-2), "trace is kept one day") + recentTrace
                + Line("Tank", "Drain", 200, now.AddDays(-10), "information is kept seven days") + oldByRule;
            // Named in the rolled-file format, so PurgeLog treats it as a rolled log.
            string rolled = Path.Combine(LoggingCommon.LogLocation, "2001-02-03_04.05.06.csv");
            File.WriteAllText(rolled, all);
            File.WriteAllText(rolled + ".bak", all);

            LogMaintainer.PurgeLog();

            // Only the hour-old trace and the Pump.Stop row, ten days old but kept 30 days by its
            // level-200 rule, survive.
            Assert.Equal(recentTrace + oldByRule, File.ReadAllText(rolled));
            // Only rolled log files are purged.
            Assert.Equal(all, File.ReadAllText(rolled + ".bak"));
            LogFolder.Clear();
        }

        [Fact]
        public void LoggingConfigReadsAndWritesTheRulesFile()
        {
            LogConfig rules = LoggingCommon.LoggingConfig;
            // Rules are found by the exact class, method and level; Pump.Run at 500 has no rule,
            // so null comes back.
            Assert.Equal(0, rules.Config.FindByClassMethodErrorLevel("Pump", "Run", 100).PurgeIntervalInDays);
            Assert.True(rules.Config.FindByClassMethodErrorLevel("Pump", "Stop", 200).Upload);
            Assert.Null(rules.Config.FindByClassMethodErrorLevel("Pump", "Run", 500));

            LogConfig changed = new LogConfig();
            // The values go in column order: class, method, level, upload and purge days.
            changed.Config.Rows.Add("Valve", "Open", 300, true, 3);
            try
            {
                // The setter also writes the rules file, as the reread below shows; the file then
                // holds only the new rule, and Pump.Run is gone from it.
                LoggingCommon.LoggingConfig = changed;
                Assert.Same(changed, LoggingCommon.LoggingConfig);
                LogConfig saved = new LogConfig();
                saved.ReadXml(Path.Combine(LoggingCommon.LogLocation, "loggingConfig.xml"));
                Assert.Equal(3, saved.Config.FindByClassMethodErrorLevel("Valve", "Open", 300).PurgeIntervalInDays);
                Assert.Null(saved.Config.FindByClassMethodErrorLevel("Pump", "Run", 100));
            }
            finally
            {
                // Restores the shared rules in memory and on disk, so later tests still see the
                // Pump rules.
                LoggingCommon.LoggingConfig = rules;
            }
        }
    }
}
