/*
 * Runs a dialog for editing the function buttons (keys) that belong to a worksheet range. On load
 * it fills a drop-down with "Sheet - Range" entries. Choosing an entry stores that range in
 * Globals.CurrentKeyEditingRange and refills both the settings list and the list view. Those two
 * collections stay index-parallel, and the position of the selected list item picks which
 * KeySetting the property grid edits. Add, Remove and Import change key rows through
 * Globals.Configuration as pending Display changes. Ok accepts those changes and Cancel discards
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using EVRANO.General;

namespace EVRANO
{
    public class KeyConfig : Form
    {
        private IContainer components = null;
        private ListView listViewKeys;
        private Button buttonKeyRemove;
        private Button buttonKeyAdd;
        private Button buttonKeyCancel;
        /// <summary>
        /// Supplies the help strings set on each control; the form's HelpButton lets the user reach
        /// them.
        /// </summary>
        private HelpProvider helpProviderPackageTemplate;
        private Button buttonKeyOk;
        private Label label2;
        private Label label1;
        private PropertyGrid propertyGridKey;
        private Button buttonImport;
        /// <summary>
        /// Each entry is built as sheet name, " - ", range name; the selection handlers and Import
        /// split this text back into its two parts.
        /// </summary>
        private ComboBox comboBoxRange;
        private Label label3;
        private Panel panel1;
        private Label label4;

        /// <summary>
        /// Holds one KeySetting per list item, in list order.
        /// </summary>
        private List<KeySetting> settings = new List<KeySetting>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public KeyConfig()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridKey.Width--;
            propertyGridKey.Width++;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and connects every event handler used below. The list view and grid
        /// anchor to the bottom edge, and the grid also to the right, so both grow when the form is
        /// resized. Layout is suspended while the controls are added and resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyConfig));
            this.listViewKeys = new ListView();
            this.buttonKeyRemove = new Button();
            this.buttonKeyAdd = new Button();
            this.buttonKeyCancel = new Button();
            this.helpProviderPackageTemplate = new HelpProvider();
            this.buttonKeyOk = new Button();
            this.propertyGridKey = new PropertyGrid();
            this.buttonImport = new Button();
            this.comboBoxRange = new ComboBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.label3 = new Label();
            this.panel1 = new Panel();
            this.label4 = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewKeys
            // 
            this.listViewKeys.Activation = ItemActivation.OneClick;
            this.listViewKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listViewKeys.FullRowSelect = true;
            this.helpProviderPackageTemplate.SetHelpString(this.listViewKeys, "Select a button to update or remove.");
            this.listViewKeys.HideSelection = false;
            this.listViewKeys.Location = new Point(16, 127);
            this.listViewKeys.MultiSelect = false;
            this.listViewKeys.Name = "listViewKeys";
            this.helpProviderPackageTemplate.SetShowHelp(this.listViewKeys, true);
            this.listViewKeys.Size = new Size(227, 217);
            this.listViewKeys.TabIndex = 16;
            this.listViewKeys.UseCompatibleStateImageBehavior = false;
            this.listViewKeys.View = View.List;
            this.listViewKeys.SelectedIndexChanged += new EventHandler(this.listViewKeys_SelectedIndexChanged);
            // 
            // buttonKeyRemove
            // 
            this.buttonKeyRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpProviderPackageTemplate.SetHelpString(this.buttonKeyRemove, "Remove the selected button.");
            this.buttonKeyRemove.Location = new Point(171, 350);
            this.buttonKeyRemove.Name = "buttonKeyRemove";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonKeyRemove, true);
            this.buttonKeyRemove.Size = new Size(73, 23);
            this.buttonKeyRemove.TabIndex = 15;
            this.buttonKeyRemove.Text = "Remove";
            this.buttonKeyRemove.UseVisualStyleBackColor = true;
            this.buttonKeyRemove.Click += new EventHandler(this.buttonKeyRemove_Click);
            // 
            // buttonKeyAdd
            // 
            this.buttonKeyAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpProviderPackageTemplate.SetHelpString(this.buttonKeyAdd, "Add a button");
            this.buttonKeyAdd.Location = new Point(94, 350);
            this.buttonKeyAdd.Name = "buttonKeyAdd";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonKeyAdd, true);
            this.buttonKeyAdd.Size = new Size(73, 23);
            this.buttonKeyAdd.TabIndex = 14;
            this.buttonKeyAdd.Text = "Add";
            this.buttonKeyAdd.UseVisualStyleBackColor = true;
            this.buttonKeyAdd.Click += new EventHandler(this.buttonKeyAdd_Click);
            // 
            // buttonKeyCancel
            // 
            this.buttonKeyCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.helpProviderPackageTemplate.SetHelpString(this.buttonKeyCancel, "Cancel all the changes made in this session.");
            this.buttonKeyCancel.Location = new Point(505, 382);
            this.buttonKeyCancel.Name = "buttonKeyCancel";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonKeyCancel, true);
            this.buttonKeyCancel.Size = new Size(75, 23);
            this.buttonKeyCancel.TabIndex = 13;
            this.buttonKeyCancel.Text = "Cancel";
            this.buttonKeyCancel.UseVisualStyleBackColor = true;
            this.buttonKeyCancel.Click += new EventHandler(this.buttonKeyCancel_Click);
            // 
            // buttonKeyOk
            // 
            this.buttonKeyOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.helpProviderPackageTemplate.SetHelpString(this.buttonKeyOk, "Accept all the changes made in this session.");
            this.buttonKeyOk.Location = new Point(424, 382);
            this.buttonKeyOk.Name = "buttonKeyOk";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonKeyOk, true);
            this.buttonKeyOk.Size = new Size(75, 23);
            this.buttonKeyOk.TabIndex = 12;
            this.buttonKeyOk.Text = "Ok";
            this.buttonKeyOk.UseVisualStyleBackColor = true;
            this.buttonKeyOk.Click += new EventHandler(this.buttonKeyOk_Click);
            // 
            // propertyGridKey
            // 
            this.propertyGridKey.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.helpProviderPackageTemplate.SetHelpString(this.propertyGridKey, "Host button properties for editing.");
            this.propertyGridKey.Location = new Point(260, 79);
            this.propertyGridKey.Name = "propertyGridKey";
            this.helpProviderPackageTemplate.SetShowHelp(this.propertyGridKey, true);
            this.propertyGridKey.Size = new Size(320, 294);
            this.propertyGridKey.TabIndex = 9;
            this.propertyGridKey.ToolbarVisible = false;
            this.propertyGridKey.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridKey_PropertyValueChanged);
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpProviderPackageTemplate.SetHelpString(this.buttonImport, "Import the function button settings from another worksheet.");
            this.buttonImport.Location = new Point(16, 350);
            this.buttonImport.Name = "buttonImport";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonImport, true);
            this.buttonImport.Size = new Size(73, 23);
            this.buttonImport.TabIndex = 17;
            this.buttonImport.Text = "Import";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new EventHandler(this.buttonImport_Click);
            // 
            // comboBoxRange
            // 
            this.comboBoxRange.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxRange.FormattingEnabled = true;
            this.helpProviderPackageTemplate.SetHelpString(this.comboBoxRange, "Select a worksheet for which to configure the function buttons.");
            this.comboBoxRange.Location = new Point(16, 79);
            this.comboBoxRange.Name = "comboBoxRange";
            this.helpProviderPackageTemplate.SetShowHelp(this.comboBoxRange, true);
            this.comboBoxRange.Size = new Size(228, 21);
            this.comboBoxRange.TabIndex = 18;
            this.comboBoxRange.SelectedIndexChanged += new EventHandler(this.comboBoxRange_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 108);
            this.label2.Name = "label2";
            this.label2.Size = new Size(46, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Buttons:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(257, 60);
            this.label1.Name = "label1";
            this.label1.Size = new Size(57, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Properties:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 60);
            this.label3.Name = "label3";
            this.label3.Size = new Size(194, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Select the worksheet to configure keys:";
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.BackgroundImage = (Image)resources.GetObject("panel1.BackgroundImage");
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(592, 50);
            this.panel1.TabIndex = 30;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 10);
            this.label4.Name = "label4";
            this.label4.Size = new Size(552, 26);
            this.label4.TabIndex = 9;
            this.label4.Text = "In EVRANO, each worksheet has a designated toolbar, on which you can put a series function buttons. You can define \r\na list of commands (a script) for each button to run when the button is clicked.";
            // 
            // KeyConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 416);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxRange);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.listViewKeys);
            this.Controls.Add(this.buttonKeyRemove);
            this.Controls.Add(this.buttonKeyAdd);
            this.Controls.Add(this.buttonKeyCancel);
            this.Controls.Add(this.buttonKeyOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.propertyGridKey);
            this.HelpButton = true;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeyConfig";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Function Button Configuration";
            this.Load += new EventHandler(this.KeyConfig_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Walks every range of every sheet in SheetSettings order and adds one combo entry for
        /// each, so the combo positions follow that walk.
        /// </summary>
        private void KeyConfig_Load(object sender, EventArgs e)
        {
            // Stays -1 unless some range matches the current range's ID.
            int index = -1;

            foreach (EVRANO.General.SheetSetting sheetSetting in Globals.Configuration.SheetSettings.Values)
            {
                foreach (RangeSetting rangeSetting in sheetSetting.Ranges)
                {
                    // With no current sheet or range, no entry matches. If several ranges shared
                    // the current ID, the last one added would win, because index is overwritten
                    // on each match.
                    if (Globals.Configuration.CurrentSheet != null &&
                        Globals.Configuration.CurrentSheet.CurrentRange != null &&
                        Globals.Configuration.CurrentSheet.CurrentRange.ID==rangeSetting.ID)
                    {
                        // Records the position of the current range's entry so it can be
                        // preselected.
                        index = comboBoxRange.Items.Add(sheetSetting.Name + " - " + rangeSetting.Name);
                    }
                    else
                    {
                        comboBoxRange.Items.Add(sheetSetting.Name + " - " + rangeSetting.Name);
                    }
                }
            }

            // Setting a valid index raises SelectedIndexChanged, which loads that range's keys.
            // When it stays -1, no entry is selected.
            comboBoxRange.SelectedIndex = index;
        }

        /// <summary>
        /// Shows the selected key in the grid, or clears the grid when nothing is selected.
        /// Exceptions are only written to Trace, so a bad index leaves the grid as it was.
        /// </summary>
        private void listViewKeys_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (listViewKeys.SelectedItems.Count > 0)
                {
                    int index = listViewKeys.SelectedIndices[0];
                    // The list items and the settings list must stay in the same order, because a
                    // list position is used directly as an index into settings.
                    propertyGridKey.SelectedObject = settings[index];
                }
                else
                {
                    propertyGridKey.SelectedObject = null;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Creates a new key row under the range being edited and shows it selected in the list.
        /// </summary>
        private void buttonKeyAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // No range is chosen yet, so there is nowhere to add a key.
                if (Globals.CurrentKeyEditingRange == null) return;

                // A null row means the configuration added nothing, so the list and settings are
                // left unchanged.
                EVRANO.General.EVRANODataSet.KeyRow keyRow = Globals.Configuration.AddKeyRow(Globals.CurrentKeyEditingRange);
                if (keyRow == null) return;

                KeySetting setting = new KeySetting(keyRow);
                // The setting is appended before AddKey selects the new item, so the selection
                // handler finds it at the matching index.
                settings.Add(setting);
                
                // Passing true selects the new item. With MultiSelect off, this replaces the old
                // selection and raises the selection handler, which puts the new setting in the
                // grid.
                AddKey(setting, true);
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Removes the selected key from the configuration, the list and settings, then moves the
        /// selection to the next item.
        /// </summary>
        private void buttonKeyRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (propertyGridKey.SelectedObject != null)
                {
                    int index = this.listViewKeys.SelectedIndices[0];
                    
                    // The item's Tag holds the same KeySetting stored at this index in settings.
                    // The list is only changed when RemoveKey reports success.
                    if (Globals.Configuration.RemoveKey((KeySetting)this.listViewKeys.Items[index].Tag))
                    {
                        this.listViewKeys.Items.RemoveAt(index);
                        // Removed at the same index as the list item so the two collections stay
                        // parallel.
                        settings.RemoveAt(index);
                        // Cleared first so that, when the index lands past the end, the grid does
                        // not keep showing the removed key.
                        propertyGridKey.SelectedObject = null;
                        // After RemoveAt, the same index points at the following item. Removing
                        // the last item leaves nothing selected.
                        if (index < this.listViewKeys.Items.Count)
                        {
                            this.listViewKeys.Items[index].Selected = true;
                        }
                    }
                    else
                    {
                        // On failure the list, settings and grid are left as they were.
                        MessageBox.Show("Removing the selected key failed!");
                    }
                }
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void buttonKeyCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Discards the pending Display changes, including rows added, deleted or cloned in
                // this session.
                Globals.Configuration.CancelChange(DataGroup.Display);
                this.Close();
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Pushes the toolbar update, makes this session's Display changes permanent, then
        /// refreshes the function buttons. Each step runs only if the one before it did not throw.
        /// </summary>
        private void buttonKeyOk_Click(object sender, EventArgs e)
        {
            try
            {              
                // If the toolbar dispatch throws, AcceptChanges and Close are skipped, so the
                // changes stay pending and the dialog stays open.
                Globals.MessageDispatcher.DispatchToolbarUpdateMessage2Excel();

                Globals.Configuration.AcceptChanges(DataGroup.Display);
                
                //Inform DisplayManager to update buttons       
                Globals.DisplayManager.UpdateFunctionButtons();

                this.Close();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Runs after any property edit in the grid; only the caption of the selected item is
        /// refreshed.
        /// </summary>
        private void propertyGridKey_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (listViewKeys.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = listViewKeys.SelectedItems[0];
                KeySetting keySetting = (KeySetting)listViewItem.Tag;
                // Keeps the list caption in step with a name edited in the grid; Tag holds the
                // KeySetting.
                listViewItem.Text = keySetting.Name;
            }
        }

        /// <summary>
        /// Loads the keys of the chosen range and makes that range the target for Add, Remove and
        /// Import.
        /// </summary>
        private void comboBoxRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entries have the form "Sheet - Range", and only a split into exactly two parts is
            // used. "Sheet1 - Main" gives "Sheet1" and "Main" after trimming. A name that contains
            // '-' gives three or more parts, so that entry loads nothing.
            string[] selected = comboBoxRange.Text.Split('-');
            if (selected.Length != 2) return;

            Globals.CurrentKeyEditingRange = Globals.Configuration.GetRangeSetting(
                selected[0].Trim(), selected[1].Trim());
            // An unknown name sets the editing range to null, which makes Add and Import return
            // early. The list is not cleared in this case.
            if (Globals.CurrentKeyEditingRange == null) return;

            // ListView.Clear removes items and columns; View.List shows no columns, so only the
            // items matter.
            this.listViewKeys.Clear();
            // Replaces settings wholesale, so indices match the freshly added list items.
            settings = Globals.Configuration.GetKeyList(Globals.CurrentKeyEditingRange);
            foreach (KeySetting setting in settings)
            {
                AddKey(setting, false);
            }

            // Selecting the first item raises the selection handler so the grid shows it right
            // away.
            if (this.listViewKeys.Items.Count > 0)
            {
                this.listViewKeys.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Replaces every key of the range being edited with copies of another range's keys. The
        /// changes stay pending until Ok or Cancel.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            // No range is chosen yet, so there is nowhere to import keys to.
            if (Globals.CurrentKeyEditingRange == null) return;

            List<string> rangeNames = new List<string>();
            foreach (EVRANO.General.SheetSetting sheetSetting in Globals.Configuration.SheetSettings.Values)
            {
                foreach (RangeSetting rangeSetting in sheetSetting.Ranges)
                {
                    // The range being edited is left out of the import choices.
                    if (Globals.CurrentKeyEditingRange.ID!=rangeSetting.ID)
                        rangeNames.Add(sheetSetting.Name + " - " + rangeSetting.Name);
                }
            }

            // The picker is offered only the names of other ranges. The using block disposes it
            // however the dialog ends.
            using (ValuePicker pkr = new ValuePicker(rangeNames.ToArray()))
                if (pkr.ShowDialog() == DialogResult.OK)
                {
                    // Same "Sheet - Range" parsing as the range list; a picked name containing '-'
                    // is ignored.
                    string[] selected = pkr.PickedValue.Split('-');
                    if (selected.Length != 2) return;
                    RangeSetting rangeSetting = Globals.Configuration.GetRangeSetting(
                        selected[0].Trim(), selected[1].Trim());
                    if (rangeSetting == null) return;
                    
                    // Remove existing keys
                    this.settings.Clear();
                    this.listViewKeys.Clear();
                    // The key rows are taken as an array first, so deleting them does not disturb
                    // the loop. DataRow.Delete removes newly added rows and only marks the others
                    // as deleted until changes are accepted.
                    EVRANO.General.EVRANODataSet.KeyRow[] keyRows = Globals.CurrentKeyEditingRange.Row.GetKeyRows();
                    foreach (EVRANO.General.EVRANODataSet.KeyRow keyRow in keyRows)
                    {
                        keyRow.Delete();
                    }
                    
                    // Each source row is cloned under the range being edited, so the source range
                    // keeps its own keys.
                    keyRows = rangeSetting.Row.GetKeyRows();
                    foreach (EVRANO.General.EVRANODataSet.KeyRow keyRow in keyRows)
                    {
                        // CloneKeySetting returns a new row that belongs to the range being
                        // edited. Each copy is added to settings and the list in source-row order,
                        // so indices still match.
                        EVRANO.General.EVRANODataSet.KeyRow newRow = Globals.Configuration.CloneKeySetting(Globals.CurrentKeyEditingRange, keyRow);
                        KeySetting newKeySetting = new KeySetting(newRow);
                        this.settings.Add(newKeySetting);
                        
                        AddKey(newKeySetting, false);
                    }

                    // Selects the first imported key so the grid shows it. When the source range
                    // had no keys, the list stays empty.
                    if (this.listViewKeys.Items.Count > 0)
                    {
                        this.listViewKeys.Items[0].Selected = true;
                    }
                }
        }

        /// <summary>
        /// Adds a list item captioned with the setting's Name and keeps the setting in Tag. The
        /// caller must add the setting to settings at the same position. With select true, the
        /// selection handler runs and reads settings at this index.
        /// </summary>
        private void AddKey(KeySetting setting, bool select)
        {
            ListViewItem item = this.listViewKeys.Items.Add(setting.Name);
            item.Tag = setting;
            if(select) item.Selected = true;
        }
    }
}
