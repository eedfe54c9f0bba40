using System.Windows.Forms;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// One page of a WizardForm. The form places it beside the side bar and under the title bar.
    /// </summary>
    public class WizardPage : UserControl
    {
        private string indexName = string.Empty;
        private int index;
        private string sideBarText = string.Empty;
        private bool clickable = true;
        private bool allowNext = true;

        /// <summary>Raised when the page allows or refuses moving on to the next page</summary>
        public event BoolEventHandler AllowNextChanged;

        /// <summary>Gets or sets the dotted name that places the page in the side bar, such as "2.1"</summary>
        public string IndexName
        {
            get { return this.indexName; }
            set { this.indexName = value; }
        }

        /// <summary>Gets or sets the page's number, which WizardForm.FindPage(int) looks up</summary>
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        /// <summary>Gets or sets the text of the page's side bar entry</summary>
        public string SideBarText
        {
            get { return this.sideBarText; }
            set { this.sideBarText = value; }
        }

        /// <summary>Gets or sets whether clicking the page's side bar entry opens it</summary>
        public bool Clickable
        {
            get { return this.clickable; }
            set { this.clickable = value; }
        }

        /// <summary>Gets or sets whether the page lets the wizard move on; the navigator enables Next by it</summary>
        public bool AllowNext
        {
            get { return this.allowNext; }
            set
            {
                this.allowNext = value;
                if (AllowNextChanged != null)
                {
                    AllowNextChanged(this, new BoolEventArgs(value));
                }
            }
        }
    }
}
