/*
 * Wraps one key row for a property grid: Name and HotKey read and write the row's columns
 * directly, so a grid edit changes the row at once. HotKey is stored as an int and cast to and
 * from Keys, and the HotKeyEditor and ScriptEditor attributes pick the drop-down and dialog
 * editors. Script is made once per wrapper and reads the key's command rows through Row when first
 * used.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// Property-grid wrapper over one key row: a function button on the toolbar of its range's
    /// sheet, and the script of commands the button runs.
    /// </summary>
    internal class KeySetting
    {
        private EVRANODataSet.KeyRow _row;
        private Script script;

        public KeySetting(EVRANODataSet.KeyRow row)
        {
            _row = row;
            script = new Script(this);
        }

        [Browsable(false)]
        public EVRANODataSet.KeyRow Row
        {
            get { return _row; }
        }

        [Category("General")]
        [Description("The caption of the button on the worksheet's toolbar.")]
        public string Name
        {
            get { return _row.Name; }
            set { _row.Name = value; }
        }

        [Category("General")]
        [Description("The keystroke kept for the button.")]
        [Editor(typeof(HotKeyEditor), typeof(UITypeEditor))]
        public Keys HotKey
        {
            // The int column holds the whole Keys value, so modifier bits such as Keys.Control
            // come back combined with the key code.
            get { return (Keys)_row.HotKey; }
            set { _row.HotKey = (int)value; }
        }

        [Category("General")]
        [Description("The commands the button runs, in order, when it is clicked.")]
        [Editor(typeof(ScriptEditor), typeof(UITypeEditor))]
        public Script Script
        {
            // There is no setter because the script dialog edits this same object and ScriptEditor
            // returns it unchanged.
            get { return script; }
        }
    }
}
