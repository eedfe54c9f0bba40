/*
 * Holds the starting row and column of a data range and shows them in a property grid through
 * LocationConverter. An instance built with a RangeSetting takes its indexes from that setting's
 * row. Each setter first calls the parent's Synchronize, which copies the parent's current
 * location into OrgLocation. The setter then writes the new value both here and to the row. Clones
 * and instances built without arguments have no parent, so changing them touches only the
 * instance.
 */
using System;
using System.ComponentModel;
using EVRANO.General;

namespace EVRANO
{
    [TypeConverter(typeof(LocationConverter))]
    class HeaderLocation
    {
        private RangeSetting parent;

        /// <summary>
        /// The defaults 5 and 2 last only on an instance built without arguments; the parent
        /// constructor and Clone overwrite both.
        /// </summary>
        private short rowIndex = 5;
        private short columnIndex = 2;

        public HeaderLocation()
        { }

        public HeaderLocation(RangeSetting parent)
        {
            this.parent = parent;
            rowIndex = parent.Row.RowIndex;
            columnIndex = parent.Row.HeaderIndex;
        }

        /// <summary>
        /// The clone has no parent, so setting RowIndex or ColumnIndex on it changes only the clone.
        /// </summary>
        public HeaderLocation Clone()
        {
            HeaderLocation ret = new HeaderLocation();
            ret.columnIndex = this.columnIndex;
            ret.rowIndex = this.rowIndex;
            return ret;
        }

        public override bool Equals(object obj)
        {
            // Two locations are equal when both indexes match, whichever parent each has.
            HeaderLocation target = (HeaderLocation)obj;
            if (rowIndex == target.rowIndex && columnIndex == target.columnIndex)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [Description("The row index of the Data Range")]
        public short RowIndex
        {
            get { return rowIndex; }
            set 
            {
                // Synchronize runs before the assignment so OrgLocation still holds the old
                // position: moving row 5 to 7 leaves OrgLocation at 5.
                if (parent != null)
                {
                    parent.Synchronize();
                }  
                rowIndex = value;
                if (parent != null)
                {
                    // The dataset row keeps the stored value, so the new index lasts beyond this
                    // object.
                    parent.Row.RowIndex = rowIndex;
                }
            }
        }

        [Description("The column index of the Data Range")]
        public short ColumnIndex
        {
            get { return columnIndex; }
            set
            {
                if (parent != null)
                {
                    parent.Synchronize();
                }
                columnIndex = value;
                if (parent != null)
                {
                    // The column index is saved to the row's HeaderIndex field, not to a field
                    // named after columns.
                    parent.Row.HeaderIndex = columnIndex;
                }
            }
        }
    }
}
