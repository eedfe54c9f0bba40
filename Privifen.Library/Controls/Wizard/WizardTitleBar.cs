using System.Drawing;
using System.Windows.Forms;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// The band across the top of a WizardForm, showing a title and a description under it.
    /// </summary>
    public class WizardTitleBar : WizardControl
    {
        private Label titleLabel;
        private Label descriptionLabel;

        public WizardTitleBar()
        {
            this.titleLabel = new Label();
            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new Point(8, 8);
            this.titleLabel.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);

            this.descriptionLabel = new Label();
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new Point(24, 32);

            this.BackColor = Color.White;
            this.Height = 60;
            this.Dock = DockStyle.Top;
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.descriptionLabel);
        }

        /// <summary>Gets or sets the title</summary>
        public string Title
        {
            get { return this.titleLabel.Text; }
            set { this.titleLabel.Text = value; }
        }

        /// <summary>Gets or sets the title's font</summary>
        public Font TitleFont
        {
            get { return this.titleLabel.Font; }
            set { this.titleLabel.Font = value; }
        }

        /// <summary>Gets or sets the description</summary>
        public string Description
        {
            get { return this.descriptionLabel.Text; }
            set { this.descriptionLabel.Text = value; }
        }

        /// <summary>Gets or sets the description's font</summary>
        public Font DescriptionFont
        {
            get { return this.descriptionLabel.Font; }
            set { this.descriptionLabel.Font = value; }
        }
    }
}
