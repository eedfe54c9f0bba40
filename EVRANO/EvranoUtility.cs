/*
 * Converts Excel column letters and cell references such as "C10" into numeric indices, packs a
 * Color into the integer Excel uses for colors, writes an ITF template file describing one field
 * per cell of a range, and turns WinForms key data into display text. GetModifiers and GetKey each
 * produce part of a key description, and FormatKeyString joins those parts into text such as "Ctrl
 * + Alt + S". CreateItfFile reads the range's command rows from Globals.Configuration to decide
 * how many data rows the template describes.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using EVRANO.General;

using Excel = Microsoft.Office.Interop.Excel;

namespace EVRANO
{
	/// <summary>
	/// Utility methods specific to EVRANO.
	/// </summary>
	public class EvranoUtility
	{
		/// <summary>
		/// Transfer Excel label to column index (e,g, "D" to 4)
		/// </summary>
		/// <param name="label">Excel column label</param>
		/// <returns>column index, -1 indicates error</returns>
		public static int LabelToIndex(string label)
		{
			// Uppercasing lets "d" and "D" both give 4; a single letter maps as its offset from
			// 'A' plus one, so "A" is 1 and "Z" is 26.
			label = label.ToUpper();
			if (1 == label.Length)
			{
				return label[0] - 'A' + 1;
			}
			else if (2 == label.Length)
			{
				// Columns beyond "IV" are rejected, so two-letter labels always give 27 to 256.
				if (label[0] > 'I' || (label[0] == 'I' && label[1] > 'V'))
				{
					// error excel ranges
					return -1;
				}
				// Two letters map as first*26 + second, so "AA" is 1*26 + 1 = 27 and "IV" is 9*26
				// + 22 = 256, the largest value accepted here.
				return (label[0] - 'A' + 1) * 26 + (label[1] - 'A' + 1);
			}
			else
			{
				// error excel column range
				return -1;
			}
		}

		/// <summary>
		/// Determines the column and row indices depending on the input cell reference or name.
		/// </summary>
		/// <param name="label">The cell reference or name.</param>
		/// <param name="columnIndex">Out parameter, upon successful execution the column index.</param>
		/// <param name="rowIndex">Out parameter, upon successful execution the row index.</param>
		/// <returns>
		/// True if input parameter is in proper format, false otherwise.
		/// </returns>
		public static bool ParseExcelLabel(string label, out int columnIndex, out int rowIndex)
		{
			// The out parameters must be assigned on every path, including the catch, so they are
			// set before the try.
			columnIndex = rowIndex = 0;

			try
			{
				columnIndex = rowIndex = 0;

				// The pattern is anchored only at the start, so it takes leading letters and the
				// digits right after them; any text after those digits is not examined, and
				// "B12:C3" reads as B12.
				Regex re = new Regex("^([a-zA-Z]+)([0-9]+)");

				// Uppercasing before matching lets the two-letter bound below compare against
				// uppercase 'I' and 'V' only.
				label = label.ToUpper();

				Match m = re.Match(label);
				if (false == m.Success)
				{
					return false;
				}

				Group gColumn, gRow;
				gColumn = m.Groups[1];
				gRow = m.Groups[2];

				string columnLabel = gColumn.ToString();
				string rowLabel = gRow.ToString();

				// This is the same "IV" bound that LabelToIndex applies, so accepted columns run
				// from 1 to 256: "IV5" gives column 256, row 5, while "IW5" and "AAA5" return
				// false.
				if (columnLabel.Length > 2)
				{
					// error excel range
					return false;
				}
				else if (columnLabel.Length == 2)
				{
					if (columnLabel[0] > 'I' || (columnLabel[0] == 'I' && columnLabel[1] > 'V'))
					{
						// error excel range
						return false;
					}
				}

				// Worked example: "c10" becomes "C10", with the groups "C" and "10", giving column
				// 3 and row 10.
				columnIndex = EvranoUtility.LabelToIndex(columnLabel);
				// The row group holds only digits, so int.Parse fails only on overflow; the catch
				// then returns false, and columnIndex already holds its parsed value.
				rowIndex = int.Parse(rowLabel);
			}
			catch (Exception ex)
			{
				// Errors are traced rather than thrown, so the caller sees only the false result.
				Trace.WriteLine(ex.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Packs the color as 0x00BBGGRR, with red in the low byte, and drops alpha. For example,
		/// pure red (255, 0, 0) gives 255, and pure blue gives 0xFF0000, which is 16711680.
		/// </summary>
		internal static int Color2ExcelInt(Color color)
		{
			int intColor = color.B; // offset 0x0010, 0x00FF0000
			intColor <<= 8;
			intColor += color.G; // offset, 0x0008, 0x0000FF00
			intColor <<= 8;
			intColor += color.R; // offset 0x0000, 0x000000FF

			return intColor;
		}

		/// <summary>
		/// Writes an INI-style template: a [TEMPLATE] section with NUMFIELDS, then one [FIELDn]
		/// section per cell, numbered from 1. The cells are the header row, then the current row,
		/// then maxRows data rows, each with ColumnCount cells. Each section carries the column
		/// title and size. Any exception is traced and rethrown to the caller.
		/// </summary>
		internal static void CreateItfFile(RangeSetting setting, string path)
		{
			StreamWriter itf = null;
			try
			{
				itf = new StreamWriter(path);

				if (null == itf)
				{
					return;
				}

				// When ColumnCount disagrees with the Columns array, the file is still created but
				// holds only a blank line and no sections, because every loop below indexes
				// Columns by ColumnCount.
				if (setting.ColumnCount != setting.Columns.Length)
				{
					itf.Write(itf.NewLine);
					itf.Close();
					return;
				}

				// maxRows ends as the largest RecordCount among this range's Scrolling, Paging and
				// Grouping commands. Other command types are ignored, and if none of these types
				// is present it stays 0.
				int maxRows = 0;

				EVRANO.General.EVRANODataSet.CommandRow[] cmdRows = Globals.Configuration.GetCommandRows(setting.ID);

				// A null command array gives a default of 4 data rows.
				if (null == cmdRows)
				{
					maxRows = 4;
				}
				else
				{
					foreach (EVRANO.General.EVRANODataSet.CommandRow cmdRow in cmdRows)
					{
						switch (cmdRow.Type)
						{
							case (int)CommandType.Scrolling:
							case (int)CommandType.Paging:
							case (int)CommandType.Grouping:
								if (cmdRow.RecordCount > maxRows)
								{
									maxRows = cmdRow.RecordCount;
								}
								break;
							default:
								break;
						}
					}
				}

				itf.Write("[TEMPLATE]");
				itf.WriteLine();
				itf.Write("DESCRIPTION=EVRANO");
				itf.WriteLine();
				itf.Write("NUMFIELDS=");
				// The two extra rows cover the header row and the current row. For example, 3
				// columns with maxRows 4 give (4 + 2) * 3 = 18 fields.
				itf.Write((maxRows + 2) * setting.ColumnCount);
				itf.WriteLine();

				// Header fields take numbers 1 to ColumnCount.
				for (int i = 1; i <= setting.ColumnCount; i++)
				{
					itf.Write("[FIELD" + i + "]");
					itf.WriteLine();
					itf.Write("NAME=Header" + i + ":" + setting.Columns[i - 1].Title);
					itf.WriteLine();
					itf.Write("LENGTH=" + setting.Columns[i - 1].Size);
					itf.WriteLine();
					itf.Write("JUSTIFY=L");
					itf.WriteLine();
					itf.Write("SAMPLE_TEXT=");
					itf.WriteLine();
				}

				// Current-row fields follow, numbered ColumnCount + 1 to 2 * ColumnCount.
				for (int j = 1; j <= setting.ColumnCount; j++)
				{
					itf.Write("[FIELD" + (j + setting.ColumnCount) + "]");
					itf.WriteLine();
					itf.Write("NAME=CurRow-Col" + j + ":" + setting.Columns[j - 1].Title);
					itf.WriteLine();
					itf.Write("LENGTH=" + setting.Columns[j - 1].Size);
					itf.WriteLine();
					itf.Write("JUSTIFY=L");
					itf.WriteLine();
					itf.Write("SAMPLE_TEXT=");
					itf.WriteLine();
				}

				for (int i = 1; i <= maxRows; i++)
				{
					for (int j = 1; j <= setting.ColumnCount; j++)
					{
						// Data row i, column j is numbered (i + 1) * ColumnCount + j. With 3
						// columns, row 1 column 1 is field 7 and row 4 column 3 is field 18, so
						// the last number equals NUMFIELDS.
						itf.Write("[FIELD" + (((i + 1) * setting.ColumnCount) + j) + "]");
						itf.WriteLine();
						itf.Write("NAME=Row" + i + "-Col" + j + ":" + setting.Columns[j - 1].Title);
						itf.WriteLine();
						itf.Write("LENGTH=" + setting.Columns[j - 1].Size);
						itf.WriteLine();
						itf.Write("JUSTIFY=L");
						itf.WriteLine();
						itf.Write("SAMPLE_TEXT=");
						itf.WriteLine();
					}
				}

				// When a write throws, the catch traces the message and passes it on to the
				// caller, and the writer is closed all the same.
				itf.Close();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				// A bare throw rethrows the original exception with its stack trace intact.
				throw;
			}
			finally
			{
				// Calling Close on a StreamWriter that is already closed has no effect, so this
				// call does not conflict with the Close calls inside the try.
				if (itf != null) itf.Close();
			}

		}

		/// <summary>
		/// Returns the modifier codes from the passed keydata.
		/// </summary>
		/// <param name="keyData">The keydata.</param>
		/// <returns>
		/// An array of type string with the modifier codes.
		/// </returns>
		internal static string[] GetModifiers(Keys keyData)
		{
			// The array always has three slots: 0 for Shift, 1 for Ctrl and 2 for Alt, with an
			// empty string meaning the modifier is not held. FormatKeyString relies on exactly
			// this three-slot layout.
			string[] modifiers = new string[] { string.Empty, string.Empty, string.Empty };

			try
			{
				// Keys stores modifier flags in its high bits beside the key code, so each flag is
				// tested by masking. For example, Ctrl+Shift+A gives {"Shift", "Ctrl", ""}.
				if ((keyData & Keys.Shift) == Keys.Shift)
				{
					modifiers[0] = "Shift";
				}
				if ((keyData & Keys.Control) == Keys.Control)
				{
					modifiers[1] = "Ctrl";
				}
				if ((keyData & Keys.Alt) == Keys.Alt)
				{
					modifiers[2] = "Alt";
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("KeystrokeTrapperBox/SetModifiers: " + ex.Message);
			}

			return modifiers;
		}

		/// <summary>
		/// Returns the key code from the passed keydata.
		/// </summary>
		/// <param name="keyData">The keydata.</param>
		/// <returns>A string containing the key code.</returns>
		internal static string GetKey(Keys keyData)
		{
			// The switch compares the whole keyData value, so a value that still carries modifier
			// bits matches no case. Only a plain key code yields a name.
			string keyValue = string.Empty;

			try
			{
				// Any key not listed leaves the result empty, and FormatKeyString then adds no key
				// part.
				switch (keyData)
				{
					case Keys.F1:
						keyValue = "F1";
						break;
					case Keys.F10:
						keyValue = "F10";
						break;
					case Keys.F11:
						keyValue = "F11";
						break;
					case Keys.F12:
						keyValue = "F12";
						break;
					case Keys.F13:
						keyValue = "F13";
						break;
					case Keys.F14:
						keyValue = "F14";
						break;
					case Keys.F15:
						keyValue = "F15";
						break;
					case Keys.F16:
						keyValue = "F16";
						break;
					case Keys.F17:
						keyValue = "F17";
						break;
					case Keys.F18:
						keyValue = "F18";
						break;
					case Keys.F19:
						keyValue = "F19";
						break;
					case Keys.F2:
						keyValue = "F2";
						break;
					case Keys.F20:
						keyValue = "F20";
						break;
					case Keys.F21:
						keyValue = "F21";
						break;
					case Keys.F22:
						keyValue = "F22";
						break;
					case Keys.F23:
						keyValue = "F23";
						break;
					case Keys.F24:
						keyValue = "F24";
						break;
					case Keys.F3:
						keyValue = "F3";
						break;
					case Keys.F4:
						keyValue = "F4";
						break;
					case Keys.F5:
						keyValue = "F5";
						break;
					case Keys.F6:
						keyValue = "F6";
						break;
					case Keys.F7:
						keyValue = "F7";
						break;
					case Keys.F8:
						keyValue = "F8";
						break;
					case Keys.F9:
						keyValue = "F9";
						break;
					// Key Codes 0-9
					case Keys.D0:
						keyValue = "0";
						break;
					case Keys.D1:
						keyValue = "1";
						break;
					case Keys.D2:
						keyValue = "2";
						break;
					case Keys.D3:
						keyValue = "3";
						break;
					case Keys.D4:
						keyValue = "4";
						break;
					case Keys.D5:
						keyValue = "5";
						break;
					case Keys.D6:
						keyValue = "6";
						break;
					case Keys.D7:
						keyValue = "7";
						break;
					case Keys.D8:
						keyValue = "8";
						break;
					case Keys.D9:
						keyValue = "9";
						break;
					// Key Codes A-Z
					case Keys.A:
						keyValue = "A";
						break;
					case Keys.B:
						keyValue = "B";
						break;
					case Keys.C:
						keyValue = "C";
						break;
					case Keys.D:
						keyValue = "D";
						break;
					case Keys.E:
						keyValue = "E";
						break;
					case Keys.F:
						keyValue = "F";
						break;
					case Keys.G:
						keyValue = "G";
						break;
					case Keys.H:
						keyValue = "H";
						break;
					case Keys.I:
						keyValue = "I";
						break;
					case Keys.J:
						keyValue = "J";
						break;
					case Keys.K:
						keyValue = "K";
						break;
					case Keys.L:
						keyValue = "L";
						break;
					case Keys.M:
						keyValue = "M";
						break;
					case Keys.N:
						keyValue = "N";
						break;
					case Keys.O:
						keyValue = "O";
						break;
					case Keys.P:
						keyValue = "P";
						break;
					case Keys.Q:
						keyValue = "Q";
						break;
					case Keys.R:
						keyValue = "R";
						break;
					case Keys.S:
						keyValue = "S";
						break;
					case Keys.T:
						keyValue = "T";
						break;
					case Keys.U:
						keyValue = "U";
						break;
					case Keys.V:
						keyValue = "V";
						break;
					case Keys.W:
						keyValue = "W";
						break;
					case Keys.X:
						keyValue = "X";
						break;
					case Keys.Y:
						keyValue = "Y";
						break;
					case Keys.Z:
						keyValue = "Z";
						break;
					case Keys.Add:
						keyValue = "Num Pad +";
						break;
					case Keys.Apps:
						keyValue = "Apps";
						break;
					case Keys.Attn:
						keyValue = "Attn";
						break;
					case Keys.Back:
						keyValue = "Back";
						break;
					case Keys.NumPad0:
						keyValue = "Num Pad 0";
						break;
					case Keys.NumPad1:
						keyValue = "Num Pad 1";
						break;
					case Keys.NumPad2:
						keyValue = "Num Pad 2";
						break;
					case Keys.NumPad3:
						keyValue = "Num Pad 3";
						break;
					case Keys.NumPad4:
						keyValue = "Num Pad 4";
						break;
					case Keys.NumPad5:
						keyValue = "Num Pad 5";
						break;
					case Keys.NumPad6:
						keyValue = "Num Pad 6";
						break;
					case Keys.NumPad7:
						keyValue = "Num Pad 7";
						break;
					case Keys.NumPad8:
						keyValue = "Num Pad 8";
						break;
					case Keys.NumPad9:
						keyValue = "Num Pad 9";
						break;
					case Keys.BrowserBack:
						keyValue = "BrowserBack";
						break;
					case Keys.BrowserFavorites:
						keyValue = "BrowserFavorites";
						break;
					case Keys.BrowserForward:
						keyValue = "BrowserForward";
						break;
					case Keys.BrowserHome:
						keyValue = "BrowserHome";
						break;
					case Keys.BrowserRefresh:
						keyValue = "BrowserRefresh";
						break;
					case Keys.BrowserSearch:
						keyValue = "BrowserSearch";
						break;
					case Keys.BrowserStop:
						keyValue = "BrowserStop";
						break;
					case Keys.Cancel:
						keyValue = "Cancel";
						break;
					case Keys.Capital:
						keyValue = "Capital";
						break;
					case Keys.Clear:
						keyValue = "Clear";
						break;
					case Keys.Crsel:
						keyValue = "Crsel";
						break;
					case Keys.Decimal:
						// Decimal and OemPeriod both give ".", so the text alone cannot tell these
						// two keys apart.
						keyValue = ".";
						break;
					case Keys.Delete:
						keyValue = "Del";
						break;
					case Keys.Divide:
						keyValue = "Num Pad /";
						break;
					case Keys.Down:
						keyValue = "Down Arraw";
						break;
					case Keys.End:
						keyValue = "End";
						break;
					// In Keys, Return and Enter share one value, so this single case covers both.
					case Keys.Return:
						keyValue = "Enter";
						break;
					case Keys.EraseEof:
						keyValue = "EraseEof";
						break;
					case Keys.Escape:
						keyValue = "Escape";
						break;
					case Keys.Execute:
						keyValue = "Execute";
						break;
					case Keys.Exsel:
						keyValue = "Exsel";
						break;
					case Keys.FinalMode:
						keyValue = "FinalMode";
						break;
					// In Keys, KanaMode shares its value with HanguelMode and HangulMode, so this
					// one case names all three.
					case Keys.KanaMode:
						keyValue = "HanguelMode";
						break;
					case Keys.HanjaMode:
						keyValue = "HanjaMode";
						break;
					case Keys.Help:
						keyValue = "Help";
						break;
					case Keys.Home:
						keyValue = "Home";
						break;
					case Keys.IMEAccept:
						keyValue = "IMEAccept";
						break;
					case Keys.IMEConvert:
						keyValue = "IMEConvert";
						break;
					case Keys.IMEModeChange:
						keyValue = "IMEModeChange";
						break;
					case Keys.IMENonconvert:
						keyValue = "IMENonconvert";
						break;
					case Keys.Insert:
						keyValue = "Insert";
						break;
					case Keys.JunjaMode:
						keyValue = "JunjaMode";
						break;
					case Keys.LaunchApplication1:
						keyValue = "LaunchApplication1";
						break;
					case Keys.LaunchApplication2:
						keyValue = "LaunchApplication2";
						break;
					case Keys.LaunchMail:
						keyValue = "LaunchMail";
						break;
					case Keys.LButton:
						keyValue = "LButton";
						break;
					case Keys.LControlKey:
						keyValue = "LControlKey";
						break;
					case Keys.Left:
						keyValue = "Left Arrow";
						break;
					case Keys.LineFeed:
						keyValue = "LineFeed";
						break;
					case Keys.LMenu:
						keyValue = "LMenu";
						break;
					case Keys.LShiftKey:
						keyValue = "LShiftKey";
						break;
					case Keys.LWin:
						keyValue = "LWin";
						break;
					case Keys.MButton:
						keyValue = "MButton";
						break;
					case Keys.MediaNextTrack:
						keyValue = "MediaNextTrack";
						break;
					case Keys.MediaPlayPause:
						keyValue = "MediaPlayPause";
						break;
					case Keys.MediaPreviousTrack:
						keyValue = "MediaPreviousTrack";
						break;
					case Keys.MediaStop:
						keyValue = "MediaStop";
						break;
					case Keys.Menu:
						keyValue = "Menu";
						break;
					case Keys.Multiply:
						keyValue = "Num Pad *";
						break;
					// In Keys, Next shares its value with PageDown, and Prior shares its value
					// with PageUp.
					case Keys.Next:
						keyValue = "Page Down";
						break;
					case Keys.NoName:
						keyValue = "NoName";
						break;
					case Keys.NumLock:
						keyValue = "Num Lock";
						break;
					case Keys.OemSemicolon:
						keyValue = ";";
						break;
					case Keys.OemBackslash:
						keyValue = "Oem102";
						break;
					case Keys.OemQuestion:
						keyValue = "/";
						break;
					case Keys.Oemtilde:
						keyValue = "Oem3";
						break;
					case Keys.OemOpenBrackets:
						keyValue = "[";
						break;
					case Keys.OemPipe:
						keyValue = "\\";
						break;
					case Keys.OemCloseBrackets:
						keyValue = "]";
						break;
					case Keys.OemQuotes:
						keyValue = "'";
						break;
					case Keys.Oem8:
						keyValue = "Oem8";
						break;
					case Keys.OemClear:
						keyValue = "OemClear";
						break;
					case Keys.Oemcomma:
						keyValue = ",";
						break;
					case Keys.OemMinus:
						keyValue = "-";
						break;
					case Keys.OemPeriod:
						keyValue = ".";
						break;
					case Keys.Oemplus:
						keyValue = "=";
						break;
					case Keys.Pa1:
						keyValue = "Pa1";
						break;
					case Keys.Packet:
						keyValue = "Packet";
						break;
					case Keys.Prior:
						keyValue = "Page Up";
						break;
					case Keys.Right:
						keyValue = "Right Arrow";
						break;
					case Keys.Space:
						keyValue = "Space";
						break;
					case Keys.Subtract:
						keyValue = "Num Pad -";
						break;
					case Keys.Tab:
						keyValue = "Tab";
						break;
					case Keys.Up:
						keyValue = "Up Arrow";
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("KeystrokeTrapperBox/SetKey: " + ex.Message);
			}

			return keyValue;
		}

		/// <summary>
		/// Joins the three modifier slots and the key, putting " + " only between non-empty parts.
		/// Trace: {"", "Ctrl", "Alt"} with "S" appends "", then "Ctrl" with no separator because
		/// the builder is still empty, then " + Alt", then " + S", giving "Ctrl + Alt + S".
		/// </summary>
		internal static string FormatKeyString(string[] keyModifiers, string key)
		{
			try
			{
				// Any array that is not in the three-slot layout from GetModifiers yields an empty
				// string.
				if (keyModifiers.Length != 3)
				{
					return string.Empty;
				}

				StringBuilder sb = new StringBuilder();

				sb.Append(keyModifiers[0]);

				// The separator is added only when text already exists and the next part is
				// non-empty; otherwise appending an empty part leaves the builder unchanged.
				if (sb.Length > 0 && keyModifiers[1].Length > 0)
				{
					sb.Append(" + ");
					sb.Append(keyModifiers[1]);
				}
				else
				{
					sb.Append(keyModifiers[1]);
				}

				if (sb.Length > 0 && keyModifiers[2].Length > 0)
				{
					sb.Append(" + ");
					sb.Append(keyModifiers[2]);
				}
				else
				{
					sb.Append(keyModifiers[2]);
				}

				if (sb.Length > 0 && key.Length > 0)
				{
					sb.Append(" + ");
					sb.Append(key);
				}
				else
				{
					sb.Append(key);
				}

				return sb.ToString();
			}
			catch (Exception ex)
			{
				// Exceptions, such as one raised by a null argument, are traced here, and the
				// method falls through to return an empty string.
				Trace.WriteLine("KeystrokeTrapperBox/SetText: " + ex.Message);
			}
			return string.Empty;
		}
	}
}
