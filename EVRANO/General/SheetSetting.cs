/*
 * Wraps a sheet data row for display in a property grid, building one RangeSetting per child
 * data-range row and defaulting the current range to the first. Attributes hide the row, ID,
 * original name and current range from the grid and show Name as read-only.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace EVRANO.General
{
    internal class SheetSetting
    {
        public SheetSetting(EVRANODataSet.SheetRow row)
        {
            _row = row;
            int i = 0;
            // The child rows come through the "Sheet_DataRange" relation and are cast to the typed
            // row array.
            EVRANODataSet.DataRangeRow[] rows = (EVRANODataSet.DataRangeRow[])_row.GetChildRows("Sheet_DataRange");
            ranges = new RangeSetting[rows.Length];
            foreach (EVRANODataSet.DataRangeRow r in rows)
            {
                ranges[i++] = new RangeSetting(r, this);
            }
            // With no child rows, currentRange stays null.
            if (ranges.Length > 0)
            {
                currentRange = ranges[0];
            }
            // Keeps the name as it was at construction, while the Name setter writes straight
            // through to the row.
            orgName = _row.Name;
        }
        private EVRANODataSet.SheetRow _row;
        private RangeSetting[] ranges;
        private RangeSetting currentRange;
        private string orgName=string.Empty;

        [Browsable(false)]
        public EVRANODataSet.SheetRow Row
        {
            get { return _row; }
            set { _row = value; }
        }
        [Browsable(false)]
        public int ID
        {
            get { return _row.ID; }
        }
        [Browsable(false)]
        public string OrgName
        {
            get { return orgName; }
            set { orgName = value; }
        }
        [ReadOnly(true)]
        [Description("The sheet name has to be unique.")]
        [Category("General")]
        public string Name
        {
            get { return _row.Name; }
            set { _row.Name = value; }
        }
        [Category("General")]
        [Description("The defined data ranges in this worksheet")]
        public RangeSetting[] Ranges
        {
            get { return ranges; }
            // Replacing the array leaves currentRange and the row's child rows unchanged.
            set { ranges = value; }
        }
        [Browsable(false)]
        public RangeSetting CurrentRange
        {
            get { return currentRange; }
            set { currentRange = value; }
        }
    }
}
