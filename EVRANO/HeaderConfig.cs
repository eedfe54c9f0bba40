/*
 * Edits the columns of the current range in a modal dialog and writes the result back to the
 * configuration and the sheet. Execute puts the incoming columns in the static Headers, and Load
 * copies them into settings and the list, whose items carry the same Header objects in their Tag.
 * Selecting an item puts its Header in the property grid, Add and Remove create or drop rows
 * through Globals.Configuration, and Up and Down reorder entries. OK sends each title to the
 * sheet, hands old and new columns to UpdateColumns and replaces Headers; Cancel rolls back the
 * header group instead. Every step keeps settings and the list items in the same order, because
 * handlers look up one by the index of the other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The columns dialog: the titles, sizes and order of a range's columns.
    /// </summary>
    internal class HeaderConfig : Form
    {
        /// <summary>
        /// The columns as the last Execute left them.
        /// </summary>
        internal static Header[] Headers;

        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonUp;
        private Button buttonDown;
        private Button buttonOk;
        private Button buttonCancel;
        private ListView listViewColumns;
        private PropertyGrid propertyGridColumn;

        /// <summary>
        /// The columns being edited, in list order: copies sharing the rows of the range's
        /// columns, and new columns with their own rows.
        /// </summary>
        private List<Header> settings = new List<Header>();

        public HeaderConfig()
        {
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridColumn.Width--;
            propertyGridColumn.Width++;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listViewColumns = new ListView();
            this.propertyGridColumn = new PropertyGrid();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonUp = new Button();
            this.buttonDown = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // listViewColumns
            // 
            this.listViewColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listViewColumns.FullRowSelect = true;
            this.listViewColumns.HideSelection = false;
            this.listViewColumns.Location = new Point(16, 16);
            this.listViewColumns.MultiSelect = false;
            this.listViewColumns.Name = "listViewColumns";
            this.listViewColumns.Size = new Size(200, 290);
            this.listViewColumns.TabIndex = 1;
            this.listViewColumns.View = View.List;
            this.listViewColumns.SelectedIndexChanged += new EventHandler(this.listViewColumns_SelectedIndexChanged);
            // 
            // propertyGridColumn
            // 
            this.propertyGridColumn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGridColumn.Location = new Point(260, 16);
            this.propertyGridColumn.Name = "propertyGridColumn";
            this.propertyGridColumn.Size = new Size(320, 319);
            this.propertyGridColumn.TabIndex = 6;
            this.propertyGridColumn.ToolbarVisible = false;
            this.propertyGridColumn.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridColumn_PropertyValueChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonAdd.Location = new Point(16, 312);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(73, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRemove.Location = new Point(143, 312);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(73, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new Point(222, 16);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new Size(28, 28);
            this.buttonUp.TabIndex = 4;
            this.buttonUp.Click += new EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new Point(222, 50);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new Size(28, 28);
            this.buttonDown.TabIndex = 5;
            this.buttonDown.Click += new EventHandler(this.buttonDown_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(424, 350);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(505, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // HeaderConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 385);
            this.Controls.Add(this.listViewColumns);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.propertyGridColumn);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HeaderConfig";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Column Configuration";
            this.Load += new EventHandler(this.HeaderConfig_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Shows the dialog for the columns of the current range. OK leaves the new columns in
        /// Headers, already written through Configuration.UpdateColumns; Cancel leaves the columns
        /// passed in.
        /// </summary>
        internal static void Execute(Header[] headers)
        {
            // HeaderConfig_Load reads Headers, so it must be set before the form is created and
            // shown.
            Headers = headers;
            try
            {
                using (HeaderConfig config = new HeaderConfig())
                {
                    config.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced; because OK assigns Headers before closing, Headers then
                // holds either the passed columns or the new ones.
                Trace.WriteLine("HeaderConfig/Execute: " + ex.Message);
            }
        }

        private void HeaderConfig_Load(object sender, EventArgs e)
        {
            buttonUp.Image = EVRANO.Properties.Resources.Up.ToBitmap();
            buttonDown.Image = EVRANO.Properties.Resources.Down.ToBitmap();

            // Edits made before are kept, so Cancel takes back only this dialog's changes, and
            // OK removes exactly the columns left out here.
            Globals.Configuration.AcceptChanges(DataGroup.Header);
            foreach (Header header in Headers)
            {
                // The grid edits these copies, so Headers keeps the old columns until OK; passing
                // false leaves selection to the first-item step below.
                AddColumn(new Header(header), false);
            }
            if (listViewColumns.Items.Count > 0)
            {
                listViewColumns.Items[0].Selected = true;
            }
        }

        private void listViewColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Tag is the very object stored in settings, so grid edits change what OK later
            // writes; with nothing selected the grid is emptied.
            propertyGridColumn.SelectedObject =
                listViewColumns.SelectedItems.Count > 0 ? listViewColumns.SelectedItems[0].Tag : null;
        }

        private void propertyGridColumn_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (listViewColumns.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewColumns.SelectedItems[0];
                // The list shows only the title, so this is the one property that needs refreshing
                // after an edit.
                item.Text = ((Header)item.Tag).Title;
            }
        }

        /// <summary>
        /// Appends a column; its title is the one the sheet already shows at that place.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The new row takes settings.Count as its position, so with three columns
                // (positions 0 to 2) it gets 3, the end; a null row adds nothing.
                EVRANODataSet.HeaderRow row = Globals.Configuration.AddHeaderRow((short)settings.Count);
                if (row == null) return;

                AddColumn(new Header(Globals.Configuration.CurrentSheet.CurrentRange, row), true);
            }
            catch (Exception ex) { Trace.WriteLine("HeaderConfig/buttonAdd_Click: " + ex.Message); }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listViewColumns.SelectedItems.Count == 0) return;

            // This index is valid for settings too, since every change to one collection is made
            // to the other.
            int index = listViewColumns.SelectedIndices[0];
            // A column added in this dialog takes its row along; the others go on OK.
            if (settings[index].Row.RowState == DataRowState.Added) settings[index].Row.Delete();
            listViewColumns.Items.RemoveAt(index);
            settings.RemoveAt(index);
            // The following column moves into index and is selected; removing the last of three
            // (index 2) leaves two items, so the grid is cleared instead.
            if (index < listViewColumns.Items.Count)
                listViewColumns.Items[index].Selected = true;
            else
                propertyGridColumn.SelectedObject = null;
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            if (listViewColumns.SelectedItems.Count > 0)
            {
                // At the top, other is -1, which Swap rejects.
                Swap(listViewColumns.SelectedIndices[0], listViewColumns.SelectedIndices[0] - 1);
            }
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            if (listViewColumns.SelectedItems.Count > 0)
            {
                Swap(listViewColumns.SelectedIndices[0], listViewColumns.SelectedIndices[0] + 1);
            }
        }

        /// <summary>
        /// Moves the column at index to other, in the list and in settings together.
        /// </summary>
        private void Swap(int index, int other)
        {
            // Rejecting out-of-range targets makes Up on the first column and Down on the last do
            // nothing.
            if (other < 0 || other >= settings.Count) return;

            Header header = settings[index];
            settings[index] = settings[other];
            settings[other] = header;
            // Both Text and Tag are rewritten so each item again points at the settings entry at
            // its own index.
            for (int i = Math.Min(index, other); i <= Math.Max(index, other); i++)
            {
                listViewColumns.Items[i].Text = settings[i].Title;
                listViewColumns.Items[i].Tag = settings[i];
            }
            listViewColumns.Items[other].Selected = true;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                Header[] current = settings.ToArray();
                // The titles are written to the title row before the row is read back.
                foreach (Header header in current)
                {
                    Globals.MessageDispatcher.DispatchHeaderMessage2Excel(header);
                }
                // Headers still holds the columns from before the dialog here, so it has to be
                // passed before the next line replaces it.
                Globals.Configuration.UpdateColumns(Globals.Configuration.CurrentSheet.CurrentRange, Headers, current);
                Headers = current;
                Close();
            }
            catch (Exception ex) { Trace.WriteLine("HeaderConfig/buttonOk_Click: " + ex.Message); }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Headers is left as it was, so Execute's caller keeps the columns it passed in.
            Globals.Configuration.CancelChange(DataGroup.Header);
            Close();
        }

        private void AddColumn(Header header, bool select)
        {
            // Appending to settings and to the list together keeps their indices aligned.
            settings.Add(header);
            ListViewItem item = listViewColumns.Items.Add(header.Title);
            item.Tag = header;
            if (select) item.Selected = true;
        }
    }
}
