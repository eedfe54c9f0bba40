/*
 * Shows a fixed-size modal list of the given strings and records which one the user confirms. OK,
 * Enter and a double-click all run buttonOk_Click, which stores the selected item in PickedValue
 * and closes the dialog with DialogResult.OK. Cancel and Escape close it with DialogResult.Cancel
 * and leave PickedValue null. The caller reads PickedValue after ShowDialog, and only when the
 * result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// A dialog that offers a list of values and gives back the one picked.
    /// </summary>
    internal class ValuePicker : Form
    {
        private ListBox listBoxValues = new ListBox();
        private Button buttonOk = new Button();
        private Button buttonCancel = new Button();
        /// <summary>
        /// Stays null until a selection is confirmed, and nothing resets it afterwards.
        /// </summary>
        private string pickedValue;

        public ValuePicker(string[] values)
        {
            this.listBoxValues.Name = "listBoxValues";
            this.listBoxValues.Location = new Point(12, 12);
            this.listBoxValues.Size = new Size(268, 160);
            this.listBoxValues.Items.AddRange(values);
            // A double-click takes the same path as OK, so it also does nothing while no item is
            // selected.
            this.listBoxValues.DoubleClick += new EventHandler(this.buttonOk_Click);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Location = new Point(124, 180);
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new Point(205, 180);
            this.buttonCancel.Text = "Cancel";
            // A button with a DialogResult closes a modal form without needing a Click handler.
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(292, 215);
            this.Controls.Add(this.listBoxValues);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            // Enter reaches buttonOk_Click through AcceptButton, so it follows the same
            // no-selection rule.
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select";
        }

        public string PickedValue
        {
            get { return pickedValue; }
        }

        /// <summary>
        /// Closes with OK once a value is selected.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open, for example after a
            // double-click on empty space in the list.
            if (this.listBoxValues.SelectedItem == null) return;

            // The cast holds because the list is filled only from the string array in the
            // constructor. Setting DialogResult on a modal form closes it.
            pickedValue = (string)this.listBoxValues.SelectedItem;
            this.DialogResult = DialogResult.OK;
        }
    }
}
