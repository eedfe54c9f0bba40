/*
 * Lets the source or destination location stored in one command row be edited as a nested object
 * in a property grid. Each VenusInfo wraps the row and a flag fixed at construction. Every
 * property reads or writes either the Source or the Destination column for drive, frame, library
 * and sequence, and returns a default when the row is null. VenusInfoConverter gives every
 * instance the same fixed label in the grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Design;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// Represents Venus sequence information for data exchanging between Venus and UI components
    /// </summary>
    /// <remarks>This class should be lightweight for ensuring performance</remarks>
    [TypeConverter(typeof(VenusInfoConverter))]
    internal class VenusInfo
    {
        /// <summary>
        /// May be null, in which case getters return defaults and setters do nothing.
        /// </summary>
        private EVRANODataSet.CommandRow _row;
        /// <summary>
        /// Chooses the column set for every property. The constructor always overwrites this
        /// initial value.
        /// </summary>
        private bool isSource = true;

        internal VenusInfo(EVRANODataSet.CommandRow row, bool isSource)
        {
            _row = row;
            this.isSource = isSource;
        }

        #region Properties for bindings

        [Description("The hard disk drive")]
        public char Drive
        {
            get
            {
                if (_row != null)
                {
                    if (isSource) return _row.SourceDrive;
                    else return _row.DestinationDrive;
                }

                // 'C' is shown when there is no row.
                return 'C';
            }
            set
            {
                if (_row != null)
                {
                    if (isSource) _row.SourceDrive = value;
                    else _row.DestinationDrive = value;
                }
            }
        }

        [Description("The frame number")]
        public string Frame
        {
            get
            {
                if (_row != null)
                {
                    // The short frame number is shown as text, so 12 appears as "12".
                    if (isSource) return _row.SourceFrame.ToString();
                    else return _row.DestinationFrame.ToString();
                }

                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    // short.Parse throws on text that is not a whole number or lies outside -32768
                    // to 32767, such as "40000". The exception reaches the caller, and the row
                    // keeps its old frame.
                    if (isSource) _row.SourceFrame = short.Parse(value);
                    else _row.DestinationFrame = short.Parse(value);
                }
            }
        }

        [Description("The library name")]
        public string Library
        {
            get
            {
                if (_row != null)
                {
                    if (isSource) return _row.SourceLibrary;
                    else return _row.DestinationLibrary;
                }

                // With no row, the library shows "default".
                return "default";
            }
            set
            {
                if (_row != null)
                {
                    if (isSource) _row.SourceLibrary = value;
                    else _row.DestinationLibrary = value;
                }
            }
        }

        [Description("The sequence name")]
        public string Sequence
        {
            get
            {
                if (_row != null)
                {
                    if (isSource) return _row.SourceSequence;
                    else return _row.DestinationSequence;
                }

                // Empty when there is no row.
                return string.Empty;
            }
            set
            {
                if (_row != null)
                {
                    if (isSource) _row.SourceSequence = value;
                    else _row.DestinationSequence = value;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Allows users to change expandable object that representing
    /// Venus command data to VenusInfo data type.
    /// </summary>
    internal class VenusInfoConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // Every conversion returns this fixed label, whatever the value or destination type.
            return "Venus Settings";
        }
    }
}
