/*
 * Presents one DataRange dataset row as an object that can be edited in a property grid. Name, row
 * count and highlight color read and write that row directly. Construction builds two
 * HeaderLocation instances tied to this setting, one Header per child column row sorted by its
 * stored Index, and a DataMap. Synchronize copies the current location and column count into
 * OrgLocation and OrgCount. It runs before a location or column change, so the layout from before
 * the edit stays readable. SelectedIndex, CurrentIndex and OrgIndex track a selection that
 * SetCurrentIndex moves forward one step.
 */
using System;
using EVRANO.General;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;

namespace EVRANO.General
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    class RangeSetting
    {
        /// <summary>
        /// The constructor replaces this initial OrgCount with the real number of headers.
        /// </summary>
        private const short DefaultColumnCount = 6;

        private EVRANODataSet.DataRangeRow _row;
        private SheetSetting _parent;
        private Header[] headers;
        private HeaderLocation location;          //用于编辑时候显示
        private HeaderLocation orgLocation;       //纪录此时Column的行列值
        private DataMap dataMap;
        private short orgCount = DefaultColumnCount;
        private Color headerColor = Color.LightGreen;

        /// <summary>
        /// -1 means nothing is selected, current or earlier.
        /// </summary>
        private int selectedIndex = -1;
        private int currentIndex = -1;
        private int orgIndex = -1;   //每个Page只有一个“高亮色”结果，在删减Page记录时候维持高亮色不变

        public RangeSetting(EVRANODataSet.DataRangeRow row, SheetSetting parent)
        {
            _row = row;
            _parent = parent;
            // Only the constructor sets this field; HighlightColor reads and writes the row's
            // HeaderColor itself.
            headerColor = Color.FromKnownColor((KnownColor)row.HeaderColor);

            location = new HeaderLocation(this);
            // Both locations start with the row's indexes. Synchronize later replaces orgLocation
            // with a clone that has no parent.
            orgLocation = new HeaderLocation(this);

            int i = 0;
            // Columns come from the child rows of the "DataRange_Column" relation, in the order
            // of their stored Index, which a move in the columns dialog changes.
            EVRANODataSet.HeaderRow[] hs = (EVRANODataSet.HeaderRow[])_row.GetChildRows("DataRange_Column");
            Array.Sort(hs, delegate(EVRANODataSet.HeaderRow a, EVRANODataSet.HeaderRow b) { return a.Index.CompareTo(b.Index); });
            headers = new Header[hs.Length];
            foreach (EVRANODataSet.HeaderRow r in hs)
            {
                headers[i++] = new Header(this, r);
            }

            // With four column rows, OrgCount starts at 4, matching ColumnCount until the columns
            // change.
            orgCount = (short)headers.Length;
            //initialize map
            dataMap = new DataMap(this);
        }

        [Browsable(false)]
        public EVRANODataSet.DataRangeRow Row { get { return _row; } }

        [Browsable(false)]
        public SheetSetting Parent { get { return _parent; } }

        [Browsable(false)]
        public string Name
        {
            get
            {
                if (_row != null)
                {
                    return _row.Name;
                }
                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    _row.Name = value;
                }
            }
        }

        /// <summary>
        /// -1 is also what the getter returns when there is no row, so such a range reads as using
        /// the default.
        /// </summary>
        [DefaultValue((short)-1)]
        [Category("General")]
        [Description("EVRANO works with a Data Range consisting of a title part and a data part. A positive number for RowCount will define the row count of the data part; -1 means the first empty row in the data part will determine the real row count.")]
        public short RowCount
        {
            get
            {
                if (_row != null)
                {
                    return _row.ItemCount;
                }
                return -1;
            }
            set
            {
                if (_row != null)
                {
                    _row.ItemCount = value;
                }
            }
        }

        [Browsable(false)]
        public int ID
        {
            get { return _row.ID; }
            // Values assigned here are ignored, so the ID always comes from the row.
            set { }
        }

        [Browsable(false)]
        public int OrgCount
        {
            get { return orgCount; }
        }

        [Browsable(false)]
        public HeaderLocation OrgLocation
        {
            get { return orgLocation; }
            set { orgLocation = value; }
        }

        [Browsable(false)]
        public short ColumnCount
        {
            // This follows whatever array Columns holds now, while OrgCount keeps the count from
            // the last Synchronize.
            get { return (short)headers.Length; }
        }

        [Description("The color highlights the title part of the current Data Range.")]
        [Category("General")]
        [DefaultValue(false)]
        public Color HighlightColor
        {
            get
            {
                return Color.FromKnownColor((KnownColor)_row.HeaderColor);
            }
            set
            {
                // The row stores a KnownColor number, so a color round-trips only if it is a known
                // color.
                _row.HeaderColor = (int)value.ToKnownColor();
            }
        }

        [Category("General")]
        [Description("EVRANO works with a Data Range consisting of a title part and a data part. Set the starting position of the Data Range by defining its row and column indexes.")]
        public HeaderLocation DataRangeLocation
        {
            get
            {
                // The live instance is returned, so edits to its indexes in the grid go through
                // HeaderLocation's setters to the row.
                return location;
            }
        }

        [Description("EVRANO works with a Data Range consisting of a title part and a data part. A Column has a title field and a list of data fields. All the fields in a column have the same data size for outputting.")]
        [Editor(typeof(HeaderEditor), typeof(UITypeEditor))]
        [Category("General")]
        [TypeConverter(typeof(GeneralArrayConverter))]
        public Header[] Columns
        {
            get { return headers; }
            set
            {
                // Synchronize runs first so OrgCount records the column count from before the new
                // array.
                Synchronize();  //do not focus on one property
                headers = value;
                short i = 0;
                foreach (Header header in headers)
                {
                    // The headers are renumbered 1, 2, 3 and so on in array order, whatever
                    // indexes they had before.
                    header.Index = ++i;
                }
                // The map is updated only after the new headers and their numbers are in place.
                dataMap.UpdateHeaders();
            }
        }

        public void Synchronize()
        {
            try
            {
                orgLocation = location.Clone();
                orgCount = (short)headers.Length;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DataRangeSetting/Synchronize: " + ex.Message);
            }
        }

        [Browsable(false)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }
        [Browsable(false)]
        public int CurrentIndex
        {
            get { return currentIndex; }
        }
        [Browsable(false)]
        public int OrgIndex
        {
            get { return orgIndex; }
        }

        public void SetCurrentIndex()
        {
            // The order matters: OrgIndex has to take CurrentIndex before it is overwritten. With
            // selected 3 and current 1, the call leaves OrgIndex 1 and CurrentIndex 3.
            orgIndex = currentIndex;
            currentIndex = selectedIndex;
        }

        [Description("From the preconfigured inputting data sources represented by package suites, you can set up mappings between inputting data package(s) with the current Data Range.")]
        [TypeConverter(typeof(DataMapConverter))]
        [Editor(typeof(MapEditor), typeof(UITypeEditor))]
        [Category("General")]
        public DataMap InputMapping
        {
            get { return dataMap; }
            set { dataMap = value; }
        }
    }
}
