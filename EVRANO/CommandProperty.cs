/*
 * Wraps a typed dataset CommandRow in property-grid objects so that one row can be edited as a
 * command of a chosen type. CommandSetting holds the row and its Type, and each subclass adds the
 * columns that one command type uses. Every property reads or writes the row directly and falls
 * back to a fixed default when the row is null. Port properties cache the text the user picked and
 * turn its leading name into a PortID through Globals.Configuration. SortInfo turns up to three
 * header choices, offered as "Title (index)" strings by HeaderSortConverter, into header IDs of
 * the current key editing range, and the converters give each expandable object its one-line label
 * in the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Design;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// Through CommandConverter the grid shows a setting as its Type name and lets it expand into
    /// its properties.
    /// </summary>
    [TypeConverter(typeof(CommandConverter))]
    internal class CommandSetting
    {
        /// <summary>
        /// The row that every property reads and writes. The setting keeps no column values of its
        /// own, so edits go straight to the dataset. It may be null, in which case getters return
        /// defaults and setters do nothing.
        /// </summary>
        protected EVRANODataSet.CommandRow _row;
        /// <summary>
        /// Stays None when the row is null.
        /// </summary>
        protected CommandType original = CommandType.None;

        public CommandSetting(EVRANODataSet.CommandRow row)
        {
            _row = row;
            // Seeds the original type from the row so OriginalType has a value before any edit.
            if (_row != null) original = (CommandType)_row.Type;
        }

        [Browsable(false)]
        public EVRANODataSet.CommandRow Row
        {
            get { return _row; }
        }

        [Browsable(false)]
        public CommandType OriginalType
        {
            get { return original; }
        }

        [Description("Select a proper command type for the outputting.")]
        [Category("General")]
        public CommandType Type
        {
            get
            {
                // The row stores the type as a short, and it is cast back to the enum here.
                if (_row != null) return (CommandType)_row.Type;
                return CommandType.None;
            }
            set
            {
                if (_row != null)
                {
                    // The current type is captured before it is overwritten. OriginalType is
                    // therefore the type just before the most recent change, not the type at
                    // construction.
                    original = (CommandType)_row.Type;
                    // The type lives only in the row. Changing it does not change which setting
                    // subclass wraps the row.
                    _row.Type = (short)value;
                }
            }
        }
    }

    #region Common Device Command

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the ERTD command.
    /// </summary>
    class ErtdCommandSetting : CommandSetting
    {
        /// <summary>
        /// Text last chosen for Port on this instance. Empty means nothing has been chosen yet, so
        /// the getter derives the text from the row's PortID.
        /// </summary>
        private string port = string.Empty;

        public ErtdCommandSetting(EVRANODataSet.CommandRow row)
            : base(row)
        { }

        [Description("The sign number")]
        public short SignNumber
        {
            get
            {
                if (_row != null) return _row.SignNumber;
                // With no row, a sign number of 1 is shown.
                return 1;
            }
            set
            {
                if (_row != null) _row.SignNumber = value;
            }
        }

        [Browsable(false)]
        public int PortID
        {
            get
            {
                if (_row != null) return _row.PortID;
                // -1 marks no port, both here and in the Port getter's check.
                return -1;
            }
        }

        [TypeConverter(typeof(StreamPortTypeConverter))]
        [Description("Select a preconfigured port for data or command outputting.")]
        public string Port
        {
            get
            {
                // Once set, the cached text wins over the row's PortID, so the display shows the
                // last choice made through this instance.
                if (port != string.Empty)
                    return port;

                if (_row != null && _row.PortID != -1)
                {
                    // Otherwise the display string is built from the stored ID, so a row opened
                    // fresh shows its saved port.
                    return Globals.Configuration.FormatPortDisplayString(_row.PortID);
                }

                // Reached with no row or with PortID -1, and returns the empty cache.
                return port;
            }
            set
            {
                if (_row != null)
                {
                    // The cache is set first; a cleared value caches nothing, so the getter shows
                    // the port that stays.
                    port = value ?? string.Empty;
                    // The port name is the text before the first '-'; for "A-B" it is "A". Without
                    // a '-', the whole text is the name.
                    int dash = port.IndexOf('-');
                    string pn = dash < 0 ? port : port.Substring(0, dash);

                    // An empty name, from a leading '-' or a cleared value, leaves PortID
                    // unchanged.
                    if (!string.IsNullOrEmpty(pn))
                    {
                        // The ID comes from the configuration's lookup by name, and whatever it
                        // returns is stored as is.
                        _row.PortID = Globals.Configuration.GetPortID(pn);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the SignDimming command.
    /// </summary>
    class SignDimmingSetting : ErtdCommandSetting
    {
        public SignDimmingSetting(EVRANODataSet.CommandRow row)
            : base(row)
        { }

        [Description("The dimming level")]
        public SignDimming Dimming
        {
            get
            {
                // The stored short is cast to the enum. ManualBright is shown only when there is
                // no row.
                if (_row != null) return (SignDimming)_row.SignDimming;
                return SignDimming.ManualBright;
            }
            set
            {
                if (_row != null) _row.SignDimming = (short)value;
            }
        }
    }

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the StartSequence command.
    /// </summary>
    class StartSequenceSetting : ErtdCommandSetting
    {
        /// <summary>
        /// Reads and writes the row's source columns, since it is built with isSource true.
        /// </summary>
        private VenusInfo sequence;
        public StartSequenceSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // Built even when row is null, in which case VenusInfo shows its own defaults.
            sequence = new VenusInfo(row, true);
        }

        [Description("The display mode")]
        public DisplayMode Mode
        {
            get
            {
                if (_row != null) return (DisplayMode)_row.DisplayMode;
                return DisplayMode.Continuous;
            }
            set
            {
                if (_row != null) _row.DisplayMode = (short)value;
            }
        }

        [Description("Times to display")]
        public short Times
        {
            get
            {
                if (_row != null) return _row.DisplayTimes;
                // Zero with no row.
                return 0;
            }
            set
            {
                if (_row != null) _row.DisplayTimes = value;
            }
        }

        [Description("The sequence information")]
        public VenusInfo Sequence
        {
            get { return sequence; }
            // Replacing the object sends later edits to whatever row and column set the new
            // VenusInfo wraps. Mode and Times keep using this setting's row.
            set { sequence = value; }
        }
    }

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the SelectFrame command.
    /// </summary>
    class SelectFrameSetting : ErtdCommandSetting
    {
        public SelectFrameSetting(EVRANODataSet.CommandRow row)
            : base(row)
        { }

        [Description("The frame number")]
        public short FrameNumber
        {
            get
            {
                // SourceFrame is the same column that a source VenusInfo edits as its Frame, so
                // both views of one row show the same value.
                if (_row != null) return _row.SourceFrame;
                return 1;
            }
            set
            {
                if (_row != null) _row.SourceFrame = value;
            }
        }
    }

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the CaptureRtd command.
    /// </summary>
    class CaptureRtdSetting : ErtdCommandSetting
    {
        private VenusInfo source;
        private VenusInfo destination;

        public CaptureRtdSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // Both objects wrap the same row, and the flag passed at construction picks the source
            // or destination column set.
            source = new VenusInfo(row, true);
            destination = new VenusInfo(row, false);
        }

        [Description("The source information")]
        public VenusInfo Source
        {
            get { return source; }
            set { source = value; }
        }

        [Description("The destination information")]
        public VenusInfo Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        [Description("Deletion flag")]
        public bool DeleteExisting
        {
            get
            {
                // False with no row.
                if (_row != null) return _row.DeleteSequence;
                return false;
            }
            set
            {
                if (_row != null) _row.DeleteSequence = value;
            }
        }
    }

    /// <summary>
    /// Represents customized expandable object for providing a user-friendly
    /// editing environment for user users for creating the StartSchedule command.
    /// </summary>
    class StartScheduleSetting : ErtdCommandSetting
    {
        private VenusInfo schedule;

        public StartScheduleSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // As in StartSequenceSetting, the schedule is edited through the row's source columns.
            schedule = new VenusInfo(row, true);
        }

        [Description("The schedule information")]
        public VenusInfo Schedule
        {
            get { return schedule; }
            set { schedule = value; }
        }
    }

    #endregion

    #region Data Source Command

    /// <summary>
    /// Provides base editing support for custom data source type
    /// </summary>
    class DataCommandSetting : CommandSetting
    {
        /// <summary>
        /// Same caching rule as ErtdCommandSetting: non-empty text wins over the row's PortID.
        /// </summary>
        private string port = string.Empty;

        public DataCommandSetting(EVRANODataSet.CommandRow row)
            : base(row)
        { }

        [Browsable(false)]
        public int PortID
        {
            get
            {
                if (_row != null) return _row.PortID;
                return -1;
            }
        }

        [TypeConverter(typeof(StreamPortTypeConverter))]
        [Description("Select a preconfigured port for outputting the data or command.")]
        public string Port
        {
            get
            {
                if (port != string.Empty)
                    return port;

                if (_row != null && _row.PortID != -1)
                {
                    return Globals.Configuration.FormatPortDisplayString(_row.PortID);
                }

                return port;
            }
            set
            {
                if (_row != null)
                {
                    port = value ?? string.Empty;
                    // Same parsing rule: the name is the text before the first '-' of the new
                    // value, or all of it.
                    int dash = port.IndexOf('-');
                    string pn = dash < 0 ? port : port.Substring(0, dash);

                    if (!string.IsNullOrEmpty(pn))
                    {
                        _row.PortID = Globals.Configuration.GetPortID(pn);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Custom setting for PagingData command
    /// </summary>
    class PagingSetting : DataCommandSetting
    {
        private SortInfo sorts;

        public PagingSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // The SortInfo shares this setting's row, so sort edits write HeaderID1-3 and Sort1-3
            // of the same command.
            sorts = new SortInfo(row);
        }

        [Description("Set up the time interval between two continuous package sending in seconds.")] 
        public short HoldingTime
        {
            get
            {
                if (_row != null) return _row.HoldingTime;
                // With no row, the grid shows 10 seconds here and 4 records per package below.
                return 10;
            }
            set
            {
                if (_row != null) _row.HoldingTime = value;
            }
        }

        [Description("Set up the record count of each package sent out.")]
        public short RecordCount
        {
            get
            {
                if (_row != null) return _row.RecordCount;
                return 4;
            }
            set
            {
                if (_row != null) _row.RecordCount = value;
            }
        }

        [Description("Set up sorting criteria. You can sort up on three columns.")]
        public SortInfo Sorts
        {
            get { return sorts; }
            set { sorts = value; }
        }
    }

    /// <summary>
    /// Custom settings for ScrollingUpData command
    /// </summary>
    class ScrollingSetting : DataCommandSetting
    {
        private SortInfo sorts;

        public ScrollingSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // Shares the row as PagingSetting does; the two classes expose the same columns with
            // the same defaults.
            sorts = new SortInfo(row);
        }

        [Description("Set up the time interval between two continuous package sending in seconds.")]
        public short HoldingTime
        {
            get
            {
                if (_row != null) return _row.HoldingTime;
                return 10;
            }
            set
            {
                if (_row != null) _row.HoldingTime = value;
            }
        }

        [Description("Set up the record count of each package sent out.")]
        public short RecordCount
        {
            get
            {
                if (_row != null) return _row.RecordCount;
                return 4;
            }
            set
            {
                if (_row != null) _row.RecordCount = value;
            }
        }

        [Description("Set up sorting criteria. You can sort up on three columns.")]
        public SortInfo Sorts
        {
            get { return sorts; }
            set { sorts = value; }
        }
    }

    /// <summary>
    /// Custom settings for ProcessGroup command
    /// </summary>
    class GroupSetting : CommandSetting
    {
        /// <summary>
        /// Cached port text, used the same way as in the other Port properties.
        /// </summary>
        private string port = string.Empty;

        public GroupSetting(EVRANODataSet.CommandRow row)
            : base(row)
        { }

        [Description("Set up the record count of each package sent out.")]
        public short RecordCount
        {
            get
            {
                if (_row != null) return _row.RecordCount;
                // Unlike the paging and scrolling settings, the no-row default here is 0.
                return 0;
            }
            set
            {
                if (_row != null) _row.RecordCount = value;
            }
        }

        [Browsable(false)]
        public int PortID
        {
            get
            {
                if (_row != null) return _row.PortID;
                return -1;
            }
        }

        [Description("Select a preconfigured port for the data outputting.")]
        [TypeConverter(typeof(StreamPortTypeConverter))]
        public string Port
        {
            get
            {
                if (port != string.Empty)
                    return port;

                if (_row != null && _row.PortID != -1)
                {
                    return Globals.Configuration.FormatPortDisplayString(_row.PortID);
                }

                return port;
            }
            set
            {
                if (_row != null)
                {
                    port = value ?? string.Empty;
                    // Same split as the other Port setters: the name is the text before the first
                    // '-', or all of it.
                    int dash = port.IndexOf('-');
                    string pn = dash < 0 ? port : port.Substring(0, dash);

                    if (!string.IsNullOrEmpty(pn))
                    {
                        _row.PortID = Globals.Configuration.GetPortID(pn);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Custom setting for ProcessSort command
    /// </summary>
    class SortSetting : CommandSetting
    {
        private SortInfo sorts;

        public SortSetting(EVRANODataSet.CommandRow row)
            : base(row)
        {
            // Shares the row like the other settings that carry sorts.
            sorts = new SortInfo(row);
        }

        [Description("Set up sorting criteria. You can sort up on three columns.")]
        public SortInfo Sorts
        {
            get { return sorts; }
            set { sorts = value; }
        }
    }

    /// <summary>
    /// Represents a sorting custom expandable type
    /// </summary>
    [TypeConverter(typeof(SortInfoConverter))]
    class SortInfo
    {
        /// <summary>
        /// The command row whose HeaderID and Sort columns the three sort slots edit. When it is
        /// null, every getter returns empty or None and every setter does nothing.
        /// </summary>
        private EVRANODataSet.CommandRow _row;
        /// <summary>
        /// Matches a run of digits in parentheses and captures the digits. Both "Name(3)" from the
        /// getters and "Title (3)" from HeaderSortConverter match and give 3.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("\\(([0-9]+)\\)");

        public SortInfo(EVRANODataSet.CommandRow row)
        {
            _row = row;
        }

        /// <summary>
        /// Converts PropertyGridEx edited string value to HeaderRow
        /// </summary>
        /// <param name="value">The display string captured from PropertyGridEx</param>
        /// <returns>Matched header row</returns>
        private EVRANODataSet.HeaderRow GetHeaderRow(string value)
        {
            // Any exception, such as from a null value or a digit run too long for int.Parse, is
            // traced and treated as no match.
            try
            {
                // Match returns the first occurrence, so the first parenthesized number in the
                // text is the one used.
                System.Text.RegularExpressions.Match mat = regex.Match(value);

                if (!mat.Success)
                    return null;

                System.Text.RegularExpressions.Group gp = mat.Groups[1];

                if (gp == null)
                    return null;

                // The captured index is resolved only within the range being edited, so with no
                // current range nothing resolves.
                if (Globals.CurrentKeyEditingRange == null)
                    return null;

                // For "Price (3)" in a range whose ID is 7, this asks the configuration for the
                // header with index 3 in range 7.
                return Globals.Configuration.GetHeaderRow(Globals.CurrentKeyEditingRange.ID, int.Parse(gp.Value));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("KeySetting/GetHeaderRow: " + ex.Message);
            }

            return null;
        }

        #region First sorting field

        [TypeConverter(typeof(HeaderSortConverter))]
        [Description("Select a column for the first sort.")]
        public string FirstSort
        {
            get
            {
                if (_row != null)
                {
                    // HeaderID1 holds a header row ID, not an index, and the header is looked up
                    // by that ID alone.
                    EVRANODataSet.HeaderRow headerRow = Globals.Configuration.GetHeaderRow(_row.HeaderID1);

                    if (headerRow != null)
                    {
                        // Formats as "Name(Index)" with no space, while the drop-down lists "Title
                        // (Index)". Both shapes parse back through GetHeaderRow.
                        return string.Format("{0}({1})", headerRow.Name, headerRow.Index);
                    }
                }

                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    // A chosen list entry and typed text both go through the same parse.
                    EVRANODataSet.HeaderRow headerRow = GetHeaderRow(value);

                    if (headerRow != null)
                    {
                        _row.HeaderID1 = headerRow.ID;
                    }
                    else
                    {
                        // Text that does not resolve, including an empty string, sets the slot to
                        // -1 instead of keeping the old column.
                        _row.HeaderID1 = -1;
                    }
                }
            }
        }

        [Description("Select a sorting direction for the first sort.")]
        public SortOrder FirstSortOrder
        {
            get
            {
                // The direction is stored as a byte and cast back to the enum.
                if (_row != null) return (SortOrder)_row.Sort1;
                return SortOrder.None;
            }
            set
            {
                if (_row != null) _row.Sort1 = (byte)value;
            }
        }

        #endregion

        #region Second sorting field

        [TypeConverter(typeof(HeaderSortConverter))]
        [Description("Select a column for the second sort.")]
        public string SecondSort
        {
            // Same lookup and format as FirstSort, applied to the second slot's columns.
            get
            {
                if (_row != null)
                {
                    EVRANODataSet.HeaderRow headerRow = Globals.Configuration.GetHeaderRow(_row.HeaderID2);

                    if (headerRow != null)
                    {
                        return string.Format("{0}({1})", headerRow.Name, headerRow.Index);
                    }
                }

                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    EVRANODataSet.HeaderRow headerRow = GetHeaderRow(value);

                    if (headerRow != null)
                    {
                        _row.HeaderID2 = headerRow.ID;
                    }
                    else
                    {
                        // Unresolved text sets the second slot to -1, as in FirstSort.
                        _row.HeaderID2 = -1;
                    }
                }
            }
        }

        [Description("Select the sorting direction for the second sort.")]
        public SortOrder SecondSortOrder
        {
            get
            {
                if (_row != null) return (SortOrder)_row.Sort2;
                return SortOrder.None;
            }
            set
            {
                if (_row != null) _row.Sort2 = (byte)value;
            }
        }

        #endregion

        #region Third sorting field

        [TypeConverter(typeof(HeaderSortConverter))]
        [Description("Select a column for the third sort.")]
        public string ThirdSort
        { 
            // Same lookup and format as FirstSort, applied to the third slot's columns.
            get
            {
                if (_row != null)
                {
                    EVRANODataSet.HeaderRow headerRow = Globals.Configuration.GetHeaderRow(_row.HeaderID3);

                    if (headerRow != null)
                    {
                        return string.Format("{0}({1})", headerRow.Name, headerRow.Index);
                    }
                }

                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    EVRANODataSet.HeaderRow headerRow = GetHeaderRow(value);

                    if (headerRow != null)
                    {
                        _row.HeaderID3 = headerRow.ID;
                    }
                    else
                    {
                        // Unresolved text sets the third slot to -1.
                        _row.HeaderID3 = -1;
                    }
                }
            }
        }

        [Description("Select the sorting direction for the third sort.")]
        public SortOrder ThirdSortOrder
        {
            get
            {
                if (_row != null) return (SortOrder)_row.Sort3;
                return SortOrder.None;
            }
            set
            {
                if (_row != null) _row.Sort3 = (byte)value;
            }
        }

        #endregion
    }

    class CommandConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Only a CommandSetting converted to string gets its Type name, for example "None" for a
        /// setting with no row. Other requests go to the base expandable converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is CommandSetting)
            {
                return ((CommandSetting)value).Type.ToString();
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }

    /// <summary>
    /// Represents a TypeConverter that allows us change the object type to SortInfo type
    /// </summary>
    class SortInfoConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // Every conversion returns this fixed label, whatever the value or destination type.
            return "Sort Setting";
        }
    }

    /// <summary>
    /// Converter for providing a user-friendly editing environment
    /// </summary>
    public class HeaderSortConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Turns the property into a drop-down list in the grid.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // Builds one "Title (Index)" entry per column of the current key editing range, in
                // the order the range lists them.
                List<string> titles = new List<string>();

                foreach (Header hd in Globals.CurrentKeyEditingRange.Columns)
                {
                    titles.Add(string.Format("{0} ({1})", hd.Title, hd.Index));
                }

                return new StandardValuesCollection(titles.ToArray());
            }
            catch (Exception ex)
            {
                // Any failure, such as having no current range, is traced, and the method returns
                // null instead of a list.
                System.Diagnostics.Trace.WriteLine("PackageEnumerationConverter/StandardValuesCollection: " + ex.Message);
            }

            return null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False lets the user type text that is not in the list. The SortInfo setters then
            // parse it or set the slot to -1.
            return false;
        }
    }

    #endregion
}
