using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using EVRANO.General;

namespace EVRANO
{
	/// <summary>
	/// Global document that stores data and handles NSIP package processing.
	/// </summary>
	public class Document : Component
	{
		readonly private int titleCount = 255;		// Max 255 titles per page

		private IContainer components;
		/// <summary>
		/// Keyed by the range setting ID as a string; each entry is an ArrayList of TitleCount
		/// slots, indexed by worksheet column minus one.
		/// </summary>
		Hashtable titles = new Hashtable();					// Title header cache lists, one for each page
		EVRANOData dsData;										// Data cache for all pages
		/// <summary>
		/// Keyed as "&lt;range setting ID&gt;-&lt;command ID&gt;", so each command on a range keeps
		/// its own sort order.
		/// </summary>
		Hashtable dataviews = new Hashtable();				// Data views cache for grouping paging retrieve
		DispatchPackage dispatchPackage;					// Package decoding handler delegate

		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Document()
		{
			InitializeComponent();

			// The delegate is stored so that Shutdown can detach the same instance that Initialize
			// attached.
			dispatchPackage = new DispatchPackage(DispatchPackage);
		}

		/// <summary>
		/// Constructor with object container.
		/// </summary>
		/// <param name="container">Container object that can control service lifetime for Document</param>
		public Document(IContainer container)
		{
			container.Add(this);

			InitializeComponent();

			dispatchPackage = new DispatchPackage(DispatchPackage);
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dsData = new EVRANOData();
			((ISupportInitialize)(this.dsData)).BeginInit();
			// 
			// dsData
			// 
			this.dsData.DataSetName = "EVRANOData";
			this.dsData.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
			((ISupportInitialize)(this.dsData)).EndInit();
		}
		#endregion

		/// <summary>
		/// Allowed title count per page.
		/// </summary>
		public int TitleCount
		{
			get { return titleCount; }
		}

		/// <summary>
		/// Handles incoming data package. This method will serve as asynchronous callback (event) when C# data communication library 
		/// completes the package reception and is ready to dispatch it in Publisher and/or EVRANO applications.
		/// </summary>
		/// <param name="packageID">packageID PackageMap row ID</param>
		public void DispatchPackage(int packageID)
		{
			try
			{
				// Find all mapping rows that have the same ID
				EVRANODataSet.PackageMapRow[] packagemaps = Globals.Configuration.GetPackageMapList(packageID);
				// An ID with no mapping rows is ignored without a notification.
				if (packagemaps.Length == 0)
				{
					// Nothing needs to be processed
					return;
				}

				// Go through all PackageMap rows with the ID
				foreach (EVRANODataSet.PackageMapRow packagemap in packagemaps)
				{
					// Iterate all the fields and record length needed for extracting field content from data string
					Hashtable values = new Hashtable();			// Cache all field values by column index
					// Builds a DataTable.Select expression that matches string columns, e.g.
					// a2='7' and a5='Smith'.
					StringBuilder keyfilter = new StringBuilder();			// Key filter string

					// Go through each field mapping
					EVRANODataSet.MappingRow[] mappings = packagemap.GetMappingRows();
					// A duplicate header index within one map makes Hashtable.Add throw, which
					// aborts the whole package in the catch below.
					foreach (EVRANODataSet.MappingRow mapping in mappings)
					{
						// If not mapped to an incoming field, skip it
						if (mapping.PackageFieldID != (-1))
						{
							// Get field size
							EVRANODataSet.PackageFieldRow fieldrow = Globals.Configuration.GetPackageFieldRow(packagemap.PackageID, mapping.PackageFieldID);
							if (fieldrow != null)
							{
								// Extract field content directly from incoming data
								string fieldvalue = fieldrow.Value;
								// Values are trimmed before they are compared to key fields and
								// stored, so padded fixed-width fields still match their rows.
								fieldvalue = fieldvalue.Trim();

								// Put extracted field value to hash table
								values.Add(mapping.HeaderRow.Index, fieldvalue);

								// Set up key column criteria
								if (mapping.Key == true)
								{
									// If this is a multiline data range, don't see it as an error
									if (packagemap.Type == (int)MappingType.Mapping)
									{
										// Empty key value will be taken as a wrong data
										if (fieldvalue == "")
											// Stop handling this package
											return;
									}

									// Data filter
									if (keyfilter.Length > 0)
										keyfilter.Append(" and ");
									// The filter tests the "a" string column of each key, not the
									// numeric "b" column, so "07" and "7" are different keys.
									keyfilter.Append("a");
									keyfilter.Append(mapping.HeaderRow.Index);
									keyfilter.Append("='");
									// Single quotes are doubled so that a key value containing an
									// apostrophe does not end the filter literal early.
									keyfilter.Append(fieldvalue.Replace("'", "''"));
									keyfilter.Append("'");
								}
							}
						}
					}

					// Runs once per map row, so one package can update several data ranges.
					ProcessDataInput(packagemap, keyfilter.ToString(), values);
				}
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to process the incoming data package!");
				Trace.WriteLine("Document/DispatchPackage: " + ex.Message);
			}
		}

		/// <summary>
		/// Processes incoming data and updates data storage and notifies Excel host.
		/// Compatible with wild-form-wild-positioned handler modes use current process for handling.
		/// </summary>
		/// <param name="mapRow">Mapping row the incoming data is numbered to</param>
		/// <param name="rowFilter">Filter string for case finding and editing</param>
		/// <param name="values">All the field values that are going to insert/edit cooresponding cell values</param>
		private void ProcessDataInput(EVRANODataSet.PackageMapRow mapRow, string rowFilter, Hashtable values)
		{
			try
			{
				// Table names are the data range row ID as a string. GetTable names its tables by
				// the range setting ID, so the two IDs must agree or a second table is created.
				string tableName = mapRow.DataRangeRow.ID.ToString();
				DataTable table = null;
				if (dsData.Tables.Contains(tableName))
				{
					// Load table from EVRANOData
					table = dsData.Tables[tableName];
				}
				else
				{
					// Generate table from setting
					table = this.GetTable(Globals.Configuration.GetRangeSetting(mapRow.DataRangeRow.SheetRow.Name, mapRow.DataRangeRow.Name));
				}

				// If the table is not loaded, stop insert data
				if (table == null)
					return;

				// The same lookup is repeated here because the branch above may not have fetched
				// the setting.
				RangeSetting setting = Globals.Configuration.GetRangeSetting(mapRow.DataRangeRow.SheetRow.Name, mapRow.DataRangeRow.Name);

				// Handle MAPPING config according to the package map mode
				if (mapRow.Type == (int)MappingType.Mapping)				// Wild-form, wild-positioned
				{
					// An empty filter means no key was mapped or every key was empty. Without a
					// key, this mode cannot pick a row, so the package is dropped.
					if (rowFilter.Length == 0)		// Stop handling this package
						return;

					// Insert the collected data into the table, if the key field exists and its value matches what's being processed, then update the record instead of inserting it
					DataRow[] targets = table.Select(rowFilter);

					int currentRowIndex = 0;
					// If there's a match, update this data package to the row
					if (targets.Length == 1)
					{
						PopulateDataRow(targets[0], values);
						// The highlight position is the row's physical index in the table, not its
						// index in any sorted view.
						currentRowIndex = table.Rows.IndexOf(targets[0]);
					}
					else if (targets.Length < 1)  // No match, insert new row
					{
						DataRow row = table.NewRow();
						PopulateDataRow(row, values);
						table.Rows.Add(row);
						// The new row is appended, so its index is the last position.
						currentRowIndex = table.Rows.Count - 1;
					}
					else if (targets.Length > 1)    // More than one match, report error
					{
						// Two or more matches leave the table unchanged and send no highlight
						// message.
						Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Could not map input data. The key field is not unique!");
						return;
					}

					// Notify Excel to change highlight row
					Globals.MessageDispatcher.DispatchDataInputMessage2Excel(setting, values, currentRowIndex);
				}
				else if (mapRow.Type == (int)MappingType.Overwriting)			// Wild-form, fixed-positioned
				{
					// Grow row count for EVRANOData if necessary
					if ((setting.CurrentIndex == 0 && table.Rows.Count == 0) ||									// Insert new row for initializing empty table
						(setting.RowCount == (-1) && setting.CurrentIndex == table.Rows.Count))					// Final row -1 setting range
					{
						DataRow row = table.NewRow();
						// Column 0 is the "Index" column, set to the row's position before the
						// add. For example, with 3 rows the new row gets 3.
						row[0] = table.Rows.Count;
						table.Rows.Add(row);
					}

					// Also covers a CurrentIndex past the end on a fixed-row range, which never
					// grows.
					if (setting.CurrentIndex == (-1) || setting.CurrentIndex >= table.Rows.Count)
						return;

					PopulateDataRow(table.Rows[setting.CurrentIndex], values);

					// Notify host to store data and update input cell
					Globals.MessageDispatcher.DispatchDataInputMessage2Excel(setting, values, setting.CurrentIndex);
				}
				else									// Wild-form, auto-aggregation
				{
					// Add new row to EVRANOData for storing new data
					DataRow row = table.NewRow();
					// The new row's Index equals the count before the add, which is also the row's
					// final position, and that value is sent as the highlight index.
					row[0] = table.Rows.Count;
					PopulateDataRow(row, values);
					table.Rows.Add(row);

					// Notify excel to change highlight row
					Globals.MessageDispatcher.DispatchDataInputMessage2Excel(setting, values, (int)row[0]);
				}
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to process the incoming data package!");
				Trace.WriteLine("Document/ProcessDataInput: " + ex.Message);
			}
		}

		/// <summary>
		/// Inserts corresponding field value to cell value according to the field index and cell address.
		/// </summary>
		/// <param name="row">Row data structure</param>
		/// <param name="values">Table of field data</param>
		private void PopulateDataRow(DataRow row, Hashtable values)
		{
			try
			{
				// Both parse targets are reused across iterations and are only read after a
				// successful TryParse.
				int valueInt = 0;
				float valueFloat = 0;

				// Only populate editable cell
				foreach (DictionaryEntry de in values)
				{
					// Get the column index for setting the corresponding DataTable cell to the new value
					int key = int.Parse(de.Key.ToString());
					// Round-tripping through int normalises the key, so column names are always
					// "a<n>"/"b<n>" with no padding.
					string indexString = key.ToString();

					// Get current value
					string currentValue = row["a" + indexString].ToString();

					// A non-string value throws here; the catch then skips the remaining fields of
					// this row.
					string inputValue = (string)de.Value;

					// Only update changed values
					if (inputValue.CompareTo(currentValue) != 0)
					{
						// The "a" column keeps the text as shown. The "b" column keeps a numeric
						// copy used for sorting.
						row["a" + indexString] = inputValue;

						// When the text is not numeric, "b" is set to uint.MaxValue, so those rows
						// sort after every numeric value in ascending order.
						if (int.TryParse(inputValue, out valueInt))
							row["b" + indexString] = valueInt;
						else if (float.TryParse(inputValue, out valueFloat))
							row["b" + indexString] = valueFloat;
						else
							row["b" + indexString] = uint.MaxValue;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/PopulateDataRow: " + ex.Message);
			}
		}

		#region Public methods
		/// <summary>
		/// component initialization finalize.
		/// </summary>
		public void Initialize()
		{
			try
			{
				// Subscribe only once. A second call would add a second handler, and each package
				// would be processed twice.
				DataInput.DispatchPackage += dispatchPackage;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Document/Initialize: " + ex.Message);
			}
		}

		/// <summary>
		/// component shutdown finalize.
		/// </summary>
		public void Shutdown(string path)
		{
			try
			{
				// Removing a handler that is not attached is harmless, so this works even if
				// Initialize failed.
				DataInput.DispatchPackage -= dispatchPackage;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Worker thread to handle title synchronization.
		/// </summary>
		/// <param name="state">Object containing parameters for this method</param>
		internal void UpdateTitle(object state)
		{
			try
			{
				// Retrieve parameters from the background thread data structure
				object[] eventargs = (object[])state;
				// The state is expected as [RangeSetting, UpdateRange]; any other length is
				// ignored without a notification.
				if (eventargs.Length != 2)
					return;

				RangeSetting setting = (RangeSetting)eventargs[0];
				UpdateRange range = (UpdateRange)eventargs[1];

				// Columns start from 1
				string settingID = setting.ID.ToString();
				ArrayList headers = null;
				if (titles.Contains(settingID))
				{
					// Retrieve range data structure
					headers = (ArrayList)titles[settingID];
				}
				else
				{
					// Must create a new header cache list and initialize it
					headers = new ArrayList(this.TitleCount);
					// Fills every slot up front so that assigning by column index never hits an
					// index past the end of the list.
					for (int init = 0; init < this.TitleCount; ++init)
						headers.Add(String.Empty);
					// Stored before the loop, so a partly applied update still leaves the cache in
					// place.
					titles[settingID] = headers;
				}

				string cellValue;

				// Start from the first cell
				int cellIndex = 0;
				// Worksheet columns are 1-based, so slot columnIndex - 1 holds the title. A column
				// past TitleCount throws and ends the update.
				int columnIndex = range.ColumnIndex;
				while (cellIndex < range.ColumnCount)
				{
					if (cellIndex >= range.Cells.Count)
						break;

					// Update cache
					cellValue = range.Cells[cellIndex];
					// A null cell value throws here, because CompareTo is called on it.
					if (cellValue.CompareTo(headers[columnIndex - 1]) != 0)
						headers[columnIndex - 1] = cellValue;

					// Update configuration if column index is valid
					int tempIndex = columnIndex - setting.DataRangeLocation.ColumnIndex;
					if (tempIndex >= 0 && tempIndex < setting.ColumnCount)
					{
						if (cellValue.CompareTo(setting.Columns[tempIndex].Title) != 0)
							setting.Columns[tempIndex].Title = cellValue;
					}

					// Iterate
					++cellIndex;
					++columnIndex;
				}

				// Called even when nothing changed, so the task pane always re-reads the headers.
				Globals.TaskPane.CooperateHeaderChange();
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to synchronize data range title change(s) to data storage!");
				Trace.WriteLine("Document/UpdateTitle: " + ex.Message);
			}
		}

		/// <summary>
		/// Gets data row count stored in data table represented by this data range.
		/// </summary>
		/// <param name="rangeSetting">Data range</param>
		/// <returns>Row count</returns>
		internal int GetDataRowCount(RangeSetting rangeSetting)
		{
			int count = 0;
			try
			{
				if (rangeSetting == null)
					return 0;

				string tableName = rangeSetting.ID.ToString();

				// A RowCount of -1 marks an open-ended range, whose size is whatever the table
				// holds. A table not created yet counts as 0.
				if (rangeSetting.RowCount == -1)
				{
					if (dsData.Tables.Contains(tableName))
						count = dsData.Tables[tableName].Rows.Count;
				}
				else
				{
					count = rangeSetting.RowCount;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/GetDataRowCount: " + ex.Message);
			}

			return count;
		}

		/// <summary>
		/// Synchronizes cached data and in-excel data. Work items run one at a time, so edits
		/// handled in one tick do not write the same table at once.
		/// </summary>
		/// <param name="state">Object containg parameters for this method</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void UpdateData(object state)
		{
			try
			{
				// Retrieve parameters from the background thread data structure
				object[] eventargs = (object[])state;
				// The state is expected as [RangeSetting, UpdateRange, remove-trailing-rows flag].
				if (eventargs.Length != 3)
					return;

				RangeSetting setting = (RangeSetting)eventargs[0];
				UpdateRange range = (UpdateRange)eventargs[1];
				bool removeTrailingRows = (bool)eventargs[2];		// Should remove redundant rows

				// Retrieve data range table
				DataTable table = this.GetTable(setting);
				if (table == null)
					return;

				// Subtracts one for the title row above the data. For example, with the range at
				// row 4, a change starting at worksheet row 5 is table row 0.
				int tableRowIndex = range.RowIndex - setting.DataRangeLocation.RowIndex - 1;	// One extra blank cell above data table
				// Gives a 1-based data column number, because the table names its columns a1/b1
				// onward. For example, with the range at column 2, worksheet column 2 maps to
				// "a1".
				int tableColumnIndex = range.ColumnIndex - setting.DataRangeLocation.ColumnIndex + 1;	// Set 1-st column, b1, as empty

				int index = 0;				// Calculated cells offset in cell array

				// Handle table rows
				int rowSeed = 0;			// Row seed to be looped
				while (rowSeed < range.RowCount)
				{
					// Extend table if the row is not yet existed in table
					DataRow row;
					// Only ever one row past the end here, since tableRowIndex moves up by one per
					// row.
					if (tableRowIndex >= table.Rows.Count)
					{
						row = table.NewRow();
						table.Rows.Add(row);
					}
					else
					{
						row = table.Rows[tableRowIndex];
					}

					int valueInt = 0;
					float valueFloat = 0;

					// Handle table columns
					for (int colSeed = 0, tableColIndex = tableColumnIndex; colSeed < range.ColumnCount && tableColIndex <= setting.Columns.Length; ++colSeed, ++tableColIndex)
					{
						// The cells are a flat, row-major list. For example, with 4 columns, row 2
						// column 1 is at index 9.
						index = rowSeed * range.ColumnCount + colSeed;
						if (index >= range.Cells.Count)
							break;

						// Cells store values columns from B to Z in sequence, rows from 1.
						string value = range.Cells[index];
						string num = tableColIndex.ToString();

						// Sync data cells and rd cells, for output and ui
						row["a" + num] = value;

						if (int.TryParse(value, out valueInt))
							row["b" + num] = valueInt;
						else if (float.TryParse(value, out valueFloat))
							row["b" + num] = valueFloat;
						else
							row["b" + num] = uint.MaxValue;
					}
					// Finalize row handling
					++rowSeed;
					++tableRowIndex;
				}

				// Remove remain rows, compute remain count because the tableRowIndex has been grown to where it is
				if (removeTrailingRows)
				{
					// Removing at a fixed index moves the next row into place, so this loop clears
					// everything after the last written row.
					while (tableRowIndex < table.Rows.Count)
						// Redundant rows may exist because of row count shrink, also only remove for adjacent range
						table.Rows.RemoveAt(tableRowIndex);
				}
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to synchronize data change(s) to data storage!");
				Trace.WriteLine("Document/UpdateData: " + ex.Message);
			}
		}

		/// <summary>
		/// Retrieves data table from document, creating it once when threads ask at the same time.
		/// </summary>
		/// <param name="setting">Range setting</param>
		/// <returns>Cooresponding table for the setting</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		internal DataTable GetTable(RangeSetting setting)
		{
			try
			{
				string settingID = setting.ID.ToString();
				DataTable table = null;

				if (dsData.Tables.Contains(settingID))
				{
					table = dsData.Tables[settingID];

					// Handler table structure change caused by newly inserted headers, a column
					// pair at a time
					for (int i = table.Columns.Count; i <= setting.Columns.Length * 2; i += 2)
					{
						string num = (i / 2 + 1).ToString();
						table.Columns.Add("a" + num, typeof(string));
						table.Columns.Add("b" + num, typeof(float));
					}
				}
				else
				{
					// Auto-insert first row forever
					table = dsData.Tables.Add(settingID);

					// Extra index column for auto-aggregation
					table.Columns.Add("Index", typeof(int));

					for (int i = 1; i <= setting.Columns.Length; ++i)
					{
						string num = i.ToString();
						table.Columns.Add("a" + num, typeof(string));
						table.Columns.Add("b" + num, typeof(float));
					}

					// A fixed-size range starts with all its rows present and empty. An open-ended
					// range (-1) starts with no rows.
					if (setting.RowCount > -1)
					{
						for (int i = 0; i < setting.RowCount; i++)
						{
							DataRow row = table.NewRow();
							table.Rows.Add(row);
						}
					}
				}

				return table;
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Generating data table failed!");
				Trace.WriteLine("Document/GetTable: " + ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Retrieves data view from document.
		/// </summary>
		/// <param name="table">Source table</param>
		/// <param name="rangeSetting">Range setting</param>
		/// <param name="info">Parsed information</param>
		/// <returns>Corresponding data view for the setting and asking</returns>
		internal DataView GetDataView(DataTable table, RangeSetting rangeSetting, SenderInfo info)
		{
			DataView view = null;
			try
			{
				// Retrieve table and generate view
				string expression = info.Sort;

				// Retrieve or generate view cache instance
				string viewID = String.Format("{0}-{1}", rangeSetting.ID, info.CommandID);

				if (dataviews.Contains(viewID))
				{
					view = (DataView)dataviews[viewID];

					// Update view if expression has changed
					if (view.Sort != expression)
					{
						// An empty sort falls back to the table's DefaultView, from this call on.
						// A sort takes a view of its own, so the DefaultView, which the highlight
						// and the unsorted commands read, is never sorted.
						if (expression == String.Empty)
							dataviews[viewID] = view = table.DefaultView;
						else
						{
							if (view == table.DefaultView)
								dataviews[viewID] = view = new DataView(table);
							view.Sort = expression;
						}
					}
				}
				else
				{
					if (expression == String.Empty)
						view = table.DefaultView;
					else
					{
						view = new DataView(table);
						// Sort is set after construction, so an invalid expression throws here and
						// the view is not cached.
						view.Sort = expression;
					}
					dataviews[viewID] = view;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/GetDataView: " + ex.Message);
			}

			return view;
		}

		/// <summary>
		/// Driven by scroll paging, construct default paging package. Format output string.
		/// </summary>
		/// <param name="rangeSetting">Data range setting</param>
		/// <param name="info">Parsed incoming package</param>
		/// <param name="index">Current data pointer</param>
		/// <returns>Output formated data string</returns>
		internal string FormatNextPage(RangeSetting rangeSetting, SenderInfo info, ref int index)
		{
			try
			{
				// Retrieve table
				string tableName = rangeSetting.ID.ToString();
				if (!dsData.Tables.Contains(tableName))
				{
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Data table is not available for the defined data range!");
					return string.Empty;
				}

				// Construct header
				StringBuilder builder = new StringBuilder();

				builder.Append(this.FormatTitles(rangeSetting));

				DataTable table = dsData.Tables[rangeSetting.ID.ToString()];
				DataView view = this.GetDataView(table, rangeSetting, info);

				// If data view is not available, stop formatting
				if (view == null)
				{
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Data view is not available for the defined data range to generate paging package!");
					return string.Empty;
				}
				// The lock is taken on the cached view object. It only excludes other code that
				// locks the same view, not table writers that do not lock.
				lock (view)
				{
					// Get total byte count of a data line
					int byteCountPerLine = this.GetLineSize(rangeSetting);

					// Make sure table is not modified while read data (scroll, update) proces
					if (rangeSetting.CurrentIndex < 0 || rangeSetting.CurrentIndex >= table.Rows.Count)
					{
						// Only generate empty line without highlights
						builder.Append(new string(' ', byteCountPerLine));
					}
					else
					{
						// Add highlighted row
						DataRowView highlight = table.DefaultView[rangeSetting.CurrentIndex];

						// Add data stored in a* cells by slice
						builder.Append(this.FormatOutputDataLine(rangeSetting, highlight));
					}

					// The page number counts in records. For example, with a page index of 2 and 5
					// records, the page starts at row 10.
					int begin = index * info.RecordCount;

					// Handle data row [-1..n] or [0..n]. Note: auto-aggregation mode is excluded since the table only holds (0-n) rows, or else these rows are not actual data
					// Clear row count if neccessary
					if (rangeSetting.RowCount == -1)
					{
						// Wraps back to page 0 once the start passes the data, so paging cycles
						// without end.
						if (view.Count <= begin)
							index = begin = 0;
					}
					else
					{
						if (rangeSetting.RowCount <= begin)
							index = begin = 0;
					}
	
					// Stop batch collecting if the current position exceeds constrained collection capacity, usually this case is on multiline specified-row-count range near beginning
					int end = (index + 1) * info.RecordCount;

					// Always writes RecordCount lines, padding the short final page with blank
					// lines so the output length stays fixed.
					for (int i = begin; i < end; ++i)
					{
						// Don't format row item that out of effective data range
						if (rangeSetting.RowCount == -1)
						{
							if (i >= view.Count)
							{
								builder.Append(new string(' ', byteCountPerLine));
								continue;
							}
						}
						else
						{
							if (i >= rangeSetting.RowCount || i >= view.Count)
							{
								builder.Append(new string(' ', byteCountPerLine));
								continue;
							}
						}

						// Retrieve data row
						DataRowView row = view[i];

						// Add data stored in a* cells by slice
						builder.Append(this.FormatOutputDataLine(rangeSetting, row));

						// Yield a time slice for other thread, to avoid gui lost response when data is huge
						Thread.Sleep(0);
					}
				}

				// Moves to the next page for the following call; this also happens after a wrap,
				// which sets it to 1.
				++index;

				return builder.ToString();
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Formatting paging package failed!");
				Trace.WriteLine(ex.Message);
			}

			return String.Empty;
		}

		/// <summary>
		/// Formats data line corresponding to the row in setting.
		/// </summary>
		/// <param name="rangeSetting">Data range setting</param>
		/// <param name="row">Data row</param>
		/// <returns>Formatted data line</returns>
		private string FormatOutputDataLine(RangeSetting rangeSetting, DataRowView row)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				foreach (Header header in rangeSetting.Columns)
				{
					string index = header.Index.ToString();

					// Add data stored in a* cells
					builder.Append(this.FormatOutputFieldString(header.Size, row["a" + index].ToString()));
				}

				return builder.ToString();
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/FormatOutputDataLine: " + ex.Message);
			}

			return String.Empty;
		}

		/// <summary>
		/// Gets data range line size with all the columns taken included.
		/// </summary>
		/// <param name="rangeSetting">Range setting</param>
		/// <returns>Size of a row of content</returns>
		private int GetLineSize(RangeSetting rangeSetting)
		{
			try
			{
				// Returning 0 here makes the blank-line padding empty.
				if (rangeSetting == null || rangeSetting.Columns == null)
					return 0;

				int lineSize = 0;

				foreach (Header header in rangeSetting.Columns)
					lineSize += header.Size;

				return lineSize;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/GetLineSize: " + ex.Message);
			}

			return 0;
		}

		/// <summary>
		/// Driven by scroll paging, construct scroll package. Format output string.
		/// </summary>
		/// <param name="rangeSetting">Data range setting</param>
		/// <param name="info">Parsed incoming package</param>
		/// <param name="grouping">Grouping scroll flag</param>
		/// <param name="index">Current data pointer</param>
		/// <returns>Output formatted data string</returns>
		internal string FormatNextScroll(RangeSetting rangeSetting, SenderInfo info, bool grouping, ref int index)
		{
			try
			{
				// Retrieve table
				string tableName = rangeSetting.ID.ToString();
				if (!dsData.Tables.Contains(tableName))
				{
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format scrolling package, please make sure there is data entered in the current data range!");
					return string.Empty;
				}
				StringBuilder builder = new StringBuilder();

				// Add title row
				builder.Append(this.FormatTitles(rangeSetting));

				// Retrieve data table
				DataTable table = dsData.Tables[rangeSetting.ID.ToString()];
				DataView view = this.GetDataView(table, rangeSetting, info);
				if (view == null)
				{
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format scrolling package, please make sure there is data entered in the current data range!");
					return string.Empty;
				}

				lock (view)
				{
					// Get total byte count of a data line
					int byteCountPerLine = this.GetLineSize(rangeSetting);

					// Add highlighted row if the selection is valid, make sure table is not modified while read data (scroll, update) proces
					if (rangeSetting.CurrentIndex < 0 || rangeSetting.CurrentIndex >= table.Rows.Count)
					{
						// Only generate empty line without highlights
						builder.Append(new string(' ', byteCountPerLine));
					}
					else
					{
						// Add highlighted row
						DataRowView highlight = table.DefaultView[rangeSetting.CurrentIndex];

						// Add data stored in a* cells by slice
						builder.Append(this.FormatOutputDataLine(rangeSetting, highlight));
					}

					// Handle grouping scroll
					if (!grouping)
					{
						// Clear counting index if neccessary
						if (rangeSetting.RowCount == -1)
						{
							// A plain scroll wraps back to the first row once the index passes the
							// data.
							if (view.Count <= index)
								index = 0;
						}
						else
						{
							if (rangeSetting.RowCount <= index)
								index = 0;
						}
					}
					else
					{
						// In grouping mode the index must point at a real row. Unlike plain
						// scrolling it does not wrap, and a bad index gives an empty result. For a
						// fixed range, index equal to RowCount passes this check and prints only
						// blank lines.
						if ((index == -1) ||																									// Invalid data cell
							(rangeSetting.RowCount == -1 && index >= view.Count) ||																		// multiline, range 0 standard
							(rangeSetting.RowCount > -1 && index > rangeSetting.RowCount))															// Excel config error
						{
							Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format grouping package, please make sure a valid data cell selected!");
							return string.Empty;
						}
					}

					// Grouping scroll package formatter limits the data row index into (index, index + rangeSetting.Rows)
					int end = index + info.RecordCount;

					// Handle data row [-1..n] or [0..n]. Note: auto-aggregation mode is excluded since the table only holds (0-n) rows, or else these rows are not actual data
					for (int i = index; i < end; ++i)
					{
						// Don't format row item that out of effective data range
						if (rangeSetting.RowCount == -1)
						{
							if (i >= view.Count)
							{
								builder.Append(new string(' ', byteCountPerLine));
								continue;
							}
						}
						else
						{
							if (i >= rangeSetting.RowCount || i >= view.Count)
							{
								builder.Append(new string(' ', byteCountPerLine));
								continue;
							}
						}

						// Retrieve data row
						DataRowView row = view[i];

						// Add data stored in a* cells by slice
						builder.Append(this.FormatOutputDataLine(rangeSetting, row));
					}
				}

				// Moves the window by one row per call, giving a scrolling effect.
				++index;
				return builder.ToString();
			}
			catch (Exception ex)
			{
				if (grouping)
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format grouping package, please make sure a valid data cell selected!");
				else
					Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format scrolling package, please check your settings. If the problem persists, please contact Privifen customer service.");

				Trace.WriteLine(ex.Message);
			}

			return string.Empty;
		}

		/// <summary>
		/// Formats title items of corresponding range to the basic line format.
		/// </summary>
		/// <param name="setting">Range setting</param>
		/// <returns>Formatted title line</returns>
		private string FormatTitles(RangeSetting setting)
		{
			try
			{
				// A null result here is appended as nothing by StringBuilder.Append, so the title
				// line drops out of the package.
				if (setting == null)
					return null;

				// Header tags have to have a length, because they are used to parse incoming msg
				StringBuilder builder = new StringBuilder();

				foreach (Header header in setting.Columns)
					builder.Append(this.FormatOutputFieldString(header.Size, header.Title));

				return builder.ToString();
			}
			catch (Exception ex)
			{
				Globals.MessageDispatcher.DispatchNotificationMessage2Excel("Failed to format titles string!");
				Trace.WriteLine(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Formats output fixed-length string by addjustment of source string.
		/// </summary>
		/// <param name="size">Length required for output string</param>
		/// <param name="text">String required to be formatted</param>
		/// <returns>Formatted string</returns>
		private string FormatOutputFieldString(int size, string text)
		{
			try
			{
				StringBuilder builder = new StringBuilder();
				// Builds a left-aligned composite format such as "{0,-8}", which pads with spaces
				// on the right.
				builder.Append("{0,-");
				builder.Append(size);
				builder.Append("}");

				// Longer text is cut to exactly size characters, so the line width is fixed. A
				// negative size throws and the field becomes empty.
				if (text.Length <= size)
					return string.Format(builder.ToString(), text);
				else
					return string.Format(builder.ToString(), text.Substring(0, size));
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/FormatField: " + ex.Message);
			}

			return string.Empty;
		}

		/// <summary>
		/// Retrieves specific header content from cache.
		/// </summary>
		/// <param name="setting">Header setting</param>
		/// <param name="columnIndex">Header column index</param>
		/// <returns>Header content</returns>
		internal string GetCachedTitle(RangeSetting setting, int columnIndex)
		{
			try
			{
				string settingID = setting.ID.ToString();
				if (titles.Contains(settingID))
				{
					ArrayList cachedTitles = (ArrayList)this.titles[settingID];

					// Unlike UpdateTitle, the index used here is taken as given with no minus one.
					// A negative index throws and returns empty.
					if (columnIndex < cachedTitles.Count)
						return (string)cachedTitles[columnIndex];
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Document/GetCachedTitle: " + ex.Message);
			}

			return string.Empty;
		}
		#endregion
	}


	/// <summary>
	/// Represents a fix grid range that gonna be located at a certain area of a data worksheet.
	/// </summary>
	class UpdateRange
	{
		#region Private variables
		private int rowIndex;
		private int columnIndex;
		private int rowCount;
		private int columnCount;
		private List<string> cells;
		#endregion

		#region Public properties
		internal List<string> Cells
		{
			get { return cells; }
			set { cells = value; }
		}

		/// <summary>
		/// Starting row index of the range.
		/// </summary>
		internal int RowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		/// <summary>
		/// Starting column index of the range.
		/// </summary>
		internal int ColumnIndex
		{
			get { return columnIndex; }
			set { columnIndex = value; }
		}

		/// <summary>
		/// Row count of the range.
		/// </summary>
		internal int RowCount
		{
			get { return rowCount; }
			set { rowCount = value; }
		}

		/// <summary>
		/// Column count of the range.
		/// </summary>
		internal int ColumnCount
		{
			get { return columnCount; }
			set { columnCount = value; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Empty constructor for persistance generation.
		/// </summary>
		internal UpdateRange()
		{
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="setting">Range setting the range is located by</param>
		/// <param name="title">Whether this is the title range</param>
		internal UpdateRange(RangeSetting setting, bool title)
		{
			// Title range has no tag row
			if (title)
				rowIndex = setting.DataRangeLocation.RowIndex;
			else
				rowIndex = setting.DataRangeLocation.RowIndex + 1;

			// Zero or negative row counts, including the open-ended -1, are given 10000 rows as a
			// fixed upper limit.
			this.rowCount = (setting.RowCount <= 0) ? 10000 : setting.RowCount;
			this.columnIndex = setting.DataRangeLocation.ColumnIndex;
			this.columnCount = setting.ColumnCount;
		}

		/// <summary>
		/// Customized constructor.
		/// </summary>
		/// <param name="rowIndex">Starting row index of the range</param>
		/// <param name="columnIndex">Starting column index of the range</param>
		/// <param name="rowCount">Range row count</param>
		/// <param name="columnCount">Range column count</param>
		/// <param name="cells">Cell </param>
		internal UpdateRange(int rowIndex, int columnIndex, int rowCount, int columnCount, List<string> cells)
		{
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
			this.rowCount = rowCount;
			this.columnCount = columnCount;
			this.cells = cells;
		}
		#endregion
	}
}
