/*
 * Drives the add-in's dialogs and the task pane's PropertyGrid through their own windows, then
 * checks the configuration data set, the range's columns and the sheet's cells. The helpers at the
 * top find an open form or control and walk a grid to an item by its labels. They set, type or
 * edit a value through the grid's internal entry members, reached by reflection, and each runs
 * inside excel.Ui so it executes on the host's UI thread. The tests chain these helpers in the
 * order a user would click, and several reopen the workbook to see that what was saved comes back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EVRANO;
using EVRANO.General;
using Xunit;

namespace Privifen.Tests.Evrano
{
    /// <summary>
    /// The editors of the task pane and its header: package suites, ITF files, input mappings and
    /// a range's columns and settings, driven in their windows as a user does.
    /// </summary>
    public partial class WorkbookTests
    {
        /// <summary>
        /// The interior value the sheet prints for a range once its highlight colour is set to
        /// System.Drawing.Color.Orange, as RangeSettingsInTheTaskPaneReachTheSheet checks.
        /// </summary>
        const int Orange = 0x00A5FF;

        /// <summary>
        /// Wraps an action as a function returning 0 so that it can pass through excel.Ui, which
        /// takes a function with a result.
        /// </summary>
        static void Ui(Excel excel, Action action)
        {
            excel.Ui(() => { action(); return 0; });
        }

        /// <summary>
        /// The open form of a type, once it shows.
        /// </summary>
        static T Form<T>(Excel excel) where T : Form
        {
            T form = null;
            // The lookup runs on the UI thread on each try, since OpenForms belongs to it; the
            // assignment inside the condition keeps the form found on the try that succeeds.
            Until(() => (form = excel.Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault())) != null, typeof(T).Name);
            return form;
        }

        static T Control<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants, not only direct children; Single throws when the name
            // matches no control or more than one, so a renamed or duplicated control fails the
            // test here.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The grid item of a property path, each step a label; categories are looked through.
        /// </summary>
        static GridItem Item(PropertyGrid grid, params string[] path)
        {
            // Climbs from whichever item is selected to the root, so the path is always resolved
            // from the top of the grid.
            GridItem item = grid.SelectedGridItem;
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            // Each label narrows the search to the children of the item found by the label before
            // it, so "Ranges", "[0]", "Columns" reaches the Columns property of the first range.
            foreach (string label in path)
            {
                item = Find(item, label);
                Assert.True(item != null, "no grid item " + label);
            }
            return item;
        }

        static GridItem Find(GridItem parent, string label)
        {
            foreach (GridItem child in parent.GridItems)
            {
                // A category is searched into recursively, because categories only group rows and
                // never appear in a path; any other child matches on its exact label. The first
                // match in depth-first order wins, so two items with the same label under
                // different categories resolve to the first.
                GridItem found = child.GridItemType == GridItemType.Category ? Find(child, label) : child.Label == label ? child : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets a value through the grid's entry, as an edit in the grid does, which raises
        /// PropertyValueChanged.
        /// </summary>
        static void Set(Excel excel, PropertyGrid grid, object value, params string[] path)
        {
            Ui(excel, () =>
            {
                GridItem item = Item(grid, path);
                // The second slot receives the out string of SetValue, which the assertion message
                // shows when the value is refused.
                object[] args = { value, null };
                // SetValue is looked up on the item's runtime type with the (object, out string)
                // signature and returns false when the value is rejected, so a rejected set fails
                // the test with its message.
                Assert.True((bool)item.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(item, args),
                    "setting " + string.Join("/", path) + ": " + args[1]);
            });
        }

        /// <summary>
        /// Types a value into a grid item's text and leaves it, as a user does.
        /// </summary>
        static void Type(Excel excel, PropertyGrid grid, string text, params string[] path)
        {
            Ui(excel, () =>
            {
                grid.SelectedGridItem = Item(grid, path);
                // The grid's internal view is found by type name, and its one TextBox is the
                // in-place editor of the selected row.
                Control view = All(grid).Single(c => c.GetType().Name == "PropertyGridView");
                TextBox box = All(view).OfType<TextBox>().Single();
                Assert.False(box.ReadOnly, string.Join("/", path) + " cannot be typed");
                box.Text = text;
                // Calling the view's private validate handler commits the typed text the way
                // leaving the box does, so the property's converter parses it; a read-only row was
                // already refused above.
                view.GetType().GetMethod("grid_textbox_Validate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { box, new System.ComponentModel.CancelEventArgs() });
            });
        }

        /// <summary>
        /// Opens the modal editor of a grid item, as its button does, and returns while it shows.
        /// </summary>
        static void Edit(Excel excel, PropertyGrid grid, params string[] path)
        {
            Ui(excel, () =>
            {
                GridItem item = Item(grid, path);
                // The grid itself serves as the editor service handed to the item's editor.
                IWindowsFormsEditorService service = All(grid).OfType<IWindowsFormsEditorService>().First();
                // EditValue of a modal editor returns only once its dialog closes, so it is posted
                // with BeginInvoke; the Ui call then returns at once and the test can find and
                // drive the dialog with Form.
                grid.BeginInvoke((MethodInvoker)delegate { item.GetType().GetMethod("EditValue").Invoke(item, new object[] { service }); });
            });
        }

        static PropertyGrid TaskPaneGrid()
        {
            // The task pane holds exactly one PropertyGrid; Single throws otherwise.
            return All(Globals.TaskPane).OfType<PropertyGrid>().Single();
        }

        /// <summary>
        /// Selects a row of the grid, and whether the button of its editor shows within the grid.
        /// </summary>
        static bool EditorButtonShows(Excel excel, PropertyGrid grid, string row)
        {
            return excel.Ui(() =>
            {
                grid.SelectedGridItem = Item(grid, row);
                // Exactly one visible button is expected once the row is selected: the button of
                // its editor.
                Button button = All(grid).OfType<Button>().Single(b => b.Visible);
                // The button counts as shown only when its whole screen rectangle lies inside the
                // grid's client area, so a button drawn partly outside fails.
                return grid.RectangleToScreen(grid.ClientRectangle).Contains(button.RectangleToScreen(button.ClientRectangle));
            });
        }

        /// <summary>
        /// A package field whose length follows its mask: "@" gives 1, "??" gives 2 and "*****"
        /// gives 5, as the assertions below expect.
        /// </summary>
        static PackageFieldSetting Field(string name, string mask)
        {
            PackageFieldSetting field = new PackageFieldSetting();
            field.Name = name;
            field.Mask = mask;
            return field;
        }

        static string[] Fields(EVRANODataSet.PackageRow package)
        {
            // Ordered by Index so the result follows field order rather than row order in the
            // table; each entry reads name:length.
            return package.GetPackageFieldRows().OrderBy(f => f.Index).Select(f => f.Name + ":" + f.Length).ToArray();
        }

        [Fact]
        public void SuiteMadeInThePackageDialogIsBackAfterReopening()
        {
            // The first session makes the suite and confirms it with OK; the second, a fresh open,
            // checks that it came back and then builds on it.
            Run(() => Open(excel =>
            {
                excel.Type("menu toolStripMenuItemPackage");
                RtdPackage dialog = Form<RtdPackage>(excel);
                Click(excel, dialog, "buttonSuiteAdd");
                TreeView tree = Control<TreeView>(dialog, "treeViewSuites");
                PropertyGrid grid = Control<PropertyGrid>(dialog, "propertyGridPackage");
                // Node 0 is the new suite, and its first child is the package that buttonSuiteAdd
                // made with it.
                Ui(excel, () => tree.SelectedNode = tree.Nodes[0].Nodes[0]);
                // Setting the whole array replaces the package's fields in one edit.
                Set(excel, grid, new[] { Field("Start", "@"), Field("Key", "??"), Field("Name", "*****") }, "Fields");
                Set(excel, grid, "Scores", "Name");
                Click(excel, dialog, "buttonOk");
            }));

            // Reading through Globals.Configuration after reopening shows the suite was written
            // and loaded, not just kept in memory.
            Run(() => Open(excel =>
            {
                EVRANODataSet.PackageSuiteRow suite = Globals.Configuration.GetPackageSuiteRow("New Suite 1");
                EVRANODataSet.PackageRow package = suite.GetPackageRows().Single();
                Assert.Equal("Scores", package.Name);
                Assert.Equal(new[] { "Start:1", "Key:2", "Name:5" }, Fields(package));

                // An ITF file of the range, written by the ITF dialog, imported into a new
                // suite's package.
                excel.Type("set B5:D5 Name|Score|Team");
                RangeSetting range = Globals.Configuration.GetSheetSetting("Sheet1").CurrentRange;
                Until(() => range.Columns[2].Title == "Team", "the titles");
                // The second column's size becomes 8, which reappears as "Header2:Score:8" in the
                // imported package.
                Set(excel, TaskPaneGrid(), (short)8, "Ranges", "[0]", "Columns", "[1]", "Size");
                string itf = Path.Combine((string)AppDomain.CurrentDomain.GetData("folder"), "range.itf");
                excel.Type("menu toolStripMenuItemItf");
                Itf itfDialog = Form<Itf>(excel);
                // The target file is set straight on the text box; buttonOk then writes it.
                Ui(excel, () => Control<TextBox>(itfDialog, "textBoxFile").Text = itf);
                Click(excel, itfDialog, "buttonOk");
                Assert.True(File.Exists(itf));

                excel.Type("menu toolStripMenuItemPackage");
                RtdPackage dialog = Form<RtdPackage>(excel);
                Click(excel, dialog, "buttonSuiteAdd");
                TreeView tree = Control<TreeView>(dialog, "treeViewSuites");
                PropertyGrid grid = Control<PropertyGrid>(dialog, "propertyGridPackage");
                // The second suite added, the one made in this session, sits at node 1.
                Ui(excel, () => tree.SelectedNode = tree.Nodes[1].Nodes[0]);
                // Import takes a file path typed as text, which imports that file into the
                // selected package.
                Type(excel, grid, itf, "Import");
                // The first package loses its last field.
                Ui(excel, () => tree.SelectedNode = tree.Nodes[0].Nodes[0]);
                // Reads the selected package's current fields on the UI thread and sets back only
                // the first two.
                Set(excel, grid, excel.Ui(() => ((PackageSetting)tree.SelectedNode.Tag).Fields.Take(2).ToArray()), "Fields");
                Click(excel, dialog, "buttonOk");
                // The change made in the dialog reached the package row once buttonOk was clicked.
                Assert.Equal(new[] { "Start:1", "Key:2" }, Fields(package));
                EVRANODataSet.PackageRow imported = Globals.Configuration.GetPackageSuiteRow("New Suite 2").GetPackageRows().Single();
                Assert.Equal("EVRANO", imported.Name);
                string[] fields = Fields(imported);
                // Titles, the current row and four data rows, six columns each.
                Assert.Equal(6 * 6, fields.Length);
                // The first six fields come from the columns, each named Header plus its 1-based
                // position, then its title and size; the third column, for example, gives
                // "Header3:Team:" followed by its size.
                Assert.Equal(range.Columns.Select((c, i) => "Header" + (i + 1) + ":" + c.Title + ":" + c.Size), fields.Take(6));
                Assert.Equal("Header2:Score:8", fields[1]);
            }));
        }

        [Fact]
        public void FailedImportIsReportedAndKeepsTheFields()
        {
            Run(() => Open(excel =>
            {
                // An ITF file without the description and the count of fields.
                string itf = Path.Combine((string)AppDomain.CurrentDomain.GetData("folder"), "fields.itf");
                // A single field section, with nothing before it.
                File.WriteAllLines(itf, new[] { "[FIELD1]", "NAME=Home", "LENGTH=3" });
                excel.Type("menu toolStripMenuItemPackage");
                RtdPackage dialog = Form<RtdPackage>(excel);
                Click(excel, dialog, "buttonSuiteAdd");
                TreeView tree = Control<TreeView>(dialog, "treeViewSuites");
                PropertyGrid grid = Control<PropertyGrid>(dialog, "propertyGridPackage");
                Ui(excel, () => tree.SelectedNode = tree.Nodes[0].Nodes[0]);
                Set(excel, grid, new[] { Field("Start", "@"), Field("Key", "??") }, "Fields");
                // args[1] receives the refusal message; the import fails by returning false, not
                // by throwing.
                object[] args = { itf, null };
                // The import goes through SetValue directly rather than Set, because Set would
                // assert success.
                Assert.False(excel.Ui(() =>
                {
                    GridItem item = Item(grid, "Import");
                    return (bool)item.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(item, args);
                }));
                Click(excel, dialog, "buttonOk");
                // The package keeps the two fields it had before the failed import.
                Assert.Equal(new[] { "Start:1", "Key:2" }, Fields(Globals.Configuration.GetPackageSuiteRow("New Suite 1").GetPackageRows().Single()));
            }));
        }

        [Fact]
        public void MappedPackagesFromTheRxPortFindTheirRowsByKey()
        {
            Run(() => Open(excel =>
            {
                RangeSetting range = Globals.Configuration.GetSheetSetting("Sheet1").CurrentRange;
                excel.Type("set B5:C5 Key|Name");
                // Keys sit in column 1 and names in column 2, BO on row 6 and AN on row 7, so the
                // packages sent below must find those rows rather than add new ones.
                TypeRows(excel, range, "set B6:C6 BO|Old", "set B7:C7 AN|Older");
                Until(() => Cached(range, 1, 2) == "Older", "the data");

                excel.Type("menu toolStripMenuItemPackage");
                RtdPackage packages = Form<RtdPackage>(excel);
                Click(excel, packages, "buttonSuiteAdd");
                TreeView tree = Control<TreeView>(packages, "treeViewSuites");
                Ui(excel, () => tree.SelectedNode = tree.Nodes[0].Nodes[0]);
                // The package's fields: a one-character start, a two-character key and a
                // five-character name.
                Set(excel, Control<PropertyGrid>(packages, "propertyGridPackage"),
                    new[] { Field("Start", "@"), Field("Key", "??"), Field("Name", "*****") }, "Fields");
                Click(excel, packages, "buttonOk");

                // The package's key goes to the first column, its name to the second.
                Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "InputMapping");
                MappingConfig mapping = Form<MappingConfig>(excel);
                PropertyGrid grid = Control<PropertyGrid>(mapping, "propertyGridMap");
                Click(excel, mapping, "buttonAdd");
                // "Package 1" is the name the new package got in the package dialog; mapping [0]
                // marks Key as the field matched against the key column.
                Set(excel, grid, "Package 1", "Package");
                Set(excel, grid, "Key", "Mappings", "[0]", "Field");
                Set(excel, grid, true, "Mappings", "[0]", "Key");
                Set(excel, grid, "Name", "Mappings", "[1]", "Field");
                Click(excel, mapping, "buttonOk");

                // A free UDP port on loopback for the receiving port added below.
                int udp = Loopback.FreeUdpPort();
                Port ports = OpenPortDialog(excel);
                AddPort(excel, ports, "Protocol=Udp", "Type=Rx", "Format=CUSTOM", "Suite=New Suite 1", "Port=" + udp);
                Click(excel, ports, "buttonPortOk");

                // With the masks above, "@ANAlpha" splits into "@", "AN" and "Alpha"; AN matches
                // the key on row 7, so Alpha replaces Older there.
                Loopback.SendUdp(udp, Encoding.ASCII.GetBytes("@ANAlpha"));
                Until(() => Cells(excel, "B7:C7") == "AN|Alpha", "the package in the row of its key");
                // Sent second and meant for the upper row, which shows that the match depends on
                // the key and not on the order of arrival.
                Loopback.SendUdp(udp, Encoding.ASCII.GetBytes("@BOBravo"));
                Until(() => Cells(excel, "B6:C6") == "BO|Bravo", "the other key's row");
                // The cache follows the cells: row 0 holds BO and Bravo, row 1 holds AN and Alpha.
                Assert.Equal(new[] { "BO", "Bravo", "AN", "Alpha" }, new[] { Cached(range, 0, 1), Cached(range, 0, 2), Cached(range, 1, 1), Cached(range, 1, 2) });
                // Still two rows: both packages updated existing rows and none was added.
                Assert.Equal(2, Globals.Document.GetTable(range).Rows.Count);
            }));
        }

        [Fact]
        public void ColumnsEditorAddsRenamesRemovesAndMovesColumns()
        {
            Run(() => Open(excel =>
            {
                RangeSetting range = Globals.Configuration.GetSheetSetting("Sheet1").CurrentRange;
                excel.Type("set B5:D5 Name|Score|Team");
                // The data runs past the six titled columns to column I, so 7 and 8 sit where the
                // new columns will go.
                excel.Type("set B6:I6 Ann|3|Red||||7|8");
                Until(() => Cached(range, 0, 3) == "Red", "the data");

                // Two new columns at once on a range that holds data, and a renamed one.
                Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "Columns");
                HeaderConfig dialog = Form<HeaderConfig>(excel);
                ListView list = Control<ListView>(dialog, "listViewColumns");
                PropertyGrid grid = Control<PropertyGrid>(dialog, "propertyGridColumn");
                // Each add appends a column after the existing ones; the first is titled Bonus,
                // the second keeps an empty title.
                Click(excel, dialog, "buttonAdd");
                Set(excel, grid, "Bonus", "Title");
                Click(excel, dialog, "buttonAdd");
                // Item 1 is the Score column, renamed to Points.
                Ui(excel, () => list.Items[1].Selected = true);
                Set(excel, grid, "Points", "Title");
                Click(excel, dialog, "buttonOk");
                // Six columns plus the two added give eight.
                Until(() => range.Columns.Length == 8, "the new columns");
                // The added seventh and eighth columns take up the values already in H6 and I6.
                Until(() => Cached(range, 0, 8) == "8", "the data of the new columns");
                Assert.Equal("7", Cached(range, 0, 7));
                Assert.Equal(new[] { "Name", "Points", "Team", "", "", "", "Bonus", "" }, range.Columns.Select(c => c.Title));
                string[] title = excel.Print("B5:J5", 9);
                // The title row's fill covers all eight columns, from B5 through I5, and stops at
                // J5.
                Assert.Equal("C5\tPoints\tinterior=" + SkyBlue + "\tfont=0", title[1]);
                Assert.Equal("H5\tBonus\tinterior=" + SkyBlue + "\tfont=0", title[6]);
                Assert.Equal("I5\t\tinterior=" + SkyBlue + "\tfont=0", title[7]);
                Assert.Equal("J5\t\tinterior=" + White + "\tfont=0", title[8]);

                // A column removed and one moved up: their rows follow.
                Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "Columns");
                dialog = Form<HeaderConfig>(excel);
                list = Control<ListView>(dialog, "listViewColumns");
                // Item 2 is Team; once it is gone, item 5 is Bonus, which moves up one place.
                Ui(excel, () => list.Items[2].Selected = true);
                Click(excel, dialog, "buttonRemove");
                Ui(excel, () => list.Items[5].Selected = true);
                Click(excel, dialog, "buttonUp");
                Click(excel, dialog, "buttonOk");
                Until(() => range.Columns.Length == 7, "the removed column");
                // Indexes are renumbered from 1 after the removal and the move, so Bonus goes from
                // 7 to 5.
                Assert.Equal(new[] { "Name:1", "Points:2", ":3", ":4", "Bonus:5", ":6", ":7" },
                    range.Columns.Select(c => c.Title + ":" + c.Index));
                // The data set keeps one column row per column, seven after the removal.
                Assert.Equal(7, range.Row.GetChildRows("DataRange_Column").Length);
            }));
        }

        [Fact]
        public void ColumnMovedInTheColumnsEditorKeepsItsPlaceAfterReopening()
        {
            Run(() =>
            {
                int tcp = Loopback.FreeTcpPort();
                // Before opening, the configuration gets a TCP input port in the ERTD format,
                // feeding a suite that AddSuite maps onto the range.
                Configure((config, range) => AddInputPort(config, PortProtocol.Tcp, PortDataFormat.ERTD, AddSuite(config, range, 3, MappingType.Mapping), tcp));
                Open(excel =>
                {
                    excel.Type("set B5:D5 Id|Team|Score");
                    Until(() => Range("Sheet1").Columns[2].Title == "Score", "the titles");
                    Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "Columns");
                    HeaderConfig dialog = Form<HeaderConfig>(excel);
                    // Item 2 is Score; moving it up puts it before Team.
                    Ui(excel, () => Control<ListView>(dialog, "listViewColumns").Items[2].Selected = true);
                    Click(excel, dialog, "buttonUp");
                    Click(excel, dialog, "buttonOk");
                    Until(() => Cells(excel, "B5:D5") == "Id|Score|Team", "the moved title");
                    // The second session relies on this save.
                    excel.Type("save");
                });
                Open(excel =>
                {
                    CacheFilled();
                    Assert.Equal("Id|Score|Team", Cells(excel, "B5:D5"));
                    Assert.Equal(new[] { "Id", "Score", "Team" }, Range("Sheet1").Columns.Take(3).Select(c => c.Title));
                    // The package arrives as "007|00123|": the value that belongs under Score
                    // lands in C6, the column's new place, and D6 under Team stays empty.
                    Loopback.SendTcp(tcp, RtdData("$00700123"));
                    Until(() => Cells(excel, "B6:D6") == "007|00123|", "the package under Score");
                });
            });
        }

        [Fact]
        public void RangeSettingsInTheTaskPaneReachTheSheet()
        {
            Run(() => Open(excel =>
            {
                RangeSetting range = Globals.Configuration.GetSheetSetting("Sheet1").CurrentRange;
                excel.Type("set B6:B9 a|b|c|d");
                Until(() => Cached(range, 3, 1) == "d", "the data");
                PropertyGrid grid = TaskPaneGrid();

                // Setting the colour repaints the whole title row; G5, the last cell of B5:G5, is
                // waited for first.
                Set(excel, grid, System.Drawing.Color.Orange, "Ranges", "[0]", "HighlightColor");
                Until(() => excel.Print("G5", 1)[0].Contains("interior=" + Orange), "the new highlight");
                // The tab after the colour makes the match exact, so a longer number that starts
                // with the same digits fails.
                Assert.All(excel.Print("B5:G5", 6), cell => Assert.Contains("interior=" + Orange + "\t", cell));

                // Two rows shrink the cache table, which held four from B6:B9.
                Set(excel, grid, (short)2, "Ranges", "[0]", "RowCount");
                Until(() => Globals.Document.GetTable(range).Rows.Count == 2, "two rows in the cache");

                // Moving the title to row 7 takes the highlight off row 5 and puts it on row 7.
                Set(excel, grid, (short)7, "Ranges", "[0]", "DataRangeLocation", "RowIndex");
                Until(() => excel.Print("B7", 1)[0].Contains("interior=" + Orange), "the moved title row");
                Assert.All(excel.Print("B5:G5", 6), cell => Assert.Contains("interior=" + White + "\t", cell));
                // With the title on row 7 and two data rows, rows 8 and 9 are cached, holding c
                // and d.
                Until(() => Cached(range, 0, 1) == "c", "the data under the moved title row");
                Assert.Equal("d", Cached(range, 1, 1));
            }));
        }

        [Fact]
        public void CancelledEditorsChangeNothing()
        {
            Run(() => Open(excel =>
            {
                RangeSetting range = Globals.Configuration.GetSheetSetting("Sheet1").CurrentRange;
                excel.Type("set B5:D5 Name|Score|Team");
                Until(() => range.Columns[2].Title == "Team", "the titles");
                EVRANODataSet config = Globals.Configuration.dsConfiguration;
                // The XML of the whole configuration is the snapshot that every cancelled dialog
                // must leave unchanged.
                string before = config.GetXml();

                excel.Type("menu toolStripMenuItemPackage");
                RtdPackage packages = Form<RtdPackage>(excel);
                Click(excel, packages, "buttonSuiteAdd");
                Set(excel, Control<PropertyGrid>(packages, "propertyGridPackage"), "Scores", "Name");
                Click(excel, packages, "buttonCancel");

                Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "InputMapping");
                MappingConfig mapping = Form<MappingConfig>(excel);
                Click(excel, mapping, "buttonAdd");
                Click(excel, mapping, "buttonCancel");
                // Waits for the cancelled dialog to close before the next editor is opened from
                // the same grid.
                Until(() => excel.Ui(() => !Application.OpenForms.OfType<MappingConfig>().Any()), "the closed mapping dialog");

                Edit(excel, TaskPaneGrid(), "Ranges", "[0]", "Columns");
                HeaderConfig columns = Form<HeaderConfig>(excel);
                ListView list = Control<ListView>(columns, "listViewColumns");
                Click(excel, columns, "buttonAdd");
                Ui(excel, () => list.Items[1].Selected = true);
                Set(excel, Control<PropertyGrid>(columns, "propertyGridColumn"), "Points", "Title");
                Ui(excel, () => list.Items[0].Selected = true);
                Click(excel, columns, "buttonRemove");
                Click(excel, columns, "buttonCancel");
                Until(() => excel.Ui(() => !Application.OpenForms.OfType<HeaderConfig>().Any()), "the closed columns dialog");

                string itf = Path.Combine((string)AppDomain.CurrentDomain.GetData("folder"), "range.itf");
                excel.Type("menu toolStripMenuItemItf");
                Itf itfDialog = Form<Itf>(excel);
                Ui(excel, () => Control<TextBox>(itfDialog, "textBoxFile").Text = itf);
                Click(excel, itfDialog, "buttonCancel");

                // Read on the UI thread, where the data set is changed.
                Assert.Equal(before, excel.Ui(() => config.GetXml()));
                Assert.Empty(range.InputMapping.Maps);
                // The add, the rename and the removal in the columns editor were all undone,
                // leaving the six columns as before.
                Assert.Equal(new[] { "Name", "Score", "Team", "", "", "" }, range.Columns.Select(c => c.Title));
                Assert.Equal("C5\tScore\tinterior=" + SkyBlue + "\tfont=0", excel.Print("C5", 1)[0]);
                // Cancelling the ITF dialog writes no file.
                Assert.False(File.Exists(itf));
            }));
        }

        [Fact]
        public void DialogGridsShowTheEditorButtonsOnOpening()
        {
            // Each row is checked right after Add, the first state the new item's grid shows.
            Run(() => Open(ClosingDialogs(excel =>
            {
                Port ports = OpenPortDialog(excel);
                Click(excel, ports, "buttonPortAdd");
                // The Protocol row of a new port, and below it the Script row of a new key, must
                // each show their button inside the grid.
                Assert.True(EditorButtonShows(excel, Control<PropertyGrid>(ports, "propertyGridPort"), "Protocol"));
                Click(excel, ports, "buttonPortCancel");

                KeyConfig keys = OpenKeyEditor(excel);
                Click(excel, keys, "buttonKeyAdd");
                PropertyGrid grid = Control<PropertyGrid>(keys, "propertyGridKey");
                Assert.True(EditorButtonShows(excel, grid, "Script"));
                Click(excel, keys, "buttonKeyCancel");
            })));
        }
    }
}
