// Stand-in for the Excel program: it opens a workbook folder, starts the document customization
// (EVRANO.dll beside it) the way the VSTO runtime starts it, and shows a plain window: the active
// sheet's cells, the sheet tabs, the command bars, the status bar and the actions pane. The same
// actions can be typed on standard input, one command a line (see README). Saving writes the
// sheets and cells into workbook.xml in the folder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Interop.Excel
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono Excel.exe WORKBOOK-FOLDER");
                return 2;
            }
            Run(args[0], Console.In, Console.Out);
            // As Excel's process does, closing ends every thread the customization left running.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// Opens the workbook, starts the customization and runs the window until it closes.
        /// </summary>
        internal static void Run(string folder, TextReader commands, TextWriter output)
        {
            Application application = new Application();
            Workbook workbook = new Workbook(application, Path.GetFullPath(folder));
            Storage.Open(workbook);
            using (Window window = new Window(workbook, commands, output))
            {
                IStartup customization = Start(application, workbook);
                window.Show(customization);
                System.Windows.Forms.Application.Run(window);
            }
        }

        /// <summary>
        /// Creates the customization's startup class with the runtime's service provider and
        /// initializes it, as the VSTO runtime does.
        /// </summary>
        private static IStartup Start(Application application, Workbook workbook)
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, "EVRANO.dll"));
            foreach (Type type in assembly.GetTypes())
            {
                if (typeof(IStartup).IsAssignableFrom(type) && type.IsDefined(typeof(StartupObjectAttribute), false))
                {
                    IStartup startup = (IStartup)Activator.CreateInstance(type, new Runtime(application, workbook));
                    startup.Initialize();
                    startup.FinishInitialization();
                    startup.InitializeDataBindings();
                    return startup;
                }
            }
            throw new InvalidOperationException("no startup class in " + assembly.Location);
        }
    }

    /// <summary>
    /// The runtime's services: the host items are the application and the open workbook.
    /// </summary>
    internal class Runtime : IRuntimeServiceProvider, IHostItemProvider
    {
        private readonly Application application;
        private readonly Workbook workbook;

        internal Runtime(Application application, Workbook workbook)
        {
            this.application = application;
            this.workbook = workbook;
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IHostItemProvider) ? this : null;
        }

        public void GetHostObject(string primaryType, string primaryCookie, out object hostObject)
        {
            hostObject = null;
            if (primaryType == typeof(Application).FullName)
            {
                hostObject = application;
            }
            else if (primaryType == typeof(Workbook).FullName)
            {
                hostObject = workbook;
            }
        }
    }

    /// <summary>
    /// The workbook file: workbook.xml in the workbook folder, with each sheet's tab colour and
    /// each used cell's value or formula and format.
    /// </summary>
    internal static class Storage
    {
        private const string FileName = "workbook.xml";

        /// <summary>
        /// Reads the file, or gives a new workbook three empty sheets.
        /// </summary>
        internal static void Open(Workbook workbook)
        {
            Directory.CreateDirectory(workbook.Path);
            string path = System.IO.Path.Combine(workbook.Path, FileName);
            if (!File.Exists(path))
            {
                for (int i = 1; i <= 3; i++)
                {
                    workbook.Worksheets.Add("Sheet" + i);
                }
                return;
            }
            XElement root = XElement.Load(path);
            foreach (XElement element in root.Elements("Sheet"))
            {
                Worksheet sheet = workbook.Worksheets.Add((string)element.Attribute("name"));
                if (element.Attribute("tab") != null)
                {
                    sheet.Tab.Color = (int)element.Attribute("tab");
                }
                foreach (XElement c in element.Elements("Cell"))
                {
                    Cell cell = sheet.GetCell((int)c.Attribute("row"), (int)c.Attribute("column"), true);
                    cell.Write((string)c.Attribute("formula") ?? (string)c.Attribute("value"));
                    cell.Format.InteriorColor = (int)c.Attribute("interior");
                    cell.Format.FontName = (string)c.Attribute("font");
                    cell.Format.FontSize = (double)c.Attribute("size");
                    cell.Format.FontColor = (int)c.Attribute("color");
                }
                sheet.Calculate();
                if ((string)element.Attribute("active") == "true")
                {
                    workbook.ActiveSheet = sheet;
                }
            }
        }

        internal static void Save(Workbook workbook)
        {
            XElement root = new XElement("Workbook");
            foreach (Worksheet sheet in workbook.Worksheets.Items)
            {
                XElement element = new XElement("Sheet", new XAttribute("name", sheet.Name),
                    new XAttribute("active", sheet == workbook.ActiveSheet ? "true" : "false"));
                if (sheet.Tab.Color is int)
                {
                    element.Add(new XAttribute("tab", sheet.Tab.Color));
                }
                foreach (KeyValuePair<long, Cell> entry in sheet.UsedCells)
                {
                    Cell cell = entry.Value;
                    XElement c = new XElement("Cell", new XAttribute("row", entry.Key >> 16),
                        new XAttribute("column", entry.Key & 0xFFFF),
                        new XAttribute("interior", Convert.ToInt32(cell.Format.InteriorColor)),
                        new XAttribute("font", Convert.ToString(cell.Format.FontName)),
                        new XAttribute("size", Convert.ToDouble(cell.Format.FontSize)),
                        new XAttribute("color", Convert.ToInt32(cell.Format.FontColor)));
                    if (cell.Formula != null)
                    {
                        c.Add(new XAttribute("formula", cell.Formula));
                    }
                    else if (cell.Value != null)
                    {
                        c.Add(new XAttribute("value", Convert.ToString(cell.Value, CultureInfo.InvariantCulture)));
                    }
                    element.Add(c);
                }
                root.Add(element);
            }
            root.Save(System.IO.Path.Combine(workbook.Path, FileName));
            workbook.Saved = true;
        }
    }

    /// <summary>
    /// The window: the command bars as tool strips, the active sheet's cells, the sheet tabs
    /// and the status bar, with the actions pane docked at the right. Its actions raise the
    /// workbook events, and the typed commands run them.
    /// </summary>
    internal class Window : Form
    {
        /// <summary>
        /// Only rows 1 to 100 and columns A to Z are shown and selectable here; Excel's grid
        /// reaches much further. Cells outside this block can still be reached through the set and
        /// print commands.
        /// </summary>
        private const int Rows = 100;
        private const int Columns = 26;

        private readonly Workbook workbook;
        private readonly TextReader commands;
        private readonly TextWriter output;
        private readonly DataGridView grid = new DataGridView();
        private readonly ToolStripPanel bars = new ToolStripPanel();
        private readonly ToolStrip tabs = new ToolStrip();
        private readonly StatusStrip status = new StatusStrip();
        private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel();
        private readonly System.Windows.Forms.Timer refresh = new System.Windows.Forms.Timer();

        /// <summary>
        /// Set by the close command, which closes the open dialogs first. The refresh timer then
        /// closes the window, again until it has closed, once their loops have ended: under Mono
        /// a window closed inside a dialog's loop does not end Application.Run.
        /// </summary>
        private bool closing;
        private Form[] dialogs = new Form[0];
        private IStartup customization;
        private string shownBars = "";
        private string shownTabs = "";
        private bool selecting;

        internal Window(Workbook workbook, TextReader commands, TextWriter output)
        {
            this.workbook = workbook;
            this.commands = commands;
            this.output = output;
            Text = workbook.Path + " - Excel stand-in";
            Size = new Size(1100, 700);

            grid.Dock = DockStyle.Fill;
            grid.VirtualMode = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            for (int c = 1; c <= Columns; c++)
            {
                grid.Columns.Add(((char)('A' + c - 1)).ToString(), ((char)('A' + c - 1)).ToString());
            }
            grid.RowCount = Rows;
            for (int r = 1; r <= Rows; r++)
            {
                grid.Rows[r - 1].HeaderCell.Value = r.ToString();
            }
            grid.CellValueNeeded += delegate(object sender, DataGridViewCellValueEventArgs e)
            {
                e.Value = CellRange(e.RowIndex + 1, e.ColumnIndex + 1).Text;
            };
            grid.CellFormatting += delegate(object sender, DataGridViewCellFormattingEventArgs e)
            {
                Range cell = CellRange(e.RowIndex + 1, e.ColumnIndex + 1);
                e.CellStyle.BackColor = ToColor(cell.Interior.Color);
                e.CellStyle.ForeColor = ToColor(cell.Font.Color);
            };
            grid.CellValuePushed += delegate(object sender, DataGridViewCellValueEventArgs e)
            {
                CellRange(e.RowIndex + 1, e.ColumnIndex + 1).Value2 = Convert.ToString(e.Value);
            };
            grid.SelectionChanged += delegate
            {
                if (!selecting && (grid.SelectedCells.Count > 0))
                {
                    // Excel passes SheetSelectionChange the selected cells themselves, every area
                    // included. Here the event gets the smallest rectangle that holds every
                    // selected cell, so selecting B2 and D4 together reports B2:D4.
                    int top = Rows, left = Columns, bottom = 1, right = 1;
                    foreach (DataGridViewCell cell in grid.SelectedCells)
                    {
                        top = Math.Min(top, cell.RowIndex + 1);
                        left = Math.Min(left, cell.ColumnIndex + 1);
                        bottom = Math.Max(bottom, cell.RowIndex + 1);
                        right = Math.Max(right, cell.ColumnIndex + 1);
                    }
                    Worksheet sheet = workbook.ActiveSheet;
                    workbook.OnSheetSelectionChange(sheet, sheet.get_Range(CellRange(top, left), CellRange(bottom, right)));
                }
            };

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Save", null, delegate { Save(); });
            file.DropDownItems.Add("Close", null, delegate { Close(); });
            ToolStripMenuItem insert = new ToolStripMenuItem("Insert");
            insert.DropDownItems.Add("Worksheet", null, delegate { NewSheet(); });
            menu.Items.Add(file);
            menu.Items.Add(insert);

            bars.Dock = DockStyle.Top;
            tabs.Dock = DockStyle.Bottom;
            tabs.GripStyle = ToolStripGripStyle.Hidden;
            status.Items.Add(statusText);
            Controls.Add(grid);
            Controls.Add(tabs);
            Controls.Add(status);
            Controls.Add(bars);
            Controls.Add(menu);
            MainMenuStrip = menu;

            refresh.Interval = 200;
            refresh.Tick += delegate
            {
                if (closing && !dialogs.Any(dialog => dialog.Modal))
                {
                    Close();
                }
                ShowWorkbook();
            };
        }

        /// <summary>
        /// Docks the customization's actions pane and starts reading typed commands once shown.
        /// </summary>
        internal void Show(IStartup customization)
        {
            this.customization = customization;
            if (workbook.ActionsPane != null)
            {
                workbook.ActionsPane.Dock = DockStyle.Right;
                workbook.ActionsPane.Width = 360;
                Controls.Add(workbook.ActionsPane);
            }
            ShowWorkbook();
            refresh.Start();
            Shown += delegate
            {
                // Excel reads no typed commands. Here a background thread reads the command reader
                // line by line and runs each command on the window's thread through Invoke.
                Thread reader = new Thread(ReadCommands);
                reader.IsBackground = true;
                reader.Start();
            };
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            refresh.Stop();
            if (customization != null)
            {
                customization.OnShutdown();
            }
            base.OnFormClosed(e);
        }

        private Range CellRange(int row, int column)
        {
            return (Range)workbook.ActiveSheet.Cells[row, column];
        }

        private static Color ToColor(object bgr)
        {
            int value = Convert.ToInt32(bgr);
            return Color.FromArgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
        }

        /// <summary>
        /// Brings the tool strips, tabs, status bar and cells up to date with the workbook.
        /// </summary>
        private void ShowWorkbook()
        {
            string barList = "";
            foreach (CommandBar bar in workbook.Application.CommandBars.Items)
            {
                if (bar.Visible)
                {
                    barList += bar.Name + ":" + Captions(bar) + "\n";
                }
            }
            if (barList != shownBars)
            {
                shownBars = barList;
                bars.Controls.Clear();
                foreach (CommandBar bar in workbook.Application.CommandBars.Items)
                {
                    if (bar.Visible)
                    {
                        ToolStrip strip = new ToolStrip();
                        foreach (CommandBarControl control in bar.Controls.Items)
                        {
                            CommandBarButton button = control as CommandBarButton;
                            if (button != null)
                            {
                                strip.Items.Add(button.Caption, null, delegate { button.OnClick(); });
                            }
                        }
                        bars.Join(strip);
                    }
                }
            }

            string tabList = "";
            foreach (Worksheet sheet in workbook.Worksheets.Items)
            {
                tabList += sheet.Name + ":" + sheet.Tab.Color + ":" + (sheet == workbook.ActiveSheet) + "\n";
            }
            if (tabList != shownTabs)
            {
                shownTabs = tabList;
                tabs.Items.Clear();
                foreach (Worksheet sheet in workbook.Worksheets.Items)
                {
                    Worksheet tab = sheet;
                    ToolStripButton button = new ToolStripButton(sheet.Name, null, delegate { Activate(tab); });
                    button.Checked = sheet == workbook.ActiveSheet;
                    if (sheet.Tab.Color is int)
                    {
                        button.BackColor = ToColor(sheet.Tab.Color);
                    }
                    tabs.Items.Add(button);
                }
                tabs.Items.Add("+", null, delegate { NewSheet(); });
            }

            statusText.Text = Convert.ToString(workbook.Application.StatusBar is string ? workbook.Application.StatusBar : "Ready");
            grid.Invalidate();
        }

        private static string Captions(CommandBar bar)
        {
            List<string> captions = new List<string>();
            foreach (CommandBarControl control in bar.Controls.Items)
            {
                captions.Add(control.Caption);
            }
            return string.Join("|", captions.ToArray());
        }

        private void Activate(Worksheet sheet)
        {
            if (sheet != workbook.ActiveSheet)
            {
                workbook.OnSheetActivate(sheet);
                ShowWorkbook();
            }
        }

        /// <summary>
        /// Adds a sheet after the last one, named SheetN with the first free N, and activates it.
        /// </summary>
        private void NewSheet()
        {
            int n = workbook.Worksheets.Count + 1;
            while (Exists("Sheet" + n))
            {
                n++;
            }
            Worksheet sheet = workbook.Worksheets.Add("Sheet" + n);
            workbook.OnSheetActivate(sheet);
            workbook.OnNewSheet(sheet);
            ShowWorkbook();
        }

        private bool Exists(string name)
        {
            foreach (Worksheet sheet in workbook.Worksheets.Items)
            {
                if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private void Save()
        {
            if (!workbook.OnBeforeSave())
            {
                Storage.Save(workbook);
            }
        }

        private void Select(Range range)
        {
            selecting = true;
            try
            {
                grid.ClearSelection();
                // The grid marks only the part of the range inside its 100 by 26 cells, but
                // SheetSelectionChange still receives the whole range.
                for (int r = range.Row; (r < range.Row + range.RowCount) && (r <= Rows); r++)
                {
                    for (int c = range.Column; (c < range.Column + range.ColumnCount) && (c <= Columns); c++)
                    {
                        grid.Rows[r - 1].Cells[c - 1].Selected = true;
                    }
                }
            }
            finally
            {
                selecting = false;
            }
            workbook.OnSheetSelectionChange(workbook.ActiveSheet, range);
        }

        /// <summary>
        /// A range of the active sheet by its address, such as B5 or B5:G5.
        /// </summary>
        private Range Address(string address)
        {
            string[] corners = address.Split(':');
            return workbook.ActiveSheet.get_Range(corners[0], corners[corners.Length - 1]);
        }

        private void ReadCommands()
        {
            string line;
            while ((line = commands.ReadLine()) != null)
            {
                line = line.Trim();
                string name = line.Split(' ')[0];
                string argument = line.Substring(name.Length).Trim();
                if (name == "wait")
                {
                    Thread.Sleep(int.Parse(argument));
                    continue;
                }
                if (line.Length == 0)
                {
                    continue;
                }
                try
                {
                    Invoke((MethodInvoker)delegate { Execute(name, argument); });
                }
                catch (Exception ex)
                {
                    output.WriteLine("error: " + ex.Message);
                }
                if (name == "close")
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs one typed command on the window's thread.
        /// </summary>
        private void Execute(string name, string argument)
        {
            try
            {
                switch (name)
                {
                    case "set":
                        int space = (argument + " ").IndexOf(' ');
                        Address(argument.Substring(0, space)).Write(
                            argument.Substring(Math.Min(space + 1, argument.Length)).Split('|'));
                        break;
                    case "select":
                        Select(Address(argument));
                        break;
                    case "sheet":
                        Activate((Worksheet)workbook.Worksheets[argument]);
                        break;
                    case "newsheet":
                        NewSheet();
                        break;
                    case "rename":
                        workbook.ActiveSheet.Name = argument;
                        workbook.Saved = false;
                        break;
                    case "click":
                        ClickButton(argument);
                        break;
                    case "menu":
                        ClickMenu(argument);
                        break;
                    case "print":
                        Print(argument);
                        break;
                    case "save":
                        Save();
                        break;
                    case "close":
                        // Dialogs still open close first, as Excel closes them with the workbook.
                        dialogs = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(form => form != this).Reverse().ToArray();
                        foreach (Form form in dialogs)
                        {
                            form.Close();
                        }
                        closing = true;
                        break;
                    default:
                        output.WriteLine("error: unknown command " + name);
                        break;
                }
                ShowWorkbook();
            }
            catch (Exception ex)
            {
                output.WriteLine("error: " + ex.Message);
            }
            output.Flush();
        }

        /// <summary>
        /// Clicks the button of a shown command bar by its caption. Clicks run after the command,
        /// so the commands that follow also reach a dialog the click opens.
        /// </summary>
        private void ClickButton(string caption)
        {
            foreach (CommandBar bar in workbook.Application.CommandBars.Items)
            {
                foreach (CommandBarControl control in bar.Controls.Items)
                {
                    CommandBarButton button = control as CommandBarButton;
                    if (bar.Visible && (button != null) && (button.Caption == caption))
                    {
                        BeginInvoke((MethodInvoker)button.OnClick);
                        return;
                    }
                }
            }
            throw new ArgumentException("no button " + caption);
        }

        /// <summary>
        /// Clicks a menu item of the actions pane by its path, such as Help/About; each step
        /// names an item by its text, tool tip or name.
        /// </summary>
        private void ClickMenu(string path)
        {
            ToolStripItemCollection items = null;
            foreach (Control control in All(workbook.ActionsPane))
            {
                if ((control is MenuStrip) && (items == null))
                {
                    items = ((MenuStrip)control).Items;
                }
            }
            ToolStripMenuItem found = null;
            foreach (string step in path.Split('/'))
            {
                found = null;
                foreach (ToolStripItem item in items)
                {
                    if ((item is ToolStripMenuItem) && (Is(item.Text, step) || Is(item.ToolTipText, step) || Is(item.Name, step)))
                    {
                        found = (ToolStripMenuItem)item;
                    }
                }
                if (found == null)
                {
                    throw new ArgumentException("no menu item " + step);
                }
                items = found.DropDownItems;
            }
            BeginInvoke((MethodInvoker)found.PerformClick);
        }

        private static bool Is(string text, string name)
        {
            return string.Equals(text, name, StringComparison.OrdinalIgnoreCase);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in All(control))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Prints each cell of a range: address, text, fill and font colour (BGR numbers); or,
        /// with no range, the sheets and their tab colours, the shown command bars and the status
        /// bar.
        /// </summary>
        private void Print(string address)
        {
            if (address.Length > 0)
            {
                Range range = Address(address);
                for (int r = range.Row; r < range.Row + range.RowCount; r++)
                {
                    for (int c = range.Column; c < range.Column + range.ColumnCount; c++)
                    {
                        Range cell = (Range)workbook.ActiveSheet.Cells[r, c];
                        output.WriteLine("{0}\t{1}\tinterior={2}\tfont={3}", Label(c) + r, cell.Text,
                            cell.Interior.Color, cell.Font.Color);
                    }
                }
                return;
            }
            foreach (Worksheet sheet in workbook.Worksheets.Items)
            {
                output.WriteLine("sheet {0}\ttab={1}{2}", sheet.Name, sheet.Tab.Color is int ? sheet.Tab.Color : "none",
                    sheet == workbook.ActiveSheet ? "\tactive" : "");
            }
            foreach (CommandBar bar in workbook.Application.CommandBars.Items)
            {
                if (bar.Visible)
                {
                    output.WriteLine("bar {0}\t{1}", bar.Name, Captions(bar));
                }
            }
            output.WriteLine("status {0}", workbook.Application.StatusBar is string ? workbook.Application.StatusBar : "Ready");
        }

        private static string Label(int column)
        {
            return column > 26 ? Label((column - 1) / 26) + (char)('A' + (column - 1) % 26) : ((char)('A' + column - 1)).ToString();
        }
    }
}
