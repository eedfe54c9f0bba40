/*
 * Connects the Excel workbook to the EVRANO managers held in Globals. ThisWorkbook_Startup creates
 * the message queues and managers, hooks the workbook events, reads each mapped sheet's titles and
 * data into Document through FinishingStartup, and then starts a timer. Edits, recalculations and
 * selection changes are turned into UpdateRange requests for MessageDispatcher. Each timer tick
 * drains Globals.Messages2Excel and applies its messages: cell refreshes, highlights, tab colors,
 * header and data writes, and toolbar rebuilds. The sheets table, from sheet setting ID to
 * worksheet, ties the two sides together: MapSheetSetting2Worksheet builds it, activation extends
 * it and ValidateSheets prunes it. Cell texts are read here and handed to Document on thread pool
 * threads, and the formatting of cells and tabs takes the Sync lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Extended = Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace EVRANO
{
    public sealed partial class ThisWorkbook
    {
        //For substitution parameter
        private object missing = System.Type.Missing;

        /// <summary>
        /// The command bar shown at the moment. AddToolbar hides it before it shows the activated
        /// sheet's bar, and UpdateToolbar sets it to null after deleting every bar, so a deleted
        /// bar is never hidden again.
        /// </summary>
        private CommandBar currentBar;

        //Toolbar buttons
        private Hashtable buttons = new Hashtable();
        /// <summary>
        /// Header control that is added to the actions pane at startup, ahead of the task pane.
        /// </summary>
        private TaskPaneHeader paneHeader = new TaskPaneHeader();
        /// <summary>
        /// Maps a sheet setting ID to its Worksheet. MapSheetSetting2Worksheet fills it only while
        /// it is empty, ThisWorkbook_SheetActivate adds IDs it lacks, and ValidateSheets removes
        /// stale ones. The refresh, highlight and indicator methods read it. A missing key gives
        /// null from the Hashtable indexer, and those methods take that as no sheet.
        /// </summary>
        private Hashtable sheets = new Hashtable();
        /// <summary>
        /// Number of timer ticks left before the status bar is handed back to Excel.
        /// DisplayStatusMessage sets it to 100, and each ProgressChanges tick lowers it by one
        /// until it reaches zero.
        /// </summary>
        private int count;

        //A timer used to refresh the UI on the excel part
        //(status bar, title and cells)with a defined period
        private Timer timer = new Timer();
        private object sync = new object();

        /// <summary>
        /// Kept in a field so that ProcessDataInput can remove and then add back this same delegate
        /// around its own cell writes.
        /// </summary>
        private Microsoft.Office.Interop.Excel.WorkbookEvents_SheetChangeEventHandler sheetChangeEventHandler;

        /// <summary>
        /// Locked around the formatting of sheet cells and tabs.
        /// </summary>
        internal object Sync
        {
            get { return sync; }
        }

        #region Saving and initialization

        /// <summary>
        /// Called when the initialization of EVRANO finished
        /// </summary>
        private void FinishingStartup()
        {
            try
            {
                // The mapping must exist before the loop runs, because the loop walks sheets and
                // both refresh methods look the worksheet up by the setting's parent ID.
                MapSheetSetting2Worksheet();
                foreach (DictionaryEntry de in sheets)
                {
                    // A mapped key with no sheet setting behind it is skipped. Each remaining
                    // sheet gets its title region refreshed first and then its data region.
                    EVRANO.General.SheetSetting ss = Globals.Configuration.GetSheetSetting((int)de.Key);
                    if (ss == null)
                    {
                        continue;
                    }
                    UpdateRange range = new UpdateRange(ss.CurrentRange, true);

                    //Refresh the cells
                    range.ColumnIndex = 1;
                    // The title refresh always starts at sheet column 1 and spans
                    // Document.TitleCount columns, whatever columns the UpdateRange constructor
                    // chose.
                    range.ColumnCount = Globals.Document.TitleCount;
                    RefreshTitleRegion(ss.CurrentRange, range);

                    //Refresh the cell data
                    RefreshDataRegion(ss.CurrentRange, new UpdateRange(ss.CurrentRange, false));
                }

                // Running the activation handler on the sheet that is already active validates the
                // settings, sets the current sheet, and builds its task pane view and toolbar,
                // just as a real activation would.
                ThisWorkbook_SheetActivate(this.ActiveSheet);
            }
            catch (Exception ex)
            {
                // Any failure ends the whole pass, so sheets after the failing one are not
                // refreshed and the activation step is skipped.
                Trace.WriteLine("ThisWorkbook/FinishingStartup: " + ex.Message);
            }
        }

        private void ToolbarButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // The button Tag holds the key's row ID as text, as set in AddToolbar. A Tag that
                // is not a number makes int.Parse throw, and the click is then only traced.
                KeySetting key = Globals.Configuration.GetKey(
                    int.Parse(Ctrl.Tag));
                if (key == null)
                {
                    // A key ID that the configuration no longer knows makes the click do nothing.
                    return;
                }

                Globals.DisplayManager.Button_Click(key);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ToolbarButton_Click: " + ex.Message);
            }
        }

        private void ThisWorkbook_Shutdown(object sender, System.EventArgs e)
        {
            try
            {
                // When the workbook closes unsaved, configuration edits made since the last save
                // are undone. Names go back to OrgName, which ThisWorkbook_BeforeSave sets; rows
                // added since then are deleted and the other rows drop their pending edits. All
                // changes are then accepted, so the reverted state becomes the stored one.
                if (!this.Saved)
                {
                    foreach (EVRANO.General.SheetSetting item in 
                        Globals.Configuration.SheetSettings.Values)
                    {
                        item.Name = item.OrgName;
                    }
                    // This pass runs after every name has been restored. Deleting a row in the
                    // Added state removes it from its table, while CancelEdit drops a pending edit
                    // on a row that already existed.
                    foreach (EVRANO.General.SheetSetting item in 
                        Globals.Configuration.SheetSettings.Values)
                    {
                        if (item.Row.RowState == DataRowState.Added)
                        {
                            item.Row.Delete();
                        }
                        else
                        {
                            item.Row.CancelEdit();
                        }
                    }
                    Globals.Configuration.AcceptChanges(DataGroup.All);
                }

                // Each mapped sheet's toolbar, named after its worksheet, is deleted. The empty
                // catch covers a sheet that never had a bar and a worksheet that is already gone.
                foreach (DictionaryEntry de in this.sheets)
                {
                    Worksheet sheet = (Worksheet)de.Value;
                    if (sheet != null)
                    {
                        string name = sheet.Name;
                        try
                        {
                            CommandBar bar = this.Application.CommandBars[sheet.Name];
                            if (bar != null) bar.Delete();
                        }
                        catch
                        {
                        }
                    }
                }
                // The timer is stopped before the managers shut down, so no later tick handles
                // queued messages against them.
                this.timer.Stop();
                // Configuration and Document receive the workbook's folder path, the same path
                // Configuration.Initialize got at startup.
                Globals.Configuration.Shutdown(this.Path);
                Globals.Document.Shutdown(this.Path);
                Globals.MessageDispatcher.Shutdown();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_Shutdown: " + ex.Message);
            }
        }

        private void ThisWorkbook_NewSheet(object sheet)
        {
            try
            {
                Worksheet worksheet = (Worksheet)sheet;
                // Rows 1 to 3 are formatted across columns A to IV, and a caption is written into
                // B2, the first cell of B2:E2, with its own font settings for B2:E2.
                Range rangeHeader = worksheet.get_Range("A1", "IV1");
                Range rangeSpace = worksheet.get_Range("A2", "IV2");
                Range rangeTitle = worksheet.get_Range("A3", "IV3");

                Range rangeTitleDefault = worksheet.get_Range("B2", "E2");
                Range cellTitleDefault = 
                    (Range)(rangeTitleDefault.Cells[1,1]);

                // The formatting happens under Sync, the same lock that title highlighting and tab
                // coloring take.
                lock (Sync)
                {
                    //for title 
                    rangeHeader.Cells.Interior.Color = 8388608;

                    //for space between titles
                    rangeSpace.Cells.Interior.Color = 8388608;

                    //for data
                    rangeTitle.Cells.Interior.Color = 8388608;

                    rangeTitleDefault.Cells.Font.Name = "BANKGOTHIC MD BT";
                    rangeTitleDefault.Cells.Font.Size = 14;
                    rangeTitleDefault.Cells.Font.Color = EvranoUtility.Color2ExcelInt(System.Drawing.Color.White);
                    rangeTitleDefault.Cells[1, 1] =
                        "Privifen Data Manager";
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_NewSheet: " + ex.Message);
            }
        }

        private void ThisWorkbook_SheetActivate(object sh)
        {
            try
            {
                // Events are off while the current sheet and toolbar are rebuilt, so sheet edits
                // made during this are not handled again. The finally turns them on again in every
                // case.
                Globals.ThisWorkbook.Application.EnableEvents = false;
                // Validation runs first so that settings of deleted worksheets are dropped before
                // the activated sheet is looked up.
                ValidateSheets();

                Worksheet worksheet = (Worksheet)sh;
                string name = worksheet.Name;
                // The current sheet is chosen by worksheet name. When no setting has that name,
                // CurrentSheet is null and only the task pane header is updated.
                Globals.Configuration.SetCurrentSheet(name);
                EVRANO.General.SheetSetting ss = Globals.Configuration.CurrentSheet;
                Globals.TaskPane.CooperateHeaderChange();

                if (ss != null)
                {
                    // MapSheetSetting2Worksheet maps only while sheets is empty, so a setting it
                    // missed is mapped here on its first activation and later refreshes can find
                    // its worksheet.
                    if (!sheets.Contains(ss.ID))
                    {
                        sheets.Add(ss.ID, worksheet);
                    }
                    Globals.TaskPane.CooperateWithSheetChange(ss);
                    // AddToolbar hides the previous sheet's bar and shows this sheet's bar,
                    // creating the bar the first time.
                    AddToolbar(ss);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_SheetActivate: " + ex.Message);
            }
            finally
            {
                Globals.ThisWorkbook.Application.EnableEvents = true;
            }
        }

        /// <summary>
        /// //Read the header from the excel sheet.
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="sheetSetting"></param>
        private void ResetTitles(Worksheet sheet, EVRANO.General.SheetSetting sheetSetting)
        {
            try
            {
                List<string> titles = new List<string>();
                // Nothing is read when there is no current range. Rows with a missing second
                // argument gives the whole sheet row at the data range's title row, and each
                // cell's displayed text is collected.
                if ((sheetSetting != null) && (sheetSetting.CurrentRange != null))
                {
                    Range range = (Range)sheet.Rows[sheetSetting.CurrentRange.DataRangeLocation.RowIndex,
                        missing];
                    foreach (Range element in range.Cells)
                    {
                        titles.Add(element.Text.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to reset data range titles!");
                Trace.WriteLine("ThisWorkbook/ResetTitles: " + ex.Message);
            }
        }

        //Validate sheet settings against the existing worksheets
        private void ValidateSheets()
        {
            try
            {
                // The mapping is rebuilt only when sheets is empty, so the settings here are
                // checked against the worksheets mapped earlier.
                MapSheetSetting2Worksheet();
                ArrayList removedSheetSettingKeys = new ArrayList();
                foreach (DictionaryEntry de in Globals.Configuration.SheetSettings)
                {
                    EVRANO.General.SheetSetting ss = (EVRANO.General.SheetSetting)de.Value;
                    if (ss != null)
                    {
                        // A mapped setting is checked by looking its worksheet up again. A setting
                        // with no mapped worksheet had no worksheet of its name at mapping time
                        // and is removed in the else branch.
                        if (sheets.Contains(ss.ID))
                        {
                            Worksheet worksheet = (Worksheet)sheets[ss.ID];
                            try
                            {
                                // The lookup by name throws when no worksheet of that name is left
                                // in the workbook, and the catch then drops the setting's toolbar,
                                // mapping and buttons.
                                Worksheet ws = (Worksheet)Worksheets[worksheet.Name];
                            }
                            catch
                            {
                                try
                                {
                                    // A sheet that never showed its toolbar has no bar to delete.
                                    CommandBar bar = this.Application.CommandBars[ss.Name];
                                    if (bar != null) bar.Delete();
                                }
                                catch
                                {
                                }
                                // Keys are collected here and removed after the loop, because
                                // removing entries from SheetSettings while enumerating it would
                                // invalidate the enumerator.
                                removedSheetSettingKeys.Add(de.Key);
                                sheets.Remove(ss.ID);
                                buttons.Remove(ss.ID);
                            }

                        }
                        else
                        {
                            //The worksheet associated to a sheet setting was deleted. 
                            removedSheetSettingKeys.Add(de.Key);
                            buttons.Remove(ss.ID);
                        }
                    }
                }
                // Each collected setting has its data row deleted and its entry removed, and the
                // changes of the Range group are accepted.
                foreach (object key in removedSheetSettingKeys)
                {
                    if (key != null)
                    {
                        EVRANO.General.SheetSetting ss = (EVRANO.General.SheetSetting)
                            Globals.Configuration.SheetSettings[key];
                        ss.Row.Delete();
                        Globals.Configuration.SheetSettings.Remove(key);
                    }
                    Globals.Configuration.AcceptChanges(DataGroup.Range);
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to validate worksheets!");
                Trace.WriteLine("ThisWorkbook/ValidateSheets: " + ex.Message);
            }
        }

        internal void MapSheetSetting2Worksheet()
        {
            try
            {
                // Mapping runs only while sheets is empty. After that, ThisWorkbook_SheetActivate
                // adds new IDs and ValidateSheets removes stale ones.
                if (sheets.Count == 0)
                {
                    // The Excel Worksheets collection is numbered from 1. Each worksheet is
                    // matched by name with the first setting that has the same name, and a
                    // worksheet with no such setting stays unmapped.
                    for (int i = 1; i <= this.Application.Worksheets.Count; i++)
                    {
                        Worksheet worksheet =
                            (Worksheet)this.Application.Worksheets[i];
                        foreach (DictionaryEntry entry in Globals.Configuration.SheetSettings)
                        {
                            EVRANO.General.SheetSetting ss =
                                (EVRANO.General.SheetSetting)entry.Value;
                            if (ss.Name == worksheet.Name)
                            {
                                // Hashtable.Add throws on a duplicate ID, which ends the mapping
                                // in the catch and keeps the entries added so far.
                                sheets.Add(ss.ID, worksheet);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to cache workseet and map a worksheet to its setting!");
                Trace.WriteLine("ThisWorkbook/MapSheetSetting2Worksheet: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Highlight the title range of the data range(current)
        /// </summary>
        /// <param name="rangeSetting"></param>
        internal void UpdateExcelsheetTitleRange(EVRANO.General.RangeSetting rangeSetting)
        {
            try
            {
                //Get the sheet
                if (!sheets.Contains(rangeSetting.Parent.ID))
                {
                    return;
                }
                // An unmapped sheet or a null entry leaves the highlight unchanged.
                Worksheet sheet = (Worksheet)sheets[rangeSetting.Parent.ID];
                if(sheet == null)
                {
                    return;
                }

                //Recover the highlighted title range
                ResetSheetTitleRange(sheet, rangeSetting);
                // The old title span is restored before the new one is painted, so where the two
                // spans overlap the highlight stays.
                HighlightSheetTitleRange(sheet, rangeSetting);

            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to highlight worksheet titles!");
                Trace.WriteLine("ThisWorkbook/UpdateSheetTitleRange: " + ex.Message);

            }
        }

        /// <summary>
        /// Update the title cell of a sheet
        /// </summary>
        /// <param name="header"></param>
        private void UpdateSheetTitle(EVRANO.General.Header header)
        {
            try
            {
                try
                {
                    EVRANO.General.RangeSetting rangeSetting = header.Parent;
                    if (!sheets.Contains(rangeSetting.Parent.ID))
                    {
                        return;
                    }
                    Worksheet sheet = (Worksheet)sheets[rangeSetting.Parent.ID];
                    if (sheet == null)
                    {
                        return;
                    }

                    // header.Index is 1-based within the range. Example: a data range starting at
                    // column 3 and header index 2 give column 4 of the title row.
                    Range cell = (Range)sheet.Cells[rangeSetting.DataRangeLocation.RowIndex,
                        rangeSetting.DataRangeLocation.ColumnIndex + header.Index - 1];
                    // The cell is written only when its displayed text differs. Events are off for
                    // the write, so SheetChange does not send it back as an edit.
                    if (header.Title.CompareTo(cell.Text.ToString()) != 0)
                    {
                        Globals.ThisWorkbook.Application.EnableEvents = false;
                        cell.Value2 = header.Title;
                    }
                }
                catch (Exception ex)
                {
                    DisplayStatusMessage("Failed to update a header!");
                    Trace.WriteLine("ThisWorkbook/UpdateSheetTitle: " + ex.Message);
                }
            }
            finally
            {
                // Events are turned back on in every case, including the early returns and a
                // failed write.
                Globals.ThisWorkbook.Application.EnableEvents = true;
            }
        }

        /// <summary>
        /// Update title cache in memoery
        /// </summary>
        /// <param name="rangeSetting"></param>
        /// <param name="range"></param>
        private void RefreshTitleRegion(EVRANO.General.RangeSetting setting, UpdateRange range)
        {
            try
            {
                // A setting whose sheet is not mapped gives null here, and nothing is read.
                Worksheet worksheet = (Worksheet)
                    sheets[setting.Parent.ID];
                if (worksheet == null)
                {
                    return;
                }
                // The title row range.RowIndex is read over range's columns. RetrieveCellTexts
                // appends one text per column, with an empty string for each blank cell.
                List<string> subcells = new List<string>(range.ColumnCount);
                RetrieveCellTexts(worksheet, setting, range,
                    range.RowIndex, ref subcells);
                // The texts are stored on range itself, and range is then passed with the setting
                // to Document.UpdateTitle on a thread pool thread. Only the collected texts travel
                // there, not the worksheet.
                range.Cells = subcells;

                //Asynchronously update the data cache
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(
                    Globals.Document.UpdateTitle), new object[] { setting, range });
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to cache data of a worksheet range!");
                Trace.WriteLine("ThisWorkbook/RefreshRegion: " + ex.Message);
            }
        }

        /// <summary>
        /// Update data cache in memory according to the given range.
        /// </summary>
        private void RefreshDataRegion(EVRANO.General.RangeSetting setting, UpdateRange range)
        {
            try
            {
                Worksheet worksheet = (Worksheet)
                    sheets[setting.Parent.ID];
                if (worksheet == null)
                {
                    return;
                }

                // When the request starts at the title row, that row goes to the title cache and
                // the request moves one row down. Example: rows 4 to 8 with title row 4 become a
                // title update for row 4 and data rows 5 to 8.
                if (range.RowIndex == setting.DataRangeLocation.RowIndex)
                {//Excel Title rows
                    List<string> subcells = new List<string>(range.ColumnCount);
                    RetrieveCellTexts(worksheet, setting, range,
                         range.RowIndex, ref subcells);

                    //Asynchronously update the title cache, with a range of its own, since range
                    //moves on to the data rows below
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(
                        Globals.Document.UpdateTitle), new object[] { setting, new UpdateRange(
                        range.RowIndex, range.ColumnIndex, 1, range.ColumnCount, subcells) });

                    //Move to row of data
                    range.RowIndex++;
                    range.RowCount--;
                }

                //update data cache grid
                List<string> tmpSubcells = new List<string>();
                // Set when reading stops at the end of the data: at a blank row of an open-ended
                // range, whose RowCount is -1, or after the row limit of a fixed-size range.
                bool reachedZeroRow = false;
                // count here is a loop local that shadows the status bar field, and it counts the
                // rows read in this call. Each pass reads one row, and the loop is left only
                // through one of the breaks below.
                for (int iRow = range.RowIndex, count = 0; ; )
                {
                    List<string> rowValues = new List<string>(range.ColumnCount);
                    bool bEmptyRow = RetrieveCellTexts(worksheet, setting, range,
                         iRow, ref rowValues);
                    // A blank row below the title row ends an open-ended range, and range.RowCount
                    // shrinks to the rows read before it. Example: reading from row 5 with row 9
                    // blank gives RowCount 4.
                    if ((setting.DataRangeLocation.RowIndex != iRow) &&
                        (bEmptyRow && (setting.RowCount == -1)))
                    {
                        range.RowCount = iRow - range.RowIndex;
                        reachedZeroRow = true;
                        break;
                    }
                    tmpSubcells.AddRange(rowValues);

                    count++;
                    iRow++;

                    // A fixed-size range stops once setting.RowCount rows have been read in this
                    // call.
                    if ((setting.RowCount > -1) && (count >= setting.RowCount))
                    {
                        range.RowCount = iRow - range.RowIndex;
                        reachedZeroRow = true;
                        break;
                    }

                    // While requested rows remain, reading goes on until more than 50 cell texts
                    // are held. The unread rows are then sent on as a new refresh, and this call
                    // keeps what it has. Example: 10 columns give 60 texts after 6 rows, so the
                    // split comes after the sixth row.
                    if (count < range.RowCount)
                    {
                        if (tmpSubcells.Count <= 50)
                        {
                            continue;
                        }
                        UpdateRange remainingRange = new UpdateRange();
                        remainingRange.RowIndex = iRow;
                        // remainingRange takes the unread tail. Example: 10 rows requested from row 5 and
                        // a split at iRow 8 gives remainingRange rows 8 to 14 (7 rows), and range keeps
                        // rows 5 to 7 (3 rows).
                        remainingRange.RowCount = range.RowCount - (iRow - range.RowIndex);
                        remainingRange.ColumnCount = range.ColumnCount;
                        remainingRange.ColumnIndex = range.ColumnIndex;
                        range.RowCount = iRow - range.RowIndex;
                        // The tail is not read in this call but handed to MessageDispatcher as a
                        // data refresh of its own.
                        Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(setting, remainingRange);
                    }
                    // Reached when the requested rows are all read, or after the tail was handed
                    // to remainingRange.
                    break;
                }
                // range now covers only the rows actually read, and Cells holds their texts row by
                // row, ColumnCount texts per row.
                range.Cells = tmpSubcells;

                //Asynchronously update the data cache
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(
                    Globals.Document.UpdateData), new object[] { setting, range, reachedZeroRow });
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to cache data of a worksheet range!");
                Trace.WriteLine("ThisWorkbook/RefreshRegion: " + ex.Message);
            }
        }

        /// <summary>
        /// //only for displaying miss the column
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="setting"></param>
        /// <param name="range"></param>
        /// <param name="rowIndex"></param>
        /// <param name="subcells"></param>
        /// <returns></returns>
        private bool RetrieveCellTexts(Worksheet sheet, EVRANO.General.RangeSetting setting,
            UpdateRange range, int rowIndex, ref List<string> subcells)
        {
            // The result is true when the row is blank. A row counts as filled when any cell of
            // range's columns shows text, or failing that any cell of the setting's full column
            // span. Only range's columns are added to subcells.
            bool empty = true;
            try
            {
                //Current columns
                for (int i = 0, iCol = range.ColumnIndex; i < range.ColumnCount; i++)
                {
                    Range cell = (Range)sheet.Cells[rowIndex, iCol];
                    // A cell with a null Value2 counts as blank and gives an empty string.
                    // Otherwise its displayed Text is taken, so the cached value follows the
                    // cell's number format.
                    if ((cell != null) && (cell.Value2 != null))
                    {
                        string value = (string)cell.Text;
                        subcells.Add(value);
                        if (empty && (!string.IsNullOrEmpty(value)))
                        {
                            empty = false;
                        }
                    }
                    else
                    {
                        subcells.Add(string.Empty);
                    }
                    iCol++;
                }
                if (!empty)
                {
                    return empty;
                }

                // When range already covers the setting's whole column span, there is nothing more
                // to check.
                if ((setting.DataRangeLocation.ColumnIndex == range.ColumnIndex) &&
                    (setting.ColumnCount == range.ColumnCount))
                {
                    return empty;
                }

                //Check the rest columns of the data range
                for (int i = 0, iCol = setting.DataRangeLocation.ColumnIndex;
                    i < setting.ColumnCount; i++)
                {
                    Range cell = (Range)sheet.Cells[rowIndex, iCol];
                    if ((cell != null) && (cell.Value2 != null))
                    {
                        string value = (string)cell.Text;
                        if (!string.IsNullOrEmpty(value))
                        {
                            empty = false;
                            break;
                        }
                    }
                    iCol++;
                }
            }
            catch (Exception ex)
            {
                // On failure the blank state found so far is returned, and subcells keeps the
                // texts read before the error.
                Trace.WriteLine("ThisWorkbook/RetrieveCellTexts: " + ex.Message);
            }
            return empty;
        }

        /// <summary>
        /// Process a data input(datagram)
        /// </summary>
        /// <param name="setting">
        /// Where the data input is associated to</param>
        /// <param name="values">
        /// Input data. Key stands for column
        /// and the value stands for data.</param>
        /// <param name="index">
        /// The 0-based data row within the settng boundary,
        /// as the data cache counts it.
        /// It is used to locate a data input.</param>
        private void ProcessDataInput(EVRANO.General.RangeSetting setting,
            Hashtable values, int index)
        {
            try
            {
                Worksheet sheet = (Worksheet)
                    sheets[setting.Parent.ID];
                // The stored SheetChange handler is detached while the cells are written, so these
                // writes are not sent back as user edits. The finally reattaches it in every case.
                this.SheetChange -= sheetChangeEventHandler;
                // index is the 0-based data row of the range. Example: title row 4 and index 0
                // gives sheet row 4 + 0 + 1 = 5, the row right after the title row.
                Range start = (Range)sheet.Cells[
                    setting.DataRangeLocation.RowIndex +
                    index + 1, setting.DataRangeLocation.ColumnIndex];
                Range end = (Range)sheet.Cells[
                    setting.DataRangeLocation.RowIndex +
                    index + 1, setting.DataRangeLocation.ColumnIndex +
                    setting.ColumnCount - 1];
                // range is the single sheet row holding this data row, so indexes into it count
                // from the range's first column.
                Range range = sheet.get_Range(start, end);
                foreach (DictionaryEntry de in values)
                {
                    // Keys are 1-based column numbers within that row. Example: key 3 on a range
                    // starting at column 2 writes sheet column 4. A key that is not a number
                    // throws and ends the loop.
                    int iCol = int.Parse(de.Key.ToString());
                    Range cell = (Range)range[1, iCol];
                    string value = (string)de.Value;
                    // Null values are skipped, and a cell is written only when its displayed text
                    // differs from the value.
                    if ((value != null) &&
                        (value.CompareTo(cell.Text) != 0))
                    {
                        cell.Value2 = value;
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to show the input data!");
                Trace.WriteLine("ThisWorkbook/ProcessDataInput: " + ex.Message);
            }
            finally
            {
                this.SheetChange += sheetChangeEventHandler;
            }
        }

        //Recover the highlighted title range 
        private void ResetSheetTitleRange(Worksheet sheet, EVRANO.General.RangeSetting rangeSetting)
        {
            try
            {
                if ((sheet == null) || (rangeSetting == null))
                {
                    return;
                }
                // OrgLocation and OrgCount hold the title span used before the current one. The
                // style of the cell just right of that span is copied onto it. Example: column 2
                // and a count of 3 restore columns 2 to 4 from column 5.
                Range startCell = (Range)sheet.Cells[rangeSetting.OrgLocation.RowIndex,
                     rangeSetting.OrgLocation.ColumnIndex];
                Range endCell = (Range)sheet.Cells[rangeSetting.OrgLocation.RowIndex,
                        rangeSetting.OrgLocation.ColumnIndex + rangeSetting.OrgCount - 1];
                Range newCell = (Range)sheet.Cells[rangeSetting.OrgLocation.RowIndex,
                       rangeSetting.OrgLocation.ColumnIndex + rangeSetting.OrgCount];
                Range range = sheet.get_Range(startCell, endCell);
                lock (Sync)
                {//Sync for animation
                    range.Rows.Style = newCell.Rows.Style;
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to reset the title range!");
                Trace.WriteLine("ThisWorkbook/ResetSheetTitleRange: " + ex.Message);
            }
        }

        //Highlight the title range 
        private bool HighlightSheetTitleRange(Worksheet sheet, EVRANO.General.RangeSetting rangeSetting)
        {
            try
            {
                // The current title span starts at DataRangeLocation and runs over ColumnCount
                // columns; it is painted with the range's HighlightColor. Example: column 3 and 4
                // columns paint columns 3 to 6.
                Range startCell = (Range)sheet.Cells[rangeSetting.DataRangeLocation.RowIndex,
                     rangeSetting.DataRangeLocation.ColumnIndex];
                Range endCell = (Range)sheet.Cells[rangeSetting.DataRangeLocation.RowIndex,
                        rangeSetting.DataRangeLocation.ColumnIndex + rangeSetting.ColumnCount - 1];
                Range range = sheet.get_Range(startCell, endCell);
                lock (Sync)
                {//Sync for animation
                    range.Rows.Interior.Color = 
                        EvranoUtility.Color2ExcelInt(rangeSetting.HighlightColor);
                }
                // True means the paint was applied; false is returned only after a caught failure.
                return true;
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to highlight the title area of a data range!");
                Trace.WriteLine("ThisWorkbook/HighlightSheetTitleRange: " + ex.Message);
            }
            return false;
        }

        //Reset the current row to its orignal color before highlighting it
        private void ResetSelection(Worksheet sheet, EVRANO.General.RangeSetting rangeSetting)
        {
            try
            {
                if ((sheet == null) || (rangeSetting == null))
                {
                    return;
                }
                // OrgIndex is the 0-based data row highlighted before, or -1 when there is none.
                if (rangeSetting.OrgIndex != -1)
                {
                    // Example: title row 4 and OrgIndex 2 give sheet row 7.
                    int iRow = rangeSetting.DataRangeLocation.RowIndex +
                       rangeSetting.OrgIndex + 1;
                    Range startCell = 
                        (Range)sheet.Cells[iRow,
                       rangeSetting.DataRangeLocation.ColumnIndex];
                    Range endCell = (Range)sheet.Cells[iRow,
                        rangeSetting.DataRangeLocation.ColumnIndex +
                       rangeSetting.OrgCount];
                    Range range = sheet.get_Range(startCell, endCell);

                    Range newCell = (Range)sheet.Cells[iRow,
                      rangeSetting.DataRangeLocation.ColumnIndex +
                       rangeSetting.OrgCount];
                    // The row takes the style of the cell at ColumnIndex plus OrgCount, whose
                    // formatting then replaces the fill put there by HighlightCurrent.
                    range.Rows.Style = newCell.Rows.Style;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ResetSelection: " + ex.Message);
            }
        }

        //Highlight current row by highlighting its background color 
        private void HighlightCurrent(EVRANO.General.RangeSetting rangeSetting)
        {
            try
            {
                Worksheet sheet = (Worksheet)
                    sheets[rangeSetting.Parent.ID];
                if (sheet == null)
                {
                    return;
                }

                // The previous row is restored first and then CurrentIndex is painted. A
                // CurrentIndex of -1 leaves no row highlighted.
                ResetSelection(sheet, rangeSetting);
                if (rangeSetting.CurrentIndex != -1)
                {
                    // Example: title row 4 and CurrentIndex 0 paint row 5 across the range's
                    // ColumnCount columns.
                    int iRow = rangeSetting.DataRangeLocation.RowIndex + rangeSetting.CurrentIndex + 1;
                    Range startCell = (Range)sheet.Cells[iRow,
                         rangeSetting.DataRangeLocation.ColumnIndex];
                    Range endCell = (Range)sheet.Cells[iRow,
                      rangeSetting.DataRangeLocation.ColumnIndex + rangeSetting.ColumnCount - 1];
                    Range range = sheet.get_Range(startCell, endCell);
                    range.Rows.Interior.Color = 
                        EvranoUtility.Color2ExcelInt(System.Drawing.Color.LightGray);
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to highlight the current selection!");
                Trace.WriteLine("ThisWorkbook/HighlightCurrent: " + ex.Message);
            }
        }

        //Color the sheet tab with red or green according to the output state.
        internal bool UpdateOutputIndicator(EVRANO.General.RangeSetting rangeSetting, TransmissionState state)
        {
            try
            {
                // An unmapped sheet counts as success, with nothing to color. False is returned
                // only after a caught failure.
                if (!sheets.Contains(rangeSetting.Parent.ID))
                {
                    return true;
                }
                Worksheet sheet = (Worksheet)sheets[rangeSetting.Parent.ID];
                lock (Sync)
                {//Sync for animation
                    // Each of the three states sets its own tab color value, and any other state
                    // leaves the tab as it is.
                    switch (state)
                    {
                        case TransmissionState.Transmitting:
                            sheet.Tab.Color = 0x0000FF00;
                            break;
                        case TransmissionState.Started:
                            sheet.Tab.Color = 0x00008000;
                            break;
                        case TransmissionState.Stopped:
                            sheet.Tab.Color = 0x000000FF;
                            break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to update output indicator!");
                Trace.WriteLine("ThisWorkbook/UpdateOutputIndicator: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Forwards a port change to TaskPane.CooperatePortChange.
        /// </summary>
        public void CooperatePortChange()
        {
            Globals.TaskPane.CooperatePortChange();
        }

        //Obtain a Excel sheet of which events can be capptured
        private Extended.Worksheet GetExtendedWorksheet(ref Excel.Worksheet nativeWorksheet)
        {
            try
            {
                // A fresh host item provider is fetched from RuntimeCallback, as the designer
                // constructor does. The native sheet is then wrapped under its code name and its
                // name in the container of Globals.EVRANO1. Null is returned on failure.
                Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider hostItemHost =
                    ((Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider)
                        (this.RuntimeCallback.GetService(
                        typeof(Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider))));
                return new
                    Extended.Worksheet(hostItemHost, this.RuntimeCallback, nativeWorksheet.CodeName, Globals.EVRANO1.Container, nativeWorksheet.Name);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/GetExtendedWorksheet: " + ex.Message);
            }
            return null;
        }

        private void ThisWorkbook_SheetCalculate(object Sh)
        {
            try
            {
                Worksheet targetSheet = (Worksheet)Sh;
                // Every mapped entry whose worksheet has the recalculated sheet's name is
                // refreshed through its setting's current range.
                foreach (DictionaryEntry de in this.sheets)
                {
                    Worksheet sheet = (Worksheet)de.Value;
                    if (sheet.Name == targetSheet.Name)
                    {
                        EVRANO.General.SheetSetting setting =
                            Globals.Configuration.GetSheetSetting((int)de.Key);
                        if ((setting != null) && (setting.CurrentRange != null))
                        {
                            RefreshCalculation(targetSheet, setting.CurrentRange);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_SheetCalculate: " + ex.Message);
            }
        }

        private void RefreshCalculation(Worksheet sheet, EVRANO.General.RangeSetting setting)
        {
            try
            {
                // The refresh covers every cached data row from the row under the title row, and
                // only those columns found to compute their value.
                UpdateRange range = new UpdateRange();
                range.RowIndex = setting.DataRangeLocation.RowIndex + 1;
                range.RowCount = Globals.Document.GetDataRowCount(setting);
                for (int i = 0, iCol = setting.DataRangeLocation.ColumnIndex;
                    i < setting.ColumnCount; i++)
                {
                    // Only the first data row is inspected. A column whose value text differs from
                    // its formula text counts as a formula column, and the whole column is
                    // refreshed.
                    Range cell =
                        (Range)sheet.Cells[setting.DataRangeLocation.RowIndex + 1, iCol];
                    string value = cell.Value2 == null ? "" : cell.Value2.ToString();
                    string formula = cell.Formula == null ? "" : cell.Formula.ToString();
                    Trace.WriteLine(value);
                    Trace.WriteLine(formula);
                    // Adjacent formula columns form one run, which is sent as one data refresh
                    // when a plain column ends it. Example: columns 3 to 7 with formulas in 4, 5
                    // and 7 send columns 4 to 5 at column 6, and column 7 after the loop.
                    if (value != formula)
                    {
                        range.ColumnCount++;
                        // A ColumnIndex of 0 marks that no formula run has started yet; sheet
                        // columns are 1-based.
                        if (range.ColumnIndex == 0)
                        {
                            range.ColumnIndex = iCol;
                        }
                    }
                    else if (range.ColumnIndex > 0)
                    {
                        Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(setting, range);
                        // A fresh range starts the next run, with ColumnIndex back at 0.
                        range = new UpdateRange();
                        range.RowIndex = setting.DataRangeLocation.RowIndex + 1;
                        range.RowCount = Globals.Document.GetDataRowCount(setting);
                    }
                    iCol++;
                }
                // A run that reaches the last column of the range is sent here.
                if (range.ColumnIndex > 0)
                {
                    Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(setting, range);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/RefreshCalculation: " + ex.Message);
            }
        }

        private void ThisWorkbook_SheetChange(object Sh, Excel.Range Target)
        {
            try
            {
                Excel.Worksheet targetSheet = (Excel.Worksheet)Sh;
                // GetUpdateRange returns null when the edit misses the current range. Otherwise it
                // returns a pair of a title part and a data part, and either part may be null.
                UpdateRange[] ranges = this.GetUpdateRange(targetSheet, Target);
                if ((ranges == null) || (ranges.Length != 2))
                {
                    return;
                }

                // Both parts are dispatched against the current sheet's current range, the same
                // range GetUpdateRange measured the edit against.
                EVRANO.General.RangeSetting rangeSetting =
                    Globals.Configuration.CurrentSheet.CurrentRange;
                UpdateRange range = ranges[0];
                if (range != null)
                {
                    Globals.MessageDispatcher.DispatchRefreshTitleMessage2Excel(rangeSetting, range);
                }

                range = ranges[1];
                if (range != null)
                {
                    Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(rangeSetting, range);
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to synchronize excel change(s) to the data cache!");
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_SheetChange: " + ex.Message);
            }
        }

        private UpdateRange[] GetUpdateRange(Excel.Worksheet sheet, Excel.Range Target)
        {
            try
            {
                // The edit is measured only against the current sheet's current range; without
                // one, nothing is refreshed.
                EVRANO.General.SheetSetting setting = Globals.Configuration.CurrentSheet;
                if ((setting == null) || (setting.CurrentRange == null))
                {
                    return null;
                }
                EVRANO.General.RangeSetting rangeSetting = setting.CurrentRange;
                // dataRowCount is the number of data rows the document holds for the range, and it
                // is used to find the row just under the data.
                int dataRowCount = Globals.Document.GetDataRowCount(
                    setting.CurrentRange);
                UpdateRange title = null, data = new
                    UpdateRange(rangeSetting, false);

               // Target.Row and Target.Rows.Count describe the edited block; this line sets both
               // the working values and the data range defaults in one go. Example: an edit
               // covering rows 5 to 7 gives rowIndex 5 and nRows 3.
               int  nRows = data.RowCount = Target.Rows.Count;
                int rowIndex = data.RowIndex = Target.Row;

                

                //If update occur on the range of titles and data
                if (Target.Row <= rangeSetting.DataRangeLocation.RowIndex)
                {
                    // An edit starting at or above the title row is clipped to start at the title
                    // row. Example: title row 4 and an edit of rows 2 to 6 give nRows 3, so a
                    // title part for row 4 and a data part for rows 5 and 6. An edit of rows 1 to
                    // 2 gives nRows -1 and null.
                    rowIndex = rangeSetting.DataRangeLocation.RowIndex;
                    nRows = Target.Rows.Count - (rangeSetting.DataRangeLocation.RowIndex - Target.Row);
                    if (nRows <= 0)
                    {
                        return null;
                    }
                    title = new UpdateRange();
                    title.RowIndex = rangeSetting.DataRangeLocation.RowIndex;
                    title.RowCount = 1;
                    // The title part takes the edit's columns as they are; only the data part is
                    // clipped to the range further down.
                    title.ColumnIndex = Target.Column;
                    title.ColumnCount = Target.Columns.Count;

                    data.RowIndex = rowIndex + 1;
                    data.RowCount = nRows - 1;
                    // An edit that touches only the title row gives a title part and no data part.
                    if (data.RowCount <= 0)
                    {
                        return new UpdateRange[] { title, null };
                    }

                    // A fixed-size range limits the data part to its RowCount rows.
                    if ((rangeSetting.RowCount > 0) && (data.RowCount > rangeSetting.RowCount))
                    {
                        data.RowCount = rangeSetting.RowCount;
                    }
                }
                else if (Target.Row > (rangeSetting.DataRangeLocation.RowIndex + dataRowCount + 1))
                {
                    // Edits more than one row below the cached data are ignored. Example: title
                    // row 4 with 3 data rows in rows 5 to 7 accepts row 8, the row right under the
                    // data, but not row 9.
                    return null;
                }
                else
                {
                    // A fixed-size range takes only its rows from the edit's first row down.
                    // Example: 3 rows from row 6 and an edit from row 8 take 1 row; an edit from
                    // row 9, right under the range, takes none.
                    int remaining = rangeSetting.RowCount - (data.RowIndex - rangeSetting.DataRangeLocation.RowIndex - 1);
                    if ((rangeSetting.RowCount > 0) && (data.RowCount > remaining))
                    {
                        if (remaining == 0)
                        {
                            return null;
                        }
                        data.RowCount = remaining;
                    }
                    // An edit on the row right under an open-ended range's data gets a row count
                    // of 1000, so RefreshDataRegion reads on in batches until it meets a blank
                    // row.
                    if ((rangeSetting.RowCount == -1) && (data.RowIndex ==
                        (rangeSetting.DataRangeLocation.RowIndex + dataRowCount + 1)))
                    {
                        data.ColumnIndex = rangeSetting.DataRangeLocation.ColumnIndex;
                        data.ColumnCount = rangeSetting.ColumnCount;
                        data.RowCount = 1000;
                    }
                }

                // The data part's columns start as the edit's own columns and are then clipped
                // against the range's column span.
                int columnIndex = data.ColumnIndex = Target.Column;
                int nCols = data.ColumnCount = Target.Columns.Count;

                //Within the range of headers
                if (Target.Column < rangeSetting.DataRangeLocation.ColumnIndex)
                {
                    // An edit starting left of the range is clipped to start at its first column.
                    // Example: range columns 3 to 6 and an edit of columns 1 to 4 give columns 3
                    // to 4, while an edit of columns 1 to 8 is cut to ColumnCount columns, 3 to 6.
                    columnIndex = rangeSetting.DataRangeLocation.ColumnIndex;
                    nCols = Target.Columns.Count - (rangeSetting.DataRangeLocation.ColumnIndex -
                        Target.Column);
                    if (nCols <= 0)
                    {
                        // An edit lying wholly left of the range keeps only its title part, if it
                        // has one.
                        return title != null ? new UpdateRange[] { title, null } : null;
                    }

                    //Must readjust it
                    data.ColumnIndex = columnIndex;
                    data.ColumnCount = nCols;
                    if ((columnIndex + nCols) > (rangeSetting.DataRangeLocation.ColumnIndex +
                        rangeSetting.ColumnCount))
                    {
                        data.ColumnCount = rangeSetting.ColumnCount;
                    }
                }
                else if (Target.Column >= (rangeSetting.DataRangeLocation.ColumnIndex + rangeSetting.Columns.Length))
                {
                    // An edit starting right of the range's last column keeps only its title part,
                    // if it has one.
                    return title != null ? new UpdateRange[] { title, null } : null;
                }
                else if ((columnIndex + nCols) > (rangeSetting.DataRangeLocation.ColumnIndex +
                        rangeSetting.ColumnCount))
                {
                    // The edit is cut at the range's right edge.
                    data.ColumnCount = rangeSetting.DataRangeLocation.ColumnIndex +
                        rangeSetting.ColumnCount - columnIndex;
                }
                // The pair returned always has two entries. Example of the right-edge cut above:
                // range columns 3 to 6 and an edit of columns 5 to 8 give columns 5 to 6.
                return new UpdateRange[] { title, data };
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/GetUpdateRange: " + ex.Message);
            }
            return null;
        }

        private void ThisWorkbook_SheetSelectionChange(object Sh, Excel.Range Target)
        {
            try
            {
                Excel.Worksheet targetSheet = (Excel.Worksheet)Sh;

                // Selection is tracked only for the ranges of the current sheet, and each of them
                // takes a SelectedIndex from the selection's first row.
                EVRANO.General.SheetSetting setting = Globals.Configuration.CurrentSheet;
                if (setting == null)
                {
                    return;
                }
                
                // Example: title row 4 and a selection starting at row 7 give SelectedIndex 2, and
                // a selection at row 3 gives -1.
                foreach (EVRANO.General.RangeSetting rangeSetting in setting.Ranges)
                {
                    // SelectedIndex is the 0-based data row of the selection within each range. It
                    // is -1, no row, for rows at or above the title row.
                    rangeSetting.SelectedIndex = Math.Max(Target.Row -
                        rangeSetting.DataRangeLocation.RowIndex - 1, -1);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_SheetSelectionChange: " + ex.Message);
            }
        }

        private void ThisWorkbook_BeforeSave(bool SaveAsUI, ref bool Cancel)
        {
            try
            {
                // Saving makes the current names the ones ThisWorkbook_Shutdown falls back to, and
                // accepts the Sheet group changes so they are no longer pending.
                foreach (EVRANO.General.SheetSetting setting in
                    Globals.Configuration.SheetSettings.Values)
                {
                    setting.OrgName = setting.Name;
                }
                Globals.Configuration.AcceptChanges(DataGroup.Sheet);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_BeforeSave: " + ex.Message);
            }
        }

        private void DisplayStatusMessage(string message)
        {
            try
            {
                // Each message restarts the 100-tick countdown after which ProgressChanges clears
                // the status bar, so a newer message replaces an older one and gets the full time.
                this.count = 100;
                this.Application.StatusBar = message;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/DisplayStatusMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on each tick of the Windows Forms timer, on the UI thread. It counts down the
        /// status bar message, copies a rename of the current worksheet into its setting, and then
        /// applies the messages queued in Globals.Messages2Excel.
        /// </summary>
        private void ProgressChanges(object sender, EventArgs e)
        {
            try
            {
                if (count > 0)
                {
                    count--;
                    if (count == 0)
                    {
                        // Setting StatusBar to false hands the status bar back to Excel.
                        this.Application.StatusBar = false;
                    }
                }
                
                //Extra action is for sheet name sync
                EVRANO.General.SheetSetting setting = Globals.Configuration.CurrentSheet;
                // A worksheet renamed in Excel has its new name copied into the setting's Name, so
                // lookups by setting name, like the toolbar ones, use it.
                if (setting != null)
                {
                    if (sheets.Contains(setting.ID))
                    {
                        Worksheet sheet = (Worksheet)sheets[setting.ID];
                        if (setting.Name != sheet.Name)
                        {
                            setting.Name = sheet.Name;
                        }
                    }
                }
                // The unlocked count check lets an idle tick return early, and the queue is then
                // drained under its SyncRoot lock.
                if (Globals.Messages2Excel.Count == 0)
                {
                    return;
                }
                lock (Globals.Messages2Excel.SyncRoot)
                {
                    while (true)
                    {
                        if (Globals.Messages2Excel.Count == 0)
                        {
                            break;
                        }
                        // Each message is an object array: the EVRANO_Message type first, then its
                        // arguments. A message of the wrong length ends this tick with return
                        // instead of skipping to the next one.
                        object[] parameters = (object[])Globals.Messages2Excel.Dequeue();
                        if ((parameters == null) || (parameters.Length < 1))
                        {
                            return;
                        }
                        // Each type needs an exact message length: two entries for Notification,
                        // HighlightTitleRange, HighlightCurrent and UpdateHeader, three for
                        // UpdateIndicator, RefreshData and RefreshTitle, and four for
                        // ReflectDataInput. UpdateToolbar is not checked, and a message of any
                        // other type is dropped.
                        EVRANO_Message type = (EVRANO_Message)parameters[0];
                        if (type == EVRANO_Message.Notification)
                        {
                            if (parameters.Length != 2)
                            {
                                return;
                            }
                            this.DisplayStatusMessage((string)parameters[1]);
                        }
                        else if (type == EVRANO_Message.UpdateIndicator)
                        {
                            if (parameters.Length != 3)
                            {
                                return;
                            }
                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];
                            TransmissionState state =
                                (TransmissionState)parameters[2];
                            this.UpdateOutputIndicator(rangeSetting, state);
                        }
                        else if (type == EVRANO_Message.HighlightTitleRange)
                        {
                            if (parameters.Length != 2)
                            {
                                return;
                            }

                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];

                            this.UpdateExcelsheetTitleRange(rangeSetting);
                        }
                        else if (type == EVRANO_Message.RefreshData)
                        {
                            if (parameters.Length != 3)
                            {
                                return;
                            }
                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];
                            UpdateRange range = (UpdateRange)parameters[2];
                            this.RefreshDataRegion(rangeSetting, range);
                        }
                        else if (type == EVRANO_Message.RefreshTitle)
                        {
                            if (parameters.Length != 3)
                            {
                                return;
                            }
                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];
                            UpdateRange range = (UpdateRange)parameters[2];
                            this.RefreshTitleRegion(rangeSetting, range);
                        }
                        else if (type == EVRANO_Message.HighlightCurrent)
                        {
                            if (parameters.Length != 2)
                            {
                                return;
                            }
                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];
                            this.HighlightCurrent(rangeSetting);
                        }
                        else if (type == EVRANO_Message.UpdateHeader)
                        {
                            if (parameters.Length != 2)
                            {
                                return;
                            }
                            EVRANO.General.Header header = (EVRANO.General.Header)parameters[1];
                            this.UpdateSheetTitle(header);
                        }
                        else if (type == EVRANO_Message.ReflectDataInput)
                        {
                            if (parameters.Length != 4)
                            {
                                return;
                            }
                            EVRANO.General.RangeSetting rangeSetting =
                                (EVRANO.General.RangeSetting)parameters[1];
                            Hashtable values = (Hashtable)parameters[2];
                            // index is the 0-based data row, and values maps column numbers to
                            // texts, as ProcessDataInput expects.
                            int index = (int)parameters[3];
                            this.ProcessDataInput(rangeSetting, values, index);
                        }
                        else if (type == EVRANO_Message.UpdateToolbar)
                        {
                            this.UpdateToolbar();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to handle EVRANO messages!");
                Trace.WriteLine("ThisWorkbook/ProgressChanges: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the toolbar of the sheet, named after it, and hides the one shown before. A new
        /// toolbar gets a button for each key of the sheet's current range, which holds the key
        /// ID in its Tag.
        /// </summary>
        private void AddToolbar(EVRANO.General.SheetSetting ss)
        {
            try
            {
                if (currentBar != null)
                {
                    currentBar.Visible = false;
                }
                CommandBar bar;
                try
                {
                    // Indexing CommandBars by a name that no bar has throws, and the catch then
                    // creates the bar. Buttons are therefore built only for a new bar, and an
                    // existing bar is reused as it is.
                    bar = this.Application.CommandBars[ss.Name];
                }
                catch
                {
                    // The bar is placed at the top, is not a menu bar, and is temporary.
                    bar = this.Application.CommandBars.Add(ss.Name, MsoBarPosition.msoBarTop, false, true);
                    // The buttons are kept, so their Click handlers stay connected.
                    ArrayList list = new ArrayList();
                    List<KeySetting> keys = Globals.Configuration.GetKeyList(ss.CurrentRange);
                    // A null key list gives a bar with no buttons.
                    foreach (KeySetting key in keys ?? new List<KeySetting>())
                    {
                        CommandBarButton button = (CommandBarButton)bar.Controls.Add(
                            MsoControlType.msoControlButton, missing, missing, missing, true);
                        button.Style = MsoButtonStyle.msoButtonCaption;
                        button.Caption = key.Name;
                        button.Tag = key.Row.ID.ToString();
                        button.Click += new _CommandBarButtonEvents_ClickEventHandler(ToolbarButton_Click);
                        list.Add(button);
                    }
                    buttons[ss.ID] = list;
                }
                bar.Visible = true;
                currentBar = bar;
            }
            catch (Exception ex)
            {
                DisplayStatusMessage("Failed to show the toolbar!");
                Trace.WriteLine("ThisWorkbook/AddToolbar: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the toolbars after their keys changed: the bars are deleted, and the current
        /// sheet's is made again.
        /// </summary>
        private void UpdateToolbar()
        {
            // Bars are deleted by setting name, and a name without a bar throws and is skipped.
            foreach (EVRANO.General.SheetSetting ss in Globals.Configuration.SheetSettings.Values)
            {
                try
                {
                    this.Application.CommandBars[ss.Name].Delete();
                }
                catch
                {
                }
            }
            buttons.Clear();
            // currentBar is cleared so AddToolbar does not try to hide a deleted bar, and the
            // current sheet's bar is then built anew from the present keys.
            currentBar = null;
            if (Globals.Configuration.CurrentSheet != null)
            {
                AddToolbar(Globals.Configuration.CurrentSheet);
            }
        }

        /// <summary>
        /// Starts EVRANO: the message queues, then the managers in the order they use each other,
        /// the actions pane and the workbook events; then the sheets are read and the timer
        /// handles the messages queued meanwhile.
        /// </summary>
        private void ThisWorkbook_Startup(object sender, System.EventArgs e)
        {
            try
            {
                // Messages2Excel is a plain queue that ProgressChanges drains under its SyncRoot
                // lock, while Messages2MessagerCenter is wrapped as a synchronized queue.
                Globals.Messages2Excel = new Queue();
                Globals.Messages2MessagerCenter = Queue.Synchronized(new Queue());
                // The update event starts unsignaled and, being manual reset, stays signaled until
                // it is reset.
                Globals.UpdateEvent = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
                Globals.MessageDispatcher = new MessageDispatcher();
                Globals.DataInput = new DataInput();
                Globals.DisplayManager = new Display();
                Globals.Document = new Document();
                // Document is initialized before Configuration loads its data from the workbook's
                // folder.
                Globals.Document.Initialize();
                Globals.Configuration = new Configuration();
                Globals.Configuration.Initialize(this.Path);

                Globals.TaskPane = new TaskPane();
                // The header is added before the task pane, so it comes first among the actions
                // pane's controls.
                this.ActionsPane.Controls.Add(paneHeader);
                this.ActionsPane.Controls.Add(Globals.TaskPane);

                sheetChangeEventHandler = new WorkbookEvents_SheetChangeEventHandler(ThisWorkbook_SheetChange);
                // SheetChange is hooked through the stored delegate so that ProcessDataInput can
                // detach exactly this handler.
                this.SheetChange += sheetChangeEventHandler;
                this.SheetActivate += new WorkbookEvents_SheetActivateEventHandler(ThisWorkbook_SheetActivate);
                this.NewSheet += new WorkbookEvents_NewSheetEventHandler(ThisWorkbook_NewSheet);
                this.SheetCalculate += new WorkbookEvents_SheetCalculateEventHandler(ThisWorkbook_SheetCalculate);
                this.SheetSelectionChange += new WorkbookEvents_SheetSelectionChangeEventHandler(ThisWorkbook_SheetSelectionChange);
                this.BeforeSave += new WorkbookEvents_BeforeSaveEventHandler(ThisWorkbook_BeforeSave);

                // The sheets are mapped and read into the caches only once the events are hooked.
                FinishingStartup();

                // Started last: a tick drops the messages of sheets FinishingStartup has not yet
                // mapped.
                timer.Tick += new EventHandler(ProgressChanges);
                timer.Start();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ThisWorkbook/ThisWorkbook_Startup: " + ex.Message);
            }
        }

        #region VSTO Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization calls this method before OnStartup, so both handlers are in
            // place when startup proceeds.
            this.Startup += new System.EventHandler(ThisWorkbook_Startup);
            this.Shutdown += new System.EventHandler(ThisWorkbook_Shutdown);
        }

        #endregion
    }
}
