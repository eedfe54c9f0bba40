using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace EVRANO
{
    /// <summary>
    /// Class for editting the commands of a script.
    /// </summary>
    public partial class ScriptConfig : Form
    {
        /// <summary>
        /// The script being edited
        /// </summary>
        internal static Script Script;

        /// <summary>
        /// A list of current propertyGridCmd's settings for the script.
        /// </summary>
        private List<CommandSetting> settings = new List<CommandSetting>();

        /// <summary>
        /// Constructs the script editor form.
        /// </summary>
        public ScriptConfig()
        {
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridCmd.Width--;
            propertyGridCmd.Width++;
        }

        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Populates the controls on the form.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void ScriptConfig_Load(System.Object sender, System.EventArgs e)
        {
            buttonUp.Image = EVRANO.Properties.Resources.Up.ToBitmap();
            buttonDown.Image = EVRANO.Properties.Resources.Down.ToBitmap();

            // A null command list leaves the editor empty, and settings stays empty, so OK then
            // stores an empty list in the script.
            if (Script.Commands == null) return;

            int i = 0;
            foreach (CommandSetting cmd in Script.Commands)
            {
                // settings must stay index-for-index with listViewCmds.Items, since the handlers
                // look up settings by list position. Every add, remove or swap changes both.
                settings.Add(cmd);

                // Item text is set only here and in Add. Moves swap only the Tags, so a label
                // stays with its position, not with its command.
                ListViewItem item = listViewCmds.Items.Add("Command " + ++i);

                item.Tag = cmd;
            }
            
            if (listViewCmds.Items.Count > 0) listViewCmds.Items[0].Selected = true;

            UpdateControls();
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Creats an instance of this diaglog and displays it asking for new info
        /// for the the script.
        /// </summary>
        /// <param name="script">Script to edit</param>
        /// <returns>True if user changes anything.</returns>
        internal static bool Execute(Script script)
        {
            bool result = false;

            try
            {
                // The static field is how the script reaches the new form, because
                // ScriptConfig_Load reads it rather than taking a parameter.
                ScriptConfig.Script = script;

                ScriptConfig config = new ScriptConfig();
                // True only when OK sets DialogResult. Cancel's plain Close on a modal form gives
                // Cancel, and any exception gives false.
                result = config.ShowDialog() == DialogResult.OK;
                // A closed modal form stays until disposed.
                config.Dispose();

                script = ScriptConfig.Script;
            }
            catch (System.Exception e)
            {
                Trace.WriteLine("CmdScript/Execute: " + e.Message);
            }

            return result;
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Add a new line in the listview for editing.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonCmdAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The row is created in the data set at once. A null row means nothing is added to
                // the list.
                EVRANO.General.EVRANODataSet.CommandRow row = Globals.Configuration.AddCommandRow(Script.Parent.Row);
                if (row == null) return;
                
                CommandSetting setting = new CommandSetting(row);
               
                settings.Add(setting);
                
                // The number is the new count, so it matches the position of an item appended to
                // the end.
                ListViewItem item = listViewCmds.Items.Add("Command " + settings.Count);

                item.Tag = setting;
                // Selecting raises SelectedIndexChanged, which shows the new command in the grid
                // and refreshes the arrow buttons.
                item.Selected = true;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("ScriptConfig/buttonCmdAdd_Click: " + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Remove a line from editing.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonCmdRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewCmds.SelectedItems.Count == 0) return;

                int index = listViewCmds.SelectedIndices[0];

                CommandSetting setting = (CommandSetting)listViewCmds.Items[index].Tag;

                // For a row that existed before, Delete only marks it deleted, so RejectChanges on
                // Cancel can bring it back.
                if (setting != null) setting.Row.Delete();

                listViewCmds.Items.RemoveAt(index);
                settings.RemoveAt(index);

                // The item that moved into the removed slot takes the selection. When the last
                // item is removed, the grid is cleared instead.
                if (index < listViewCmds.Items.Count)
                    listViewCmds.Items[index].Selected = true;
                else
                    propertyGridCmd.SelectedObject = null;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("ScriptConfig/buttonCmdAdd_Click: " + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Stores the edited commands in the script and closes the form.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonCmdOk_Click(object sender, EventArgs e)
        {
            // The script takes this list object itself, and its order is the order the user
            // arranged.
            Script.Commands = settings;

            DialogResult = DialogResult.OK;
            Close();
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Rejects the changes made to the script's commands and closes the form.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonCmdCancel_Click(object sender, EventArgs e)
        {
            // Script.Commands is still the list loaded at open, because only OK replaces it. This
            // undoes edits to those rows; the rows added since are rejected too, which drops them.
            if (Script.Commands != null)
                foreach (CommandSetting setting in Script.Commands)
                    setting.Row.RejectChanges();
            foreach (CommandSetting setting in settings)
                if (setting.Row.RowState == System.Data.DataRowState.Added)
                    setting.Row.RejectChanges();

            Close();
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Swab the selects item with the one below it and move it to the lower
        /// position in listbox.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewCmds.Items.Count <= 1) return;

                int curIndex = listViewCmds.SelectedIndices[0];
                // The last item has no place below it to move to.
                if (curIndex + 1 == settings.Count) return;
                
                int swapIndex = curIndex + 1;
                
                // Swap in settings and in the item Tags together to keep both in the same order.
                // Selecting the new index refreshes the grid and buttons.
                CommandSetting cmd = settings[curIndex];
                settings[curIndex] = settings[swapIndex];
                listViewCmds.Items[curIndex].Tag = settings[swapIndex];
                settings[swapIndex] = cmd;
                listViewCmds.Items[swapIndex].Tag = cmd;
                listViewCmds.Items[swapIndex].Selected = true;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("ScriptConfig/buttonDown_Click: " + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Swap the selected item with the one above it and moves that item up
        /// one position in the listbox.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewCmds.Items.Count <= 1) return;

                int curIndex = listViewCmds.SelectedIndices[0];
                // The first item has no place above it to move to.
                if (curIndex == 0) return;

                int swapIndex = curIndex - 1;

                // Same swap as buttonDown_Click, one position upward.
                CommandSetting cmd = settings[curIndex];
                settings[curIndex] = settings[swapIndex];
                listViewCmds.Items[curIndex].Tag = settings[swapIndex];
                settings[swapIndex] = cmd;
                listViewCmds.Items[swapIndex].Tag = cmd;
                listViewCmds.Items[swapIndex].Selected = true;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("ScriptConfig/buttonDown_Click: " + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Save any property changes made.
        /// </summary>
        /// <param name="s">An object representing the object raising the event.</param>
        /// <param name="e">An PropertyValueChangedEventArgs that contains the event data.</param>
        private void propertyGridCmd_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                CommandSetting cmdSetting = (CommandSetting)propertyGridCmd.SelectedObject;

                // A changed Type needs a setting object of the matching class. The row is rebuilt
                // into one and put in place of the old object in settings, in the item Tag and in
                // the grid, so the grid shows the new type's properties.
                if (cmdSetting.OriginalType != cmdSetting.Type)
                {
                    int index = listViewCmds.SelectedIndices[0];

                    settings[index] = Script.NewCommandSetting(cmdSetting.Row);

                    listViewCmds.Items[index].Tag = settings[index];

                    propertyGridCmd.SelectedObject = settings[index];
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("" + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Shows the selected command in the property grid.
        /// </summary>
        /// <param name="sender">An object representing the object raising the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void listViewCmds_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs before the empty check so the buttons are refreshed even when the selection
                // has been cleared.
                UpdateControls();

                if (listViewCmds.SelectedItems.Count == 0) return;

                object cmdObj = listViewCmds.SelectedItems[0].Tag;
                // The type match is exact. Any other type, including a subclass of those listed,
                // takes the last branch.
                Type type = cmdObj.GetType();

                if (type == typeof(SignDimmingSetting))
                {
                    SignDimmingSetting cmdSetting = (SignDimmingSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
                else if (type == typeof(StartSequenceSetting))
                {
                    StartSequenceSetting cmdSetting = (StartSequenceSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
                else if (type == typeof(SelectFrameSetting))
                {
                    SelectFrameSetting cmdSetting = (SelectFrameSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
                else if (type == typeof(CaptureRtdSetting))
                {
                    CaptureRtdSetting cmdSetting = (CaptureRtdSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
                else if (type == typeof(StartScheduleSetting))
                {
                    StartScheduleSetting cmdSetting = (StartScheduleSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
                else
                {
                    CommandSetting cmdSetting = (CommandSetting)cmdObj;
                    propertyGridCmd.SelectedObject = cmdSetting;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("ScriptConfig/listViewCmds_SelectedIndexChanged: " + ex.Message);
            }
        }
        /*---------------------------------------------------------------------------*/
       
        #region Private Functions

        private void UpdateControls()
        {
            try
            {
                if (listViewCmds.Items.Count == 0 || listViewCmds.SelectedItems.Count == 0)
                {
                    buttonUp.Enabled = false;
                    buttonDown.Enabled = false;
                }

                // With a single item neither move is possible.
                if (listViewCmds.Items.Count == 1)
                {
                    buttonUp.Enabled = false;
                    buttonDown.Enabled = false;
                }
                else
                {
                    // Down is enabled only below the last index, and Up only above the first. For
                    // example, with 3 items, index 1 enables both and index 2 enables only Up.
                    if (listViewCmds.SelectedIndices[0] < listViewCmds.Items.Count - 1)
                        buttonDown.Enabled = true;

                    if (listViewCmds.SelectedIndices[0] > 0)
                        buttonUp.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine("ScriptConfig/UpdateControls: " + exc.Message);
            }
        }

        #endregion
    }
}
