/*
 * Drives the workbook host through its function keys and checks what reaches each peer.
 * OutputPorts configures an input port and TCP, UDP and serial output ports before Open starts the
 * host, and the steps run inside ClosingDialogs so that dialogs left by a failing step get closed.
 * AddKeys builds keys through the key editor and the script editor, driving their property grids
 * by reflection through TypeIn and OpenEditor, then waits for the toolbar buttons that Bar reads.
 * Each test clicks buttons with excel.Type and compares what a TCP listener, a UDP socket or a
 * serial pair receives with packets that Packet and DataPacket build through the same request
 * converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EVRANO;
using EVRANO.General;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xunit;

namespace Privifen.Tests.Evrano
{
    // The function keys, each run from the host's start: set up in the key and script editors
    // opened from the task pane header, clicked on the sheet's toolbar, and what they send to a
    // sign controller on loopback or on a serial port.
    public partial class WorkbookTests
    {
        /// <summary>
        /// Tab colour values that Tab reports while a range's sending is started or transmitting. A
        /// running paging key may show either one, so the test accepts both, and Red marks the
        /// stopped state.
        /// </summary>
        const int Started = 0x008000, Transmitting = 0x00FF00;

        /// <summary>
        /// Sheet1's range, and an ERTD output port to each peer: TCP and UDP on loopback and the
        /// serial port COM3; first an input port, which the lists of output ports leave out.
        /// </summary>
        static void OutputPorts(int tcp, int udp)
        {
            // The ports are added in this order, so the receive-only UDP port comes first.
            // Commands later pick each output port by the Name set here ("TCP", "UDP", "Serial").
            Configure((config, range) =>
            {
                // Typed Rx, so it is an input port with no name; no key in these tests points at
                // it.
                ConfigurationTests.AddPort(config, PortProtocol.Udp, port => port.Type = PortType.Rx);
                // Each callback gets the new port as its base settings type and casts it to the
                // protocol's settings class to set the address and port.
                ConfigurationTests.AddPort(config, PortProtocol.Tcp, port =>
                {
                    port.Name = "TCP";
                    ((TcpPortSettings)port).Address = "127.0.0.1";
                    ((TcpPortSettings)port).Port = tcp;
                });
                ConfigurationTests.AddPort(config, PortProtocol.Udp, port =>
                {
                    port.Name = "UDP";
                    ((UdpPortSettings)port).Address = "127.0.0.1";
                    ((UdpPortSettings)port).Port = udp;
                });
                ConfigurationTests.AddPort(config, PortProtocol.Serial, port =>
                {
                    port.Name = "Serial";
                    ((SerialPortSettings)port).Port = "COM3";
                });
            });
        }

        /// <summary>
        /// Opens the host with the output ports, the TCP one sending to a listener the steps read,
        /// and closes the dialogs the steps left open.
        /// </summary>
        static void OpenWithTcpOutput(Action<Excel, TcpListener> steps)
        {
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint before the configuration is written.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            try
            {
                // Only the TCP peer is listened to here. UDP gets some free port so that its
                // output port has a valid target, but nothing reads from it.
                OutputPorts(((IPEndPoint)tcp.LocalEndpoint).Port, Loopback.FreeUdpPort());
                // The listener starts before the host opens, so a key clicked in the steps always
                // has somewhere to connect.
                Open(ClosingDialogs(excel => steps(excel, tcp)));
            }
            finally
            {
                // Stops the listener even when the host or a step fails, so its port is released
                // for the next test.
                tcp.Stop();
            }
        }

        /// <summary>
        /// The steps, after which the dialogs a failed step left open are closed, so the window
        /// can close and the failure is reported.
        /// </summary>
        static Action<Excel> ClosingDialogs(Action<Excel> steps)
        {
            // The wrapped steps still throw their own exception after the finally block runs, so a
            // failing step is reported rather than hanging on a modal dialog.
            return excel =>
            {
                try
                {
                    steps(excel);
                }
                finally
                {
                    // Lists every open form except the one hosting the actions pane, evaluated
                    // through excel.Ui. Each close is queued with BeginInvoke so that a modal
                    // dialog closes from its own message loop, and nested dialogs do not block the
                    // loop over the list.
                    excel.Ui(() => Application.OpenForms.Cast<Form>().Where(form => form != Globals.ThisWorkbook.ActionsPane.FindForm()).ToList())
                        .ForEach(form => form.BeginInvoke((MethodInvoker)form.Close));
                }
            };
        }

        /// <summary>
        /// The dialog of the type, once it shows.
        /// </summary>
        static T Dialog<T>(Excel excel) where T : Form
        {
            // Until retries the lambda and labels a timeout with the type's name. The form is
            // captured through the assignment inside the condition, so the first visible form of
            // type T that is found is the one returned.
            T form = null;
            Until(() => (form = excel.Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null, typeof(T).Name);
            return form;
        }

        /// <summary>
        /// Searches child controls recursively by name. Single throws when no control or more than
        /// one control has that name, so a renamed control fails loudly instead of returning null.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a button that opens a modal dialog, leaving the dialog to the test.
        /// </summary>
        static void ClickToOpen(Excel excel, Form form, string button)
        {
            // BeginInvoke queues the click and lets the Ui call return at once. A direct
            // PerformClick would block in the dialog's ShowDialog until the dialog closed, and the
            // test could then never reach the dialog.
            excel.Ui(() => form.BeginInvoke((MethodInvoker)(() => Find<Button>(form, button).PerformClick())));
        }

        static void CloseWith(Excel excel, Form form, string button)
        {
            Click(excel, form, button);
            // The close is confirmed by waiting until the form is no longer visible; its Name
            // labels a timeout.
            Until(() => !excel.Ui(() => form.Visible), form.Name + " closed");
        }

        /// <summary>
        /// Types a value into a row of the grid and enters it, as the grid's text box does; a Port
        /// is picked from the row's list by the port's name. False when the row does not take it.
        /// </summary>
        static bool TypeIn(Excel excel, PropertyGrid grid, string path, string text)
        {
            return excel.Ui(() =>
            {
                // A path such as "Sequence/Library" is split on '/' to reach a nested row.
                GridItem row = Item(grid, path.Split('/'));
                if (path == "Port")
                {
                    // AcceptedValues is read by reflection from the grid row's runtime type and
                    // holds the display strings of the ports the row offers. Each string starts
                    // with the port's name and a '-'.
                    string[] ports = ((ICollection)row.GetType().GetProperty("AcceptedValues").GetValue(row)).Cast<string>().ToArray();
                    Assert.DoesNotContain("", ports);
                    // For example, "TCP" becomes the single entry beginning "TCP-". Single throws
                    // when no port has that name or several share it.
                    text = ports.Single(port => port.StartsWith(text + "-"));
                }
                // SetValue is invoked by reflection with the text and a null second argument, and
                // its bool result says whether the row took the value.
                object[] args = { text, null };
                // False also when the row holds the value already.
                return (bool)row.GetType().GetMethod("SetValue").Invoke(row, args) || Convert.ToString(row.Value) == text;
            });
        }

        /// <summary>
        /// Opens the editor of a row of the grid, as the row's button does.
        /// </summary>
        static void OpenEditor(Excel excel, PropertyGrid grid, string path, IWindowsFormsEditorService service)
        {
            // Queued with BeginInvoke like ClickToOpen, because an editor may open a modal dialog
            // through the service, and that dialog would otherwise block the Ui call.
            excel.Ui(() => grid.BeginInvoke((MethodInvoker)(() =>
            {
                GridItem row = Item(grid, path.Split('/'));
                // EditValue runs the row's type editor with the given service, so drop-downs and
                // dialogs go to Keyboard instead of the real grid.
                row.GetType().GetMethod("EditValue").Invoke(row, new object[] { service });
            })));
        }

        /// <summary>
        /// The grid's editor service: the control that an editor drops down gets the keystroke.
        /// </summary>
        class Keyboard : IWindowsFormsEditorService
        {
            /// <summary>
            /// The keys to send to a dropped-down control, with modifiers. It defaults to None for
            /// editors that open a dialog instead of a drop-down.
            /// </summary>
            public Keys Keys;

            public void DropDownControl(Control control)
            {
                // The message's wParam carries only the key code, because Keys.KeyCode masks off
                // the modifiers. The full value, modifiers included, is passed as ProcessCmdKey's
                // second argument. For example, Control|F5 gives wParam F5 and keyData Control|F5.
                Message message = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)(Keys & Keys.KeyCode), IntPtr.Zero);
                // ProcessCmdKey is protected, so it is found by reflection on the control's
                // runtime type and called as if the control had received the keystroke.
                control.GetType().GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(control, new object[] { message, Keys });
            }

            /// <summary>
            /// Nothing to close, because DropDownControl returns as soon as the keystroke is
            /// handled.
            /// </summary>
            public void CloseDropDown()
            {
            }

            /// <summary>
            /// Shows the editor's dialog modally on the calling UI thread. Tests reach it through
            /// Dialog&lt;T&gt; while it is open, which works only because OpenEditor queued the
            /// call.
            /// </summary>
            public DialogResult ShowDialog(Form dialog)
            {
                return dialog.ShowDialog();
            }
        }

        static KeyConfig OpenKeyEditor(Excel excel)
        {
            // The menu item opens the key editor modally for the current range.
            excel.Type("menu toolStripMenuItemCmd");
            return Dialog<KeyConfig>(excel);
        }

        static ScriptConfig OpenScript(Excel excel, KeyConfig keys)
        {
            // The Script row's editor opens ScriptConfig through Keyboard.ShowDialog; the
            // keyboard's Keys stays None.
            OpenEditor(excel, Find<PropertyGrid>(keys, "propertyGridKey"), "Script", new Keyboard());
            return Dialog<ScriptConfig>(excel);
        }

        /// <summary>
        /// Adds a command in the script editor: its type, then its settings, "Row=value" each.
        /// </summary>
        static void AddCommand(Excel excel, ScriptConfig script, string command)
        {
            Click(excel, script, "buttonCmdAdd");
            PropertyGrid grid = Find<PropertyGrid>(script, "propertyGridCmd");
            // Settings are split on spaces, so no value may contain a space. The first part is the
            // command type, which is set before any of its settings.
            string[] parts = command.Split(' ');
            Assert.True(TypeIn(excel, grid, "Type", parts[0]), parts[0]);
            foreach (string setting in parts.Skip(1))
            {
                // Each pair is split on '='; pair[0] may be a nested path such as
                // "Sequence/Sequence", and pair[1] must not contain another '='.
                string[] pair = setting.Split('=');
                Assert.True(TypeIn(excel, grid, pair[0], pair[1]), setting);
            }
        }

        /// <summary>
        /// Adds keys to the current range in the key editor, each a name and its commands, clicks
        /// OK and waits for their buttons.
        /// </summary>
        static void AddKeys(Excel excel, params string[][] keys)
        {
            KeyConfig config = OpenKeyEditor(excel);
            foreach (string[] key in keys)
            {
                // Add selects the new key, so the Name typed next and the Script opened next
                // belong to it.
                Click(excel, config, "buttonKeyAdd");
                Assert.True(TypeIn(excel, Find<PropertyGrid>(config, "propertyGridKey"), "Name", key[0]));
                ScriptConfig script = OpenScript(excel, config);
                foreach (string command in key.Skip(1))
                {
                    AddCommand(excel, script, command);
                }
                CloseWith(excel, script, "buttonCmdOk");
            }
            CloseWith(excel, config, "buttonKeyOk");
            // The bar line, for example "bar Sheet1\tPage|Sequence", is split on tabs and '|' so
            // that each key name can be matched as a whole item.
            Until(() => keys.All(key => Bar(excel).Split('\t', '|').Contains(key[0])), "the buttons");
        }

        static string Bar(Excel excel)
        {
            // Single fails when the printout holds no bar line or more than one.
            return excel.Print().Single(line => line.StartsWith("bar "));
        }

        static int Tab(Excel excel)
        {
            // The active sheet's line has the form "name\ttab=N\tactive"; its second field,
            // without "tab=", is parsed as the tab colour.
            string sheet = excel.Print().Single(line => line.EndsWith("\tactive"));
            return int.Parse(sheet.Split('\t')[1].Substring("tab=".Length));
        }

        static EVRANODataSet.KeyRow[] KeyRows(string sheet)
        {
            // The key rows are the child rows of the range's data row, in the order the key editor
            // added them.
            return Range(sheet).Row.GetKeyRows();
        }

        /// <summary>
        /// A line of the range's six columns, each 25 characters wide.
        /// </summary>
        static string Line(params string[] cells)
        {
            // Six cells of 25 characters each make 150 characters per line. Missing cells are
            // padded as empty strings, so Line() is 150 spaces; more than six cells makes Repeat's
            // count negative and throws.
            return string.Concat(cells.Concat(Enumerable.Repeat("", 6 - cells.Length)).Select(cell => cell.PadRight(25)));
        }

        /// <summary>
        /// The ERTD packet of a request with these headers ("Name=value" each) and body.
        /// </summary>
        static byte[] Packet(string body, params string[] headers)
        {
            XrtdRequest request = new XrtdRequest();
            foreach (string header in headers)
            {
                // Each header is split on '=' into a name and a value; a value holding another '='
                // would be cut short.
                request.Headers[header.Split('=')[0]] = header.Split('=')[1];
            }
            if (body != null)
            {
                // The body is ASCII, so each character of a Line becomes one byte, and a page's
                // offsets count characters.
                request.Body = new MemoryStream(Encoding.ASCII.GetBytes(body));
            }
            // The bytes come from the same converter the host uses, so a test compares whole
            // packets and does not decode fields.
            return ((MemoryStream)new ErtdAgentAdapter().ConvertRequestToStream(request)).ToArray();
        }

        static byte[] DataPacket(string text, int offset)
        {
            // Command 4 carries data; the offset says where in the sign's buffer this piece of
            // text starts.
            return Packet(text, "Command=4", "DestinationBuffer=0", "UpdateMode=1", "Offset=" + offset);
        }

        /// <summary>
        /// What the next connection to the listener sends.
        /// </summary>
        static byte[] Accepted(TcpListener listener)
        {
            // Socket.Poll takes microseconds, so this waits up to ten seconds for a pending
            // connection before failing.
            Assert.True(listener.Server.Poll(10000000, SelectMode.SelectRead), "no connection");
            using (TcpClient client = listener.AcceptTcpClient())
            {
                MemoryStream received = new MemoryStream();
                // CopyTo reads until the sender closes the connection, so each connection yields
                // exactly one packet.
                client.GetStream().CopyTo(received);
                return received.ToArray();
            }
        }

        /// <summary>
        /// Titles and three data rows in Sheet1's range.
        /// </summary>
        static void TypeThreeRows(Excel excel)
        {
            // The titles go on row 5 and the data on rows 6 to 8, so row 6 (Ann) has index 0 in
            // the range.
            excel.Type("set B5:C5 Name|Score");
            TypeRows(excel, Range("Sheet1"), "set B6:C6 Ann|3", "set B7:C7 Bob|4", "set B8:C8 Cy|5");
        }

        [Fact]
        public void KeysAddedInTheKeyEditorGetToolbarButtons()
        {
            Run(() =>
            {
                // Nothing listens on these free ports; this test only edits keys and never clicks
                // one.
                OutputPorts(Loopback.FreeTcpPort(), Loopback.FreeUdpPort());
                Open(ClosingDialogs(excel =>
                {
                    AddKeys(excel,
                        new[] { "Page", "Paging Port=TCP HoldingTime=1 RecordCount=2" },
                        new[] { "Sequence", "StartSequence Port=TCP Sequence/Library=LIB Sequence/Sequence=SEQ" });
                    // The buttons keep the order in which the keys were added.
                    Assert.Equal("bar Sheet1\tPage|Sequence", Bar(excel));

                    // A hot key typed into the first key's row is kept in its key row.
                    KeyConfig config = OpenKeyEditor(excel);
                    // The HotKey row's editor drops down a control, which receives Control+F5 from
                    // Keyboard.DropDownControl.
                    OpenEditor(excel, Find<PropertyGrid>(config, "propertyGridKey"), "HotKey", new Keyboard { Keys = Keys.Control | Keys.F5 });
                    CloseWith(excel, config, "buttonKeyOk");
                    EVRANODataSet.KeyRow[] rows = KeyRows("Sheet1");
                    // The hot key is stored as the integer value of Keys, modifiers included.
                    Assert.Equal((int)(Keys.Control | Keys.F5), rows[0].HotKey);
                    Assert.Equal((short)CommandType.Paging, rows[0].GetCommandRows().Single().Type);
                    Assert.Equal(1, rows[0].GetCommandRows().Single().HoldingTime);
                    Assert.Equal((short)CommandType.StartSequence, rows[1].GetCommandRows().Single().Type);
                }));
            });
        }

        [Fact]
        public void PagingKeySendsPagesToEachPortUntilStopped()
        {
            Run(() =>
            {
                TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                // Port 0 binds the UDP socket to a free loopback port, which the UDP output port
                // then targets.
                UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                // A ten-second receive timeout, in milliseconds, makes a missing datagram fail the
                // test instead of blocking it.
                udp.Client.ReceiveTimeout = 10000;
                try
                {
                    using (SerialPair serial = new SerialPair())
                    {
                        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
                        OutputPorts(port, ((IPEndPoint)udp.Client.LocalEndPoint).Port);
                        Open(ClosingDialogs(excel =>
                        {
                            AddKeys(excel,
                                new[] { "TCP", "Paging Port=TCP HoldingTime=1 RecordCount=2" },
                                new[] { "UDP", "Paging Port=UDP HoldingTime=1 RecordCount=8" },
                                new[] { "Serial", "Paging Port=Serial HoldingTime=1 RecordCount=2" },
                                new[] { "Stop", "StopAutoSending" });
                            TypeThreeRows(excel);
                            List<string> monitored = new List<string>();
                            // The handler adds on whatever thread the display raises the event
                            // from; it and the read below share the list's lock.
                            excel.Ui(() => Globals.DisplayManager.MonitorStream += (transport, time, text) => { lock (monitored) monitored.Add(transport + " " + text); });
                            string title = Line("Name", "Score");
                            // With RecordCount=2 a page has the title, a blank line and two rows:
                            // Ann and Bob, 4 × 150 = 600 characters.
                            string first = title + Line() + Line("Ann", "3") + Line("Bob", "4");
                            // The third row Cy starts the next page, and a blank line pads it to
                            // the same two records.
                            string second = title + Line() + Line("Cy", "5") + Line();

                            // Page after page, the tab green while they go and red once stopped.
                            excel.Type("click TCP");
                            // The pages cycle: after the last page the first one is sent again.
                            Assert.Equal(DataPacket(first, 0), Accepted(tcp));
                            Assert.Equal(DataPacket(second, 0), Accepted(tcp));
                            Assert.Equal(DataPacket(first, 0), Accepted(tcp));
                            // The tab may show either state, depending on whether a page is going
                            // out at that moment.
                            Assert.Contains(Tab(excel), new[] { Transmitting, Started });
                            excel.Type("click Stop");
                            Until(() => Tab(excel) == Red, "the Stopped tab");
                            // A page may have gone out while the click waited for the sender.
                            while (tcp.Pending())
                            {
                                Accepted(tcp);
                            }
                            // Waits 2.5 seconds for a new connection; one arriving would mean
                            // sending went on after Stop.
                            Assert.False(tcp.Server.Poll(2500000, SelectMode.SelectRead), "sent after the stop");
                            Assert.Equal(Red, Tab(excel));
                            lock (monitored)
                            {
                                // The first line monitored is the first TCP page, prefixed with
                                // the port's transport string and a space.
                                Assert.Equal("tcp://127.0.0.1:" + port + "?protocol=rtd " + first, monitored[0]);
                            }

                            // Over UDP in pieces of 1400 bytes, each with its offset.
                            string page = title + Line() + Line("Ann", "3") + Line("Bob", "4") + Line("Cy", "5") + string.Concat(Enumerable.Repeat(Line(), 5));
                            excel.Type("click UDP");
                            IPEndPoint from = null;
                            // Each Receive returns one datagram, and from is overwritten with the
                            // sender's endpoint.
                            Assert.Equal(DataPacket(page.Substring(0, 1400), 0), udp.Receive(ref from));
                            Assert.Equal(DataPacket(page.Substring(1400), 1400), udp.Receive(ref from));
                            // The same page is sent again after the holding time.
                            Assert.Equal(DataPacket(page.Substring(0, 1400), 0), udp.Receive(ref from));
                            excel.Type("click Stop");

                            excel.Type("click Serial");
                            // The serial pair has no packet boundaries, so exactly the expected
                            // packet's length is read each time.
                            Assert.Equal(DataPacket(first, 0), serial.Receive(DataPacket(first, 0).Length));
                            Assert.Equal(DataPacket(second, 0), serial.Receive(DataPacket(second, 0).Length));
                            excel.Type("click Stop");
                            Until(() => Tab(excel) == Red, "the Stopped tab");
                        }));
                    }
                }
                finally
                {
                    tcp.Stop();
                    // Closed whether or not the steps passed, so the UDP port is released.
                    udp.Close();
                }
            });
        }

        [Fact]
        public void HoldingTimeOfZeroFromTheFileSendsEverySecond()
        {
            Run(() =>
            {
                TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                try
                {
                    // The grid refuses 0, but a configuration file can hold it.
                    Configure((config, range) =>
                    {
                        PortSetting port = ConfigurationTests.AddPort(config, PortProtocol.Tcp, settings =>
                        {
                            ((TcpPortSettings)settings).Address = "127.0.0.1";
                            ((TcpPortSettings)settings).Port = ((IPEndPoint)tcp.LocalEndpoint).Port;
                        });
                        // A key row on the range with one command row, so the toolbar shows the
                        // key under the default name "Key 1".
                        EVRANODataSet.CommandRow command = config.AddCommandRow(config.AddKeyRow(range));
                        command.Type = (short)CommandType.Paging;
                        command.PortID = port.ID;
                        // Written through the column indexer rather than the typed property.
                        command[config.dsConfiguration.Command.HoldingTimeColumn] = (short)0;
                    });
                    Open(excel =>
                    {
                        // Waits for the key loaded from the configuration to get its button.
                        Until(() => Bar(excel) == "bar Sheet1\tKey 1", "the button");
                        excel.Type("click Key 1");
                        // Two consecutive connections must carry identical pages. Each waits at
                        // most ten seconds, so a holding time of 0 must still send again.
                        Assert.Equal(Accepted(tcp), Accepted(tcp));
                    });
                }
                finally
                {
                    tcp.Stop();
                }
            });
        }

        [Fact]
        public void SignCommandKeysSendTheirPackets()
        {
            Run(() => OpenWithTcpOutput((excel, tcp) =>
            {
                // Each key sends one sign command to a different sign number, so every packet
                // below can be matched to its key.
                AddKeys(excel,
                    new[] { "Dim", "SignDimming Port=TCP SignNumber=3 Dimming=PhotoCellDetect" },
                    new[] { "Sequence", "StartSequence Port=TCP SignNumber=4 Mode=SingleStep Times=2 Sequence/Drive=D Sequence/Library=LIB Sequence/Sequence=SEQ" },
                    new[] { "Frame", "SelectFrame Port=TCP SignNumber=5 FrameNumber=12" },
                    new[] { "Capture", "CaptureRtd Port=TCP SignNumber=6 Source/Drive=E Source/Library=SL Source/Sequence=SS Source/Frame=7 "
                        + "Destination/Drive=F Destination/Library=DL Destination/Sequence=DS Destination/Frame=8 DeleteExisting=True" },
                    new[] { "Schedule", "StartSchedule Port=TCP SignNumber=7 Schedule/Drive=G Schedule/Library=SCL Schedule/Sequence=SCH" },
                    new[] { "End", "EndSchedule Port=TCP SignNumber=8" },
                    new[] { "Blank", "BlankSign Port=TCP SignNumber=9" });

                excel.Type("click Dim");
                // PhotoCellDetect is expected as Dimming=2, and no body is sent.
                Assert.Equal(Packet(null, "Command=1", "Sign=3", "Dimming=2"), Accepted(tcp));
                excel.Type("click Sequence");
                // Mode SingleStep is expected as DisplayMode=1 and Times as NumberOfTimes.
                Assert.Equal(Packet(null, "Command=2", "Sign=4", "DisplayMode=1", "NumberOfTimes=2", "Drive=D", "Library=LIB", "Sequence=SEQ"), Accepted(tcp));
                excel.Type("click Frame");
                Assert.Equal(Packet(null, "Command=3", "Sign=5", "Frame=12"), Accepted(tcp));
                excel.Type("click Capture");
                // The nested Source and Destination settings become flat prefixed headers, and
                // DeleteExisting=True becomes 1.
                Assert.Equal(Packet(null, "Command=5", "Sign=6", "SourceDrive=E", "SourceLibrary=SL", "SourceSequence=SS", "SourceFrame=7",
                    "DestinationDrive=F", "DestinationLibrary=DL", "DestinationSequence=DS", "DestinationFrame=8", "DeleteExisting=1"), Accepted(tcp));
                excel.Type("click Schedule");
                Assert.Equal(Packet(null, "Command=6", "Sign=7", "Drive=G", "Library=SCL", "Schedule=SCH"), Accepted(tcp));
                excel.Type("click End");
                Assert.Equal(Packet(null, "Command=7", "Sign=8"), Accepted(tcp));
                excel.Type("click Blank");
                Assert.Equal(Packet(null, "Command=0", "Sign=9"), Accepted(tcp));
            }));
        }

        [Fact]
        public void PortTypedAsANameOrClearedKeepsACommandOnAPort()
        {
            Run(() => OpenWithTcpOutput((excel, tcp) =>
            {
                KeyConfig config = OpenKeyEditor(excel);
                Click(excel, config, "buttonKeyAdd");
                ScriptConfig script = OpenScript(excel, config);
                PropertyGrid grid = Find<PropertyGrid>(script, "propertyGridCmd");
                // A sign command, a data command and a group: the port's name alone picks the
                // port, and a cleared port leaves it.
                foreach (string command in new[] { "SignDimming", "Paging", "Grouping" })
                {
                    // The command starts on UDP, so selecting TCP by name must move it.
                    AddCommand(excel, script, command + " Port=UDP");
                    // Set (not TypeIn) enters "TCP" alone, without the "-" suffix of the display
                    // string.
                    Set(excel, grid, "TCP", "Port");
                    EVRANODataSet.CommandRow row = excel.Ui(() =>
                    {
                        // Clearing the Port property through its descriptor must leave the port
                        // unchanged instead of dropping it.
                        TypeDescriptor.GetProperties(grid.SelectedObject)["Port"].SetValue(grid.SelectedObject, "");
                        return ((CommandSetting)grid.SelectedObject).Row;
                    });
                    // The command row still points at TCP after the clear.
                    Assert.Equal(Globals.Configuration.GetPortID("TCP"), row.PortID);
                    // The grid still shows the port's full display string.
                    Assert.Equal(Globals.Configuration.FormatPortDisplayString(row.PortID), excel.Ui(() => Item(grid, "Port").Value));
                }
                // Cancelling both editors discards the three test commands and the added key.
                CloseWith(excel, script, "buttonCmdCancel");
                CloseWith(excel, config, "buttonKeyCancel");
            }));
        }

        [Fact]
        public void GroupingRefreshAndSelectCurrentWorkOnTheSelectedRow()
        {
            Run(() => OpenWithTcpOutput((excel, tcp) =>
            {
                AddKeys(excel,
                    new[] { "Group", "Grouping Port=TCP RecordCount=2" },
                    new[] { "Refresh", "RefreshData" },
                    new[] { "Current", "SelectCurrent" });
                TypeThreeRows(excel);

                excel.Type("select C7");
                // C7 is Bob's row, index 1 in the range.
                Until(() => Range("Sheet1").SelectedIndex == 1, "the selection");
                excel.Type("click Current");
                // All six columns of the current row, B7 to G7, must be light grey.
                Until(() => excel.Print("B7:G7", 6).All(cell => cell.Contains("\tinterior=" + LightGray + "\t")), "the light grey row");
                Assert.DoesNotContain("\tinterior=" + LightGray + "\t", excel.Print("B6", 1)[0]);

                // A value written with the events off reaches the data when refreshed.
                excel.Ui(() =>
                {
                    // With events off, the sheet change does not reach the range's data. Only
                    // Refresh can bring "9" into it, which the wait below checks.
                    Globals.ThisWorkbook.Application.EnableEvents = false;
                    ((Microsoft.Office.Interop.Excel.Range)((Microsoft.Office.Interop.Excel.Worksheet)Globals.ThisWorkbook.ActiveSheet).Cells[8, 3]).Value2 = "9";
                    Globals.ThisWorkbook.Application.EnableEvents = true;
                    // The return value only gives excel.Ui something to return.
                    return true;
                });
                excel.Type("click Refresh");
                Until(() => Cached(Range("Sheet1"), 2, 2) == "9", "the refreshed data");

                // One group from the selected row, under the current row.
                excel.Type("click Group");
                // The current row Bob comes first, then a group of two from the selected row: Bob
                // and Cy with the refreshed 9. A group has no blank line.
                Assert.Equal(DataPacket(Line("Name", "Score") + Line("Bob", "4") + Line("Bob", "4") + Line("Cy", "9"), 0), Accepted(tcp));
                // A 1.5-second wait for a second connection; Grouping sends once per click.
                Assert.False(tcp.Server.Poll(1500000, SelectMode.SelectRead), "sent twice");

                // Above the title row no row is current.
                excel.Type("select B3");
                // B3 is above the titles on row 5, so no row is selected.
                Until(() => Range("Sheet1").SelectedIndex == -1, "no selected row");
                excel.Type("click Current");
                // Clicking Current with no selected row clears the grey from the previous current
                // row.
                Until(() => !excel.Print("B7", 1)[0].Contains("\tinterior=" + LightGray + "\t"), "the current row reset");
                Assert.DoesNotContain("\tinterior=" + LightGray + "\t", excel.Print("B3", 1)[0]);
            }));
        }

        [Fact]
        public void GroupingKeyGivenASortKeepsTheCurrentRow()
        {
            Run(() => OpenWithTcpOutput((excel, tcp) =>
            {
                AddKeys(excel,
                    new[] { "Group", "Grouping Port=TCP RecordCount=2" },
                    new[] { "Current", "SelectCurrent" });
                TypeThreeRows(excel);
                excel.Type("select C6");
                Until(() => Range("Sheet1").SelectedIndex == 0, "the selection");
                excel.Type("click Current");
                Until(() => excel.Print("B6", 1)[0].Contains("\tinterior=" + LightGray + "\t"), "the light grey row");
                excel.Type("click Group");
                // The current row Ann, then two rows from the selected row, Ann and Bob, in sheet
                // order.
                Assert.Equal(DataPacket(Line("Name", "Score") + Line("Ann", "3") + Line("Ann", "3") + Line("Bob", "4"), 0), Accepted(tcp));

                // Sorted by Score, highest first, as the script editor sets it.
                excel.Ui(() =>
                {
                    EVRANODataSet.CommandRow command = KeyRows("Sheet1")[0].GetCommandRows().Single();
                    // Columns[1] is the Score column, set as the first sort header.
                    command.HeaderID1 = Range("Sheet1").Columns[1].Row.ID;
                    // With Score descending the order is Cy 5, Bob 4, Ann 3, so the group from
                    // index 0 is Cy and Bob, while Ann stays the current row.
                    command.Sort1 = (byte)EVRANO.SortOrder.Desc;
                    return true;
                });
                excel.Type("click Group");
                Assert.Equal(DataPacket(Line("Name", "Score") + Line("Ann", "3") + Line("Cy", "5") + Line("Bob", "4"), 0), Accepted(tcp));
            }));
        }

        [Fact]
        public void RangeDisplayStartedAgainStopsAllItsSending()
        {
            Run(() => OpenWithTcpOutput((excel, tcp) =>
            {
                AddKeys(excel, new[] { "Page", "Paging Port=TCP HoldingTime=1 RecordCount=2" });
                TypeThreeRows(excel);
                // The private displays table is read by reflection from the display manager and
                // keyed by range ID.
                Hashtable displays = (Hashtable)typeof(Display).GetField("displays", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.DisplayManager);
                RangeDisplay display = (RangeDisplay)displays[Range("Sheet1").ID];
                // The range display is started before the key is clicked, then the paging key
                // starts its own sending.
                display.Start();
                excel.Type("click Page");
                Accepted(tcp);
                // One Stop on the range display must end the paging key's sending too.
                display.Stop();
                Until(() => Tab(excel) == Red, "the Stopped tab");
                // A page may have gone out while the stop waited for the sender.
                while (tcp.Pending())
                {
                    Accepted(tcp);
                }
                // A new connection within 2.5 seconds after the drain would mean sending went on.
                Assert.False(tcp.Server.Poll(2500000, SelectMode.SelectRead), "sent after the stop");
            }));
        }

        [Fact]
        public void ImportRemoveAndCancelChangeOnlyWhatTheyShould()
        {
            Run(() =>
            {
                OutputPorts(Loopback.FreeTcpPort(), Loopback.FreeUdpPort());
                Open(ClosingDialogs(excel =>
                {
                    AddKeys(excel,
                        new[] { "Page", "Paging Port=TCP HoldingTime=1 RecordCount=2" },
                        new[] { "Stop", "StopAutoSending" });
                    excel.Type("sheet Sheet2");
                    // Sheet2 has no keys yet, so its bar line ends after the tab.
                    Until(() => Bar(excel) == "bar Sheet2\t", "the toolbar of Sheet2");

                    // With Sheet1's range picked in the editor, only the other range is offered.
                    KeyConfig config = OpenKeyEditor(excel);
                    ComboBox ranges = Find<ComboBox>(config, "comboBoxRange");
                    // The editor opens on the active sheet's range.
                    Assert.Equal("Sheet2 - Range 1", excel.Ui(() => ranges.Text));
                    excel.Ui(() => ranges.SelectedIndex = ranges.Items.IndexOf("Sheet1 - Range 1"));
                    ClickToOpen(excel, config, "buttonImport");
                    ValuePicker picker = Dialog<ValuePicker>(excel);
                    ListBox values = Find<ListBox>(picker, "listBoxValues");
                    // The picker never offers the range being edited as a source of keys.
                    Assert.Equal(new[] { "Sheet2 - Range 1" }, excel.Ui(() => values.Items.Cast<string>().ToArray()));
                    CloseWith(excel, picker, "buttonCancel");

                    // Sheet2's range takes Sheet1's keys, then loses one.
                    excel.Ui(() => ranges.SelectedIndex = ranges.Items.IndexOf("Sheet2 - Range 1"));
                    ClickToOpen(excel, config, "buttonImport");
                    picker = Dialog<ValuePicker>(excel);
                    values = Find<ListBox>(picker, "listBoxValues");
                    // The only entry, Sheet1's range, is chosen as the source.
                    excel.Ui(() => values.SelectedIndex = 0);
                    CloseWith(excel, picker, "buttonOk");
                    ListView list = Find<ListView>(config, "listViewKeys");
                    // The import copies Sheet1's keys in their order.
                    Assert.Equal(new[] { "Page", "Stop" }, excel.Ui(() => list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray()));
                    // Remove deletes the selected key, Page, and selects the next one.
                    Click(excel, config, "buttonKeyRemove");
                    PropertyGrid grid = Find<PropertyGrid>(config, "propertyGridKey");
                    Assert.Equal("Stop", excel.Ui(() => ((KeySetting)grid.SelectedObject).Name));
                    CloseWith(excel, config, "buttonKeyOk");
                    Until(() => Bar(excel) == "bar Sheet2\tStop", "the imported button");
                    // Sheet1's own keys are left as they were by the import and the removal.
                    Assert.Equal(new[] { "Page", "Stop" }, KeyRows("Sheet1").Select(key => key.Name));
                    Assert.Equal((short)CommandType.StopAutoSending, KeyRows("Sheet2").Single().GetCommandRows().Single().Type);

                    // Cancelled editors leave the keys and their commands as they were; a holding
                    // time of 0 is refused with the data set's message.
                    config = OpenKeyEditor(excel);
                    Assert.True(TypeIn(excel, Find<PropertyGrid>(config, "propertyGridKey"), "Name", "Halt"));
                    ScriptConfig script = OpenScript(excel, config);
                    AddCommand(excel, script, "Paging Port=TCP");
                    PropertyGrid commands = Find<PropertyGrid>(script, "propertyGridCmd");
                    // TypeIn returns false for 0 because the grid refuses the value.
                    Assert.False(TypeIn(excel, commands, "HoldingTime", "0"));
                    Exception refused = Assert.ThrowsAny<Exception>(() => excel.Ui(() =>
                    {
                        // Setting 0 straight through the descriptor throws, wrapped by reflection
                        // or excel.Ui; GetBaseException reaches the data set's message.
                        TypeDescriptor.GetProperties(commands.SelectedObject)["HoldingTime"].SetValue(commands.SelectedObject, (short)0);
                        return true;
                    }));
                    Assert.Equal("Please enter an integer greater than 0.", refused.GetBaseException().Message);
                    CloseWith(excel, script, "buttonCmdCancel");
                    // The cancelled script leaves the existing Stop key's command unchanged.
                    Assert.Equal((short)CommandType.StopAutoSending, KeyRows("Sheet2").Single().GetCommandRows().Single().Type);
                    // A key added and then cancelled must not reach the range.
                    Click(excel, config, "buttonKeyAdd");
                    CloseWith(excel, config, "buttonKeyCancel");
                    EVRANODataSet.KeyRow stop = KeyRows("Sheet2").Single();
                    Assert.Equal("Stop", stop.Name);
                    Assert.Equal((short)CommandType.StopAutoSending, stop.GetCommandRows().Single().Type);
                    // The toolbar is unchanged after the cancel, with only the Stop button.
                    Assert.Equal("bar Sheet2\tStop", Bar(excel));
                }));
            });
        }
    }
}
