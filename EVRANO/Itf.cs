/*
 * Lets the user pick one configured range and a target path, then hands both to
 * EvranoUtility.CreateItfFile. On load the combo box lists every range of every sheet and
 * pre-selects the current range. Browse fills the path box from a save dialog. OK parses the combo
 * text back into sheet and range names, looks the range up in the configuration, and writes the
 * file before closing. The combo text is the only link between these steps, so the format built on
 * load must match the parse on OK.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRANO.General;
using EVRANO.Properties;

namespace EVRANO
{
    /// <summary>
    /// The ITF dialog: writes a range's columns as an ITF template file.
    /// </summary>
    internal class Itf : Form
    {
        private Label label1;
        private Label label2;
        private ComboBox comboBoxRange;
        private TextBox textBoxFile;
        private Button buttonBrowse;
        private Button buttonOk;
        private Button buttonCancel;

        public Itf()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.comboBoxRange = new ComboBox();
            this.textBoxFile = new TextBox();
            this.buttonBrowse = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Select the worksheet to write its template:";
            // 
            // comboBoxRange
            // 
            this.comboBoxRange.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRange.Location = new Point(16, 34);
            this.comboBoxRange.Name = "comboBoxRange";
            this.comboBoxRange.Size = new Size(360, 21);
            this.comboBoxRange.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 66);
            this.label2.Name = "label2";
            this.label2.Text = "ITF file:";
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new Point(16, 85);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new Size(279, 20);
            this.textBoxFile.TabIndex = 2;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new Point(301, 83);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(75, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(220, 124);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(301, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // Itf
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(392, 160);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxRange);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = Resources.Itf;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Itf";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.ItfCmdTitle;
            this.Load += new EventHandler(this.Itf_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Lists every range as "Sheet - Range", the current one selected.
        /// </summary>
        private void Itf_Load(object sender, EventArgs e)
        {
            foreach (SheetSetting sheetSetting in Globals.Configuration.SheetSettings.Values)
            {
                foreach (RangeSetting rangeSetting in sheetSetting.Ranges)
                {
                    // Items.Add returns the new item's index, so the current range can be selected
                    // without searching the list again.
                    int index = comboBoxRange.Items.Add(sheetSetting.Name + " - " + rangeSetting.Name);
                    // The comparison is by reference, so only the exact object held as the current
                    // range is pre-selected. With no current sheet or no match nothing is
                    // selected, and OK then shows the prompt.
                    if (Globals.Configuration.CurrentSheet != null &&
                        Globals.Configuration.CurrentSheet.CurrentRange == rangeSetting)
                    {
                        comboBoxRange.SelectedIndex = index;
                    }
                }
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "ITF files (*.itf)|*.itf|All files (*.*)|*.*";
                // Opens the dialog at the path already typed.
                dialog.FileName = textBoxFile.Text;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxFile.Text = dialog.FileName;
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Same "Sheet - Range" parsing as the key dialog.
                string[] selected = comboBoxRange.Text.Split('-');
                // For example "Data - Main" splits into "Data " and " Main", which are trimmed to
                // "Data" and "Main". Any other number of parts leaves rangeSetting null.
                RangeSetting rangeSetting = selected.Length != 2 ? null :
                    Globals.Configuration.GetRangeSetting(selected[0].Trim(), selected[1].Trim());
                // After the prompt the dialog stays open so the choice can be corrected.
                if (rangeSetting == null || textBoxFile.Text.Length == 0)
                {
                    MessageBox.Show("Select a worksheet and a file name.");
                    return;
                }
                // Close runs only if the write returns normally. A throw is caught below and
                // traced, and the dialog stays open.
                EvranoUtility.CreateItfFile(rangeSetting, textBoxFile.Text);
                Close();
            }
            catch (Exception ex) { Trace.WriteLine("Itf/buttonOk_Click: " + ex.Message); }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
