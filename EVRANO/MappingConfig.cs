/*
 * Edits the package maps of one DataMap. A list view shows one item per PackageMap, with the map
 * object kept in the item's Tag, and the property grid edits the selected item's map. Execute
 * stores the DataMap in a static field before building the form, because the Load handler reads it
 * from there. Add and Remove change both the configuration's rows and Map.Maps. OK or Cancel then
 * commits or discards the DataMap group of changes in the configuration.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// The mapping dialog: which package fields go to which columns of a range.
    /// </summary>
    internal class MappingConfig : Form
    {
        /// <summary>
        /// The map being edited.
        /// </summary>
        private static DataMap Map;

        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonOk;
        private Button buttonCancel;
        private ListView listViewMaps;
        private PropertyGrid propertyGridMap;

        public MappingConfig()
        {
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridMap.Width--;
            // Restores the designed width. Only the resize in between matters.
            propertyGridMap.Width++;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listViewMaps = new ListView();
            this.propertyGridMap = new PropertyGrid();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // listViewMaps
            // 
            this.listViewMaps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listViewMaps.FullRowSelect = true;
            this.listViewMaps.HideSelection = false;
            this.listViewMaps.Location = new Point(16, 16);
            this.listViewMaps.MultiSelect = false;
            this.listViewMaps.Name = "listViewMaps";
            this.listViewMaps.Size = new Size(227, 290);
            this.listViewMaps.TabIndex = 1;
            this.listViewMaps.View = View.List;
            this.listViewMaps.SelectedIndexChanged += new EventHandler(this.listViewMaps_SelectedIndexChanged);
            // 
            // propertyGridMap
            // 
            this.propertyGridMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGridMap.Location = new Point(260, 16);
            this.propertyGridMap.Name = "propertyGridMap";
            this.propertyGridMap.Size = new Size(320, 319);
            this.propertyGridMap.TabIndex = 4;
            this.propertyGridMap.ToolbarVisible = false;
            this.propertyGridMap.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridMap_PropertyValueChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonAdd.Location = new Point(94, 312);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(73, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRemove.Location = new Point(171, 312);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(73, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(424, 350);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(505, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // MappingConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 385);
            this.Controls.Add(this.listViewMaps);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.propertyGridMap);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MappingConfig";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Input Mapping";
            this.Load += new EventHandler(this.MappingConfig_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Shows the dialog for the package maps of one range. OK keeps the changes, Cancel
        /// takes them back and reloads the maps from the rows.
        /// </summary>
        internal static void Execute(DataMap map)
        {
            try
            {
                // Set before the form is constructed, because MappingConfig_Load reads this static
                // field rather than a constructor argument.
                MappingConfig.Map = map;
                using (MappingConfig config = new MappingConfig())
                {
                    // Modal: returns only after the dialog closes, and the using block then
                    // disposes the form.
                    config.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MappingConfig/Execute: " + ex.Message);
            }
        }

        private void MappingConfig_Load(object sender, EventArgs e)
        {
            foreach (PackageMap packageMap in Map.Maps)
            {
                // Items are added unselected. Selecting the first one afterwards raises
                // SelectedIndexChanged, which fills the grid.
                AddMap(packageMap, false);
            }
            if (listViewMaps.Items.Count > 0)
            {
                listViewMaps.Items[0].Selected = true;
            }
        }

        private void listViewMaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection the grid is cleared, so it never keeps editing a deselected or
            // removed map.
            propertyGridMap.SelectedObject =
                listViewMaps.SelectedItems.Count > 0 ? listViewMaps.SelectedItems[0].Tag : null;
        }

        private void propertyGridMap_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (listViewMaps.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewMaps.SelectedItems[0];
                // Recomputes the caption after any grid edit, so an emptied package shows as "(no
                // package)".
                item.Text = Caption((PackageMap)item.Tag);
            }
        }

        /// <summary>
        /// A new map has no package yet and a mapping for each column.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The row is created in the configuration first. A null return means no row was
                // made, and then nothing is added to Map.Maps or the list.
                General.EVRANODataSet.PackageMapRow row = Globals.Configuration.AddPackageMapRow(Map.Parent);
                if (row == null) return;

                PackageMap packageMap = new PackageMap(Map.Parent, row);
                Map.Maps.Add(packageMap);
                // Adding with select true fires SelectedIndexChanged, which shows the new map in
                // the grid.
                AddMap(packageMap, true);
            }
            catch (Exception ex) { Trace.WriteLine("MappingConfig/buttonAdd_Click: " + ex.Message); }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listViewMaps.SelectedItems.Count == 0) return;

            int index = listViewMaps.SelectedIndices[0];
            PackageMap packageMap = (PackageMap)listViewMaps.Items[index].Tag;
            // Its mappings go with it.
            packageMap.Row.Delete();
            // The row is deleted in the dataset as well as dropped from Map.Maps, so CancelChange
            // can roll the deletion back and AcceptChanges can keep it.
            Map.Maps.Remove(packageMap);
            listViewMaps.Items.RemoveAt(index);
            // Selects the item that slid into the removed one's place; for example, removing index
            // 1 of 3 selects the former third item. Removing the last item clears the grid
            // instead.
            if (index < listViewMaps.Items.Count)
                listViewMaps.Items[index].Selected = true;
            else
                propertyGridMap.SelectedObject = null;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Globals.Configuration.AcceptChanges(DataGroup.DataMap);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Globals.Configuration.CancelChange(DataGroup.DataMap);
            // After CancelChange, Map.Maps is rebuilt from a fresh DataMap over the same parent.
            // This drops the PackageMap objects that were added or removed in this session.
            Map.Maps = new DataMap(Map.Parent).Maps;
            Close();
        }

        private static string Caption(PackageMap packageMap)
        {
            return packageMap.Package.Length > 0 ? packageMap.Package : "(no package)";
        }

        private void AddMap(PackageMap packageMap, bool select)
        {
            ListViewItem item = listViewMaps.Items.Add(Caption(packageMap));
            item.Tag = packageMap;
            if (select) item.Selected = true;
        }
    }
}
