using System;
using System.Diagnostics;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// This enables all logging setting objects to access common settings for logging.
    /// </summary>
    public static class LoggingCommon
    {
        #region INTERNAL OBJECTS

        /// <summary>
        /// Shared lock object exposed to other logging classes; none of the members shown here take
        /// it.
        /// </summary>
        public static readonly object LogLock = new object();

        public const string LogFileName = "log.csv";

        /// <summary>
        /// The whole name of a rolled log file, such as 2005-06-09_15.52.27.csv. The bracket
        /// classes such as [0-10-9] are the union of two ranges, so each accepts any single digit.
        /// </summary>
        public static readonly Regex LogFilenameFormat = new Regex(@"^\d\d\d\d-\d[0-10-9]-\d[0-30-9]_\d[0-20-9]\.\d[0-50-9]\.\d[0-50-9]\.csv$");

        #endregion

        #region LOG LOCATION

        /// <summary>
        /// Null means not loaded yet. An empty string is a valid loaded value meaning the
        /// application's directory, so the getter uses a null check rather than IsNullOrEmpty.
        /// </summary>
        private static string logLocation = null;

        private static readonly string defaultLogLocation = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Privifen"), "Logging") + Path.DirectorySeparatorChar;

        private const string logLocationKey = "LogLocation";

        /// <summary>
        /// Retrieves the Log Location to use for logging.  
        /// </summary>
        public static string LogLocation
        {
            // The first read loads the setting and creates the folder. Nothing here locks, so
            // concurrent first reads can each run the load.
            get
            {
                if (logLocation == null)
                {
                    LoadLogLocation();
                }

                return logLocation;
            }
        }

        /// <summary>
        /// Loads the log location from the App.config.  If the log location setting isn't available the default log location is used; if it is empty then "" is used (i.e. use the application's directory as the logging directory).
        /// </summary>
        private static void LoadLogLocation()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the current log location from the App.config
            KeyValueConfigurationElement logLocationElement = applicationSettings.Settings[logLocationKey];

            // If the log location exists then get it; otherwise use the default log location
            if (logLocationElement != null)
            {
                // This local shadows the static field, which is why the assignments below qualify
                // the field with the class name.
                string logLocation = logLocationElement.Value;

                // A present but empty setting yields string.Empty, which skips directory creation
                // later and leaves paths relative to the working directory.
                if (!string.IsNullOrEmpty(logLocation))
                {
                    // Ensure the log location is a path
                    if (logLocation[logLocation.Length - 1] != Path.DirectorySeparatorChar)
                    {
                        LoggingCommon.logLocation = logLocation + Path.DirectorySeparatorChar;
                    }
                    else
                    {
                        LoggingCommon.logLocation = logLocation;
                    }
                }
                else
                {
                    LoggingCommon.logLocation = string.Empty;
                }
            }
            else
            {
                LoggingCommon.logLocation = defaultLogLocation;
            }

            // This must run after the field is assigned. The LogLocation reads inside
            // InitializeLogLocation would otherwise see null and recurse back into
            // LoadLogLocation.
            InitializeLogLocation();
        }

        /// <summary>
        /// This will initialize the log location to be what it should.  The log location should already be loaded before this function is called.  This function ensures the log location exists (on first access only).
        /// </summary>
        private static void InitializeLogLocation()
        {
            // Do nothing if the statics haven't finished initializing (for whatever reason)
            if (string.IsNullOrEmpty(LogLocation))
            {
                return;
            }

            try
            {
                // Make sure the folder exists
                if (!Directory.Exists(LogLocation))
                {
                    Directory.CreateDirectory(LogLocation);
                }
            }
            catch
            {
                logLocation = defaultLogLocation;

                // Make sure the folder exists
                if (!Directory.Exists(LogLocation))
                {
                    Directory.CreateDirectory(LogLocation);
                }
            }
        }

        #endregion

        #region BUFFER SIZES/WAITS

        /// <summary>
        /// Zero marks not loaded. Every accepted value is at least 1, so a value is never reloaded
        /// once it has been set.
        /// </summary>
        private static int bufferSize = 0;

        internal const int DefaultBufferSize = 25;

        private const string bufferSizeKey = "BufferSize";

        /// <summary>
        /// The minimum number of log statements added before the buffer write occurs.
        /// </summary>
        public static int BufferSize
        {
            get
            {
                // The getter reloads whenever the field is zero. Since loaded values are always
                // nonzero, the load runs only once.
                if (bufferSize == 0)
                {
                    LoadBufferSize();
                }

                return bufferSize;
            }
        }

        /// <summary>
        /// Reads BufferSize from config. Values that fail to parse, or that fall below
        /// DefaultMinBufferSize (1), fall back to 25. The configured MinBufferSize is not consulted
        /// here.
        /// </summary>
        private static void LoadBufferSize()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the buffer size
            KeyValueConfigurationElement bufferSizeElement = applicationSettings.Settings[bufferSizeKey];

            // If the buffer size exists then get it; otherwise use the default buffer size
            if (bufferSizeElement != null)
            {
                int bufferSizeValue = 0;
                if (int.TryParse(bufferSizeElement.Value, out bufferSizeValue))
                {
                    // The buffer size must be at least the minimum
                    if (bufferSizeValue >= DefaultMinBufferSize)
                    {
                        bufferSize = bufferSizeValue;
                    }
                    else
                    {
                        bufferSize = DefaultBufferSize;
                    }
                }
                else
                {
                    bufferSize = DefaultBufferSize;
                }
            }
            else
            {
                bufferSize = DefaultBufferSize;
            }
        }

        private static int minBufferSize = 0;

        internal const int DefaultMinBufferSize = 1;

        private const string minBufferSizeKey = "MinBufferSize";

        /// <summary>
        /// The minimum number of items to store before the buffer will even attempt to be written (and the minimum buffer size)
        /// </summary>
        public static int MinBufferSize
        {
            get
            {
                if (minBufferSize == 0)
                {
                    LoadMinBufferSize();
                }

                return minBufferSize;
            }
        }

        /// <summary>
        /// Reads MinBufferSize from config. Anything unparsable or below 1 becomes 1.
        /// </summary>
        private static void LoadMinBufferSize()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the min buffer size
            KeyValueConfigurationElement minBufferSizeElement = applicationSettings.Settings[minBufferSizeKey];

            // If the min buffer size exists then get it; otherwise use the default min buffer size
            if (minBufferSizeElement != null)
            {
                int minBufferSizeValue = 0;
                if (int.TryParse(minBufferSizeElement.Value, out minBufferSizeValue) && (minBufferSizeValue >= DefaultMinBufferSize))
                {
                    minBufferSize = minBufferSizeValue;
                }
                else
                {
                    minBufferSize = DefaultMinBufferSize;
                }
            }
            else
            {
                minBufferSize = DefaultMinBufferSize;
            }
        }

        private static int maxBufferSize = 0;

        /// <summary>
        /// Sentinel for "no maximum". Zero cannot be used for this because zero is the not-loaded
        /// marker.
        /// </summary>
        private const int noMaxBufferSize = -1;

        private const string maxBufferSizeKey = "MaxBufferSize";

        /// <summary>
        /// The maximum number of items to store before the buffer is forced to write.
        /// </summary>
        public static int MaxBufferSize
        {
            get
            {
                if (maxBufferSize == 0)
                {
                    LoadMaxBufferSize();
                }

                return maxBufferSize;
            }
        }

        public static bool IsThereAMaxBufferSize
        {
            get
            {
                if (MaxBufferSize == noMaxBufferSize)
                {
                    return false;
                }
                
                return true;
            }
        }

        /// <summary>
        /// Reads MaxBufferSize from config. A missing, unparsable or non-positive value becomes -1
        /// (no limit). Any other value is raised to at least MinBufferSize. For example, Max=3 with
        /// Min=5 gives 5.
        /// </summary>
        private static void LoadMaxBufferSize()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the max buffer size
            KeyValueConfigurationElement maxBufferSizeElement = applicationSettings.Settings[maxBufferSizeKey];

            // If the max buffer size exists then get it; otherwise use the default max buffer size
            if (maxBufferSizeElement != null)
            {
                int maxBufferSizeValue = 0;
                if (!int.TryParse(maxBufferSizeElement.Value, out maxBufferSizeValue))
                {
                    maxBufferSizeValue = noMaxBufferSize;
                }
                
                // The buffer size must be at least the minimum, otherwise there is no Max (i.e. set us to -1, or no limit)
                if (maxBufferSizeValue != noMaxBufferSize && maxBufferSizeValue < DefaultMinBufferSize)
                {
                    maxBufferSizeValue = noMaxBufferSize;
                }

                // If the buffer size isn't -1 then it must be at least the Min buffer size
                if (maxBufferSizeValue != noMaxBufferSize && maxBufferSizeValue < MinBufferSize)
                {
                    maxBufferSizeValue = MinBufferSize;
                }

                maxBufferSize = maxBufferSizeValue;
            }
            else
            {
                maxBufferSize = noMaxBufferSize;
            }
        }

        /// <summary>
        /// A zero TimeSpan marks not loaded. Because of that, a configured wait of 0 seconds is
        /// stored as zero and reloaded on every read, with the same result each time.
        /// </summary>
        private static TimeSpan minBufferWriteWait = new TimeSpan(0, 0, 0);

        private static readonly TimeSpan defaultMinBufferWriteWait = new TimeSpan(0, 0, 1);

        private const int absoluteMinimumBufferWriteWaitInSeconds = 0;

        private const string minBufferWriteWaitKey = "MinBufferWriteWaitInSeconds";

        /// <summary>
        /// The minimum amount of time to wait for another request prior to writing to the buffer.
        /// </summary>
        public static TimeSpan MinBufferWriteWait
        {
            get
            {
                if (minBufferWriteWait == new TimeSpan(0, 0, 0))
                {
                    LoadMinBufferWriteWait();
                }

                return minBufferWriteWait;
            }
        }

        /// <summary>
        /// Reads the minimum write wait in whole seconds. Negative or unparsable values fall back
        /// to 1 second, while 0 is accepted.
        /// </summary>
        private static void LoadMinBufferWriteWait()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the min buffer write wait
            KeyValueConfigurationElement minBufferWriteWaitElement = applicationSettings.Settings[minBufferWriteWaitKey];

            // If the min buffer write wait element exists then get it; otherwise use the default min buffer write wait
            if (minBufferWriteWaitElement != null)
            {
                int minBufferWriteWaitValue = 0;
                if (int.TryParse(minBufferWriteWaitElement.Value, out minBufferWriteWaitValue))
                {
                    // The min buffer write wait must be at least be zero.
                    if (minBufferWriteWaitValue >= absoluteMinimumBufferWriteWaitInSeconds)
                    {
                        minBufferWriteWait = new TimeSpan(0, 0, minBufferWriteWaitValue);
                    }
                    else
                    {
                        minBufferWriteWait = defaultMinBufferWriteWait;
                    }
                }
                else
                {
                    minBufferWriteWait = defaultMinBufferWriteWait;
                }
            }
            else
            {
                minBufferWriteWait = defaultMinBufferWriteWait;
            }
        }

        private static TimeSpan maxBufferWriteWait = new TimeSpan(0, 0, 0);

        private static readonly TimeSpan defaultMaxBufferWriteWait = new TimeSpan(0, 0, 3);

        private const string maxBufferWriteWaitKey = "MaxBufferWriteWaitInSeconds";

        /// <summary>
        /// The maximum amount of time to wait from when the buffer writing starts to when all logging methods stop waiting.
        /// </summary>
        public static TimeSpan MaxBufferWriteWait
        {
            get
            {
                if (maxBufferWriteWait == new TimeSpan(0, 0, 0))
                {
                    LoadMaxBufferWriteWait();
                }

                return maxBufferWriteWait;
            }
        }

        /// <summary>
        /// Reads the maximum write wait in whole seconds, defaulting to 3 seconds. The result is
        /// then forced to be strictly greater than MinBufferWriteWait.
        /// </summary>
        private static void LoadMaxBufferWriteWait()
        {
            // Load the app config file
            LoadAppConfigFile();

            // The defaults (used for safety and must be done first to ensure this function has good return values)
            TimeSpan maxBufferWriteWaitValue = defaultMaxBufferWriteWait;

            // Get the max buffer write wait
            KeyValueConfigurationElement maxBufferWriteWaitElement = applicationSettings.Settings[maxBufferWriteWaitKey];

            // If the max buffer write wait element exists then get it; otherwise use the default max buffer write wait
            if (maxBufferWriteWaitElement != null)
            {
                int maxBufferWriteWaitInSeconds = 0;
                if (int.TryParse(maxBufferWriteWaitElement.Value, out maxBufferWriteWaitInSeconds)
                        && maxBufferWriteWaitInSeconds >= 0)
                {
                    maxBufferWriteWaitValue = new TimeSpan(0, 0, maxBufferWriteWaitInSeconds);
                }
            }

            // The wait is raised in 1-second steps until it exceeds the minimum. For example,
            // Min=5s with a configured 2s gives 6s. The result is also always above zero, so the
            // zero not-loaded marker never sticks.
            while (maxBufferWriteWaitValue <= MinBufferWriteWait)
            {
                maxBufferWriteWaitValue = maxBufferWriteWaitValue.Add(new TimeSpan(0, 0, 1));
            }

            maxBufferWriteWait = maxBufferWriteWaitValue;
        }

        /// <summary>
        /// Defaults to true when the key is missing or unparsable. A separate loaded flag is needed
        /// because false is a legitimate value.
        /// </summary>
        private static bool isBufferAdjustable = true;

        private static bool hasIsBufferAdjustableBeenLoaded = false;

        private const string isBufferAdjustableKey = "IsBufferAdjustable";

        /// <summary>
        /// Determines whether the buffer limit values should be adjustable based on demand.
        /// </summary>
        public static bool IsBufferAdjustable
        {
            get
            {
                if (!hasIsBufferAdjustableBeenLoaded)
                {
                    LoadIsBufferAdjustable();
                }

                return isBufferAdjustable;
            }
        }

        private static void LoadIsBufferAdjustable()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the Is Buffer Adjustable value
            KeyValueConfigurationElement isBufferAdjustableElement = applicationSettings.Settings[isBufferAdjustableKey];

            // If the Is Buffer Adjustable value exists then get it; otherwise use the default Is Buffer Adjustable value
            if (isBufferAdjustableElement != null)
            {
                bool isBufferAdjustableValue = false;
                // bool.TryParse accepts "true" and "false" in any case. Anything else keeps the
                // current value, which is the default of true.
                if (bool.TryParse(isBufferAdjustableElement.Value, out isBufferAdjustableValue))
                {
                    isBufferAdjustable = isBufferAdjustableValue;
                }
            }

            hasIsBufferAdjustableBeenLoaded = true;
        }

        #endregion

        #region FILE RENAMING

        /// <summary>
        /// Zero marks not loaded. Accepted values are 1 to 1440 minutes, so a loaded value is never
        /// zero.
        /// </summary>
        private static TimeSpan renameInterval = new TimeSpan(0, 0, 0);

        private static readonly TimeSpan defaultRenameInterval = new TimeSpan(0, 15, 0);

        private const int minRenameIntervalInMinutes = 1;

        private const int maxRenameIntervalInMinutes = 1 * 24 * 60;  // 1 day

        private const string renameIntervalKey = "RenameIntervalInMinutes";

        /// <summary>
        /// The time before the file will be renamed and a new file will be created.
        /// </summary>
        public static TimeSpan RenameInterval
        {
            get
            {
                if (renameInterval == new TimeSpan(0, 0, 0))
                {
                    LoadRenameInterval();
                }

                return renameInterval;
            }
        }

        private static void LoadRenameInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the rename interval
            KeyValueConfigurationElement renameIntervalElement = applicationSettings.Settings[renameIntervalKey];

            // If the rename interval exists then get it; otherwise use the default rename interval
            if (renameIntervalElement != null)
            {
                int renameIntervalValue = 0;
                // Values outside 1 minute to 1 day fall back to 15 minutes, rather than being
                // clamped to the nearest bound.
                if (int.TryParse(renameIntervalElement.Value, out renameIntervalValue)
                        && renameIntervalValue >= minRenameIntervalInMinutes && renameIntervalValue <= maxRenameIntervalInMinutes)
                {
                    renameInterval = new TimeSpan(0, renameIntervalValue, 0);
                }
                else
                {
                    renameInterval = defaultRenameInterval;
                }
            }
            else
            {
                renameInterval = defaultRenameInterval;
            }
        }

        #endregion

        #region FILE PURGING

        /// <summary>
        /// Midnight is both the default and a valid configured value, so a separate loaded flag
        /// tracks whether the load has run.
        /// </summary>
        private static TimeSpan purgeTime = new TimeSpan(0, 0, 0);  // midnight
        
        private static bool hasPurgeTimeBeenLoaded = false;

        private const string purgeTimeKey = "PurgeTime";

        /// <summary>
        /// The time of day when purging should occur
        /// </summary>
        public static TimeSpan PurgeTime
        {
            get
            {
                if (!hasPurgeTimeBeenLoaded)
                {
                    LoadPurgeTime();
                }

                return purgeTime;
            }
        }

        /// <summary>
        /// Parses "H:M" in 24-hour form. For example, "2:30" gives 02:30. Anything that does not
        /// split into exactly two valid parts keeps midnight.
        /// </summary>
        private static void LoadPurgeTime()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the purge time
            KeyValueConfigurationElement purgeTimeElement = applicationSettings.Settings[purgeTimeKey];

            // If the purge time exists then get it; otherwise use the default purge time
            if (purgeTimeElement != null)
            {
                // Get the purge time from the String (format is 24 hour hr:min so 00:00 0000 (midnight))
                string[] splitPurgeTimeElements = purgeTimeElement.Value.Split(':');

                if (splitPurgeTimeElements.Length == 2)
                {
                    int hourValue = 0;
                    int minuteValue = 0;

                    if (int.TryParse(splitPurgeTimeElements[0], out hourValue) && int.TryParse(splitPurgeTimeElements[1], out minuteValue)
                            && hourValue >= 0 && hourValue < 24
                            && minuteValue >= 0 && minuteValue < 60)
                    {
                        purgeTime = new TimeSpan(hourValue, minuteValue, 0);
                    }
                }
            }

            hasPurgeTimeBeenLoaded = true;
        }

        private static int criticalErrorPurgeIntervalInDays = 0;

        private const int defaultCriticalErrorPurgeIntervalInDays = 7 * 4;

        private const int minPurgeIntervalInDays = 1;

        private const string criticalErrorPurgeKey = "CriticalErrorPurgeIntervalInDays";

        /// <summary>
        /// Days to keep critical errors. The default is 28 and the minimum is 1. Zero in the field
        /// marks not loaded.
        /// </summary>
        public static int CriticalErrorPurgeIntervalInDays
        {
            get
            {
                if (criticalErrorPurgeIntervalInDays == 0)
                {
                    LoadCriticalErrorPurgeInterval();
                }

                return criticalErrorPurgeIntervalInDays;
            }
        }

        /// <summary>
        /// Invalid values and values below 1 day fall back to the default instead of being clamped.
        /// </summary>
        private static void LoadCriticalErrorPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the critical error purge interval
            KeyValueConfigurationElement criticalErrorPurgeElement = applicationSettings.Settings[criticalErrorPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (criticalErrorPurgeElement != null)
            {
                int criticalErrorPurgeValue = 0;
                if (int.TryParse(criticalErrorPurgeElement.Value, out criticalErrorPurgeValue) && criticalErrorPurgeValue >= minPurgeIntervalInDays)
                {
                    criticalErrorPurgeIntervalInDays = criticalErrorPurgeValue;
                }
                else
                {
                    criticalErrorPurgeIntervalInDays = defaultCriticalErrorPurgeIntervalInDays;
                }
            }
            else
            {
                criticalErrorPurgeIntervalInDays = defaultCriticalErrorPurgeIntervalInDays;
            }
        }

        private static int errorPurgeIntervalInDays = 0;

        private const int defaultErrorPurgeIntervalInDays = 7 * 4;

        private const string errorPurgeKey = "ErrorPurgeIntervalInDays";

        /// <summary>
        /// Days to keep errors. The default is 28 and the minimum is 1.
        /// </summary>
        public static int ErrorPurgeIntervalInDays
        {
            get
            {
                if (errorPurgeIntervalInDays == 0)
                {
                    LoadErrorPurgeInterval();
                }

                return errorPurgeIntervalInDays;
            }
        }

        private static void LoadErrorPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the error purge interval
            KeyValueConfigurationElement errorPurgeElement = applicationSettings.Settings[errorPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (errorPurgeElement != null)
            {
                int errorPurgeValue = 0;
                if (int.TryParse(errorPurgeElement.Value, out errorPurgeValue) && errorPurgeValue >= minPurgeIntervalInDays)
                {
                    errorPurgeIntervalInDays = errorPurgeValue;
                }
                else
                {
                    errorPurgeIntervalInDays = defaultErrorPurgeIntervalInDays;
                }
            }
            else
            {
                errorPurgeIntervalInDays = defaultErrorPurgeIntervalInDays;
            }
        }

        private static int seriousWarningPurgeIntervalInDays = 0;

        private const int defaultSeriousWarningPurgeIntervalInDays = 7 * 2;

        private const string seriousWarningPurgeKey = "SeriousWarningPurgeIntervalInDays";

        /// <summary>
        /// Days to keep serious warnings. The default is 14 and the minimum is 1.
        /// </summary>
        public static int SeriousWarningPurgeIntervalInDays
        {
            get
            {
                if (seriousWarningPurgeIntervalInDays == 0)
                {
                    LoadSeriousWarningPurgeInterval();
                }

                return seriousWarningPurgeIntervalInDays;
            }
        }

        private static void LoadSeriousWarningPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the serious warning purge interval
            KeyValueConfigurationElement seriousWarningPurgeElement = applicationSettings.Settings[seriousWarningPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (seriousWarningPurgeElement != null)
            {
                int seriousWarningPurgeValue = 0;
                if (int.TryParse(seriousWarningPurgeElement.Value, out seriousWarningPurgeValue) && seriousWarningPurgeValue >= minPurgeIntervalInDays)
                {
                    seriousWarningPurgeIntervalInDays = seriousWarningPurgeValue;
                }
                else
                {
                    seriousWarningPurgeIntervalInDays = defaultSeriousWarningPurgeIntervalInDays;
                }
            }
            else
            {
                seriousWarningPurgeIntervalInDays = defaultSeriousWarningPurgeIntervalInDays;
            }
        }

        private static int warningPurgeIntervalInDays = 0;

        private const int defaultWarningPurgeIntervalInDays = 7 * 2;

        private const string warningPurgeKey = "WarningPurgeIntervalInDays";

        /// <summary>
        /// Days to keep warnings. The default is 14 and the minimum is 1.
        /// </summary>
        public static int WarningPurgeIntervalInDays
        {
            get
            {
                if (warningPurgeIntervalInDays == 0)
                {
                    LoadWarningPurgeInterval();
                }

                return warningPurgeIntervalInDays;
            }
        }

        private static void LoadWarningPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the warning purge interval
            KeyValueConfigurationElement warningPurgeElement = applicationSettings.Settings[warningPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (warningPurgeElement != null)
            {
                int warningPurgeValue = 0;
                if (int.TryParse(warningPurgeElement.Value, out warningPurgeValue) && warningPurgeValue >= minPurgeIntervalInDays)
                {
                    warningPurgeIntervalInDays = warningPurgeValue;
                }
                else
                {
                    warningPurgeIntervalInDays = defaultWarningPurgeIntervalInDays;
                }
            }
            else
            {
                warningPurgeIntervalInDays = defaultWarningPurgeIntervalInDays;
            }
        }

        private static int informationPurgeIntervalInDays = 0;

        private const int defaultInformationPurgeIntervalInDays = 7 * 1;

        private const string informationPurgeKey = "InformationPurgeIntervalInDays";

        /// <summary>
        /// Days to keep information entries. The default is 7 and the minimum is 1.
        /// </summary>
        public static int InformationPurgeIntervalInDays
        {
            get
            {
                if (informationPurgeIntervalInDays == 0)
                {
                    LoadInformationPurgeInterval();
                }

                return informationPurgeIntervalInDays;
            }
        }

        private static void LoadInformationPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the information purge interval
            KeyValueConfigurationElement informationPurgeElement = applicationSettings.Settings[informationPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (informationPurgeElement != null)
            {
                int informationPurgeValue = 0;
                if (int.TryParse(informationPurgeElement.Value, out informationPurgeValue) && informationPurgeValue >= minPurgeIntervalInDays)
                {
                    informationPurgeIntervalInDays = informationPurgeValue;
                }
                else
                {
                    informationPurgeIntervalInDays = defaultInformationPurgeIntervalInDays;
                }
            }
            else
            {
                informationPurgeIntervalInDays = defaultInformationPurgeIntervalInDays;
            }
        }

        private static int tracePurgeIntervalInDays = 0;

        private const int defaultTracePurgeIntervalInDays = 1;

        private const string tracePurgeKey = "TracePurgeIntervalInDays";

        /// <summary>
        /// Days to keep trace entries. The default is 1, which is also the minimum.
        /// </summary>
        public static int TracePurgeIntervalInDays
        {
            get
            {
                if (tracePurgeIntervalInDays == 0)
                {
                    LoadTracePurgeInterval();
                }

                return tracePurgeIntervalInDays;
            }
        }

        private static void LoadTracePurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the trace purge interval
            KeyValueConfigurationElement tracePurgeElement = applicationSettings.Settings[tracePurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (tracePurgeElement != null)
            {
                int tracePurgeValue = 0;
                if (int.TryParse(tracePurgeElement.Value, out tracePurgeValue) && tracePurgeValue >= minPurgeIntervalInDays)
                {
                    tracePurgeIntervalInDays = tracePurgeValue;
                }
                else
                {
                    tracePurgeIntervalInDays = defaultTracePurgeIntervalInDays;
                }
            }
            else
            {
                tracePurgeIntervalInDays = defaultTracePurgeIntervalInDays;
            }
        }

        private static int unknownPurgeIntervalInDays = 0;

        private const int defaultUnknownPurgeIntervalInDays = 7 * 4;

        private const string unknownPurgeKey = "UnknownPurgeIntervalInDays";

        /// <summary>
        /// Days to keep entries of unknown severity. The default is 28 and the minimum is 1.
        /// </summary>
        public static int UnknownPurgeIntervalInDays
        {
            get
            {
                if (unknownPurgeIntervalInDays == 0)
                {
                    LoadUnknownPurgeInterval();
                }

                return unknownPurgeIntervalInDays;
            }
        }

        private static void LoadUnknownPurgeInterval()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the unknown purge interval
            KeyValueConfigurationElement unknownPurgeElement = applicationSettings.Settings[unknownPurgeKey];

            // If the purge interval exists then get it; otherwise use the default purge interval
            if (unknownPurgeElement != null)
            {
                int unknownPurgeValue = 0;
                if (int.TryParse(unknownPurgeElement.Value, out unknownPurgeValue) && unknownPurgeValue >= minPurgeIntervalInDays)
                {
                    unknownPurgeIntervalInDays = unknownPurgeValue;
                }
                else
                {
                    unknownPurgeIntervalInDays = defaultUnknownPurgeIntervalInDays;
                }
            }
            else
            {
                unknownPurgeIntervalInDays = defaultUnknownPurgeIntervalInDays;
            }
        }
     
        #endregion

        #region RETRIES

        private static int retriesLimit = 0;

        private const int defaultRetriesLimit = 3;

        private const int minRetriesLimit = 1;

        private const string retriesLimitKey = "RetriesLimit";

        /// <summary>
        /// Maximum attempts. The default is 3 and the minimum is 1. Zero in the field marks not
        /// loaded.
        /// </summary>
        public static int RetriesLimit
        {
            get
            {
                if (retriesLimit == 0)
                {
                    LoadRetriesLimit();
                }

                return retriesLimit;
            }
        }

        private static void LoadRetriesLimit()
        {
            // Load the app config file
            LoadAppConfigFile();

            // Get the retries limit
            KeyValueConfigurationElement retriesLimitElement = applicationSettings.Settings[retriesLimitKey];

            // If the retries limit exists then get it; otherwise use the default retries limit
            if (retriesLimitElement != null)
            {
                int retriesLimitValue = 0;
                if (int.TryParse(retriesLimitElement.Value, out retriesLimitValue) && retriesLimitValue >= minRetriesLimit)
                {
                    retriesLimit = retriesLimitValue;
                }
                else
                {
                    retriesLimit = defaultRetriesLimit;
                }
            }
            else
            {
                retriesLimit = defaultRetriesLimit;
            }
        }

        #endregion

        #region LOGGING CONFIG

        private const string loggingConfigFileName = "loggingConfig.xml";

        private static LogConfig loggingConfig;

        private static readonly object loggingConfigLock = new object();

        /// <summary>
        /// The common logging configuration settings for logging.
        /// </summary>
        public static LogConfig LoggingConfig
        {
            // The lock makes the lazy load and the swap done by the setter atomic relative to each
            // other. The returned instance itself is shared and is not protected after it is
            // returned.
            get
            {
                LogConfig value;

                lock (loggingConfigLock)
                {
                    if (loggingConfig == null)
                    {
                        LoadLoggingConfig();
                    }

                    value = loggingConfig;
                }

                return value;
            }

            set
            {
                // Null assignments are ignored, so the getter's null check keeps meaning not
                // loaded.
                if (value != null)
                {
                    lock (loggingConfigLock)
                    {
                        loggingConfig = value;
                        // Saving happens inside the lock so that concurrent setters cannot
                        // interleave deleting and writing the file.
                        SaveLoggingConfig();
                    }
                }
            }
        }

        /// <summary>
        /// Must be called under loggingConfigLock. Any existing data is cleared first, so a missing
        /// file yields an empty configuration rather than stale entries.
        /// </summary>
        private static void LoadLoggingConfig()
        {
            if (loggingConfig == null)
            {
                loggingConfig = new LogConfig();
            }

            loggingConfig.Clear();

            // Reading LogLocation here can create the log folder as a side effect.
            string filePath = Path.Combine(LogLocation, loggingConfigFileName);

            if (File.Exists(filePath))
            {
                loggingConfig.ReadXml(filePath);
            }
        }

        private static void SaveLoggingConfig()
        {
            string filePath = Path.Combine(LogLocation, loggingConfigFileName);

            // The configuration is written to a temporary file first, and the old file is
            // replaced only once that write has succeeded.
            loggingConfig.WriteXml(filePath + ".tmp");

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            File.Move(filePath + ".tmp", filePath);
        }

        #endregion

        #region APP CONFIG

        private static AppSettingsSection applicationSettings = null;

        /// <summary>
        /// The configuration is opened for the running application (the config file of its
        /// application domain) rather than through ConfigurationManager.AppSettings. All loaders
        /// share the one section once it has been opened.
        /// </summary>
        private static void LoadAppConfigFile()
        {
            // Load the app config file
            if (applicationSettings == null)
            {
                Configuration configs = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                applicationSettings = configs.AppSettings;
            }
        }

        #endregion
    }
}
