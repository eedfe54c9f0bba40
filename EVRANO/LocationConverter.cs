/*
 * Turns a HeaderLocation into the text "row, column", such as "5, 2", for the collapsed property
 * grid entry. Other conversions and the expandable sub-properties come from
 * ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace EVRANO
{
    class LocationConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is HeaderLocation)
            {
                HeaderLocation location = (HeaderLocation)value;
                return location.RowIndex + ", " + location.ColumnIndex;
            }
            // Any other value or target type goes to the expandable base behaviour.
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
