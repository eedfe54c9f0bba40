using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// Base of the wizard's title bar, side bar and navigator. WizardForm.SetZOrder records each
    /// part's stacking position and the areas of it that the parts above cover.
    /// </summary>
    public class WizardControl : UserControl
    {
        private int zOrder;
        private List<Rectangle> hiddenArea = new List<Rectangle>();

        /// <summary>Gets or sets the stacking position, 1 being the top</summary>
        public int ZOrder
        {
            get { return this.zOrder; }
            set { this.zOrder = value; }
        }

        /// <summary>Gets the areas of this part covered by the parts above it</summary>
        public List<Rectangle> HiddenArea
        {
            get { return this.hiddenArea; }
        }
    }
}
