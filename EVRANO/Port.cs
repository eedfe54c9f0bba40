/*
 * Lets the user add, remove and edit port settings. The list view holds one item per row of the
 * configuration's Port table, and each item's Tag is the object GeneratePortObj builds for that
 * row. The property grid edits the selected object. Each grid edit is passed to the configuration
 * through UpdatePort at once, and Add and Remove also go through the configuration. OK saves with
 * SavePortChange and Cancel discards the Port group with CancelChange; both then close the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using EVRANO.General;
using EVRANO.Properties;

namespace EVRANO
{
    /// <summary>
    /// The port dialog: the serial, TCP and UDP ports that EVRANO sends to and receives from.
    /// </summary>
    internal class Port : Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null here and Dispose skips it.
        /// </summary>
        private IContainer components = null;
        private ListView listViewPorts;
        private Button buttonPortRemove;
        private Button buttonPortAdd;
        private Button buttonPortCancel;
        private Button buttonPortOk;
        private Label label2;
        private Label label1;
        private PropertyGrid propertyGridPort;

        public Port()
        {
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridPort.Width--;
            propertyGridPort.Width++;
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

        private void InitializeComponent()
        {
            this.listViewPorts = new ListView();
            this.buttonPortRemove = new Button();
            this.buttonPortAdd = new Button();
            this.buttonPortCancel = new Button();
            this.buttonPortOk = new Button();
            this.propertyGridPort = new PropertyGrid();
            this.label2 = new Label();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // listViewPorts
            // 
            this.listViewPorts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listViewPorts.FullRowSelect = true;
            this.listViewPorts.HideSelection = false;
            this.listViewPorts.Location = new Point(16, 31);
            this.listViewPorts.MultiSelect = false;
            this.listViewPorts.Name = "listViewPorts";
            this.listViewPorts.Size = new Size(227, 313);
            this.listViewPorts.TabIndex = 1;
            this.listViewPorts.View = View.List;
            this.listViewPorts.SelectedIndexChanged += new EventHandler(this.listViewPorts_SelectedIndexChanged);
            // 
            // buttonPortRemove
            // 
            this.buttonPortRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonPortRemove.Location = new Point(171, 350);
            this.buttonPortRemove.Name = "buttonPortRemove";
            this.buttonPortRemove.Size = new Size(73, 23);
            this.buttonPortRemove.TabIndex = 3;
            this.buttonPortRemove.Text = "Remove";
            this.buttonPortRemove.Click += new EventHandler(this.buttonPortRemove_Click);
            // 
            // buttonPortAdd
            // 
            this.buttonPortAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonPortAdd.Location = new Point(94, 350);
            this.buttonPortAdd.Name = "buttonPortAdd";
            this.buttonPortAdd.Size = new Size(73, 23);
            this.buttonPortAdd.TabIndex = 2;
            this.buttonPortAdd.Text = "Add";
            this.buttonPortAdd.Click += new EventHandler(this.buttonPortAdd_Click);
            // 
            // buttonPortCancel
            // 
            this.buttonPortCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonPortCancel.Location = new Point(505, 382);
            this.buttonPortCancel.Name = "buttonPortCancel";
            this.buttonPortCancel.Size = new Size(75, 23);
            this.buttonPortCancel.TabIndex = 6;
            this.buttonPortCancel.Text = "Cancel";
            this.buttonPortCancel.Click += new EventHandler(this.buttonPortCancel_Click);
            // 
            // buttonPortOk
            // 
            this.buttonPortOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonPortOk.Location = new Point(424, 382);
            this.buttonPortOk.Name = "buttonPortOk";
            this.buttonPortOk.Size = new Size(75, 23);
            this.buttonPortOk.TabIndex = 5;
            this.buttonPortOk.Text = "Ok";
            this.buttonPortOk.Click += new EventHandler(this.buttonPortOk_Click);
            // 
            // propertyGridPort
            // 
            this.propertyGridPort.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGridPort.Location = new Point(260, 31);
            this.propertyGridPort.Name = "propertyGridPort";
            this.propertyGridPort.Size = new Size(320, 342);
            this.propertyGridPort.TabIndex = 4;
            this.propertyGridPort.ToolbarVisible = false;
            this.propertyGridPort.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridPort_PropertyValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 12);
            this.label2.Name = "label2";
            this.label2.Text = "Ports:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(257, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Properties:";
            // 
            // Port
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 416);
            this.Controls.Add(this.listViewPorts);
            this.Controls.Add(this.buttonPortRemove);
            this.Controls.Add(this.buttonPortAdd);
            this.Controls.Add(this.buttonPortCancel);
            this.Controls.Add(this.buttonPortOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.propertyGridPort);
            this.Icon = Resources.Port;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Port";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Port Configuration";
            this.Load += new EventHandler(this.Port_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void Port_Load(object sender, EventArgs e)
        {
            foreach (EVRANODataSet.PortRow row in Globals.Configuration.dsConfiguration.Port.Rows)
            {
                // An object is generated from each row's ID. Grid edits to it reach the
                // configuration only through UpdatePort in the change handler.
                AddPort(Globals.Configuration.GeneratePortObj(row.ID), false);
            }

            if (this.listViewPorts.Items.Count > 0)
            {
                // Selecting the first item fires SelectedIndexChanged, which shows it in the grid.
                this.listViewPorts.Items[0].Selected = true;
            }
        }

        private void listViewPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewPorts.SelectedItems.Count > 0)
            {
                propertyGridPort.SelectedObject = listViewPorts.SelectedItems[0].Tag;
            }
            else
            {
                propertyGridPort.SelectedObject = null;
            }
        }

        private void buttonPortAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // A null return means the configuration made no port, and then nothing is listed.
                PortSetting setting = Globals.Configuration.AddPort();
                if (setting == null) return;

                AddPort(setting, true);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void buttonPortRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid's object serves as the selection test, because the grid is cleared
                // whenever the list has no selection.
                if (propertyGridPort.SelectedObject != null)
                {
                    int index = this.listViewPorts.SelectedIndices[0];

                    // The configuration removes the port first. The list item is dropped only if
                    // that succeeds, so on failure the list and the data still match.
                    if (Globals.Configuration.RemovePort(this.listViewPorts.Items[index].Tag))
                    {
                        this.listViewPorts.Items.RemoveAt(index);
                        propertyGridPort.SelectedObject = null;
                        // Moves the selection to the next item; for example, after removing index
                        // 0 of 2, the former second item is selected. After removing the last item
                        // nothing is selected and the grid stays empty.
                        if (index < this.listViewPorts.Items.Count)
                        {
                            this.listViewPorts.Items[index].Selected = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Removing the selected port failed!");
                    }
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void buttonPortCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Globals.Configuration.CancelChange(DataGroup.Port);
                this.Close();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void buttonPortOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Close runs only if the save returns normally. An exception is traced and the
                // dialog stays open.
                Globals.Configuration.SavePortChange();
                this.Close();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void propertyGridPort_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (listViewPorts.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = listViewPorts.SelectedItems[0];
                PortSetting portSetting = (PortSetting)listViewItem.Tag;
                // Called on every change, before the protocol check, so the edit reaches the
                // configuration even when the object is replaced below.
                Globals.Configuration.UpdatePort(portSetting);
                // Another protocol has other settings: the grid shows the new protocol's object.
                if (e.ChangedItem.PropertyDescriptor.Name == "Protocol")
                {
                    // Regenerated from the same ID after UpdatePort has received the new protocol.
                    // The list then no longer refers to the old object.
                    listViewItem.Tag = Globals.Configuration.GeneratePortObj(portSetting.ID);
                    propertyGridPort.SelectedObject = listViewItem.Tag;
                }
                // The name comes from portSetting, the object that was edited before any swap.
                listViewItem.Text = portSetting.Name;
            }
        }

        private void AddPort(object setting, bool select)
        {
            // The cast requires a PortSetting, or it throws.
            ListViewItem item = this.listViewPorts.Items.Add(((PortSetting)setting).Name);
            item.Tag = setting;
            if (select) item.Selected = true;
        }
    }
}
