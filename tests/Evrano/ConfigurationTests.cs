/*
 * Tests the EVRANO Configuration: a new sheet and its default range, the transport strings of
 * ports, how child rows follow their parent, and saving to a folder and reading it back. The
 * constructor sets up the Globals managers that Configuration calls, and the collection keeps
 * tests that share Globals from running in parallel. NewConfiguration also puts each new instance
 * into Globals.Configuration. AddPort follows the port dialog's order, because the settings object
 * for a port's protocol exists only after that protocol has been stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using EVRANO;
using EVRANO.General;
using Xunit;

namespace Privifen.Tests.Evrano
{
    /// <summary>
    /// The configuration beside the workbook: a new sheet's default range, the transports of the
    /// ports, and the file written at close and read back at start.
    /// </summary>
    [Collection("EVRANO Globals")]
    public class ConfigurationTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "evrano-" + Guid.NewGuid().ToString("N"));

        public ConfigurationTests()
        {
            Directory.CreateDirectory(folder);
            // The managers the configuration calls, made as the workbook's startup makes them.
            Globals.Messages2Excel = new Queue();
            Globals.MessageDispatcher = new MessageDispatcher();
            Globals.DataInput = new DataInput();
            Globals.DisplayManager = new Display();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static Configuration NewConfiguration()
        {
            Configuration config = new Configuration();
            Globals.Configuration = config;
            return config;
        }

        /// <summary>
        /// A port set up as the port dialog does it: a new port, its protocol, then the settings of
        /// that protocol.
        /// </summary>
        internal static PortSetting AddPort(Configuration config, PortProtocol protocol, Action<PortSetting> set)
        {
            // The port is created first, its protocol is stored with UpdatePort, and only then
            // does GeneratePortObj return the settings subclass that the delegate casts to. A
            // second UpdatePort saves what the delegate set.
            PortSetting port = config.AddPort();
            port.Protocol = protocol;
            config.UpdatePort(port);
            PortSetting settings = (PortSetting)config.GeneratePortObj(port.ID);
            set(settings);
            config.UpdatePort(settings);
            return settings;
        }

        static List<string> Rows(DataTable table)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                // Each row becomes one "|"-joined string, so whole tables can be compared as lists
                // of strings.
                rows.Add(string.Join("|", row.ItemArray));
            }
            return rows;
        }

        [Fact]
        public void ShutdownWritesWhatInitializeReadsBack()
        {
            Configuration config = NewConfiguration();
            config.SetCurrentSheet("Sheet1");
            RangeSetting range = config.CurrentSheet.CurrentRange;
            PackageSuiteSetting suite = config.AddPackageSuite();
            // A new suite comes with one package already in it.
            EVRANODataSet.PackageRow package = suite.Packages[0].Row;
            config.AddPackageFieldRow(package).Name = "Score";
            EVRANODataSet.PackageMapRow map = config.AddPackageMapRow(range);
            map.PackageID = package.ID;
            // The range's first column becomes the key of the mapping.
            config.AddMappingRow(map, range.Columns[0].Row).Key = true;
            int listening = Loopback.FreeTcpPort();
            PortSetting rx = AddPort(config, PortProtocol.Tcp, delegate(PortSetting port)
            {
                port.Type = PortType.Rx;
                port.Suite = suite.Name;
                ((TcpPortSettings)port).Address = "127.0.0.1";
                ((TcpPortSettings)port).Port = listening;
            });
            PortSetting udp = AddPort(config, PortProtocol.Udp, delegate(PortSetting port) { ((UdpPortSettings)port).Port = 5001; });
            AddPort(config, PortProtocol.Serial, delegate(PortSetting port) { ((SerialPortSettings)port).Baud = 9600; });
            EVRANODataSet.CommandRow command = config.AddCommandRow(config.AddKeyRow(range));
            command.Type = (short)EVRANO.CommandType.Paging;
            command.PortID = udp.ID;
            // Shutdown writes the configuration into the folder, and Initialize on a second
            // instance reads it back.
            config.Shutdown(folder);

            Configuration loaded = NewConfiguration();
            loaded.Initialize(folder);

            foreach (DataTable table in config.dsConfiguration.Tables)
            {
                // Every table must have rows, so the comparison covers each of them.
                Assert.NotEmpty(table.Rows);
                Assert.Equal(Rows(table), Rows(loaded.dsConfiguration.Tables[table.TableName]));
            }
            SheetSetting sheet = loaded.GetSheetSetting("Sheet1");
            Assert.Equal("Range 1", sheet.CurrentRange.Name);
            Assert.Equal(6, sheet.CurrentRange.Columns.Length);
            // The input port listens again.
            new TcpClient("127.0.0.1", listening).Close();
            // The input port is removed so that its listener closes before the next test.
            Globals.DataInput.Remove(loaded.GetPortRow(rx.ID));
            // Rows added after loading take IDs past the loaded ones.
            loaded.SetCurrentSheet("Sheet3");
            Assert.Equal(6, loaded.GetSheetSetting("Sheet3").CurrentRange.Columns.Length);
        }

        [Fact]
        public void DisposedDataInputStopsListening()
        {
            Configuration config = NewConfiguration();
            PackageSuiteSetting suite = config.AddPackageSuite();
            int listening = Loopback.FreeTcpPort();
            // The input port is set up with the helper from WorkbookTests and then registered with
            // DataInput under its transport string.
            PortSetting rx = WorkbookTests.AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, suite, listening);
            Globals.DataInput.AddDataInput(config.GetPortRow(rx.ID), config.FormatTransportString(rx.ID));
            new TcpClient("127.0.0.1", listening).Close();

            Globals.DataInput.Dispose();
            // After Dispose, a connection to the same port is refused.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", listening));
        }

        [Fact]
        public void ChildRowsFollowTheirParentWhenCancelledOrDeleted()
        {
            Configuration config = NewConfiguration();
            config.SetCurrentSheet("Sheet1");
            config.AddCommandRow(config.AddKeyRow(config.CurrentSheet.CurrentRange));
            // The sheet, range, key and command rows are committed; the TCP port added next stays
            // pending.
            config.AcceptChanges(DataGroup.All);
            AddPort(config, PortProtocol.Tcp, delegate(PortSetting port) { });

            // Cancelling the Port group rolls back the pending port row. Deleting the sheet row
            // then takes its range, key and command rows with it, so every table ends empty.
            config.CancelChange(DataGroup.Port);
            config.CurrentSheet.Row.Delete();
            config.AcceptChanges(DataGroup.All);

            foreach (DataTable table in config.dsConfiguration.Tables)
            {
                Assert.Empty(table.Rows);
            }
        }

        [Fact]
        public void NewSheetGetsOneRangeOfSixColumns()
        {
            Configuration config = NewConfiguration();

            config.SetCurrentSheet("Sheet2");
            // A second call with the same name adds no second sheet or range.
            config.SetCurrentSheet("Sheet2");

            SheetSetting sheet = config.CurrentSheet;
            Assert.Equal("Sheet2", sheet.Name);
            RangeSetting range = Assert.Single(sheet.Ranges);
            Assert.Same(range, sheet.CurrentRange);
            Assert.Equal("Range 1", range.Name);
            // The default data range starts at row 5, column 2, with RowCount -1 and six columns
            // of size 25 numbered 1 to 6.
            Assert.Equal(5, range.DataRangeLocation.RowIndex);
            Assert.Equal(2, range.DataRangeLocation.ColumnIndex);
            Assert.Equal(-1, range.RowCount);
            Assert.Equal(new short[] { 1, 2, 3, 4, 5, 6 }, Array.ConvertAll(range.Columns, delegate(Header column) { return column.Index; }));
            Assert.All(range.Columns, delegate(Header column) { Assert.Equal(25, column.Size); });
            // The new range is highlighted and marked stopped, once.
            Assert.Equal(2, Globals.Messages2Excel.Count);
        }

        [Fact]
        public void TransportStringsOfSerialTcpAndUdpPorts()
        {
            Configuration config = NewConfiguration();
            PortSetting serial = AddPort(config, PortProtocol.Serial, delegate(PortSetting port)
            {
                SerialPortSettings settings = (SerialPortSettings)port;
                settings.Port = "com3";
                settings.Baud = 9600;
                settings.DataBits = "8 Bits";
                settings.Parity = "Even";
            });
            PortSetting tcp = AddPort(config, PortProtocol.Tcp, delegate(PortSetting port)
            {
                ((TcpPortSettings)port).Address = "127.0.0.1";
                ((TcpPortSettings)port).Port = 4001;
            });
            PortSetting udp = AddPort(config, PortProtocol.Udp, delegate(PortSetting port)
            {
                ((UdpPortSettings)port).Address = "127.0.0.1";
                ((UdpPortSettings)port).Port = 4002;
            });

            // The serial port name is upper-cased and "8 Bits" is reduced to 8, and all three
            // strings end with ?protocol=rtd.
            Assert.Equal("rs232://COM3?baud=9600&databits=8&parity=Even?protocol=rtd", config.FormatTransportString(serial.ID));
            Assert.Equal("tcp://127.0.0.1:4001?protocol=rtd", config.FormatTransportString(tcp.ID));
            Assert.Equal("udp://127.0.0.1:4002?protocol=rtd", config.FormatTransportString(udp.ID));
        }

        [Fact]
        public void CustomFormatNamesTheEvranoAdapterOnlyWithAnAsciiSuite()
        {
            Configuration config = NewConfiguration();
            PackageSuiteSetting suite = config.AddPackageSuite();
            PortSetting withSuite = AddPort(config, PortProtocol.Tcp, delegate(PortSetting port)
            {
                port.Format = PortDataFormat.CUSTOM;
                port.Suite = suite.Name;
                ((TcpPortSettings)port).Port = 4003;
            });
            PortSetting withoutSuite = AddPort(config, PortProtocol.Tcp, delegate(PortSetting port) { port.Format = PortDataFormat.CUSTOM; });

            string transport = config.FormatTransportString(withSuite.ID);
            // The text after "protocol=" is a type name that Type.GetType resolves to
            // EvranoCustomAdapter.
            string adapter = transport.Substring(transport.IndexOf("protocol=") + "protocol=".Length);
            Assert.Equal(typeof(EvranoCustomAdapter), Type.GetType(adapter));
            // A CUSTOM port without a suite and an unknown port ID both give an empty string.
            Assert.Equal("", config.FormatTransportString(withoutSuite.ID));
            Assert.Equal("", config.FormatTransportString(-1));
        }
    }
}
