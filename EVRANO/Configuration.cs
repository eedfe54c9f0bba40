/*
 * Holds the program's whole configuration in one typed DataSet, dsConfiguration, read from and
 * written to an XML settings file, and wraps its ports, sheets, data ranges, headers, keys,
 * commands and package suites in lookup, add, update and remove helpers. Initialize must run
 * first: it loads the file, registers receiving ports as data inputs and builds a SheetSetting per
 * sheet row into sheetSettings, which SetCurrentSheet, GetSheetSetting and HashDataStreams then
 * read. Edits go straight into the DataSet's tables as pending changes. AcceptChanges and
 * CancelChange commit or roll those back by table group, and SavePortChange pushes committed port
 * edits out to the running inputs. Shutdown writes the DataSet back to the same file, and most
 * methods catch their own exceptions, trace them and return null, false, -1 or an empty string
 * instead of throwing.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

using EVRANO.General;

namespace EVRANO
{
	internal class Configuration : Component, IDisposable
	{
		#region Constant
		/// <summary>
		/// Number of columns a new sheet's first range gets in SetCurrentSheet; it is both stored
		/// on the DataRange row and used as the count of blank header rows created there, numbered
		/// 1 to 6.
		/// </summary>
		private const int DefaultColumnCount = 6;
		#endregion

		/// <summary>
		/// Maps sheet name to SheetSetting, filled by Initialize and by SetCurrentSheet for new
		/// sheets; Hashtable.Add throws on a repeated key, so each sheet name appears at most once.
		/// </summary>
		private Hashtable sheetSettings = new Hashtable();

		#region Public Function
		/// <summary>
		/// Returns the live table itself, so a caller that adds or removes entries changes what
		/// every lookup in this class sees.
		/// </summary>
		public Hashtable SheetSettings
		{
			get { return sheetSettings; }
		}
		#endregion

		#region Construction
		public Configuration()
		{
			// This call is required by the Windows.Forms Component Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Adding this component to the container first lets the container dispose it together with
		/// the container's other members.
		/// </summary>
		public Configuration(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);

			InitializeComponent();
		}
		#endregion

		#region Initialize & Shutdown
		/// <summary>
		/// Loads the settings file from appPath, if it exists, and turns it into runtime objects;
		/// with no file nothing is loaded and sheetSettings stays empty. Any exception stops the
		/// load at that point, shows a notification in Excel and is traced, while the inputs and
		/// sheets registered before the failure stay registered.
		/// </summary>
		public void Initialize(string appPath)
		{
			try
			{
				//
				// Load XML File
				//
				string path = Path.Combine(appPath, Properties.Resources.SettingFileName);
				if (File.Exists(path))
				{
					dsConfiguration.ReadXml(path);
					// Marking the loaded rows Unchanged leaves HasChanges false right after
					// loading, so later group commits start clean and UpdateColumns can treat
					// header rows that are still Unchanged as untouched.
					dsConfiguration.AcceptChanges();

					//
					// Port Setting
					//
					foreach (EVRANODataSet.PortRow row in dsConfiguration.Port.Rows)
					{
						// Only receiving ports are registered as data inputs here; each gets its
						// transport string, which is empty when the port has no usable format or
						// no single child settings row.
						if (row.Type == (byte)PortType.Rx)
						{
							// TCP/UDP/Serial
							Globals.DataInput.AddDataInput(row, FormatTransportString(row.ID));
						}
					}

					//
					// Initialize Sheet Information
					//
					foreach (EVRANODataSet.SheetRow sheet in dsConfiguration.Sheet.Rows)
					{
						SheetSetting setting = new SheetSetting(sheet);
						// A sheet name that appears twice in the file makes Add throw, which sends
						// the rest of the load into the catch below.
						sheetSettings.Add(sheet.Name, setting);

						//
						// Register Display Manager
						//
						foreach (RangeSetting dataRange in setting.Ranges)
						{
							// Header indexes are renumbered 1, 2, 3 … in the order Columns yields
							// them, whatever Index the stored rows carried, and the numbering
							// restarts for each range.
							short index = 0;
							foreach (Header column in dataRange.Columns)
							{
								column.Index = ++index;
							}

							// Each range is registered for display and then marked Stopped, so
							// every loaded range starts with its indicator showing no
							// transmission.
							Globals.DisplayManager.AddDisplay(dataRange);

							// 
							// Icon on Range Top Left
							//
							Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(dataRange, TransmissionState.Stopped);
						}

						//
						// Highlight Title Range
						//
						Globals.MessageDispatcher.DispatchHighlightTitleRangeMessage2Excel(setting.CurrentRange);
					}
				}
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to load configuration file (EVRANO.cfg). " +
                    "The file may be corrupted. Please stop the program, delete the file and retry again!");
				Trace.WriteLine("Configuration/Initialize: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes the whole DataSet to the settings file under path. WriteXml writes current row
		/// values, so edits never committed by AcceptChanges are saved as well; a failure is only
		/// traced.
		/// </summary>
		public void Shutdown(string path)
		{
			try
			{
				// Save Settings
				dsConfiguration.WriteXml(Path.Combine(path, Properties.Resources.SettingFileName));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/Shutdown: " + ex.Message);
			}
		}
		#endregion

		#region Current Sheet
		/// <summary>
		/// Get name of current sheet.
		/// </summary>
		public SheetSetting CurrentSheet
		{
			get { return currentSheet; }
		}
		/// <summary>
		/// Null until SetCurrentSheet runs; AddHeaderRow reads its CurrentRange and fails without
		/// it.
		/// </summary>
		private SheetSetting currentSheet;

		/// <summary>
		/// Selects the named sheet, creating it with a default layout when it is not yet known. A
		/// known name only switches currentSheet to the existing setting, and no display messages
		/// are sent in that case.
		/// </summary>
		public void SetCurrentSheet(string sheetName)
		{
			try
			{
				// New sheet: one sheet row, one range row named "Range 1" with six columns, a
				// SkyBlue colour, page size 4, page time 10, data at row index 5 and header at
				// index 2, plus six blank header rows.
				if (!sheetSettings.Contains(sheetName))
				{
					//
					// Dataset
					//
					EVRANODataSet.SheetRow sheetRow = dsConfiguration.Sheet.AddSheetRow(sheetName);

					//
					// Data Range
					//
					EVRANODataSet.DataRangeRow rangeRow =
						dsConfiguration.DataRange.AddDataRangeRow("Range 1",
						DefaultColumnCount, (int)System.Drawing.Color.SkyBlue.ToKnownColor(), -1,
						4/*DefaultPageSize*/, 10/*DefaultPageTime*/, 0, sheetRow,
						5/*RowIndex*/, 2/*HeaderIndex*/, -1);

					// Add Column
					for (short i = 1; i <= DefaultColumnCount; i++)
					{
						// Header rows get empty titles, width 25 and indexes 1 to
						// DefaultColumnCount, the same numbering Initialize gives loaded ranges.
						dsConfiguration.Header.AddHeaderRow("", 25/*DefaultHeaderSize*/, rangeRow, i);
					}

					//
					// Sheet Setting
					//
					currentSheet = new SheetSetting(sheetRow);
					sheetSettings.Add(sheetName, currentSheet);

					//
					// Save Dirty Field
					//
					AcceptChanges(DataGroup.Range);

					//
					// Register Display Manager
					//
					Globals.DisplayManager.AddDisplay(currentSheet.CurrentRange);

					//
					// Highlight Title Range
					//
					Globals.MessageDispatcher.DispatchHighlightTitleRangeMessage2Excel(currentSheet.CurrentRange);

					//
					// Icon on Top Left Corner
					//
					Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(currentSheet.CurrentRange, TransmissionState.Stopped);
				}
				else
				{
					// Existing sheet: only the selection changes.
					currentSheet = (SheetSetting)sheetSettings[sheetName];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/SetCurrentSheet: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns null for an unknown name, or on error, instead of throwing.
		/// </summary>
		internal SheetSetting GetSheetSetting(string sheetName)
		{
			try
			{
				if (sheetSettings.Contains(sheetName))
				{
					return (SheetSetting)sheetSettings[sheetName];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetSheetSetting: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Linear scan over all sheets comparing each setting's ID; the first match in the
		/// Hashtable's enumeration order is returned, and null when none matches.
		/// </summary>
		internal SheetSetting GetSheetSetting(int sheetID)
		{
			try
			{
				foreach (DictionaryEntry o in sheetSettings)
				{
					SheetSetting setting = (SheetSetting)o.Value;
					if (setting != null)
					{
						if (setting.ID == sheetID)
						{
							return setting;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetSheetSetting: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Finds the sheet by name, then the range by exact, case-sensitive name comparison; null
		/// when either is missing.
		/// </summary>
		internal RangeSetting GetRangeSetting(string sheetName, string rangeName)
		{
			try
			{
				if (sheetSettings.Contains(sheetName))
				{
					SheetSetting sheetSetting = (SheetSetting)sheetSettings[sheetName];
					foreach (RangeSetting rangeSetting in sheetSetting.Ranges)
					{
						if (rangeSetting.Name == rangeName)
						{
							return rangeSetting;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetSheetSetting: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Flattens every range of every sheet into one table keyed "sheet-range": sheet "Sheet1"
		/// with range "Range 1" gives the key "Sheet1-Range 1". Two pairs producing the same key
		/// make Add throw; the exception is traced and the table comes back with the entries added
		/// so far.
		/// </summary>
		public Hashtable HashDataStreams()
		{
			Hashtable table = new Hashtable();
			try
			{
				foreach (DictionaryEntry o in sheetSettings)
				{
					//
					// Sheet
					//
					string sheetName = (string)o.Key;
					SheetSetting sheetSetting = (SheetSetting)o.Value;
					
					//
					// Range
					//
					foreach (RangeSetting rangeSetting in sheetSetting.Ranges)
					{
						table.Add(sheetName + "-" + rangeSetting.Name, rangeSetting);
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/: " + ex.Message);
			}
			return table;
		}
		#endregion


		#region Port
		/// <summary>
		/// Returns the port's ID only when exactly one row has that name; no match, several matches
		/// or an error all give -1, the value GetPortRow treats as no port. Quotes in the name are
		/// doubled by EscapeFilterValue so the filter stays a valid string literal.
		/// </summary>
		public int GetPortID(string name)
		{
			try
			{
				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format("Name = '{0}'", EscapeFilterValue(name)));
				if (rows.Length == 1)
				{
					return rows[0].ID;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPortID: " + ex.Message);
			}
			return -1;
		}

		/// <summary>
		/// Port row by ID, returned only when exactly one row matches; otherwise null.
		/// </summary>
		public EVRANODataSet.PortRow GetPortRow(int portID)
		{
			try
			{
				// -1 is the no-port value GetPortID returns, so it is answered without running a
				// query.
				if (portID == -1)
				{
					return null;
				}

				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format("ID = {0}", portID));
				if (rows.Length == 1)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPortRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// The output ports (Type 1) only, in table order.
		/// </summary>
		public string[] FormatPortArray()
		{
			try
			{
				// 
				// Prepare New Command Before Display Port Information
				//
				dsConfiguration.Command.NewCommandRow();

				List<string> ports = new List<string>();
				// Each entry comes from FormatPortDisplayString(row); on an error the result is
				// null, not a partial array.
				foreach (EVRANODataSet.PortRow row in dsConfiguration.Port.Rows)
				{
					// Output port only
					if (row.Type == (byte)PortType.Tx)
					{
						ports.Add(FormatPortDisplayString(row));
					}
				}
				return ports.ToArray();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/FormatPortArray: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Display text for a port given its ID; an ID that matches no row, or several, gives an
		/// empty string.
		/// </summary>
		public string FormatPortDisplayString(int portID)
		{
			try
			{
				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format("ID = {0}", portID));
				if (rows.Length == 1)
				{
					return FormatPortDisplayString(rows[0]);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/FormatPortDisplayString: " + ex.Message);
			}
			return "";
		}

		/// <summary>
		/// Builds "Name-Protocol, details". Serial adds the port, baud, data bits and parity, TCP
		/// adds address:port, and UDP adds the port only. A missing child row leaves just the
		/// protocol word after the dash, and any other protocol gives "Name-None". A TCP port P1
		/// whose row holds address host and port 5000 reads "P1-Tcp, host:5000".
		/// </summary>
		public string FormatPortDisplayString(EVRANODataSet.PortRow row)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(row.Name);
				sb.Append("-");

				PortProtocol protocol = (PortProtocol)row.Protocol;
                if (protocol == PortProtocol.Serial)
                {
                    //
                    // Serial
                    //
                    EVRANODataSet.SerialPortRow[] serialRow =
                        (EVRANODataSet.SerialPortRow[])dsConfiguration.SerialPort.Select(
                        string.Format("PortID = {0}", row.ID));
                    if (serialRow.Length == 1)
                    {
                        sb.Append("Serial, ");
                        sb.Append(serialRow[0].Port);
                        sb.Append(", ");
                        sb.Append(serialRow[0].BaudRate);
                        sb.Append(", ");
                        sb.Append(serialRow[0].DataBits);
                        sb.Append(", ");
                        sb.Append(serialRow[0].Parity);
                    }
                    else
                    {
                        sb.Append("Serial");
                    }
                }
                else if (protocol == PortProtocol.Tcp)
                {
                    //
                    // TCP
                    //
                    EVRANODataSet.TcpPortRow[] tcpRow =
                        (EVRANODataSet.TcpPortRow[])dsConfiguration.TcpPort.Select(
                        string.Format("PortID = {0}", row.ID));
                    if (tcpRow.Length == 1)
                    {
                        sb.Append("Tcp, ");
                        sb.Append(tcpRow[0].Address);
                        sb.Append(":");
                        sb.Append(tcpRow[0].Port);
                    }
                    else
                    {
                        sb.Append("Tcp");
                    }
                }
                else if (protocol == PortProtocol.Udp)
                {
                    //
                    // UDP
                    //
                    EVRANODataSet.UdpPortRow[] udpRow =
                        (EVRANODataSet.UdpPortRow[])dsConfiguration.UdpPort.Select(
                        string.Format("PortID = {0}", row.ID));
                    if (udpRow.Length == 1)
                    {
                        sb.Append("Udp, ");
                        sb.Append(udpRow[0].Port);
                    }
                    else
                    {
                        sb.Append("Udp");
                    }
                }
                else
                {
                    sb.Append("None");
                }

				return sb.ToString();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/FormatPortDisplayString: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Proposes a name one above the highest number among names starting "New Port". The text
		/// from the last space on is parsed, space included, which int.Parse accepts: with "New
		/// Port 3" and "New Port 7" present the result is "New Port 8", and with none it is "New
		/// Port 1". A matching name whose last word is not a number throws, which ends the scan,
		/// and the highest value found before it is used.
		/// </summary>
		public string NextDefaultPortName()
		{
			int index = 0;
			try
			{
				EVRANODataSet.PortRow[] ports =
					(EVRANODataSet.PortRow[])dsConfiguration.Port.Select("Name like 'New Port%'");

				foreach (EVRANODataSet.PortRow port in ports)
				{
					string name = port.Name;
					int cur = int.Parse(name.Substring(name.LastIndexOf(' ')));
					if (cur > index)
					{
						index = cur;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/NextDefaultPortName: " + ex.Message);
			}
			return "New Port " + (++index); // 1 = +1
		}

		/// <summary>
		/// Commits pending port edits and brings the running data inputs in line with the Port
		/// table. Nothing runs when the DataSet has no pending change in any table. Transmit ports
		/// are removed from the input list; every other port's input is updated with its transport
		/// string, or left as it was when that string is empty.
		/// </summary>
		public void SavePortChange()
		{
			try
			{
				if (dsConfiguration.HasChanges())
				{
					// Save
					AcceptChanges(DataGroup.Port);

					// Runs after the commit, so port rows deleted before the call are already gone
					// from Rows and are not visited.
					foreach (EVRANODataSet.PortRow row in dsConfiguration.Port.Rows)
					{
						if (row.Type == (byte)PortType.Tx)
						{
							//
							// Remove from Input List
							//
							Globals.DataInput.Remove(row);

							//
							// Check display
							//
							EVRANODataSet.DataRangeRow[] rows =
								(EVRANODataSet.DataRangeRow[])dsConfiguration.DataRange.Select(
								string.Format("PortID = {0}", row.ID));

							continue;
						}

						//
						// Overwrite
						//
						string transport = FormatTransportString(row.ID);
						// An empty string means no format or no single child settings row could be
						// resolved for the port.
						if (transport != string.Empty)
						{
							Globals.DataInput.UpdateDataInput(row, transport);
						}
					}

					//
					// To support the disabled transmission indicator icon change for that 
					// the port is removed to None
					//
					Globals.ThisWorkbook.CooperatePortChange();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/SavePortChange: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns a settings object for the port's protocol: SerialPortSettings, TcpPortSettings
		/// or UdpPortSettings built from the child row and the generic PortSetting, or the
		/// PortSetting itself for any other protocol value. It returns null when the port, or its
		/// expected child row, is not found exactly once; UpdatePort and RemovePort accept such
		/// objects.
		/// </summary>
		public object GeneratePortObj(int portID)
		{
			object obj = null;
			try
			{
				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format("ID = {0}", portID));
				if (rows.Length != 1)
				{
					Trace.WriteLine("Error");
				}
				else
				{
					//
					// Generic Info
					//
					PortSetting port = new PortSetting(rows[0]);
					if (rows[0].Protocol == (byte)PortProtocol.Serial)
					{
						//
						// Serial
						//
						EVRANODataSet.SerialPortRow[] serialRow =
							(EVRANODataSet.SerialPortRow[])dsConfiguration.SerialPort.Select(
							string.Format("PortID = {0}", portID));
						if (serialRow.Length != 1)
						{
							Trace.WriteLine("Error");
						}
						else
						{
							obj = new SerialPortSettings(serialRow[0], port);
						}
					}
					else if (rows[0].Protocol == (byte)PortProtocol.Tcp)
					{
						//
						// TCP
						//
						EVRANODataSet.TcpPortRow[] tcpRow =
							(EVRANODataSet.TcpPortRow[])dsConfiguration.TcpPort.Select(
							string.Format("PortID = {0}", portID));
						if (tcpRow.Length != 1)
						{
							Trace.WriteLine("Error");
						}
						else
						{
							obj = new TcpPortSettings(tcpRow[0], port);
						}
					}
					else if (rows[0].Protocol == (byte)PortProtocol.Udp)
					{
						//
						// UDP
						//
						EVRANODataSet.UdpPortRow[] udpRow =
							(EVRANODataSet.UdpPortRow[])dsConfiguration.UdpPort.Select(
							string.Format("PortID = {0}", portID));
						if (udpRow.Length != 1)
						{
							Trace.WriteLine("Error");
						}
						else
						{
							obj = new UdpPortSettings(udpRow[0], port);
						}
					}
					else
					{
						obj = port;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GeneratePortObj: " + ex.Message);
			}
			return obj;
		}

		/// <summary>
		/// Writes an edited port object back to the tables, matched by its ID. When its protocol
		/// differs from the stored one, the old child row is deleted and a new one is added through
		/// AddConcretePort; otherwise the generic fields and the existing child row are overwritten
		/// in place. On the in-place path the object must be the concrete settings type of its
		/// protocol, or the cast throws after the generic fields were written and the exception is
		/// traced. All changes stay pending until the Port group is committed, for example by
		/// SavePortChange.
		/// </summary>
		public void UpdatePort(object port)
		{
			try
			{
				//
				// General Information
				//
				PortSetting ps = (PortSetting)port;
				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format(@"ID = {0}", ps.ID));
				if (rows.Length != 1)
				{
					Trace.WriteLine("Error");
					// Unknown ID: nothing is changed.
					return;
				}

				//
				// Check Protocol
				//
				if (rows[0].Protocol != (byte)ps.Protocol)
				{
					//
					// Delete Obsoleted of Concrete Port Setting
					//
					if (rows[0].Protocol == (byte)PortProtocol.Serial)
					{
						EVRANODataSet.SerialPortRow[] serial =
							(EVRANODataSet.SerialPortRow[])dsConfiguration.SerialPort.Select(
							string.Format("PortID = {0}", ps.ID));
						// A missing or duplicated child row returns here before any field of the
						// port has been changed.
						if (serial.Length != 1)
						{
							Trace.WriteLine("Error");
							return;
						}
						serial[0].Delete();
					}
					else if (rows[0].Protocol == (byte)PortProtocol.Tcp)
					{
						EVRANODataSet.TcpPortRow[] tcp =
							(EVRANODataSet.TcpPortRow[])dsConfiguration.TcpPort.Select(
							string.Format("PortID = {0}", ps.ID));
						if (tcp.Length != 1)
						{
							Trace.WriteLine("Error");
							return;
						}
						tcp[0].Delete();
					}
					else if (rows[0].Protocol == (byte)PortProtocol.Udp)
					{
						EVRANODataSet.UdpPortRow[] udp =
							(EVRANODataSet.UdpPortRow[])dsConfiguration.UdpPort.Select(
							string.Format("PortID = {0}", ps.ID));
						if (udp.Length != 1)
						{
							Trace.WriteLine("Error");
							return;
						}
						udp[0].Delete();
					}

					//
					// Update General Informtion
					//
					rows[0].Name = ps.Name;
					rows[0].Protocol = (byte)ps.Protocol;
					rows[0].Type = (byte)ps.Type;
					rows[0].Format = (byte)ps.Format;
					rows[0].SuiteID = ps.SuiteID;

					//
					// Add New Concrete Port Setting
					//
					this.AddConcretePort(port);
					return;
				}

				//
				// Normal Update
				//

				// Generic
				rows[0].Name = ps.Name;
				rows[0].Protocol = (byte)ps.Protocol;
				rows[0].Type = (byte)ps.Type;
				rows[0].Format = (byte)ps.Format;
				rows[0].SuiteID = ps.SuiteID;

				// The branch follows the protocol just written, which equals the stored one on
				// this path.
				if (rows[0].Protocol == (byte)PortProtocol.Serial)
				{
					//
					// Serial
					//
					EVRANODataSet.SerialPortRow[] serialRow =
						(EVRANODataSet.SerialPortRow[])dsConfiguration.SerialPort.Select(
						string.Format("PortID = {0}", ps.ID));
					if (serialRow.Length != 1)
					{
						Trace.WriteLine("Error");
						return;
					}
					SerialPortSettings serial = (SerialPortSettings)port;
					serialRow[0].BaudRate = serial.Baud;
					serialRow[0].DataBits = serial.DataBits;
					serialRow[0].Parity = serial.Parity;
					serialRow[0].Port = serial.Port;
				}
				else if (rows[0].Protocol == (byte)PortProtocol.Tcp)
				{
					//
					// TCP
					//
					EVRANODataSet.TcpPortRow[] tcpRow =
						(EVRANODataSet.TcpPortRow[])dsConfiguration.TcpPort.Select(
						string.Format("PortID = {0}", ps.ID));
					if (tcpRow.Length != 1)
					{
						Trace.WriteLine("Error");
						return;
					}
					TcpPortSettings tcp = (TcpPortSettings)port;
					tcpRow[0].Address = tcp.Address;
					tcpRow[0].Port = tcp.Port;
				}
				else if (rows[0].Protocol == (byte)PortProtocol.Udp)
				{
					//
					// UDP
					//
					EVRANODataSet.UdpPortRow[] udpRow =
						(EVRANODataSet.UdpPortRow[])dsConfiguration.UdpPort.Select(
						string.Format("PortID = {0}", ps.ID));
					if (udpRow.Length != 1)
					{
						Trace.WriteLine("Error");
						return;
					}
					UdpPortSettings udp = (UdpPortSettings)port;
					udpRow[0].Address = udp.Address;
					udpRow[0].Port = udp.Port;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/UpdatePort: " + ex.Message);
			}
		}

		/// <summary>
		/// Appends a transmit port named by NextDefaultPortName with protocol None, ERTD format and
		/// suite -1, and returns its generic setting. It has no child settings row until UpdatePort
		/// changes its protocol, and the row stays pending until committed.
		/// </summary>
		internal PortSetting AddPort()
		{
			try
			{
				EVRANODataSet.PortRow row = 
					dsConfiguration.Port.AddPortRow(NextDefaultPortName(),
					(byte)PortProtocol.None, (byte)PortType.Tx, (byte)PortDataFormat.ERTD, -1);
				return new PortSetting(row);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPort: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Deletes the child settings row for the object's protocol, if exactly one exists, and
		/// then the port row. The child table is chosen from the object's Protocol, not from the
		/// stored row. It returns false only when the port is not found exactly once or an
		/// exception occurs.
		/// </summary>
		public bool RemovePort(object port)
		{
			try
			{
				PortSetting ps = (PortSetting)port;
				EVRANODataSet.PortRow[] rows = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format(@"ID = {0}", ps.ID));
				if (rows.Length != 1)
				{
					return false;
				}

				if (ps.Protocol == PortProtocol.Serial)
				{
					// Serial
					EVRANODataSet.SerialPortRow[] serialRow =
						(EVRANODataSet.SerialPortRow[])dsConfiguration.SerialPort.Select(
						string.Format(@"PortID = {0}", ps.ID));
					if (serialRow.Length == 1)
					{
						serialRow[0].Delete();
					}
				}
				else if (ps.Protocol == PortProtocol.Tcp)
				{
					// TCP
					EVRANODataSet.TcpPortRow[] tcpRow =
						(EVRANODataSet.TcpPortRow[])dsConfiguration.TcpPort.Select(
						string.Format(@"PortID = {0}", ps.ID));
					if (tcpRow.Length == 1)
					{
						tcpRow[0].Delete();
					}
				}
				else if (ps.Protocol == PortProtocol.Udp)
				{
					// UDP
					EVRANODataSet.UdpPortRow[] udpRow =
						(EVRANODataSet.UdpPortRow[])dsConfiguration.UdpPort.Select(
						string.Format(@"PortID = {0}", ps.ID));
					if (udpRow.Length == 1)
					{
						udpRow[0].Delete();
					}
				}

				rows[0].Delete();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/RemovePort: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Adds the protocol-specific child row for a port. Values come from the object when it is
		/// exactly the matching concrete type, compared with GetType so a subclass does not count;
		/// otherwise a new concrete setting is constructed from the generic one. Protocol None adds
		/// nothing and returns false.
		/// </summary>
		private bool AddConcretePort(object port)
		{
			try
			{
				PortSetting ps = (PortSetting)port;
				if (ps.Protocol == PortProtocol.Serial)
				{
					SerialPortSettings sps;
					if (port.GetType() == typeof(SerialPortSettings))
					{
						sps = (SerialPortSettings)port;
					}
					else
					{
						sps = new SerialPortSettings(ps);
					}

					EVRANODataSet.SerialPortRow serial = dsConfiguration.SerialPort.NewSerialPortRow();
					serial.BaudRate = sps.Baud;
					serial.DataBits = sps.DataBits;
					serial.Parity = sps.Parity;
					serial.Port = sps.Port;
					// PortID ties the child to its port; FormatTransportString later finds it
					// through GetChildRows on the Port_SerialPort relation.
					serial.PortID = ps.ID;
					dsConfiguration.SerialPort.AddSerialPortRow(serial);
				}
				else if (ps.Protocol == PortProtocol.Tcp)
				{
					TcpPortSettings tps;
					if (port.GetType() == typeof(TcpPortSettings))
					{
						tps = (TcpPortSettings)port;
					}
					else
					{
						tps = new TcpPortSettings(ps);
					}
					
					EVRANODataSet.TcpPortRow tcp = dsConfiguration.TcpPort.NewTcpPortRow();
					tcp.Address = tps.Address;
					tcp.Port = tps.Port;
					tcp.PortID = ps.ID;
					dsConfiguration.TcpPort.AddTcpPortRow(tcp);
				}
				else if (ps.Protocol == PortProtocol.Udp)
				{
					UdpPortSettings ups;
					if (port.GetType() == typeof(UdpPortSettings))
					{
						ups = (UdpPortSettings)port;
					}
					else
					{
						ups = new UdpPortSettings(ps);
					}
					
					EVRANODataSet.UdpPortRow udp = dsConfiguration.UdpPort.NewUdpPortRow();
					udp.Port = ups.Port;
					udp.Address = ups.Address;
					udp.PortID = ps.ID;
					dsConfiguration.UdpPort.AddUdpPortRow(udp);
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddConcretePort: " + ex.Message);
				return false;
			}
			return true;
		}

		public string FormatTransportString(int portID)
		{
			try
			{
				//
				// Port Setting
				//
				EVRANODataSet.PortRow[] ports = (EVRANODataSet.PortRow[])dsConfiguration.Port.Select(
					string.Format("ID = {0}", portID));
				if (ports.Length != 1)
				{
					return "";
				}

				//
				// Output format of inner data to device(RTD or EVRANO)
				//
				string dataFormat = GetDataFormatString(ports[0]);
				// An empty format means neither ERTD nor a custom suite of type Ascii, and the
				// port then gets no transport at all.
				if (dataFormat == string.Empty)
				{
					return string.Empty;
				}

				//
				// Default Gateway
				//
				StringBuilder sb = new StringBuilder();

				//
				// RS232/422/485
				//
				EVRANODataSet.SerialPortRow[] serialRow =
					(EVRANODataSet.SerialPortRow[])ports[0].GetChildRows(
					dsConfiguration.Relations["Port_SerialPort"]);
				if (serialRow.Length == 1)
				{
					sb.Append("rs232://");
					sb.Append(serialRow[0].Port.ToUpper());
					sb.Append("?baud=");
					sb.Append(serialRow[0].BaudRate);
					sb.Append("&databits=");
					// The grid offers "7 Bits" and "8 Bits"; any other value is written as 8.
					if (serialRow[0].DataBits.StartsWith(Properties.Resources.DataBits7))
					{
						sb.Append("7");
					}
					else
					{
						sb.Append("8");
					}
					sb.Append("&parity=");
					sb.Append(serialRow[0].Parity);
					sb.Append("?protocol=");
					sb.Append(dataFormat);
					return sb.ToString();
				}

				//
				// TCP
				//
				EVRANODataSet.TcpPortRow[] tcpRow =
					(EVRANODataSet.TcpPortRow[])ports[0].GetChildRows(
					dsConfiguration.Relations["Port_TcpPort"]);
				if (tcpRow.Length == 1)
				{
					// TCP and UDP share the host:port form and differ only in the scheme.
					sb.Append("tcp://");
					sb.Append(tcpRow[0].Address);
					sb.Append(":");
					sb.Append(tcpRow[0].Port);
					sb.Append("?protocol=");
					sb.Append(dataFormat);
					return sb.ToString();
				}

				//
				// UDP
				//
				EVRANODataSet.UdpPortRow[] udpRow =
					(EVRANODataSet.UdpPortRow[])ports[0].GetChildRows(
					dsConfiguration.Relations["Port_UdpPort"]);
				if (udpRow.Length == 1)
				{
					sb.Append("udp://");
					sb.Append(udpRow[0].Address);
					sb.Append(":");
					sb.Append(udpRow[0].Port);
					sb.Append("?protocol=");
					sb.Append(dataFormat);
					return sb.ToString();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/FormatTransportString: " + ex.Message);
			}
			return "";
		}

		/// <summary>
		/// Returns "rtd" for Rtd, the custom adapter type name for customized ports whose suite is
		/// of type Ascii, and an empty string otherwise.
		/// </summary>
		private string GetDataFormatString(EVRANODataSet.PortRow row)
		{
			try
			{
				if (row.Format == (byte)PortDataFormat.ERTD)
				{
					return "rtd";
				}
				else if (row.Format == (byte)PortDataFormat.CUSTOM)
				{
					//
					// Load Suite
					//
					EVRANODataSet.PackageSuiteRow suiteRow = this.GetPackageSuiteRow(row.SuiteID);
					// A SuiteID with no suite row, such as the -1 AddPort stores, leaves suiteRow
					// null and the format empty.
					if (suiteRow != null)
					{
						if (suiteRow.Type == (byte)PackageType.Ascii)
						{
							return @"EVRANO.EvranoCustomAdapter,EVRANO";
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetDataFormatString: " + ex.Message);
			}
			return string.Empty;
		}
		#endregion


		#region Multi-format support
		#region Package Suite/Package Collection
		/// <summary>
		/// Same numbering rule as NextDefaultPortName over names matching "Package %", where the
		/// pattern needs the space: "Package 2" and "Package 5" give "Package 6".
		/// </summary>
		public string NextDefaultPackageName()
		{
			int index = 0;
			try
			{
				EVRANODataSet.PackageRow[] packages =
					(EVRANODataSet.PackageRow[])dsConfiguration.Package.Select("Name like 'Package %'");

				foreach (EVRANODataSet.PackageRow package in packages)
				{
					string name = package.Name;
					int cur = int.Parse(name.Substring(name.LastIndexOf(' ')));
					if (cur > index)
					{
						index = cur;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/NextDefaultPackageName: " + ex.Message);
			}
			return "Package " + (++index); // 1 = +1
		}

		/// <summary>
		/// Same rule for suites named "New Suite…"; with no such suite the result is "New Suite 1".
		/// </summary>
		public string NextDefaultPackageSuiteName()
		{
			int index = 0;
			try
			{
				EVRANODataSet.PackageSuiteRow[] suites =
					(EVRANODataSet.PackageSuiteRow[])dsConfiguration.PackageSuite.Select("Name like 'New Suite%'");

				foreach (EVRANODataSet.PackageSuiteRow suite in suites)
				{
					string name = suite.Name;
					int cur = int.Parse(name.Substring(name.LastIndexOf(' ')));
					if (cur > index)
					{
						index = cur;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/NextDefaultPackageSuiteName: " + ex.Message);
			}
			return "New Suite " + (++index); // 1 = +1
		}

		///////////////////////////////////////////////////////////////////
		public void AcceptChanges(DataGroup group)
		{
			//
			// Save
			//
			try
			{
				if (dsConfiguration.HasChanges())
				{
					if (group == DataGroup.All)
					{
						dsConfiguration.AcceptChanges();
					}
					else if (group == DataGroup.Sheet)
					{
						dsConfiguration.Sheet.AcceptChanges();
					}
					
					if (group == DataGroup.Package)
					{
						dsConfiguration.PackageSuite.AcceptChanges();
						dsConfiguration.Package.AcceptChanges();
						dsConfiguration.PackageField.AcceptChanges();
						dsConfiguration.PackageMap.AcceptChanges();
						dsConfiguration.Mapping.AcceptChanges();
					}
					else if (group == DataGroup.Port)
					{
						dsConfiguration.Port.AcceptChanges();
						dsConfiguration.SerialPort.AcceptChanges();
						dsConfiguration.UdpPort.AcceptChanges();
						dsConfiguration.TcpPort.AcceptChanges();
					}
					else if (group == DataGroup.Range)
					{
						dsConfiguration.DataRange.AcceptChanges();
						dsConfiguration.Mapping.AcceptChanges();
						dsConfiguration.Header.AcceptChanges();
						dsConfiguration.PackageMap.AcceptChanges();
					}
					else if (group == DataGroup.DataMap)
					{
						dsConfiguration.PackageMap.AcceptChanges();
						dsConfiguration.Mapping.AcceptChanges();
					}
					else if (group == DataGroup.Display)
					{
						dsConfiguration.Key.AcceptChanges();
						dsConfiguration.Command.AcceptChanges();
					}
					else if (group == DataGroup.Header)
					{
						dsConfiguration.Header.AcceptChanges();
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AcceptChanges: " + ex.Message);
			}
		}

		/// <summary>
		/// Mirror of AcceptChanges using RejectChanges: the same groups map to the same tables, and
		/// pending additions, edits and deletions in them return to their last committed state.
		/// Setting objects built from rejected rows, such as SheetSetting or PortSetting, are not
		/// touched here.
		/// </summary>
		internal void CancelChange(DataGroup group)
		{
			try
			{
				if (dsConfiguration.HasChanges())
				{
					if (group == DataGroup.All)
					{
						dsConfiguration.RejectChanges();
					}
					else if (group == DataGroup.Sheet)
					{
						dsConfiguration.Sheet.RejectChanges();
					}

					if (group == DataGroup.Package)
					{
						dsConfiguration.PackageSuite.RejectChanges();
						dsConfiguration.Package.RejectChanges();
						dsConfiguration.PackageField.RejectChanges();
						dsConfiguration.PackageMap.RejectChanges();
						dsConfiguration.Mapping.RejectChanges();
					}
					else if (group == DataGroup.Port)
					{
						dsConfiguration.Port.RejectChanges();
						dsConfiguration.SerialPort.RejectChanges();
						dsConfiguration.UdpPort.RejectChanges();
						dsConfiguration.TcpPort.RejectChanges();
					}
					else if (group == DataGroup.Range)
					{
						dsConfiguration.DataRange.RejectChanges();
						dsConfiguration.Mapping.RejectChanges();
						dsConfiguration.Header.RejectChanges();
						dsConfiguration.PackageMap.RejectChanges();
					}
					else if (group == DataGroup.DataMap)
					{
						dsConfiguration.PackageMap.RejectChanges();
						dsConfiguration.Mapping.RejectChanges();
					}
					else if (group == DataGroup.Display)
					{
						dsConfiguration.Key.RejectChanges();
						dsConfiguration.Command.RejectChanges();
					}
					else if (group == DataGroup.Header)
					{
						dsConfiguration.Header.RejectChanges();
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/CancelSheetChange: " + ex.Message);
			}
		}
		#endregion

		#region Package Fill in
		/// <summary>
		/// Wraps the suite row with that ID in a PackageSuiteSetting; null when no row or more than
		/// one matches.
		/// </summary>
		internal PackageSuiteSetting GeneratePackageSuite(int suiteID)
		{
			PackageSuiteSetting suite = null;
			try
			{
				EVRANODataSet.PackageSuiteRow[] rows = (EVRANODataSet.PackageSuiteRow[])dsConfiguration.PackageSuite.Select(
					string.Format("ID = {0}", suiteID));
				if (rows.Length != 1)
				{
					Trace.WriteLine("Error");
				}
				else
				{
					//
					// Suite Information
					//
					suite = new PackageSuiteSetting(rows[0]);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/: " + ex.Message);
			}
			return suite;
		}
		#endregion

		#region Package Suite
		/// <summary>
		/// Adds a field row from a setting, taking its length from the mask's character count and
		/// starting it at offset 0: mask "AAAA" gives length 4. A null Mask throws and the method
		/// returns null.
		/// </summary>
		public EVRANODataSet.PackageFieldRow AddPackageFieldRow(EVRANODataSet.PackageRow packageRow,
			PackageFieldSetting field)
		{
			try
			{
				return dsConfiguration.PackageField.AddPackageFieldRow(
					field.Index, packageRow, field.Mask, field.Name,
					(short)field.Mask.Length, 0/* default offset */, field.Value);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Adds a blank placeholder field: index -1, empty mask, name and value, and length and
		/// offset 0.
		/// </summary>
		public EVRANODataSet.PackageFieldRow AddPackageFieldRow(EVRANODataSet.PackageRow packageRow)
		{
			try
			{
				return dsConfiguration.PackageField.AddPackageFieldRow(-1, packageRow, "", "", 0, 0, "");
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Appends a package to a suite with index one past its current package count, so a suite
		/// holding two packages gives index 3; the name comes from NextDefaultPackageName.
		/// </summary>
		public EVRANODataSet.PackageRow AddPackageRow(EVRANODataSet.PackageSuiteRow suiteRow)
		{
			try
			{
				EVRANODataSet.PackageRow[] rows =
					(EVRANODataSet.PackageRow[])suiteRow.GetChildRows("PackageSuite_Package");
				int index = rows == null ? 1 : (rows.Length + 1);
				
				return dsConfiguration.Package.AddPackageRow(NextDefaultPackageName(), suiteRow, (short)index, 0);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Adds a package map row for the range with package ID -1 and type Mapping.
		/// </summary>
		public EVRANODataSet.PackageMapRow AddPackageMapRow(RangeSetting rangeSetting)
		{
			try
			{
				return dsConfiguration.PackageMap.AddPackageMapRow(rangeSetting.Row, -1, (byte)MappingType.Mapping);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Adds a header to the current sheet's current range, so SetCurrentSheet must have run.
		/// The title is read from the cached titles at the range's ColumnIndex plus index, minus
		/// one, and the header gets Index index + 1: with ColumnIndex 2 and index 3 the title at 4
		/// is used and the header's Index is 4.
		/// </summary>
		public EVRANODataSet.HeaderRow AddHeaderRow(short index)
		{
			try
			{
				//
				// Default Value
				//
				int position = currentSheet.CurrentRange.DataRangeLocation.ColumnIndex + index; 
				string columnTitle = 
					Globals.Document.GetCachedTitle(currentSheet.CurrentRange, position - 1);
				return dsConfiguration.Header.AddHeaderRow(columnTitle, 25/*DefaultHeaderSize*/,
					currentSheet.CurrentRange.Row, (short)(index + 1));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Deletes every PackageMap row pointing at the package, then the package row; false when
		/// the ID matches no row or several, or on error. The deletions stay pending until the
		/// matching group is committed.
		/// </summary>
		public bool RemovePackage(object package)
		{
			try
			{
				PackageSetting ps = (PackageSetting)package;
				EVRANODataSet.PackageRow[] rows = (EVRANODataSet.PackageRow[])dsConfiguration.Package.Select(
					string.Format(@"ID = {0}", ps.ID));
				if (rows.Length != 1)
				{
					return false;
				}

				//
				// Remove Map
				//
				EVRANODataSet.PackageMapRow[] maps = (EVRANODataSet.PackageMapRow[])dsConfiguration.PackageMap.Select(
					string.Format(@"PackageID = {0}", rows[0].ID));
				foreach (EVRANODataSet.PackageMapRow map in maps)
				{
					map.Delete();
				}

				rows[0].Delete();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/RemovePackage: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every new suite of type Ascii comes with one package at index 1.
		/// </summary>
		internal PackageSuiteSetting AddPackageSuite()
		{
			try
			{
				EVRANODataSet.PackageSuiteRow packageSuiteRow = 
					dsConfiguration.PackageSuite.AddPackageSuiteRow(NextDefaultPackageSuiteName(), (byte)PackageType.Ascii);

				// The first package is added with index 1 right after the suite, so
				// AddPackageRow's count-based numbering continues from 2.
				dsConfiguration.Package.AddPackageRow(NextDefaultPackageName(), packageSuiteRow, 1, 0);

				return new PackageSuiteSetting(packageSuiteRow);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddPackageSuite: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Deletes the PackageMap rows of every package in the suite, then the suite row; false
		/// when the suite is not found exactly once.
		/// </summary>
		internal bool RemovePackageSuite(PackageSuiteSetting suite)
		{
			try
			{
				EVRANODataSet.PackageSuiteRow[] rows = (EVRANODataSet.PackageSuiteRow[])dsConfiguration.PackageSuite.Select(
					string.Format(@"ID = {0}", suite.ID));
				if (rows.Length != 1)
				{
					return false;
				}

				//
				// Remove Package
				//
				EVRANODataSet.PackageRow[] packageRows = (EVRANODataSet.PackageRow[])dsConfiguration.Package.Select(
					string.Format(@"SuiteID = {0}", suite.ID));
				foreach (EVRANODataSet.PackageRow packageRow in packageRows)
				{
					//
					// Remove Packable Item
					//
					EVRANODataSet.PackageMapRow[] packs = (EVRANODataSet.PackageMapRow[])dsConfiguration.PackageMap.Select(
						string.Format(@"PackageID = {0}", packageRow.ID));
					if (packs.Length != 0)
					{
						foreach (EVRANODataSet.PackageMapRow pack in packs)
						{
							pack.Delete();
						}
					}
				}

				rows[0].Delete();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/RemovePackageSuite: " + ex.Message);
				return false;
			}
			return true;
		}
		#endregion

		#region Package Items
		/// <summary>
		/// Links a header to a package map, with -1 and false as the remaining values.
		/// </summary>
		internal EVRANODataSet.MappingRow AddMappingRow(EVRANODataSet.PackageMapRow packageMapRow, EVRANODataSet.HeaderRow headerRow)
		{
			try
			{
				return dsConfiguration.Mapping.AddMappingRow(
					packageMapRow, -1, headerRow, false);

			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddDataMapRow: " + ex.Message);
			}
			return null;
		}
		#endregion
		#endregion

		#region Key
		/// <summary>
		/// Appends a key to the range with a 0-based index equal to the current key count and a
		/// 1-based name: a range with two keys gives index 2, name "Key 3" and hot key 0.
		/// </summary>
		internal EVRANODataSet.KeyRow AddKeyRow(RangeSetting range)
		{
			try
			{
				short index = (short)range.Row.GetKeyRows().Length;
				string name = "Key " + (index + 1);
				return dsConfiguration.Key.AddKeyRow(name, index, range.Row, 0);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddKeyRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Copies a key's name, index and hot key under the given range, then copies each of its
		/// commands field by field onto the new key. The copies keep the source's indexes and port
		/// IDs, so cloning into the same range gives two keys with the same index.
		/// </summary>
		internal EVRANODataSet.KeyRow CloneKeySetting(RangeSetting range, EVRANODataSet.KeyRow keyRow)
		{
			try
			{
				EVRANODataSet.KeyRow newKeyRow = dsConfiguration.Key.AddKeyRow(keyRow.Name,
					keyRow.Index, range.Row, keyRow.HotKey);

				// Command
				EVRANODataSet.CommandRow[] commands = keyRow.GetCommandRows();
				foreach (EVRANODataSet.CommandRow command in commands)
				{
					dsConfiguration.Command.AddCommandRow(newKeyRow, command.Index, 
						command.PortID, command.Type, command.HeaderID1, command.Sort1, 
						command.HeaderID2, command.Sort2, command.HeaderID3, command.Sort3, 
                        command.RecordCount, command.HoldingTime, command.SignNumber, 
                        command.SignDimming, command.DisplayMode, command.DisplayTimes, 
                        command.DeleteSequence, command.SourceDrive, command.SourceLibrary, 
                        command.SourceSequence, command.SourceFrame, command.DestinationDrive, 
                        command.DestinationLibrary, command.DestinationSequence, 
                        command.DestinationFrame);
				}

				return newKeyRow;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddKeyRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Deletes the key's commands before the key row itself; false when an exception occurs.
		/// </summary>
		internal bool RemoveKey(KeySetting keySetting)
		{
			try
			{
				//
				// Remove Command
				//
				EVRANODataSet.CommandRow[] commands = keySetting.Row.GetCommandRows();
				foreach (EVRANODataSet.CommandRow command in commands)
				{
					command.Delete();
				}

				keySetting.Row.Delete();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/RemoveKey: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns a KeySetting only when exactly one key row has the ID.
		/// </summary>
		internal KeySetting GetKey(int keyID)
		{
			try
			{
				EVRANODataSet.KeyRow[] rows = (EVRANODataSet.KeyRow[])dsConfiguration.Key.Select(
					string.Format(@"ID = {0}", keyID));
				if (rows.Length != 1)
				{
					return null;
				}

				return new KeySetting(rows[0]);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/RemoveKey: " + ex.Message);
			}
			return null;
		}
		#endregion

		#region Command
		/// <summary>
		/// Creates a Single command for the key. Index is the key's command count taken before the
		/// new row is added, so commands number from 0: a key with three commands gives the new one
		/// index 3.
		/// </summary>
		internal EVRANODataSet.CommandRow AddCommandRow(EVRANODataSet.KeyRow keyRow)
		{
			try
			{
				//
				// Initial
				//
				EVRANODataSet.CommandRow commandRow = dsConfiguration.Command.NewCommandRow();
				commandRow.KeyRow = keyRow;
				commandRow.Type = (int)CommandType.Single;
				commandRow.Index = (short)keyRow.GetCommandRows().Length;

				dsConfiguration.Command.AddCommandRow(commandRow);
				
				return commandRow;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/AddDataMapRow: " + ex.Message);
			}
			return null;
		}
		#endregion

		#region Getter/Setter
		/// <summary>
		/// Names of all suite rows in table order. A row deleted but not yet committed throws when
		/// its Name is read, and the method then returns null.
		/// </summary>
		public ArrayList GetPackageSuiteList()
		{
			try
			{
				ArrayList list = new ArrayList();
				foreach (EVRANODataSet.PackageSuiteRow row in dsConfiguration.PackageSuite.Rows)
				{
					list.Add(row.Name);
				}
				return list;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageSuiteList: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Names of all package rows across every suite, in table order, with the same null result
		/// when a deleted row is met.
		/// </summary>
		public ArrayList GetPackageList()
		{
			try
			{
				ArrayList list = new ArrayList();
				foreach (EVRANODataSet.PackageRow row in dsConfiguration.Package.Rows)
				{
					list.Add(row.Name);
				}
				return list;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageSuiteList: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Wraps each key row of the range in a KeySetting, in the order GetKeyRows returns them;
		/// null for a null range.
		/// </summary>
		public List<KeySetting> GetKeyList(RangeSetting range)
		{
			try
			{
				if (range == null)
				{
					return null;
				}

				List<KeySetting> keyList = new List<KeySetting>();
				if (keyList == null)
				{
					return null;
				}

				EVRANODataSet.KeyRow[] rows = range.Row.GetKeyRows();
				foreach (EVRANODataSet.KeyRow row in rows)
				{
					keyList.Add(new KeySetting(row));
				}
				return keyList;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetKeyList: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Finds the package by name, taking the first match, and returns its field names; null
		/// when no package has that name.
		/// </summary>
		internal ArrayList GetPackageFieldList(string package)
		{
			try
			{
				EVRANODataSet.PackageRow packageRow = GetPackageRow(package);
				if (packageRow == null)
				{
					return null;
				}
				EVRANODataSet.PackageFieldRow[] rows = (EVRANODataSet.PackageFieldRow[])dsConfiguration.PackageField.Select(
					@"PackageID = " + packageRow.ID);
				
				ArrayList list = new ArrayList();
				foreach (EVRANODataSet.PackageFieldRow row in rows)
				{
					list.Add(row.Name);
				}

				return list;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldList: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Fields of a package at or after offset, sorted by ascending Offset.
		/// </summary>
		internal EVRANODataSet.PackageFieldRow[] GetPackageFieldList(int packageID, short offset)
		{
			try
			{
				return (EVRANODataSet.PackageFieldRow[])dsConfiguration.PackageField.Select(
					string.Format("PackageID = {0} and Offset >= {1}", packageID, offset), "Offset asc");;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldList: " + ex.Message);
			}
			return null;
		}

		internal EVRANODataSet.PackageMapRow[] GetPackageMapList(int packageID)
		{
			try
			{
				return (EVRANODataSet.PackageMapRow[])dsConfiguration.PackageMap.Select(
					string.Format("PackageID = {0}", packageID)); ;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldList: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the first suite with that name; unlike the port lookups, a duplicated name is
		/// not rejected.
		/// </summary>
		internal EVRANODataSet.PackageSuiteRow GetPackageSuiteRow(string name)
		{
			try
			{
				EVRANODataSet.PackageSuiteRow[] rows = (EVRANODataSet.PackageSuiteRow[])dsConfiguration.PackageSuite.Select(
					"Name = '" + EscapeFilterValue(name) + "'");

				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageSuiteRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Suite by ID, first match or null; GetDataFormatString uses it to resolve a port's
		/// SuiteID.
		/// </summary>
		internal EVRANODataSet.PackageSuiteRow GetPackageSuiteRow(int suiteID)
		{
			try
			{
				EVRANODataSet.PackageSuiteRow[] rows = (EVRANODataSet.PackageSuiteRow[])dsConfiguration.PackageSuite.Select(
					"ID = " + suiteID);

				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageSuiteRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// First package with that name, or null; GetPackageFieldList(string) goes through it.
		/// </summary>
		internal EVRANODataSet.PackageRow GetPackageRow(string name)
		{
			try
			{
				EVRANODataSet.PackageRow[] rows = (EVRANODataSet.PackageRow[])dsConfiguration.Package.Select(
					"Name = '" + EscapeFilterValue(name) + "'");
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Package by ID, first match or null.
		/// </summary>
		internal EVRANODataSet.PackageRow GetPackageRow(int packageID)
		{
			try
			{
				EVRANODataSet.PackageRow[] rows = (EVRANODataSet.PackageRow[])dsConfiguration.Package.Select(
					"ID = " + packageID);
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Field lookup by package ID and name, with quotes escaped; first match or null.
		/// </summary>
		internal EVRANODataSet.PackageFieldRow GetPackageFieldRow(int packageID, string name)
		{
			try
			{
				string FilterCondition = string.Format(@"PackageID = {0} and Name = '{1}'",
					packageID, EscapeFilterValue(name));
				EVRANODataSet.PackageFieldRow[] rows = (EVRANODataSet.PackageFieldRow[])dsConfiguration.PackageField.Select(
					FilterCondition);
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Field lookup where both the package ID and the field ID must match.
		/// </summary>
		internal EVRANODataSet.PackageFieldRow GetPackageFieldRow(int packageID, int fieldID)
		{
			try
			{
				string FilterCondition = string.Format(@"PackageID = {0} and ID = {1}",
					packageID, fieldID);
				EVRANODataSet.PackageFieldRow[] rows = (EVRANODataSet.PackageFieldRow[])dsConfiguration.PackageField.Select(
					FilterCondition);
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Header by its own ID, first match or null.
		/// </summary>
		internal EVRANODataSet.HeaderRow GetHeaderRow(int headerID)
		{
			try
			{
				string FilterCondition = string.Format(@"ID = {0}", headerID);
				EVRANODataSet.HeaderRow[] rows = (EVRANODataSet.HeaderRow[])dsConfiguration.Header.Select(
					FilterCondition);
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Header of a range by its position Index, as numbered by Initialize, SetCurrentSheet and
		/// UpdateColumns.
		/// </summary>
		internal EVRANODataSet.HeaderRow GetHeaderRow(int rangeID, int index)
		{
			try
			{
				string FilterCondition = string.Format(@"DataRangeID = {0} and Index = {1}", rangeID, index);
				EVRANODataSet.HeaderRow[] rows = (EVRANODataSet.HeaderRow[])dsConfiguration.Header.Select(
					FilterCondition);
				
				if (rows.Length > 0)
				{
					return rows[0];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetPackageFieldRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Null unless exactly one command has the ID.
		/// </summary>
		internal EVRANODataSet.CommandRow GetCommandRow(int commandID)
		{
			try
			{
				EVRANODataSet.CommandRow[] rows = (EVRANODataSet.CommandRow[])dsConfiguration.Command.Select(
					string.Format(@"ID = {0}", commandID));
				if (rows.Length != 1)
				{
					return null;
				}

				return rows[0];
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetCommandRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// The mapping between one package map and one header; null when none or several exist.
		/// </summary>
		internal EVRANODataSet.MappingRow GetMappingRow(EVRANODataSet.PackageMapRow packageMapRow,
			EVRANODataSet.HeaderRow headerRow)
		{
			try
			{
				EVRANODataSet.MappingRow[] rows = (EVRANODataSet.MappingRow[])dsConfiguration.Mapping.Select(
					string.Format(@"PackageMapID = {0} and HeaderID = {1}",
					packageMapRow.ID, headerRow.ID));
				if (rows.Length != 1)
				{
					return null;
				}

				return rows[0];
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetCommandRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// All mappings that use the header, across every package map.
		/// </summary>
		internal EVRANODataSet.MappingRow[] GetMappingRows(EVRANODataSet.HeaderRow headerRow)
		{
			try
			{
				return (EVRANODataSet.MappingRow[])dsConfiguration.Mapping.Select(
					string.Format(@"HeaderID = {0}", headerRow.ID));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetCommandRow: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Collects the IDs of the range's keys into a comma list and selects every command whose
		/// KeyID is in it: keys 3, 5 and 8 give the filter "KeyID in (3,5,8)". A range with no keys
		/// returns null rather than an empty array.
		/// </summary>
		internal EVRANODataSet.CommandRow[] GetCommandRows(int rangeID)
		{
			try
			{
				EVRANODataSet.KeyRow[] keyRows = (EVRANODataSet.KeyRow[])dsConfiguration.Key.Select(
					string.Format(@"DataRangeID = {0}", rangeID));
				StringBuilder builder = new StringBuilder();
				foreach (EVRANODataSet.KeyRow keyRow in keyRows)
				{
					if (builder.Length > 0)
					{
						builder.Append(",");
					}
					builder.Append(keyRow.ID);
				}
				if (builder.Length == 0)
				{
					return null;
				}

				return (EVRANODataSet.CommandRow[])dsConfiguration.Command.Select(
					string.Format(@"KeyID in ({0})", builder.ToString()));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/GetCommandRows: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Applies an edited column list to a range. Each header in current gets Index 1, 2, 3 … in
		/// list order, and headers without a row get a new Header row. Headers of org whose row is
		/// still Unchanged afterwards are deleted as removed columns, which depends on the first
		/// loop having written Index on every kept row. The Range group is then committed, and if
		/// anything was touched the range's title and data are redrawn in Excel.
		/// </summary>
		internal void UpdateColumns(RangeSetting parent, Header[] org, Header[] current)
		{
			try
			{
				bool dirty = false;
				short index = 1;
				foreach (Header column in current)
				{
					if (column.Row != null)
					{
						column.Row.Index = index;
						if (!dirty)
						{
							dirty = true;
						}
					}
					else
					{
						//
						// Add Column
						//
						column.Row = dsConfiguration.Header.AddHeaderRow(column.Title, column.Size, parent.Row, index);
						if (!dirty)
						{
							dirty = true;
						}
					}
					index++;
				}

				//
				// Remove Obsolete Items
				//
				foreach (Header column in org)
				{
					if (column.Row.RowState == DataRowState.Unchanged)
					{
						//
						// Remove
						//
						column.Row.Delete();
						if (!dirty)
						{
							dirty = true;
						}
					}
				}

				//
				// Save
				//
				AcceptChanges(DataGroup.Range);

				// dirty is true whenever current holds any header or an old row was removed, so
				// only an empty current with nothing removed skips the refresh.
				if (dirty)
				{
					Globals.MessageDispatcher.DispatchRefreshTitleMessage2Excel(parent, new UpdateRange(parent, true));
					Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(parent, new UpdateRange(parent, false));
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Configuration/UpdateColumns: " + ex.Message);
			}
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal: a'b
		/// becomes a''b. Null is returned as null, which string.Format or concatenation then
		/// renders as the empty literal ''.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
		#endregion
		#region Component Code
		/// 
		/// Required designer variable.
		/// 
		private System.ComponentModel.IContainer components;


		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		private void InitializeComponent()
		{
			this.dsConfiguration = new EVRANO.General.EVRANODataSet();
			((System.ComponentModel.ISupportInitialize)(this.dsConfiguration)).BeginInit();
			// 
			// dsConfiguration
			// 
			this.dsConfiguration.DataSetName = "EVRANODataSet";
			this.dsConfiguration.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			((System.ComponentModel.ISupportInitialize)(this.dsConfiguration)).EndInit();
		}

        /// <summary>
        /// Created by InitializeComponent in both constructors and holds every table this class
        /// reads and writes; being public, code outside this class can change the tables directly
        /// without going through these helpers.
        /// </summary>
        public General.EVRANODataSet dsConfiguration;
        #endregion


        #region IDisposable Members

        /// <summary>
        /// A call made through IDisposable, such as the end of a using block, reaches this method
        /// and disposes only the DataSet.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (dsConfiguration != null)
            {
                dsConfiguration.Dispose();
            }
        }

        #endregion
    }
}
