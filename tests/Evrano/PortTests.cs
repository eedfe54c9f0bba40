/*
 * Tests the port dialog and receiving input ports end to end, one host session per body. A test
 * writes a configuration with Configure, AddSuite and AddInputPort, then starts the host with
 * Open. CacheFilled waits until the sheets are cached. The test then sends packages over loopback
 * TCP, UDP or a serial pair and polls the printed cells with Until. Dialog steps go through
 * OpenPortDialog, AddPort, Enter and Click, all run on the host's UI thread through Excel.Ui.
 * Every package is nine ASCII characters: "$", a three-digit Id and a five-digit Score, wrapped by
 * RtdData or sent raw for the custom format.
 */
using System;
using System.Collections;
using DataSet = System.Data.DataSet;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using EVRANO;
using EVRANO.General;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xunit;

namespace Privifen.Tests.Evrano
{
    // The port dialog, and packages received on an input port written into the sheet, each run
    // from the host's start.
    public partial class WorkbookTests
    {
        /// <summary>
        /// Both Opens share one body, so the ports saved with OK in the first Open are the ones the
        /// second Open lists. The second Open then checks that Cancel discards edits and that a bad
        /// port number keeps the old one.
        /// </summary>
        [Fact]
        public void PortsAddedInTheDialogAreBackAfterReopening()
        {
            Run(() =>
            {
                // Both free numbers are taken once, before either Open, so the second Open can
                // expect the same numbers in the listed ports and in the UDP table.
                int tcp = Loopback.FreeTcpPort(), udp = Loopback.FreeUdpPort();
                Open(excel =>
                {
                    Port dialog = OpenPortDialog(excel);
                    AddPort(excel, dialog, "Protocol=Tcp", "Type=Rx", "Address=127.0.0.1", "Port=" + tcp);
                    AddPort(excel, dialog, "Protocol=Udp", "Type=Rx", "Port=" + udp);
                    // No Type is entered for the serial port, and the second Open expects it
                    // listed as Tx, the type it keeps without one.
                    AddPort(excel, dialog, "Protocol=Serial", "Port=COM3", "Baud=9600", "DataBits=7 Bits", "Parity=Even");
                    Click(excel, dialog, "buttonPortOk");
                });

                Open(excel =>
                {
                    Port dialog = OpenPortDialog(excel);
                    object[] ports = Ports(excel, dialog);
                    string[] shown = { "New Port 1 Rx Tcp 127.0.0.1:" + tcp, "New Port 2 Rx Udp 255.255.255.255:" + udp, "New Port 3 Tx Serial COM3 9600 7 Bits Even" };
                    Assert.Equal(shown, ports.Select(Describe));
                    // The serial port's stored settings give the transport string: the baud, data
                    // bits read as 7 from "7 Bits", the parity, and the RTD protocol.
                    Assert.Equal("rs232://COM3?baud=9600&databits=7&parity=Even?protocol=rtd", Globals.Configuration.FormatTransportString(((PortSetting)ports[2]).ID));

                    // Cancel after another protocol and port: the TCP port is as it was.
                    SelectPort(excel, dialog, 0);
                    // Protocol and port are both changed on the selected TCP entry before Cancel,
                    // so an unchanged list proves both edits were thrown away.
                    Enter(excel, dialog, "Protocol", "Udp");
                    Enter(excel, dialog, "Port", "17001");
                    Click(excel, dialog, "buttonPortCancel");
                    dialog = OpenPortDialog(excel);
                    Assert.Equal(shown, Ports(excel, dialog).Select(Describe));

                    // A port number typed as text: the grid reports it, and the number stays.
                    SelectPort(excel, dialog, 1);
                    // Enter runs through BeginInvoke rather than Ui because the grid's error box
                    // is modal, and a blocking Invoke would not return until the box closes.
                    IAsyncResult typing = dialog.BeginInvoke((Action)(() => Enter(dialog, "Port", "port")));
                    Form box = null;
                    // The box is found among the open forms by type name, read on the UI thread,
                    // while the Enter call behind it still waits.
                    Until(() => (box = excel.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"))) != null, "the error box");
                    Click(excel, box, "Cancel");
                    // Returns once Enter has finished after Cancel closed the box, so OK below is
                    // clicked on a settled grid.
                    typing.AsyncWaitHandle.WaitOne();
                    Click(excel, dialog, "buttonPortOk");
                    // The first row of the UDP port table still holds the number the port was
                    // added with, not the rejected text.
                    Assert.Equal(udp, ((EVRANODataSet.UdpPortRow)Globals.Configuration.dsConfiguration.UdpPort.Rows[0]).Port);
                    Assert.Equal(shown[1], Describe(Ports(excel, OpenPortDialog(excel))[1]));
                });
            });
        }

        /// <summary>
        /// TCP, UDP and serial each run Receive in the RTD format; the custom format is covered
        /// over TCP only.
        /// </summary>
        [Fact]
        public void RtdPackageOverTcpFillsTheRowOfItsKey()
        {
            Run(() => Receive(PortProtocol.Tcp, PortDataFormat.ERTD));
        }

        [Fact]
        public void RtdPackageOverUdpFillsTheRowOfItsKey()
        {
            Run(() => Receive(PortProtocol.Udp, PortDataFormat.ERTD));
        }

        [Fact]
        public void RtdPackageOverSerialFillsTheRowOfItsKey()
        {
            Run(() => Receive(PortProtocol.Serial, PortDataFormat.ERTD));
        }

        [Fact]
        public void CustomPackageFillsTheRowOfItsKey()
        {
            Run(() => Receive(PortProtocol.Tcp, PortDataFormat.CUSTOM));
        }

        /// <summary>
        /// An input port of the protocol and format with a suite mapped by key: a package fills a
        /// new row, a second with the same key updates that row, and another key takes the next.
        /// </summary>
        static void Receive(PortProtocol protocol, PortDataFormat format)
        {
            // A serial pair exists only in the serial case; for the others the using statement
            // holds null and disposes nothing.
            using (SerialPair pair = protocol == PortProtocol.Serial ? new SerialPair() : null)
            {
                // The serial case takes a TCP number too, but AddInputPort gives a serial port
                // COM3 and ignores the number.
                int number = protocol == PortProtocol.Udp ? Loopback.FreeUdpPort() : Loopback.FreeTcpPort();
                // Score goes to the range's third column (D), and with Mapping the Id in column B
                // is the key.
                Configure((config, range) => AddInputPort(config, protocol, format, AddSuite(config, range, 3, MappingType.Mapping), number));
                Action<string> send = body =>
                {
                    // A custom port takes the package text as ASCII bytes; an RTD port takes the
                    // same text wrapped by RtdData.
                    byte[] data = format == PortDataFormat.CUSTOM ? Encoding.ASCII.GetBytes(body) : RtdData(body);
                    if (protocol == PortProtocol.Tcp)
                        Loopback.SendTcp(number, data);
                    else if (protocol == PortProtocol.Udp)
                        Loopback.SendUdp(number, data);
                    else
                        pair.Send(data);
                };
                Open(excel =>
                {
                    CacheFilled();
                    send("$00700123");
                    // Worked example: "$00700123" splits by field offsets into "$", Id "007" and
                    // Score "00123". So B6 shows 007, D6 shows 00123, and C6 and E6 stay empty.
                    Until(() => Cells(excel, "B6:E6") == "007||00123|", "the first package");
                    send("$00700456");
                    // Key 007 arrives again, so row 6 is updated in place and no new row is added.
                    Until(() => Cells(excel, "B6:E6") == "007||00456|", "the updated row");
                    send("$00800789");
                    // Key 008 has no row yet, so it takes row 7, the next row after the data.
                    Until(() => Cells(excel, "B7:E7") == "008||00789|", "the next row");
                    // Row 6 keeps the second package's score after row 7 is written.
                    Assert.Equal("007||00456|", Cells(excel, "B6:E6"));
                });
            }
        }

        [Fact]
        public void CustomPackagesReceivedTogetherEachFillTheirRow()
        {
            Run(() =>
            {
                int number = Loopback.FreeTcpPort();
                Configure((config, range) => AddInputPort(config, PortProtocol.Tcp, PortDataFormat.CUSTOM, AddSuite(config, range, 3, MappingType.Mapping), number));
                Open(excel =>
                {
                    CacheFilled();
                    // One TCP write carries two nine-character packages. Both rows appearing shows
                    // that both are read from the single write, not only the first.
                    Loopback.SendTcp(number, Encoding.ASCII.GetBytes("$00700123$00800456"));
                    Until(() => Cells(excel, "B6:E7") == "007||00123||008||00456|", "both packages");
                });
            });
        }

        [Fact]
        public void PackagesFillTheCurrentRowOrAnAppendedOne()
        {
            Run(() =>
            {
                int number = Loopback.FreeTcpPort();
                Configure((config, range) =>
                {
                    // Overwriting sets no key, so packages go to the range's current row, and
                    // Score goes to the second column (C).
                    PackageSuiteSetting suite = AddSuite(config, range, 2, MappingType.Overwriting);
                    // The same package appended to the rows of Sheet2's range.
                    config.SetCurrentSheet("Sheet2");
                    EVRANODataSet.PackageMapRow map = config.AddPackageMapRow(config.CurrentSheet.CurrentRange);
                    map.PackageID = suite.Packages[0].Row.ID;
                    map.Type = 2;
                    // Only Score, the package's third field, is mapped, into the first column (B)
                    // of Sheet2's range.
                    config.AddMappingRow(map, config.CurrentSheet.CurrentRange.Columns[0].Row).PackageFieldID = suite.Packages[0].Row.GetPackageFieldRows()[2].ID;
                    AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, suite, number);
                    // The Mark key's SelectCurrent command is what makes a chosen row current on
                    // Sheet1.
                    EVRANODataSet.KeyRow key = config.AddKeyRow(range);
                    key.Name = "Mark";
                    config.AddCommandRow(key).Type = (int)EVRANO.CommandType.SelectCurrent;
                });
                Open(excel =>
                {
                    CacheFilled();
                    excel.Type("set B6:B8 a|b|c");
                    // Waiting for c in the third cached row makes sure rows 6 to 8 are data before
                    // row 8 is marked.
                    Until(() => Cached(Range("Sheet1"), 2, 1) == "c", "the typed rows");
                    excel.Type("select C8");
                    excel.Type("click Mark");
                    // A current row is shown light gray, and B8 is checked as the sign that the
                    // mark was taken.
                    Until(() => excel.Print("B8", 1)[0].Contains("interior=" + LightGray), "the current row");
                    Loopback.SendTcp(number, RtdData("$00700123"));
                    // Without a key the package lands in the current row 8 and overwrites c: B8
                    // gets Id 007 and C8 gets Score 00123.
                    Until(() => Cells(excel, "B8:C8") == "007|00123", "the package in the current row");
                    Loopback.SendTcp(number, RtdData("$00800456"));
                    // The second package, with a different Id, overwrites the same row 8 instead
                    // of taking a new one.
                    Until(() => Cells(excel, "B8:C8") == "008|00456", "the next package in the current row");
                    // Rows 6 and 7 keep their typed values and their empty C cells.
                    Assert.Equal("a||b|", Cells(excel, "B6:C7"));
                    excel.Type("sheet Sheet2");
                    // On Sheet2 each package was appended: B6 gets 00123, B7 gets 00456, and B8
                    // stays empty.
                    Until(() => Cells(excel, "B6:B8") == "00123|00456|", "the appended rows");
                });
            });
        }

        /// <summary>
        /// Three changes made in the dialog are each checked by the next package the port reads:
        /// protocol with port, then suite, then format.
        /// </summary>
        [Fact]
        public void InputPortChangedInTheDialogReadsTheNextPackageTheNewWay()
        {
            Run(() =>
            {
                int tcp = Loopback.FreeTcpPort(), udp = Loopback.FreeUdpPort();
                Configure((config, range) =>
                {
                    AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, AddSuite(config, range, 3, MappingType.Mapping), tcp);
                    // A second suite, not on any port yet, maps Score to the range's fourth column
                    // (E).
                    AddSuite(config, range, 4, MappingType.Mapping);
                });
                Open(excel =>
                {
                    CacheFilled();
                    Loopback.SendTcp(tcp, RtdData("$00100111"));
                    Until(() => Cells(excel, "B6:E6") == "001||00111|", "the package over TCP");

                    Port dialog = OpenPortDialog(excel);
                    Enter(excel, dialog, "Protocol", "Udp");
                    Enter(excel, dialog, "Port", udp.ToString());
                    Click(excel, dialog, "buttonPortOk");
                    // Sent inside the condition resends on every poll until the UDP listener is
                    // up. Each resend has key 002, so it only rewrites row 7.
                    Until(() => Sent(udp, RtdData("$00200222")) && Cells(excel, "B7:E7") == "002||00222|", "the package over UDP");

                    dialog = OpenPortDialog(excel);
                    Enter(excel, dialog, "Suite", "New Suite 2");
                    Click(excel, dialog, "buttonPortOk");
                    // After the suite change, 003 is read with the second suite, whose Score shows
                    // in E8 and leaves D8 empty.
                    Until(() => Sent(udp, RtdData("$00300333")) && Cells(excel, "B8:E8") == "003|||00333", "the package of the other suite");

                    dialog = OpenPortDialog(excel);
                    Enter(excel, dialog, "Format", "CUSTOM");
                    Click(excel, dialog, "buttonPortOk");
                    // The same UDP port now takes plain ASCII, so the package is sent unwrapped.
                    Until(() => Sent(udp, Encoding.ASCII.GetBytes("$00400444")) && Cells(excel, "B9:E9") == "004|||00444", "the package in custom format");
                });
            });
        }

        [Fact]
        public void InputPortMovedInTheDialogNoLongerReadsItsOldConnection()
        {
            Run(() =>
            {
                int tcp = Loopback.FreeTcpPort(), moved = Loopback.FreeTcpPort();
                Configure((config, range) => AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, AddSuite(config, range, 3, MappingType.Mapping), tcp));
                Open(excel =>
                {
                    CacheFilled();
                    // A client connects to the first port before the move, and its connection
                    // outlives the dialog change.
                    using (System.Net.Sockets.TcpClient feed = new System.Net.Sockets.TcpClient("127.0.0.1", tcp))
                    {
                        byte[] data = RtdData("$00100111");
                        feed.GetStream().Write(data, 0, data.Length);
                        Until(() => Cells(excel, "B6:E6") == "001||00111|", "the package of the feed");

                        Port dialog = OpenPortDialog(excel);
                        Enter(excel, dialog, "Port", moved.ToString());
                        Click(excel, dialog, "buttonPortOk");
                        // The feed's connection to the old port is left open and sends again.
                        data = RtdData("$00200222");
                        feed.GetStream().Write(data, 0, data.Length);
                        Loopback.SendTcp(moved, RtdData("$00300333"));
                        // Had 002 been read from the old connection, it would have taken row 7. So
                        // 003 in B7 shows that only the moved port was read.
                        Until(() => Cells(excel, "B7:E7") == "003||00333|", "the package on the moved port");
                    }
                });
            });
        }

        /// <summary>
        /// One package comes in over TCP and one goes out over UDP through the Send key, and both
        /// must appear in the task pane's traffic list.
        /// </summary>
        [Fact]
        public void TaskPaneListsTheTrafficReceivedAndSent()
        {
            Run(() =>
            {
                int tcp = Loopback.FreeTcpPort(), udp;
                // The display port is a local UDP receiver; display() later returns the bytes that
                // reached it.
                Func<byte[]> display = Loopback.ReceiveUdp(out udp);
                Configure((config, range) =>
                {
                    AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, AddSuite(config, range, 3, MappingType.Mapping), tcp);
                    // An output UDP port is aimed at the local receiver, and the Send key's
                    // Grouping command sends through it.
                    PortSetting output = ConfigurationTests.AddPort(config, PortProtocol.Udp, port =>
                    {
                        ((UdpPortSettings)port).Address = "127.0.0.1";
                        ((UdpPortSettings)port).Port = udp;
                    });
                    EVRANODataSet.KeyRow key = config.AddKeyRow(range);
                    key.Name = "Send";
                    EVRANODataSet.CommandRow command = config.AddCommandRow(key);
                    command.Type = (int)EVRANO.CommandType.Grouping;
                    command.PortID = output.ID;
                });
                Open(excel =>
                {
                    CacheFilled();
                    Loopback.SendTcp(tcp, RtdData("$00700123"));
                    Until(() => Cells(excel, "B6:E6") == "007||00123|", "the package");
                    excel.Type("select C6");
                    // With C6 selected, clicking Send sends from row 6, so its Id 007 must appear
                    // in the bytes received.
                    excel.Type("click Send");
                    Assert.Contains("007", Encoding.ASCII.GetString(display()));
                    ListView traffic = excel.Ui(() => Globals.TaskPane.Controls.OfType<ListView>().Single());
                    string[][] rows = null;
                    // Each poll reads the sub-item texts on the UI thread, until exactly two
                    // entries, the received one and the sent one, are listed.
                    Until(() => (rows = excel.Ui(() => traffic.Items.Cast<ListViewItem>().Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray())).Length == 2, "the listed traffic");
                    Assert.Equal(new[] { "tcp://0.0.0.0:" + tcp + "?protocol=rtd", "$00700123" }, new[] { rows[0][0], rows[0][2] });
                    Assert.Equal("udp://127.0.0.1:" + udp + "?protocol=rtd", rows[1][0]);
                    Assert.Contains("007", rows[1][2]);
                    // Column 1 holds the time: one or two hour digits, then minutes and seconds.
                    Assert.Matches(@"^\d\d?:\d\d:\d\d", rows[1][1]);

                    // A pane disposed follows neither the input nor the display ports.
                    Assert.Equal(new[] { 1, 1 }, excel.Ui(() =>
                    {
                        // The pane is made and disposed on the UI thread, and the subscriber
                        // counts are read right after in the same call. One subscriber remains on
                        // each stream, so the disposed pane leaves none of its own.
                        new TaskPane().Dispose();
                        return new[] { DataInput.MonitorStream.GetInvocationList().Length, Globals.DisplayManager.MonitorStream.GetInvocationList().Length };
                    }));
                });
            });
        }

        /// <summary>
        /// Runs the host on the workbook folder, and then stops the input ports it left listening,
        /// as Excel's process ends them when it closes.
        /// </summary>
        static void Open(Action<Excel> steps)
        {
            // The finally block removes the ports even when the steps throw, so a failed body does
            // not leave them listening into the next Open in this domain.
            try
            {
                Excel.Open(steps);
            }
            finally
            {
                // Every configured port row is removed from the input, whatever its type and
                // whether it was listening.
                foreach (EVRANODataSet.PortRow row in Globals.Configuration.dsConfiguration.Port.Rows)
                {
                    Globals.DataInput.Remove(row);
                }
            }
        }

        /// <summary>
        /// Waits until the start has filled the configured ranges' data cache from the sheets: a
        /// package written into the cache before is dropped from it.
        /// </summary>
        static void CacheFilled()
        {
            // dsData is Document's private DataSet. One table per configured sheet means every
            // range's cache has been made.
            FieldInfo cache = typeof(Document).GetField("dsData", BindingFlags.NonPublic | BindingFlags.Instance);
            Until(() => ((DataSet)cache.GetValue(Globals.Document)).Tables.Count == Globals.Configuration.SheetSettings.Count, "the data cache");
        }

        /// <summary>
        /// Writes the folder's configuration as the dialogs would leave it, with Sheet1's range.
        /// </summary>
        static void Configure(Action<Configuration, RangeSetting> steps)
        {
            // The globals are replaced before a Configuration is made, so it starts with its own
            // message queue, dispatcher and display.
            Globals.Messages2Excel = new Queue();
            Globals.MessageDispatcher = new MessageDispatcher();
            Globals.DisplayManager = new Display();
            Configuration config = Globals.Configuration = new Configuration();
            // Making Sheet1 current gives it a current range, which is what steps receive.
            config.SetCurrentSheet("Sheet1");
            steps(config, config.CurrentSheet.CurrentRange);
            // The folder comes from the domain data that Run sets. It is created here because the
            // first configuration of a test may find no folder yet.
            string folder = (string)AppDomain.CurrentDomain.GetData("folder");
            Directory.CreateDirectory(folder);
            // Shutdown writes the configuration into the folder, where the host reads it when Open
            // starts it.
            config.Shutdown(folder);
        }

        /// <summary>
        /// A suite whose package has the fields Start ("$"), Id (3 digits, the key, in column 1)
        /// and Score (5 digits, in the column given), mapped to the range in the mode given.
        /// </summary>
        static PackageSuiteSetting AddSuite(Configuration config, RangeSetting range, int scoreColumn, MappingType type)
        {
            // A new suite brings its first package, and the map ties that package to the range.
            PackageSuiteSetting suite = config.AddPackageSuite();
            EVRANODataSet.PackageRow package = suite.Packages[0].Row;
            EVRANODataSet.PackageMapRow map = config.AddPackageMapRow(range);
            map.PackageID = package.ID;
            // The MappingType value is stored as a byte in the map row.
            map.Type = (byte)type;
            string[] names = { "Start", "Id", "Score" }, masks = { "$", "###", "#####" };
            // Offsets accumulate from the field lengths: Start covers 0–1, Id 1–4 and Score 4–9,
            // so a package is nine characters.
            short offset = 0;
            for (int i = 0; i < 3; i++)
            {
                EVRANODataSet.PackageFieldRow field = config.AddPackageFieldRow(package);
                field.Index = (short)i;
                field.Name = names[i];
                field.Mask = masks[i];
                field.Length = (short)masks[i].Length;
                field.Offset = offset;
                offset += field.Length;
                // Start, at i = 0, is matched in the package but gets no column.
                if (i > 0)
                {
                    // Id maps to the range's first column. Score maps to column scoreColumn,
                    // counted from 1, so 3 gives index 2.
                    EVRANODataSet.MappingRow mapping = config.AddMappingRow(map, range.Columns[i == 1 ? 0 : scoreColumn - 1].Row);
                    mapping.PackageFieldID = field.ID;
                    // A field is a key only for Id in Mapping mode. In Overwriting mode no field
                    // is a key, so rows are not matched by key.
                    mapping.Key = i == 1 && type == MappingType.Mapping;
                }
            }
            return suite;
        }

        /// <summary>
        /// Makes a receiving port that names the suite. TCP and UDP ports take the given number,
        /// while a serial port is always COM3 and the number goes unused.
        /// </summary>
        internal static PortSetting AddInputPort(Configuration config, PortProtocol protocol, PortDataFormat format, PackageSuiteSetting suite, int number)
        {
            return ConfigurationTests.AddPort(config, protocol, port =>
            {
                port.Type = PortType.Rx;
                port.Format = format;
                port.Suite = suite.Name;
                if (port is TcpPortSettings)
                    ((TcpPortSettings)port).Port = number;
                if (port is UdpPortSettings)
                    ((UdpPortSettings)port).Port = number;
                if (port is SerialPortSettings)
                    ((SerialPortSettings)port).Port = "COM3";
            });
        }

        /// <summary>
        /// An RTD Data packet for buffer 0 at offset 0.
        /// </summary>
        static byte[] RtdData(string body)
        {
            // The headers select the Data command into buffer 0 at offset 0; UpdateMode 1 is
            // passed as it stands.
            XrtdRequest request = new XrtdRequest();
            request.Headers["Command"] = ((int)ErtdCommands.Data).ToString();
            request.Headers["DestinationBuffer"] = "0";
            request.Headers["UpdateMode"] = "1";
            request.Headers["Offset"] = "0";
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes(body));
            // The adapter's stream is cast to MemoryStream for its bytes, which any of the
            // transports can then send.
            return ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request)).ToArray();
        }

        /// <summary>
        /// Sends once, for conditions waiting on a port the dialog has just moved.
        /// </summary>
        static bool Sent(int udp, byte[] data)
        {
            // Returning true lets the call sit first in a condition's &&, so each poll sends once
            // more before the cells are checked.
            Loopback.SendUdp(udp, data);
            return true;
        }

        /// <summary>
        /// The texts of a range's cells, joined by "|".
        /// </summary>
        static string Cells(Excel excel, string range)
        {
            // A single cell asks print for one line, and a range asks for CellCount lines.
            string[] cells = excel.Print(range, range.Contains(':') ? CellCount(range) : 1);
            // Each printed line holds address, text, interior and font, separated by tabs. Index 1
            // is the text, so empty cells give empty parts between the bars.
            return string.Join("|", cells.Select(cell => cell.Split('\t')[1]));
        }

        static int CellCount(string range)
        {
            string[] corners = range.Split(':');
            // Works for single-letter columns only. For B6:E7 it gives (E − B + 1) × (7 − 6 + 1) =
            // 4 × 2 = 8.
            return (corners[1][0] - corners[0][0] + 1) * (int.Parse(corners[1].Substring(1)) - int.Parse(corners[0].Substring(1)) + 1);
        }

        static Port OpenPortDialog(Excel excel)
        {
            // The menu item is clicked by a typed command. The dialog opens on the UI thread, so
            // the test polls for it among the open forms.
            excel.Type("menu toolStripMenuItemPort");
            Port dialog = null;
            Until(() => (dialog = excel.Ui(() => Application.OpenForms.OfType<Port>().FirstOrDefault())) != null, "the port dialog");
            return dialog;
        }

        /// <summary>
        /// Clicks a button of the form by its name or text.
        /// </summary>
        static void Click(Excel excel, Form form, string button)
        {
            excel.Ui(() =>
            {
                // First throws when no button matches the name or text. The Func returns true only
                // because Ui needs a value.
                form.Controls.OfType<Button>().First(b => b.Name == button || b.Text == button).PerformClick();
                return true;
            });
        }

        static object[] Ports(Excel excel, Port dialog)
        {
            // Each list item's Tag is the port's setting object, which Describe and the ID lookup
            // cast to PortSetting.
            return excel.Ui(() => ((ListView)dialog.Controls["listViewPorts"]).Items.Cast<ListViewItem>().Select(item => item.Tag).ToArray());
        }

        static void SelectPort(Excel excel, Port dialog, int index)
        {
            excel.Ui(() =>
            {
                ListView list = (ListView)dialog.Controls["listViewPorts"];
                // Clearing the selection first leaves only the given item selected.
                list.SelectedItems.Clear();
                list.Items[index].Selected = true;
                return true;
            });
        }

        /// <summary>
        /// Adds a port in the dialog and enters its settings, "Name=value" each.
        /// </summary>
        static void AddPort(Excel excel, Port dialog, params string[] settings)
        {
            // The settings that follow are entered into whatever port the grid shows after Add.
            Click(excel, dialog, "buttonPortAdd");
            foreach (string setting in settings)
            {
                // Split breaks the text at every '=', and only parts 0 and 1 are used, so a value
                // containing '=' would be cut short.
                string[] parts = setting.Split('=');
                Enter(excel, dialog, parts[0], parts[1]);
            }
        }

        /// <summary>
        /// Runs the grid entry on the UI thread and blocks until it returns.
        /// </summary>
        static void Enter(Excel excel, Port dialog, string property, string text)
        {
            excel.Ui(() =>
            {
                Enter(dialog, property, text);
                return true;
            });
        }

        /// <summary>
        /// Types the text into the grid's row for the property and presses Enter, on the dialog's
        /// thread.
        /// </summary>
        static void Enter(Port dialog, string property, string text)
        {
            PropertyGrid grid = (PropertyGrid)dialog.Controls["propertyGridPort"];
            GridItem root = grid.SelectedGridItem;
            // Climbs from whichever item is selected now up to the grid's root.
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            // Properties are searched one level under each category, and Single throws if the name
            // is missing or appears twice.
            grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>())
                .Single(item => item.PropertyDescriptor.Name == property);
            // The grid's inner view is found by type name, and its TextBox is the in-place editor
            // for the selected row.
            Control view = All(grid).Single(c => c.GetType().Name == "PropertyGridView");
            Control box = All(view).Single(c => c is TextBox);
            box.Text = text;
            // ProcessDialogKey is protected, so it is called by reflection with Enter to commit
            // the typed text, as a keypress would.
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { Keys.Enter });
        }

        static Control[] All(Control parent)
        {
            // Returns every descendant in depth-first order, each control before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        /// <summary>
        /// Builds the text the port tests compare. It starts with name, type and protocol, then
        /// adds address:port for TCP and UDP, or port, baud, data bits and parity otherwise. Any
        /// other setting type fails the cast.
        /// </summary>
        static string Describe(object port)
        {
            PortSetting setting = (PortSetting)port;
            string text = setting.Name + " " + setting.Type + " " + setting.Protocol;
            if (port is TcpPortSettings)
                return text + " " + ((TcpPortSettings)port).Address + ":" + ((TcpPortSettings)port).Port;
            if (port is UdpPortSettings)
                return text + " " + ((UdpPortSettings)port).Address + ":" + ((UdpPortSettings)port).Port;
            SerialPortSettings serial = (SerialPortSettings)port;
            return text + " " + serial.Port + " " + serial.Baud + " " + serial.DataBits + " " + serial.Parity;
        }
    }
}
