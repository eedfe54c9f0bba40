/*
 * Defines the property objects and type converters behind the port configuration PropertyGrid.
 * TcpPortSettings, UdpPortSettings and SerialPortSettings extend PortSetting with
 * transport-specific fields. Each of them is filled in one of three ways: with built-in field
 * defaults, from a data set row plus an existing PortSetting, or from a data set row plus a
 * PortRow. Their attributes tie each property to a grid category and to a converter that supplies
 * the drop-down choices. The converters build their lists either once in the constructor or on
 * each GetStandardValues call. The integer converters also parse typed text and add any new number
 * to their list, so it is offered from then on.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using Privifen.Sports;
using EVRANO.General;
using EVRANO.Properties;



#region Communication Port Configuration Settings
/* Note: 
 * 
 * This section is code and Windows Form Property Property Settings for the new port 
 * configuration GUI and dialogs 
 */

namespace EVRANO
{
    /*
    // Type converters are used by the PropertyGrid to convert values to and from strings.
    //
    // For each TypeConverter you must implement two methods: 
    //
    // GetStandardValuesExclusive: Return false if the users can
    // enter values other than the standard ones. Return true if users
    // may enter only the standard values.
    //
    // GetStandardValues: Returns the list of standard values.
    //
    */
    /// <summary>
    /// Provides the data format converter.  The data format may be one of the following
    /// E-RTD or Custom.
    /// </summary>
    public class PortDataFormatConverter : StringConverter
    {
        /// <summary>
        /// Holds the two formats offered in the drop-down; it is built once per converter instance
        /// and handed to the grid by GetStandardValues.
        /// </summary>
        private ArrayList values;

        public PortDataFormatConverter()
        {
            values = new ArrayList(new PortDataFormat[] { 
                PortDataFormat.ERTD,
                PortDataFormat.CUSTOM });
        }
        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        /// <summary>
        /// Wraps the list in a StandardValuesCollection for the grid's drop-down; if that throws,
        /// the error is traced and null is returned.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            try {
                return new TypeConverter.StandardValuesCollection( values );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortDataFormatConverter/GetStandardValues: " +  e.Message);
            }
            return null;
        }

        /// <summary>
        /// Text from the grid is always accepted as a source; other source types are left to
        /// StringConverter, and a failure is traced and reported as false.
        /// </summary>
        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
            try {
                if ( sourceType == typeof( string ) ) return true;
                return base.CanConvertFrom( context, sourceType );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortDataFormatConverter/CanConvertFrom: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Maps grid text to a PortDataFormat by exact, case-sensitive comparison with the CUSTOM
        /// member's name, so "CUSTOM" yields CUSTOM while "custom", "ERTD" or any other text yields
        /// ERTD. Non-string values go to the base converter. Any exception, including the one
        /// raised when value is null, is traced and turns into a null result instead of reaching
        /// the grid.
        /// </summary>
        public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
                                            object value )
        {
            try 
            {
                if (value.GetType() == typeof(string)) 
                {

                    // ERTD is the starting value, so every string input produces a format.
                    PortDataFormat format = PortDataFormat.ERTD;

                    if (PortDataFormat.CUSTOM.ToString() == (string)value)
                    {
                        format = PortDataFormat.CUSTOM;
                    } 

                    if (!values.Contains(format))
                    {
                        values.Add(format);
                        values.Sort();
                    }
                    
                    return format;
                }

                return base.ConvertFrom(context, culture, value);
            } 
            catch (Exception e )
            {
                System.Diagnostics.Trace.WriteLine("PortDataFormatConverter/ConvertFrom: " + e.Message);
            }
            return null;
        }
    }

    /// <summary>
    /// Provides the package suite converter.  The package suite can be set to 
    /// UL, ULv2, ULv3, ULv4, Generic, etc.
    /// </summary>
    public class PortSuiteConverter : StringConverter
    {
        public PortSuiteConverter()
        {

        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Asks Globals.Configuration for the package suite list on every call, so the drop-down
        /// follows the current configuration rather than a cached copy; a failure is traced and
        /// null is returned.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            TypeConverter.StandardValuesCollection valuesCollection = null;
            try {
                valuesCollection =
                    new TypeConverter.StandardValuesCollection( Globals.Configuration.GetPackageSuiteList() );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortSuiteConverter/GetStandardValues: " + e.Message);
            }
            return valuesCollection;
        }

        /// <summary>
        /// False lets the user type a suite name that is not in the list.
        /// </summary>
        public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
        {
            return false;
        }
    }

    /// <summary>
    /// DefaultProperty makes the grid select the Name property, inherited from PortSetting, when an
    /// instance is first shown.
    /// </summary>
    [DefaultProperty("Name")]
    class TcpPortSettings : PortSetting
    {
        private string address = "0.0.0.0";
        /// <summary>
        /// 17000 matches the DefaultValue on Port and the first entry in PortConverter's list.
        /// </summary>
        private int port = 17000;

        /// <summary>
        /// Copies the common settings from another PortSetting and keeps the field defaults for
        /// address and port.
        /// </summary>
        public TcpPortSettings(PortSetting settings )
            : base( settings )
        {
                    
        }

        /// <summary>
        /// Takes the common settings from an existing PortSetting but the address and port from the
        /// TCP row.
        /// </summary>
        public TcpPortSettings( EVRANODataSet.TcpPortRow row, PortSetting settings )
            : base( settings )
        {
            address = row.Address;
            port = row.Port;
        }

        /// <summary>
        /// Builds the object entirely from stored rows: common settings from the PortRow,
        /// TCP-specific values from the TcpPortRow.
        /// </summary>
        public TcpPortSettings( EVRANODataSet.TcpPortRow tcpPortRow, EVRANODataSet.PortRow portRow )
            : base( portRow )
        {
            address = tcpPortRow.Address;
            port = tcpPortRow.Port;             
        }        

        [Category( "TCP Settings" )]
        [Description( "The IP address" )]        
        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// The grid compares Port with 17000 to decide whether to show it in bold and whether Reset
        /// is available; PortConverter supplies the drop-down of port numbers.
        /// </summary>
        [DefaultValue( 17000 )]
        [Category( "TCP Settings" )]
        [TypeConverter( typeof( PortConverter ) )]
        [Description( "The TCP port number" )]
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
    }

    [DefaultProperty( "Name" )]
    class UdpPortSettings : PortSetting
    {
        private string address = "255.255.255.255";
        private int port = 17000;

        public UdpPortSettings( PortSetting settings )
            : base( settings )
        {

        }

        public UdpPortSettings( EVRANODataSet.UdpPortRow row, PortSetting settings )
            : base( settings )
        {
            // Goes through the Address setter, which stores into the same field the other
            // constructor assigns directly.
            Address = row.Address;
            port = row.Port;             
        }

        public UdpPortSettings( EVRANODataSet.UdpPortRow udpPortRow, EVRANODataSet.PortRow portRow )
            : base( portRow )
        {
            address = udpPortRow.Address;
            port = udpPortRow.Port;
        }   

        /// <summary>
        /// Browsable(false) keeps the address out of the grid, so the user never sees or edits it
        /// there; it still comes from the row or the default.
        /// </summary>
        [Category( "UDP Settings" )]
        [Description( "The IP address" )]
        [Browsable( false )]
        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        [DefaultValue( 17000 )]
        [Category( "UDP Settings" )]
        [TypeConverter( typeof( PortConverter ) )]
        [Description( "The UDP port number" )]
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
    }

    [DefaultProperty( "Name" )]
    class SerialPortSettings : PortSetting
    {
        /// <summary>
        /// Serial defaults kept when no SerialPortRow is supplied; parity and data bits come from
        /// string resources rather than literals.
        /// </summary>
        private string port = "COM1";
        private int baud = 19200;
        private string parity = Resources.ParityNone;
        private string dataBits = Resources.DataBits8;

        public SerialPortSettings(PortSetting settings)
            : base(settings)
        {

        }

        public SerialPortSettings( EVRANODataSet.SerialPortRow row, PortSetting settings )
            : base( settings )
        {
            port = row.Port;
            baud = row.BaudRate;
            parity = row.Parity;
            dataBits = row.DataBits;             
        }

        public SerialPortSettings( EVRANODataSet.SerialPortRow serialRow,
                                   EVRANODataSet.PortRow portRow )
            : base( portRow )
        {
            port = serialRow.Port;
            baud = serialRow.BaudRate;
            parity = serialRow.Parity;
            dataBits = serialRow.DataBits;
        }

        /// <summary>
        /// Matches the field default, so an untouched port shows in normal type;
        /// SerialPortConverter offers COM1 to COM256.
        /// </summary>
        [DefaultValue( "COM1" )]
        [Category( "Serial Settings" )]
        [TypeConverter( typeof( SerialPortConverter ) )]
        [Description( "The serial port." )]
        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// 19200 matches the field default and is one of the rates BaudRateConverter lists.
        /// </summary>
        [DefaultValue( 19200 )]
        [Category( "Serial Settings" )]
        [TypeConverter( typeof( BaudRateConverter ) )]
        [Description( "The baud rate of this serial port" )]
        public int Baud
        {
            get { return baud; }
            set { baud = value; }
        }

        /// <summary>
        /// The grid compares Parity with the literal "None" to decide whether the value counts as
        /// changed, while the field itself starts from Resources.ParityNone.
        /// </summary>
        [DefaultValue( "None" )]
        [Category( "Serial Settings" )]
        [TypeConverter( typeof( ParityConverter ) )]
        [Description( "The parity of the serial port." )]
        public string Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        /// <summary>
        /// The grid compares DataBits with the literal "8 Bits", while the field starts from
        /// Resources.DataBits8.
        /// </summary>
        [DefaultValue( "8 Bits" )]
        [Category( "Serial Settings" )]
        [TypeConverter( typeof( DataBitsConverter ) )]
        [Description( "The data bits of the serial port." )]
        public string DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }
    };

    /// <summary>
    /// Port range/resolution converter.  Allows port selections on the 
    /// configuration screens in the following range:
    /// 
    /// From: 17000 to 32000.
    /// Resolution: 1000 with port number 0, 1, 2, 3, 4
    /// </summary>
    public class PortConverter : StringConverter
    {
        /// <summary>
        /// Filled by the constructor and grown by ConvertFrom whenever a new number is typed.
        /// </summary>
        private ArrayList values = new ArrayList();

        public PortConverter()
        {
            // Builds 16 groups of five consecutive numbers: 17000 to 17004, 18000 to 18004, and so
            // on up to 32000 to 32004, 80 numbers in all.
            for ( int i = 17000; i <= 32000; i += 1000 )
            {
                for ( int j = 0; j < 5; ++j )
                {
                    values.Add( i + j );
                }
            }
        }

        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            try {
                return new TypeConverter.StandardValuesCollection( values );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortConverter/GetStandardValues: " +  e.Message);
            }
            return null;
        }

        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
            try {
                if ( sourceType == typeof( string ) ) return true;
                return base.CanConvertFrom( context, sourceType );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortConverter/CanConvertFrom: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Parses typed text as an int and returns it; unlike PortDataFormatConverter, failures are
        /// traced and then rethrown rather than turned into null.
        /// </summary>
        public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
        {
            try {
                if ( value.GetType() == typeof( string ) ) {
                    // A non-numeric or out-of-range string makes int.Parse throw; the grid gets the
                    // exception, rejects the text and keeps the old value.
                    int i = int.Parse( (string) value );
                    // A new number is added and the list re-sorted, so typing 17500 places it
                    // between 17004 and 18000 in later drop-downs.
                    if ( !values.Contains( i ) ) {
                        values.Add( i );
                        // Sorting is safe because the list only ever holds boxed ints, from the
                        // constructor and from this method.
                        values.Sort();
                    }
                    return i;
                }
                return base.ConvertFrom( context, culture, value );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("PortConverter/ConvertFrom: " + e.Message);
                throw;
            }
        }
    }

    /// <summary>
    /// Offers common baud rates; with no GetStandardValuesExclusive override, the base
    /// TypeConverter answer of false applies, so typed rates are allowed.
    /// </summary>
    class BaudRateConverter : StringConverter
    {
        private ArrayList values;

        public BaudRateConverter()
        {
            // Nine rates from 300 to 115200, already ascending, so a later insert only needs one
            // Sort to keep the order.
            values = new ArrayList( new int[] { 300,
													1200,
													2400,
													4800,
													9600,
													19200,
													38400,
													57600,
													115200 } );
        }

        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            try {
                return new TypeConverter.StandardValuesCollection( values );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("BaudRateConverter/GetStandardValues: " +  e.Message);
            }
            return null;
        }

        public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
        {
            try {
                if ( sourceType == typeof( string ) ) return true;
                return base.CanConvertFrom( context, sourceType );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("BaudRateConverter/CanConvertFrom: " + e.Message);
            }
            return false;
        }

        public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                            object value )
        {
            try {
                if ( value.GetType() == typeof( string ) ) {
                    // Any integer the user types is accepted as a baud rate, even one not in the
                    // standard list, and is then offered in the drop-down. Non-numeric text is
                    // rejected by the grid through the exception.
                    int i = int.Parse( (string) value );
                    if ( !values.Contains( i ) ) {
                        // Typing 14400, for example, adds it and the sort puts it between 9600 and
                        // 19200.
                        values.Add( i );
                        values.Sort();
                    }
                    return i;
                }
                return base.ConvertFrom( context, culture, value );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("BaudRateConverter/ConvertFrom: " + e.Message);
                throw;
            }
        }
    }

    /// <summary>
    /// Provides the generic converter for converting the serial port
    /// setting to "COM1", "COM2", ..., "COM256"
    /// </summary>
    public class SerialPortConverter : StringConverter
    {
        /// <summary>
        /// Holds the port names as strings, so a picked entry needs no parsing by this converter.
        /// </summary>
        private ArrayList values;

        public SerialPortConverter()
        {
            values = new ArrayList();
            
            // Generates "COM1" through "COM256", 256 entries, once per converter instance.
            for (int i = 1; i <= 256; ++i)
            {
                values.Add( "COM" + i);
            } 
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns the prebuilt name list; a failure is traced and null is returned.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try {
                return new TypeConverter.StandardValuesCollection( values );
            } catch ( Exception e ) {
                System.Diagnostics.Trace.WriteLine("SerialPortConverter/GetStandardValues: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// False lets the user type a port name outside COM1 to COM256.
        /// </summary>
        public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
        {
            return false;
        }
    }

    /// <summary>
    /// Provides the parity converter for the serial port configuration settings.
    /// Parity may be none, even, or odd.
    /// </summary>
    public class ParityConverter : StringConverter
    {
        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        /// <summary>
        /// A fresh array is built on each call; "None" here is the same text as the Parity
        /// DefaultValue.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            try
            {
                return new TypeConverter.StandardValuesCollection( new string[]
                    {
                        "None",
                        "Even",
                        "Odd",
                    } );
            }
            catch ( Exception e )
            {
                System.Diagnostics.Trace.WriteLine("ParityConverter/GetStandardValues: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// False lets text other than the three parity names be entered.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }

    /// <summary>
    /// Provides the data bits converter, which allows the D9000 communications port
    /// settings to be set to 8 Bits or 7 Bits for the GUI Configuration Port Settings 
    /// PropertyGrid.
    /// </summary>
    public class DataBitsConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // "8 Bits" is listed first and is the same text as the DataBits DefaultValue.
                return new TypeConverter.StandardValuesCollection(new string[]
                    {
                        "8 Bits",
                        "7 Bits",
                    });
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("DataBitsConverter/GetStandardValues: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// False lets data-bit text other than the two listed choices be entered.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
#endregion
