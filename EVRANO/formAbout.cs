/*
 * Builds an About dialog in code, with a bold title, a version line, a read-only rich-text area
 * and one OK button. The caller sets Title, Version and FilePath before showing the form. Title
 * and Version write to their labels as soon as they are set. FilePath is only stored, and it is
 * read once in the Load handler. Setting FilePath after the form has loaded therefore changes
 * nothing on screen. Enter and Escape both close the dialog with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Privifen.Sports.About
{
    /// <summary>
    /// The about box: the product's title and version, and the text of a rich-text file.
    /// </summary>
    public class formAbout : Form
    {
        private Label labelTitle;
        private Label labelVersion;
        private RichTextBox richTextBoxText;
        private Button buttonOk;
        private string title;
        private string version;
        private string filePath;

        public formAbout()
        {
            this.labelTitle = new Label();
            this.labelVersion = new Label();
            this.richTextBoxText = new RichTextBox();
            this.buttonOk = new Button();
            // SuspendLayout and the later ResumeLayout(false) keep layout from running again after
            // each control is set up.
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new Font(this.Font.FontFamily, 12f, FontStyle.Bold);
            this.labelTitle.Location = new Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(336, 23);
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(12, 36);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(336, 18);
            // 
            // richTextBoxText
            // 
            this.richTextBoxText.Location = new Point(12, 60);
            this.richTextBoxText.Name = "richTextBoxText";
            // ReadOnly stops editing, but the text can still be scrolled and selected.
            this.richTextBoxText.ReadOnly = true;
            this.richTextBoxText.Size = new Size(336, 160);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(273, 230);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            // 
            // formAbout
            // 
            this.AcceptButton = this.buttonOk;
            // Because the same button is also the CancelButton, Escape closes the dialog with OK
            // as well.
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(360, 265);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.richTextBoxText);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About";
            // The file is read in the Load handler, so FilePath can be set at any time between
            // construction and showing the form.
            this.Load += new EventHandler(this.formAbout_Load);
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                labelTitle.Text = value;
                // The window caption also follows the title: setting Title to "Viewer" gives the
                // caption "About Viewer".
                Text = "About " + value;
            }
        }

        public string Version
        {
            get { return version; }
            set
            {
                version = value;
                // The label adds the prefix itself, so callers pass the bare version text; a null
                // value shows just "Version ".
                labelVersion.Text = "Version " + value;
            }
        }

        /// <summary>
        /// The rich-text file whose text the box shows; with no file there, the box stays empty.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        private void formAbout_Load(object sender, EventArgs e)
        {
            // File.Exists returns false for a null, empty or missing path, so an unset FilePath
            // leaves the text area empty. LoadFile with only a path reads the file as rich text
            // format.
            if (File.Exists(filePath))
                richTextBoxText.LoadFile(filePath);
        }
    }
}
