/*
 * Holds the editable settings of one port (name, protocol, direction, data format and package
 * suite), loaded from a port row or copied from another setting. The suite is kept as a dataset
 * row and resolved by id or name through the configuration, with -1 meaning no suite. The property
 * grid edits these values. Its converters supply dropdown lists of enum values and parse the
 * chosen text back into enums, adding each parsed value to the list if it is missing.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using EVRANO.General;

namespace EVRANO
{
    class PortSetting
    {
        /// <summary>
        /// suiteID of -1 marks a port without a package suite.
        /// </summary>
        private int id = 0, suiteID = -1;
        private string name;
        private PortProtocol protocol;
        private PortType type = PortType.Tx;
        private PortDataFormat format;
        /// <summary>
        /// Suite and SuiteID both read from this row, so it is the value that counts.
        /// </summary>
        EVRANODataSet.PackageSuiteRow suiteRow = null;

        /// <summary>
        /// The copy shares the same suite row reference; all other fields are plain values.
        /// </summary>
        public PortSetting(PortSetting port)
        {
            id = port.id;
            name = port.name;
            protocol = port.protocol;
            type = port.type;
            format = port.format;
            suiteID = port.suiteID;
            suiteRow = port.suiteRow;
        }

        public PortSetting(EVRANODataSet.PortRow row)
        {
            id = row.ID;
            name = row.Name;
            protocol = (PortProtocol)row.Protocol;
            type = (PortType)row.Type;
            format = (PortDataFormat)row.Format;
            // An id that matches no suite gives a null row, so suiteID falls back to -1 instead of
            // keeping the stored id.
            suiteRow = Globals.Configuration.GetPackageSuiteRow(row.SuiteID);
            if (suiteRow == null) suiteID = -1;
            else suiteID = row.SuiteID;
        }

        [Browsable(false)]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Category("General")]
        [Description("The port name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Category("General")]
        [Description("Select the network protocol to use for sending or receiving data.")]
        [DefaultValue(PortProtocol.None)]
        [TypeConverter(typeof(PortProtocolConverter))]
        public PortProtocol Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        [TypeConverter(typeof(PortTypeConverter))]
        [Description("A port can be for receiving data (RX) or transferring data (TX). Set this field according to the purpose of this port.")]
        [DefaultValue(PortType.Tx)]
        [Category("General")]
        public PortType Type
        {
            get { return type; }
            set { type = value; }
        }

        [DefaultValue(PortDataFormat.ERTD)]
        [TypeConverter(typeof(PortDataFormatConverter))]
        [Description("A package can be in Privifen RTD format or a customized format. Set this field properly will ensure the data of the input package parsed properly.")]
        [Category("General")]
        public PortDataFormat Format
        {
            get { return format; }
            set { format = value; }
        }

        [TypeConverter(typeof(PortSuiteConverter))]
        [Description("Associating a package suite with this port defines that packages received by this port belong to that package suite.")]
        [Category("General")]
        public string Suite
        {
            get
            {
                if (suiteRow != null)
                    return suiteRow.Name;
                else
                    return "";
            }
            set
            {
                // The lookup is by suite name. A name that matches nothing sets both the row to
                // null and the id to -1, so Suite reads "".
                suiteRow = Globals.Configuration.GetPackageSuiteRow(value);
                if (suiteRow != null)
                {
                    suiteID = suiteRow.ID;
                }
                else
                {
                    suiteID = -1;
                }
            }
        }

        [Browsable(false)]
        public int SuiteID
        {
            // Derived from suiteRow rather than the suiteID field, so it follows whichever
            // constructor or setter last set the row.
            get
            {
                if (suiteRow != null) return suiteRow.ID;
                return -1;
            }
        }
    }

    internal class PortProtocolConverter : StringConverter
    {
        /// <summary>
        /// Backs the dropdown for this converter instance. Values added by ConvertFrom stay in it
        /// for later lists.
        /// </summary>
        private ArrayList values;

        public PortProtocolConverter()
        {
            // Starts with four entries, the first being the enum's default value.
            values = new ArrayList(new PortProtocol[] { 
                default(PortProtocol), PortProtocol.Serial, PortProtocol.Tcp, PortProtocol.Udp });
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // Built from the current list on each call, so values added by ConvertFrom show
                // up.
                return new TypeConverter.StandardValuesCollection(values);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortProtocolConverter/GetStandardValues: " + ex.Message);
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            try
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                else
                {
                    return base.CanConvertFrom(context, sourceType);
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortProtocolConverter/CanConvertFrom: " + ex.Message);
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                if (value.GetType() == typeof(string))
                {
                    PortProtocol p;
                    // The comparison is exact and case-sensitive against enum names. For example,
                    // "Tcp" gives Tcp, while "tcp" or any other text gives None.
                    if (PortProtocol.Serial.ToString() == (string)value)
                        p = PortProtocol.Serial;
                    else if (PortProtocol.Tcp.ToString() == (string)value)
                        p = PortProtocol.Tcp;
                    else if (PortProtocol.Udp.ToString() == (string)value)
                        p = PortProtocol.Udp;
                    else
                        p = PortProtocol.None;

                    // A parsed value not yet listed is added, then the list is sorted; enums
                    // compare by their underlying numeric value.
                    if (!values.Contains(p))
                    {
                        values.Add(p);
                        values.Sort();
                    }

                    return p;
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortProtocolConverter/ConvertFrom: " + ex.Message);
            }
            // Reached after tracing an exception; for example, a null value throws when GetType is
            // called.
            return null;
        }
    }

    public class PortTypeConverter : StringConverter
    {
        ArrayList values;

        public PortTypeConverter()
        {
            // Starts with two entries: the enum's default and Tx.
            values = new ArrayList(new PortType[] { default(PortType), PortType.Tx });
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                return new TypeConverter.StandardValuesCollection(values);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortTypeConverter/GetStandardValues: " + ex.Message);
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            try
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                else
                {
                    return base.CanConvertFrom(context, sourceType);
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortTypeConverter/CanConvertFrom: " + ex.Message);
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                if (value.GetType() == typeof(string))
                {
                    // Only the exact name of Rx selects Rx. Any other text, such as "rx" or "",
                    // gives Tx.
                    PortType p = PortType.Tx;
                    if (PortType.Rx.ToString() == (string)value)
                        p = PortType.Rx;

                    // The first parse of a value not yet listed adds it and re-sorts, so it
                    // appears in later dropdowns.
                    if (!values.Contains(p))
                    {
                        values.Add(p);
                        values.Sort();
                    }

                    return p;
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PortTypeConverter/ConvertFrom: " + ex.Message);
            }
            return null;
        }
    }
}
