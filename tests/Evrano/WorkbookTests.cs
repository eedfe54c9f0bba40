/*
 * Runs EVRANO's worksheet tests, each body inside a process and application domain of its own,
 * against a host program driven by typed text commands. Run decides whether the current process is
 * the runner or a session. The runner starts one xunit console process per Run call and checks its
 * exit code; a session runs only the body whose number matches its environment variable. Inside a
 * session, Excel starts the host on an STA thread, feeds it commands through ReadLine, and reads
 * back what its print command writes, while Until polls for each awaited state. Range and Cached
 * read the configuration and the document's data cache that the host fills.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRANO;
using EVRANO.General;
using Xunit;

namespace Privifen.Tests.Evrano
{
    /// <summary>
    /// EVRANO's worksheet jobs, each run from the start of the Excel stand-in on a workbook folder
    /// and driven by typed commands.
    /// </summary>
    public partial class WorkbookTests : IDisposable
    {
        /// <summary>
        /// The print command's colours are compared as decimal text, since concatenating an int
        /// with a string writes it in decimal.
        /// </summary>
        const int SkyBlue = 0xEBCE87, Navy = 0x800000, White = 0xFFFFFF, Red = 0xFF, LightGray = 0xD3D3D3;

        /// <summary>
        /// The workbook folder; a session process is given the folder of the test that starts it.
        /// </summary>
        readonly string folder = Environment.GetEnvironmentVariable(FolderVariable) ?? Path.Combine(Path.GetTempPath(), "evrano-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A session process ends through Environment.Exit inside Run, so the folder is deleted
        /// only when the runner's test finishes.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Set in the process that runs one session: which of the test's sessions it runs, and
        /// the test's workbook folder.
        /// </summary>
        const string SessionVariable = "PRIVIFEN_TEST_SESSION", FolderVariable = "PRIVIFEN_TEST_FOLDER";

        /// <summary>
        /// The sessions the test has run so far.
        /// </summary>
        int sessions;

        /// <summary>
        /// Runs a test body in a session of its own, as each Excel session is a process of its
        /// own: xunit's console runner runs the test method again in a new process, on the same
        /// folder, which passes over the sessions before this one and runs the body in an
        /// application domain of its own, as Excel runs a customization, and then ends with the
        /// body's result. Nothing an earlier session left running (EVRANO's loops and
        /// listeners, the windows) reaches it, and nothing it leaves running outlives it.
        /// </summary>
        void Run(CrossAppDomainDelegate body)
        {
            // Every call is counted, so session N is the Nth Run of the test in the runner and in
            // a session process alike, and the numbers agree across processes.
            string session = (++sessions).ToString();
            if (Environment.GetEnvironmentVariable(SessionVariable) != null)
            {
                // A session process passes over the earlier Runs, so code between Runs, such as an
                // assertion, runs in it again.
                if (Environment.GetEnvironmentVariable(SessionVariable) != session)
                {
                    return;
                }
                try
                {
                    AppDomainSetup setup = new AppDomainSetup();
                    // The domain loads from the test assembly's folder, so EVRANO and the host
                    // resolve from there.
                    setup.ApplicationBase = Path.GetDirectoryName(typeof(WorkbookTests).Assembly.Location);
                    AppDomain domain = AppDomain.CreateDomain("Excel", null, setup);
                    // The folder and the body reach the domain as domain data, read back by
                    // RunBody, Configure and Excel.
                    domain.SetData("folder", folder);
                    domain.SetData("body", body);
                    domain.DoCallBack(RunBody);
                }
                catch (Exception ex)
                {
                    // The failure is written to standard output, which the runner process collects
                    // as the assertion message, and exit code 1 marks the session as failed.
                    Console.WriteLine(ex);
                    Environment.Exit(1);
                }
                // Exit ends the process after the body, so later Runs of the test never run here
                // and xunit never reports the method itself.
                Environment.Exit(0);
            }

            // The calling test is found as the first stack frame marked as a Fact, and it names
            // the method the runner is told to run.
            MethodBase test = new StackTrace().GetFrames().Select(frame => frame.GetMethod()).First(method => method.IsDefined(typeof(FactAttribute), true));
            string tests = typeof(WorkbookTests).Assembly.Location;
            // With -noshadow the assembly's location stays in the build folder, which holds the
            // runner subfolder and becomes the new domain's base.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" -method \"{2}.{3}\" -appdomains denied -noshadow -nologo",
                Path.Combine(Path.GetDirectoryName(tests), "runner", "xunit.console.exe"), tests, test.DeclaringType.FullName, test.Name));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            // The session number and the folder pass through the environment, so the new process
            // picks this Run and shares the same folder.
            start.EnvironmentVariables[SessionVariable] = session;
            start.EnvironmentVariables[FolderVariable] = folder;
            using (Process process = Process.Start(start))
            {
                StringBuilder output = new StringBuilder();
                // Output lines arrive on another thread, so the builder is locked for each append
                // and for the final read.
                process.OutputDataReceived += (sender, line) => { lock (output) output.AppendLine(line.Data); };
                process.BeginOutputReadLine();
                // A session gets 300000 ms, five minutes, before it is killed.
                if (!process.WaitForExit(300000))
                {
                    process.Kill();
                }
                // Waiting without a timeout also lets the asynchronous output reading finish.
                process.WaitForExit();
                lock (output)
                {
                    // Any nonzero code, from a failing body or a kill, fails the test with the
                    // session's output.
                    Assert.True(process.ExitCode == 0, output.ToString());
                }
            }
        }

        /// <summary>
        /// A failure leaves the domain as a plain exception, since xunit's are not serializable.
        /// </summary>
        static void RunBody()
        {
            try
            {
                ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("body"))();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// The host program on the test's workbook folder, run as its entry point runs it and
        /// reading the commands the test types.
        /// </summary>
        sealed class Excel : TextReader
        {
            /// <summary>
            /// Holds the commands the test types, taken one at a time by the host through ReadLine.
            /// </summary>
            readonly BlockingCollection<string> lines = new BlockingCollection<string>();
            /// <summary>
            /// Holds everything the host writes; Print reads and clears it while holding the lock
            /// on output.
            /// </summary>
            readonly StringWriter written = new StringWriter();
            readonly TextWriter output;
            readonly Thread ui;

            public Excel()
            {
                string folder = (string)AppDomain.CurrentDomain.GetData("folder");
                // The host writes through a synchronized wrapper, and Print locks that same
                // wrapper around its own access to the buffer.
                output = TextWriter.Synchronized(written);
                // The host runs on its own STA thread, as Windows Forms needs, reading commands
                // from this reader and writing to output.
                ui = new Thread(() => Microsoft.Office.Interop.Excel.Program.Run(folder, this, output));
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // The first print returns only once the host answers with its status line, so the
                // constructor waits for a running host.
                Print();
            }

            public override string ReadLine()
            {
                string line;
                // Blocks with no timeout. Once CloseWorkbook completes adding, an empty collection
                // gives null, the end of input.
                return lines.TryTake(out line, -1) ? line : null;
            }

            public void Type(string command)
            {
                lines.Add(command);
            }

            /// <summary>
            /// The lines a print command gives: the sheets, the shown bars and the status bar.
            /// </summary>
            public string[] Print()
            {
                // A full print is complete once a status line has arrived, the last line such a
                // print writes.
                return Print("", printed => printed.Any(line => line.StartsWith("status ")));
            }

            /// <summary>
            /// A range's cells as "address, text, interior=colour, font=colour".
            /// </summary>
            public string[] Print(string range, int cells)
            {
                // A range print is complete once at least one line per cell has arrived.
                return Print(" " + range, printed => printed.Length >= cells);
            }

            string[] Print(string argument, Func<string[], bool> complete)
            {
                string[] printed = null;
                lock (output)
                {
                    // The buffer is cleared before the command is typed, so only this print's
                    // answer is read.
                    written.GetStringBuilder().Clear();
                }
                Type("print" + argument);
                Until(() =>
                {
                    lock (output)
                    {
                        // The text is split on line feeds only, and empty lines are dropped.
                        printed = written.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    return complete(printed);
                }, "print" + argument);
                return printed;
            }

            /// <summary>
            /// Starts the host, runs the steps and closes the window.
            /// </summary>
            public static void Open(Action<Excel> steps)
            {
                Excel excel = new Excel();
                try
                {
                    steps(excel);
                }
                finally
                {
                    // The workbook is closed even when a step fails, so the host thread ends and
                    // the session can exit.
                    excel.CloseWorkbook();
                }
            }

            public T Ui<T>(Func<T> read)
            {
                // Invoke on the actions pane runs the read on the host's UI thread and returns its
                // value, boxed and then cast back.
                return (T)Globals.ThisWorkbook.ActionsPane.Invoke(read);
            }

            public void CloseWorkbook()
            {
                Type("close");
                // Waits up to 30 s for the host thread to end after the close command.
                Assert.True(ui.Join(30000), "the window did not close");
                // Completing the collection afterwards makes any later ReadLine return null
                // instead of blocking.
                lines.CompleteAdding();
            }
        }

        static void Until(Func<bool> condition, string what, int seconds = 20)
        {
            // Polls every 100 ms, checking the condition before the deadline, so a condition that
            // turns true on the last poll still passes.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, what + " did not happen");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Types data rows one after another, each once the row before it is in the data cache:
        /// as in Excel, an edit below the row after the cached data is not taken in.
        /// </summary>
        static void TypeRows(Excel excel, RangeSetting range, params string[] rows)
        {
            for (int row = 0; row < rows.Length; row++)
            {
                excel.Type(rows[row]);
                // The condition reads the loop variable while the loop is waiting for it, so each
                // wait checks the row just typed.
                Until(() => Cached(range, row, 1) != null, "data row " + (row + 1));
            }
        }

        static RangeSetting Range(string sheet)
        {
            SheetSetting setting = Globals.Configuration.GetSheetSetting(sheet);
            // Returns null while the sheet has no setting, which the tests poll for after
            // switching sheets.
            return setting == null ? null : setting.CurrentRange;
        }

        static string Cached(RangeSetting range, int row, int column)
        {
            // Read under the lock the document's updates hold.
            lock (Globals.Document)
            {
                DataTable table = Globals.Document.GetTable(range);
                // Column "a" + n holds range column n's value, and a row not yet cached gives
                // null.
                return table.Rows.Count > row ? table.Rows[row]["a" + column] as string : null;
            }
        }

        static object SelectedInTaskPane(Excel excel)
        {
            // The task pane's single property grid shows the selected setting.
            return excel.Ui(() => Globals.TaskPane.Controls.OfType<PropertyGrid>().Single().SelectedObject);
        }

        /// <summary>
        /// A folder never created starts with Sheet1's red Stopped tab, a formatted title row and
        /// the task pane's first tip.
        /// </summary>
        [Fact]
        public void NewWorkbookFolderStartsEvrano()
        {
            Run(() => Excel.Open(excel =>
            {
                Until(() => excel.Print().Contains("sheet Sheet1\ttab=" + Red + "\tactive"), "the Stopped tab");
                string[] shown = excel.Print();
                // After the Sheet1 line, the other sheets have no tab colour, Sheet1's bar has no
                // buttons, and the status is Ready.
                Assert.Equal(new[] { "sheet Sheet2\ttab=none", "sheet Sheet3\ttab=none", "bar Sheet1\t", "status Ready" }, shown.Skip(1));
                string[] title = excel.Print("B5:H5", 7);
                // B5 to G5, the range's six columns, are sky blue, while H5, past the range, stays
                // white.
                Assert.All(title.Take(6), cell => Assert.EndsWith("\tinterior=" + SkyBlue + "\tfont=0", cell));
                Assert.Equal("H5\t\tinterior=" + White + "\tfont=0", title[6]);

                Control[] pane = excel.Ui(() => Globals.ThisWorkbook.ActionsPane.Controls.Cast<Control>().ToArray());
                Assert.IsType<TaskPaneHeader>(pane.Last());
                // The task pane is the first control on the actions pane and the header is the
                // last.
                Assert.Same(Globals.TaskPane, pane.First());
                Assert.Equal("Sheet1", ((SheetSetting)SelectedInTaskPane(excel)).Name);

                // The header's ticker shows the first tip, and the second waits its turn.
                FieldInfo message = typeof(TaskPaneHeader).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance);
                // The header's private message field is polled for the first tip.
                Until(() => (string)message.GetValue(pane.Last()) == "Thanks for Using Privifen EVRANO Software!", "the first tip");
                // The next tip waits in the message center queue, with its text at index 1.
                object[] next = (object[])Globals.Messages2MessagerCenter.Peek();
                Assert.StartsWith("EVRANO works with a Data Range on a worksheet.", (string)next[1]);
            }));
        }

        /// <summary>
        /// The folder is made before Run, so Shutdown can write into it inside the body.
        /// </summary>
        [Fact]
        public void ToolbarButtonRunsItsKey()
        {
            Directory.CreateDirectory(folder);
            Run(() =>
            {
                // A key that marks the selected row, saved as the key editor leaves it.
                Globals.Messages2Excel = new Queue();
                Globals.MessageDispatcher = new MessageDispatcher();
                Globals.DisplayManager = new Display();
                Configuration config = Globals.Configuration = new Configuration();
                config.SetCurrentSheet("Sheet1");
                EVRANODataSet.KeyRow key = config.AddKeyRow(config.CurrentSheet.CurrentRange);
                key.Name = "Mark";
                config.AddCommandRow(key).Type = (int)EVRANO.CommandType.SelectCurrent;
                config.Shutdown((string)AppDomain.CurrentDomain.GetData("folder"));

                Excel.Open(excel =>
                {
                    // The key shows as a button on Sheet1's bar.
                    Assert.Contains("bar Sheet1\tMark", excel.Print());
                    excel.Type("select C7");
                    excel.Type("click Mark");
                    // Row 7 turns light gray across B to G, the range's six columns.
                    Until(() => excel.Print("B7:G7", 6).All(cell => cell.Contains("\tinterior=" + LightGray + "\t")), "the marked row");
                });
            });
        }

        [Fact]
        public void ActivatedSheetGetsItsDefaultRangeShownInTheTaskPane()
        {
            Run(() => Excel.Open(excel =>
            {
                excel.Type("sheet Sheet2");
                // The range appears only after the sheet is activated, so it is polled for.
                Until(() => Range("Sheet2") != null, "the range of Sheet2");
                Assert.Equal("Range 1", Range("Sheet2").Name);
                Until(() => SelectedInTaskPane(excel) == Globals.Configuration.CurrentSheet, "the sheet in the task pane");
                Until(() => excel.Print().Contains("sheet Sheet2\ttab=" + Red + "\tactive"), "the Stopped tab of Sheet2");
                Assert.Equal("bar Sheet2\t", excel.Print()[3]);
                // G5, the title of the sixth range column, is formatted like Sheet1's.
                Assert.Contains("interior=" + SkyBlue, excel.Print("G5", 1)[0]);
            }));
        }

        [Fact]
        public void TypedTitlesAndValuesReachTheColumnsAndTheDataCache()
        {
            Run(() => Excel.Open(excel =>
            {
                RangeSetting range = Range("Sheet1");
                // Titles go into row 5, the range's title row, and data starts at row 6.
                excel.Type("set B5:D5 Name|Score|Double");
                // D6's formula is cached as its value, 3 × 2 = 6.
                TypeRows(excel, range, "set B6:D6 Ann|3|=C6*2", "set B7:C7 Bob|4");
                Until(() => range.Columns[2].Title == "Double", "the titles");
                Assert.Equal(new[] { "Name", "Score", "Double", "", "", "" }, range.Columns.Select(c => c.Title));
                Until(() => Cached(range, 1, 1) == "Bob", "the data");
                Assert.Equal(new[] { "Ann", "3", "6" }, new[] { 1, 2, 3 }.Select(c => Cached(range, 0, c)));

                // A new value recalculates the formula, and the recalculation refreshes its column.
                excel.Type("set C6 5");
                // After C6 is set to 5, the formula gives 5 × 2 = 10.
                Until(() => Cached(range, 0, 3) == "10", "the recalculated value");
                Assert.Equal("5", Cached(range, 0, 2));
            }));
        }

        [Fact]
        public void EditReachingPastTheRightEdgeReadsOnlyTheRangeColumns()
        {
            Run(() => Excel.Open(excel =>
            {
                RangeSetting range = Range("Sheet1");
                // G is the range's sixth column, so G6 and G7 fill data rows 1 and 2.
                excel.Type("set G6 1");
                Until(() => Cached(range, 0, 6) == "1", "data row 1");
                excel.Type("set G7 2");
                Until(() => Cached(range, 1, 6) == "2", "data row 2");

                // G7 cleared and H7, right of the range, typed: row 7 is empty in the range and
                // ends it.
                excel.Type("set G7:H7 |x");
                Until(() => Globals.Document.GetDataRowCount(range) == 1, "the range ending above row 7");
            }));
        }

        [Fact]
        public void EditFromTheMiddleOfAFixedRangeCachesOnlyItsRows()
        {
            Run(() =>
            {
                // The range is fixed at three rows, 6 to 8.
                Configure((config, range) => range.RowCount = 3);
                Excel.Open(excel =>
                {
                    CacheFilled();
                    RangeSetting range = Range("Sheet1");
                    // B8 is the range's third row, and B9 to B11 lie below it.
                    excel.Type("set B8:B11 c|d|e|f");
                    Until(() => Cached(range, 2, 1) == "c", "the last row of the range");
                    // Rows 6 and 7 are cached too, though empty, but nothing past row 8 is.
                    Assert.Equal(3, Globals.Document.GetTable(range).Rows.Count);
                });
            });
        }

        [Fact]
        public void SelectedRowBecomesTheRangeSelection()
        {
            Run(() => Excel.Open(excel =>
            {
                excel.Type("select C8");
                // Row 8 is index 2, counting data rows from row 6.
                Until(() => Range("Sheet1").SelectedIndex == 2, "the selection");
            }));
        }

        [Fact]
        public void NewSheetIsFormatted()
        {
            Run(() => Excel.Open(excel =>
            {
                excel.Type("newsheet");
                // newsheet adds Sheet4 and makes it the active sheet.
                Assert.Contains(excel.Print(), line => line.StartsWith("sheet Sheet4\t") && line.EndsWith("\tactive"));
                string[] top = excel.Print("A1:C3", 9);
                Assert.All(top, cell => Assert.Contains("\tinterior=" + Navy + "\t", cell));
                // The nine cells A1 to C3 are printed row by row, so index 4 is B2.
                Assert.Equal("B2\tPrivifen Data Manager\tinterior=" + Navy + "\tfont=" + White, top[4]);
                Until(() => excel.Print("B5", 1)[0].Contains("interior=" + SkyBlue), "the title row of Sheet4");
            }));
        }

        [Fact]
        public void StatusBarNoticeClearsAfterItsTicks()
        {
            Directory.CreateDirectory(folder);
            // An unreadable System.ini makes loading fail, which puts the notice in the status
            // bar.
            File.WriteAllText(Path.Combine(folder, "System.ini"), "not a configuration");
            Run(() => Excel.Open(excel =>
            {
                Until(() => excel.Print().Last().StartsWith("status Failed to load configuration file"), "the notice");
                DateTime shown = DateTime.Now;
                // Waits up to 40 s, longer than the notice lasts.
                Until(() => excel.Print().Last() == "status Ready", "the cleared status bar", 40);
                // 100 ticks of 100 ms each.
                Assert.True(DateTime.Now - shown > TimeSpan.FromSeconds(8), "cleared after " + (DateTime.Now - shown));
            }));
        }

        [Fact]
        public void SavedWorkbookReopensAndUnsavedChangesRollBack()
        {
            Run(() => Excel.Open(excel =>
            {
                excel.Type("set B5:C5 Name|Score");
                excel.Type("set B6:C6 Ann|3");
                Until(() => Range("Sheet1").Columns[1].Title == "Score", "the titles");
                // Save writes the configuration, and System.ini is checked to exist once the
                // session ends.
                excel.Type("save");
                // Unsaved: a renamed sheet and a new one.
                excel.Type("rename Scores");
                Until(() => Globals.Configuration.GetSheetSetting("Sheet1").Name == "Scores", "the rename");
                excel.Type("newsheet");
                Until(() => Range("Sheet4") != null, "the range of Sheet4");
            }));
            // This assertion runs again in the second session's process, before its Run, where the
            // file is already there.
            Assert.True(File.Exists(Path.Combine(folder, "System.ini")));

            Run(() => Excel.Open(excel =>
            {
                // The unsaved Sheet4 is gone and Sheet1 has its old name again, back to the saved
                // state.
                Assert.Equal(new[] { "sheet Sheet1\ttab=" + Red + "\tactive", "sheet Sheet2\ttab=none", "sheet Sheet3\ttab=none" }, excel.Print().Take(3));
                Assert.Equal(new[] { "Sheet1" }, Globals.Configuration.SheetSettings.Keys.Cast<string>());
                Assert.Equal("Sheet1", Globals.Configuration.GetSheetSetting("Sheet1").Name);
                RangeSetting range = Range("Sheet1");
                Assert.Equal(new[] { "Name", "Score" }, range.Columns.Take(2).Select(c => c.Title));
                Assert.Equal("C5\tScore\tinterior=" + SkyBlue + "\tfont=0", excel.Print("C5", 1)[0]);
                // Ann is read back from the saved sheet into the cache.
                Until(() => Cached(range, 0, 1) == "Ann", "the data of the reopened sheet");
            }));
        }

        [Fact]
        public void DataTableTakesNewColumnsAndConcurrentUpdates()
        {
            Run(() =>
            {
                Globals.Messages2Excel = new Queue();
                Globals.MessageDispatcher = new MessageDispatcher();
                Globals.DisplayManager = new Display();
                Configuration config = Globals.Configuration = new Configuration();
                config.SetCurrentSheet("Sheet1");
                RangeSetting range = config.CurrentSheet.CurrentRange;
                Document document = new Document();
                // The table has thirteen columns: two for each of the range's six columns, and one
                // more.
                Assert.Equal(1 + 2 * 6, document.GetTable(range).Columns.Count);

                // Header rows for columns 7 and 8 on the range's row widen any range made over
                // that row.
                config.dsConfiguration.Header.AddHeaderRow("", 25, range.Row, 7);
                config.dsConfiguration.Header.AddHeaderRow("", 25, range.Row, 8);
                DataTable table = document.GetTable(new RangeSetting(range.Row, config.CurrentSheet));
                // Past the first 13 columns, each new column adds its a and b pair in order.
                Assert.Equal(new[] { "a7", "b7", "a8", "b8" }, table.Columns.Cast<DataColumn>().Skip(13).Select(c => c.ColumnName));

                // Two edits handled in one tick update a new range's cache from two threads.
                for (int run = 0; run < 20; run++)
                {
                    Document fresh = new Document();
                    // The barrier releases both threads together, so their updates race.
                    Barrier start = new Barrier(2);
                    Thread[] updates = new[] { 2, 3 }.Select(column => new Thread(() =>
                    {
                        start.SignalAndWait();
                        // Each thread writes one cell of sheet row 6: sheet column 2 is range
                        // column 1 (a1), and sheet column 3 is a2.
                        fresh.UpdateData(new object[] { range, new UpdateRange(6, column, 1, 1, new List<string> { "x" + column }), false });
                    })).ToArray();
                    Array.ForEach(updates, thread => thread.Start());
                    Array.ForEach(updates, thread => thread.Join());
                    // Single fails if the two first updates each added a row; every one of the 20
                    // runs must give one row holding both values.
                    DataRow row = fresh.GetTable(range).Rows.Cast<DataRow>().Single();
                    Assert.Equal(new[] { "x2", "x3" }, new[] { row["a1"], row["a2"] });
                }
            });
        }
    }
}
