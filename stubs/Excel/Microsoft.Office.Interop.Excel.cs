// Stand-in for Microsoft.Office.Interop.Excel, Excel's object model: only the types and members
// that EVRANO calls, over a workbook whose sheets and cells are kept in memory. It is not Excel:
// a cell holds what was written to it, and a formula ("=" first) knows only numbers, cells of
// its own sheet, + - * / and brackets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void WorkbookEvents_SheetChangeEventHandler(object Sh, Range Target);
    public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);
    public delegate void WorkbookEvents_NewSheetEventHandler(object Sh);
    public delegate void WorkbookEvents_SheetCalculateEventHandler(object Sh);
    public delegate void WorkbookEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
    public delegate void WorkbookEvents_BeforeSaveEventHandler(bool SaveAsUI, ref bool Cancel);

    /// <summary>
    /// Excel itself: the switch for its events, the status bar, the sheets of the open workbook and
    /// the command bars.
    /// </summary>
    public class Application
    {
        private bool enableEvents = true;
        private object statusBar = false;
        private Microsoft.Office.Core.CommandBars commandBars = new Microsoft.Office.Core.CommandBars();
        internal Workbook Workbook;

        /// <summary>
        /// While false, no workbook event is raised.
        /// </summary>
        public bool EnableEvents
        {
            get { return enableEvents; }
            set { enableEvents = value; }
        }

        /// <summary>
        /// The text shown in the status bar, or false while Excel shows its own.
        /// </summary>
        public object StatusBar
        {
            get { return statusBar; }
            set { statusBar = value; }
        }

        public Sheets Worksheets
        {
            get { return Workbook.Worksheets; }
        }

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return commandBars; }
        }
    }

    /// <summary>
    /// The open workbook: its folder, its sheets, and the events its cells raise.
    /// </summary>
    internal class Workbook
    {
        internal readonly Application Application;
        internal readonly Sheets Worksheets;
        internal string Path;
        internal bool Saved = true;
        internal Worksheet ActiveSheet;
        // The customization's actions pane, which the host docks beside the sheet.
        internal System.Windows.Forms.Control ActionsPane;
        internal event WorkbookEvents_SheetChangeEventHandler SheetChange;
        internal event WorkbookEvents_SheetActivateEventHandler SheetActivate;
        internal event WorkbookEvents_NewSheetEventHandler NewSheet;
        internal event WorkbookEvents_SheetCalculateEventHandler SheetCalculate;
        internal event WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        internal event WorkbookEvents_BeforeSaveEventHandler BeforeSave;

        internal Workbook(Application application, string path)
        {
            Application = application;
            Path = path;
            Worksheets = new Sheets(this);
            application.Workbook = this;
        }

        /// <summary>
        /// A value was written: the workbook is no longer saved, SheetChange is raised, and a
        /// sheet with formulas is recalculated and raises SheetCalculate. As in Excel, events are
        /// raised only while they are on.
        /// </summary>
        internal void OnSheetChange(Worksheet sheet, Range target)
        {
            Saved = false;
            bool calculated = sheet.Calculate();
            WorkbookEvents_SheetChangeEventHandler handler = SheetChange;
            if (Application.EnableEvents && (handler != null))
            {
                handler(sheet, target);
            }
            if (calculated)
            {
                OnSheetCalculate(sheet);
            }
        }

        internal void OnSheetCalculate(Worksheet sheet)
        {
            WorkbookEvents_SheetCalculateEventHandler handler = SheetCalculate;
            if (Application.EnableEvents && (handler != null))
            {
                handler(sheet);
            }
        }

        internal void OnSheetActivate(Worksheet sheet)
        {
            ActiveSheet = sheet;
            WorkbookEvents_SheetActivateEventHandler handler = SheetActivate;
            if (Application.EnableEvents && (handler != null))
            {
                handler(sheet);
            }
        }

        internal void OnNewSheet(Worksheet sheet)
        {
            Saved = false;
            WorkbookEvents_NewSheetEventHandler handler = NewSheet;
            if (Application.EnableEvents && (handler != null))
            {
                handler(sheet);
            }
        }

        internal void OnSheetSelectionChange(Worksheet sheet, Range target)
        {
            WorkbookEvents_SheetSelectionChangeEventHandler handler = SheetSelectionChange;
            if (Application.EnableEvents && (handler != null))
            {
                handler(sheet, target);
            }
        }

        /// <summary>
        /// Returns true when a handler cancelled the save.
        /// </summary>
        internal bool OnBeforeSave()
        {
            bool cancel = false;
            WorkbookEvents_BeforeSaveEventHandler handler = BeforeSave;
            if (Application.EnableEvents && (handler != null))
            {
                handler(false, ref cancel);
            }
            return cancel;
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> Items = new List<Worksheet>();
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A sheet by its 1-based position or by its name (in any case); as in Excel, an unknown
        /// one throws.
        /// </summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                foreach (Worksheet sheet in Items)
                {
                    if ((name != null) && string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return sheet;
                    }
                }
                if ((name == null) && (Convert.ToInt32(index) >= 1) && (Convert.ToInt32(index) <= Items.Count))
                {
                    return Items[Convert.ToInt32(index) - 1];
                }
                throw new COMException("Invalid index.", unchecked((int)0x8002000B));
            }
        }

        internal Worksheet Add(string name)
        {
            Worksheet sheet = new Worksheet(workbook, name);
            Items.Add(sheet);
            if (workbook.ActiveSheet == null)
            {
                workbook.ActiveSheet = sheet;
            }
            return sheet;
        }
    }

    public class Worksheet
    {
        // The grid of Excel 2003, the version the code names columns for: A1 to IV65536.
        internal const int MaxRows = 65536;
        internal const int MaxColumns = 256;

        internal readonly Workbook Workbook;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        private readonly Tab tab = new Tab();
        private string name;
        private string codeName;

        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            this.name = name;
            codeName = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string CodeName
        {
            get { return codeName; }
        }

        public Tab Tab
        {
            get { return tab; }
        }

        /// <summary>
        /// Every cell of the sheet, indexed [row, column] from A1.
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns, RangeView.Cells); }
        }

        public Range Rows
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns, RangeView.Rows); }
        }

        /// <summary>
        /// The block spanned by two corners, each an address such as "B2" or a Range.
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range a = ToRange(Cell1);
            Range b = ((Cell2 == null) || (Cell2 == Type.Missing)) ? a : ToRange(Cell2);
            int top = Math.Min(a.Row, b.Row);
            int left = Math.Min(a.Column, b.Column);
            int bottom = Math.Max(a.Row + a.RowCount, b.Row + b.RowCount) - 1;
            int right = Math.Max(a.Column + a.ColumnCount, b.Column + b.ColumnCount) - 1;
            return new Range(this, top, left, bottom - top + 1, right - left + 1, RangeView.Cells);
        }

        internal Range ToRange(object cell)
        {
            Range range = cell as Range;
            if (range != null)
            {
                return range;
            }
            // Letters give the column (A = 1, Z = 26, AA = 27, IV = 256), digits the row.
            string address = ((string)cell).Replace("$", "").ToUpperInvariant();
            int column = 0, i = 0;
            while ((i < address.Length) && char.IsLetter(address[i]))
            {
                column = column * 26 + (address[i++] - 'A' + 1);
            }
            int row = int.Parse(address.Substring(i));
            if ((column < 1) || (column > MaxColumns) || (row < 1) || (row > MaxRows))
            {
                throw new COMException("Exception from HRESULT: 0x800A03EC", unchecked((int)0x800A03EC));
            }
            return new Range(this, row, column, 1, 1, RangeView.Cells);
        }

        internal Cell GetCell(int row, int column, bool create)
        {
            long key = ((long)row << 16) | (uint)column;
            Cell cell;
            if (!cells.TryGetValue(key, out cell) && create)
            {
                cell = new Cell();
                cells.Add(key, cell);
            }
            return cell;
        }

        /// <summary>
        /// Every cell that was written or formatted, keyed by row and column.
        /// </summary>
        internal IEnumerable<KeyValuePair<long, Cell>> UsedCells
        {
            get { return cells; }
        }

        /// <summary>
        /// Gives every formula cell its result, "#VALUE!" where it cannot be had; true when the
        /// sheet holds a formula.
        /// </summary>
        internal bool Calculate()
        {
            bool any = false;
            foreach (Cell cell in cells.Values)
            {
                if (cell.Formula != null)
                {
                    any = true;
                    try
                    {
                        cell.Value = Evaluate(cell, 0);
                    }
                    catch (Exception)
                    {
                        cell.Value = "#VALUE!";
                    }
                }
            }
            return any;
        }

        private double Evaluate(Cell cell, int depth)
        {
            if (cell == null)
            {
                return 0;
            }
            if (cell.Formula == null)
            {
                string text = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
                return text.Length == 0 ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
            }
            if (depth > 100)
            {
                throw new InvalidOperationException("circular reference");
            }
            string formula = cell.Formula.Substring(1).Replace(" ", "").ToUpperInvariant();
            int i = 0;
            double value = Sum(formula, ref i, depth);
            if (i != formula.Length)
            {
                throw new FormatException(formula);
            }
            return value;
        }

        private double Sum(string formula, ref int i, int depth)
        {
            double value = Product(formula, ref i, depth);
            while ((i < formula.Length) && ((formula[i] == '+') || (formula[i] == '-')))
            {
                value = formula[i++] == '+' ? value + Product(formula, ref i, depth) : value - Product(formula, ref i, depth);
            }
            return value;
        }

        private double Product(string formula, ref int i, int depth)
        {
            double value = Factor(formula, ref i, depth);
            while ((i < formula.Length) && ((formula[i] == '*') || (formula[i] == '/')))
            {
                value = formula[i++] == '*' ? value * Factor(formula, ref i, depth) : value / Factor(formula, ref i, depth);
            }
            return value;
        }

        private double Factor(string formula, ref int i, int depth)
        {
            if ((i < formula.Length) && (formula[i] == '-'))
            {
                i++;
                return -Factor(formula, ref i, depth);
            }
            if ((i < formula.Length) && (formula[i] == '('))
            {
                i++;
                double value = Sum(formula, ref i, depth);
                if ((i >= formula.Length) || (formula[i++] != ')'))
                {
                    throw new FormatException(formula);
                }
                return value;
            }
            int start = i;
            while ((i < formula.Length) && (char.IsLetterOrDigit(formula[i]) || (formula[i] == '.')))
            {
                i++;
            }
            string token = formula.Substring(start, i - start);
            if ((token.Length > 0) && char.IsLetter(token[0]))
            {
                Range reference = ToRange(token);
                return Evaluate(GetCell(reference.Row, reference.Column, false), depth + 1);
            }
            return double.Parse(token, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// What a cell holds: its value (a formula's result), its formula and its format.
    /// </summary>
    internal class Cell
    {
        internal object Value;
        internal string Formula;
        internal CellFormat Format = new CellFormat();

        /// <summary>
        /// Text starting with "=" is a formula, whose value the next calculation gives.
        /// </summary>
        internal void Write(object value)
        {
            string text = value as string;
            Formula = ((text != null) && (text.Length > 1) && (text[0] == '=')) ? text : null;
            Value = Formula == null ? value : null;
        }
    }

    /// <summary>
    /// A cell's format, which is also what Range.Style hands out and takes back.
    /// </summary>
    internal class CellFormat
    {
        internal object InteriorColor = 16777215;
        internal object FontName = "Arial";
        internal object FontSize = 10;
        internal object FontColor = 0;

        internal CellFormat Clone()
        {
            return (CellFormat)MemberwiseClone();
        }
    }

    internal enum RangeView
    {
        Cells,
        Rows,
        Columns
    }

    /// <summary>
    /// A block of cells. Seen as Cells, Rows or Columns, it counts and enumerates cells, rows or
    /// columns. Reads give the top-left cell; writes go to every cell.
    /// </summary>
    public class Range : IEnumerable
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;
        internal readonly int RowCount;
        internal readonly int ColumnCount;
        private readonly RangeView view;

        internal Range(Worksheet sheet, int row, int column, int rowCount, int columnCount, RangeView view)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
            this.view = view;
        }

        public int Row
        {
            get { return row; }
        }

        public int Column
        {
            get { return column; }
        }

        public Range Cells
        {
            get { return new Range(sheet, row, column, RowCount, ColumnCount, RangeView.Cells); }
        }

        public Range Rows
        {
            get { return new Range(sheet, row, column, RowCount, ColumnCount, RangeView.Rows); }
        }

        public Range Columns
        {
            get { return new Range(sheet, row, column, RowCount, ColumnCount, RangeView.Columns); }
        }

        public int Count
        {
            get
            {
                if (view == RangeView.Rows)
                {
                    return RowCount;
                }
                return view == RangeView.Columns ? ColumnCount : RowCount * ColumnCount;
            }
        }

        /// <summary>
        /// The cell [1, 1] is this range's top-left cell; an index past the range's edge reaches
        /// the cells beyond it, as in Excel. With no column, a Rows range gives its row and a
        /// Columns range its column. Setting writes the cell's value.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = Convert.ToInt32(RowIndex);
                if ((ColumnIndex == null) || (ColumnIndex == Type.Missing))
                {
                    if (view == RangeView.Columns)
                    {
                        return new Range(sheet, row, column + r - 1, RowCount, 1, RangeView.Cells);
                    }
                    return new Range(sheet, row + r - 1, column, 1, ColumnCount, RangeView.Cells);
                }
                int c = Convert.ToInt32(ColumnIndex);
                return new Range(sheet, row + r - 1, column + c - 1, 1, 1, RangeView.Cells);
            }
            set
            {
                ((Range)this[RowIndex, ColumnIndex]).Value2 = value;
            }
        }

        /// <summary>
        /// The top-left cell's value, null when it is empty. Setting writes every cell and raises
        /// SheetChange for the range.
        /// </summary>
        public object Value2
        {
            get
            {
                Cell cell = sheet.GetCell(row, column, false);
                return cell == null ? null : cell.Value;
            }
            set
            {
                Write(new object[] { value });
            }
        }

        /// <summary>
        /// Writes the values into the cells row by row, starting over when they run out, and
        /// raises SheetChange once for the range, as a paste does.
        /// </summary>
        internal void Write(IList<object> values)
        {
            int i = 0;
            for (int r = row; r < row + RowCount; r++)
            {
                for (int c = column; c < column + ColumnCount; c++)
                {
                    sheet.GetCell(r, c, true).Write(values[i++ % values.Count]);
                }
            }
            sheet.Workbook.OnSheetChange(sheet, Cells);
        }

        /// <summary>
        /// The top-left cell's value as text, "" when it is empty.
        /// </summary>
        public object Text
        {
            get { return Convert.ToString(Value2) ?? ""; }
        }

        /// <summary>
        /// The top-left cell's formula, or the text of its constant.
        /// </summary>
        public object Formula
        {
            get
            {
                Cell cell = sheet.GetCell(row, column, false);
                return ((cell != null) && (cell.Formula != null)) ? cell.Formula : Text;
            }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        /// <summary>
        /// The top-left cell's format; setting gives every cell that format.
        /// </summary>
        public object Style
        {
            get { return Format(false).Clone(); }
            set
            {
                CellFormat format = (CellFormat)value;
                ForEachCell(delegate(Cell cell) { cell.Format = format.Clone(); });
            }
        }

        internal CellFormat Format(bool create)
        {
            Cell cell = sheet.GetCell(row, column, create);
            return cell == null ? new CellFormat() : cell.Format;
        }

        internal void ForEachCell(Action<Cell> action)
        {
            for (int r = row; r < row + RowCount; r++)
            {
                for (int c = column; c < column + ColumnCount; c++)
                {
                    action(sheet.GetCell(r, c, true));
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
            {
                if (view == RangeView.Cells)
                {
                    yield return this[(i - 1) / ColumnCount + 1, (i - 1) % ColumnCount + 1];
                }
                else
                {
                    yield return this[i, Type.Missing];
                }
            }
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// The fill colour as a BGR number.
        /// </summary>
        public object Color
        {
            get { return range.Format(false).InteriorColor; }
            set { range.ForEachCell(delegate(Cell cell) { cell.Format.InteriorColor = value; }); }
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Name
        {
            get { return range.Format(false).FontName; }
            set { range.ForEachCell(delegate(Cell cell) { cell.Format.FontName = value; }); }
        }

        public object Size
        {
            get { return range.Format(false).FontSize; }
            set { range.ForEachCell(delegate(Cell cell) { cell.Format.FontSize = value; }); }
        }

        public object Color
        {
            get { return range.Format(false).FontColor; }
            set { range.ForEachCell(delegate(Cell cell) { cell.Format.FontColor = value; }); }
        }
    }

    /// <summary>
    /// A sheet's tab; its colour is a BGR number, or false when it has none.
    /// </summary>
    public class Tab
    {
        private object color = false;

        public object Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
