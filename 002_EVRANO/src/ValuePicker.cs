using System.Windows.Forms;

namespace EVRANO
{
    /// <summary>
    /// A dialog that offers a list of values and gives back the one picked.
    /// </summary>
    internal class ValuePicker : Form
    {
        private string[] values;
        private string pickedValue;

        public ValuePicker(string[] values)
        {
            this.values = values;
        }

        public string PickedValue
        {
            get { return pickedValue; }
        }
    }
}
