using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EVRANO
{
    partial class ScriptConfig
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /*---------------------------------------------------------------------------*/
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /*---------------------------------------------------------------------------*/
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptConfig));
            this.helpProviderPackageTemplate = new System.Windows.Forms.HelpProvider();
            this.listViewCmds = new System.Windows.Forms.ListView();
            this.buttonCmdRemove = new System.Windows.Forms.Button();
            this.buttonCmdAdd = new System.Windows.Forms.Button();
            this.buttonCmdCancel = new System.Windows.Forms.Button();
            this.buttonCmdOk = new System.Windows.Forms.Button();
            this.propertyGridCmd = new System.Windows.Forms.PropertyGrid();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewCmds
            // 
            this.listViewCmds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listViewCmds.FullRowSelect = true;
            this.helpProviderPackageTemplate.SetHelpString(this.listViewCmds, "Select a command for editing or removing.");
            this.listViewCmds.HideSelection = false;
            this.listViewCmds.Location = new System.Drawing.Point(16, 75);
            this.listViewCmds.MultiSelect = false;
            this.listViewCmds.Name = "listViewCmds";
            this.helpProviderPackageTemplate.SetShowHelp(this.listViewCmds, true);
            this.listViewCmds.Size = new System.Drawing.Size(204, 223);
            this.listViewCmds.TabIndex = 24;
            this.listViewCmds.UseCompatibleStateImageBehavior = false;
            this.listViewCmds.View = System.Windows.Forms.View.List;
            this.listViewCmds.SelectedIndexChanged += new System.EventHandler(this.listViewCmds_SelectedIndexChanged);
            // 
            // buttonCmdRemove
            // 
            this.buttonCmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderPackageTemplate.SetHelpString(this.buttonCmdRemove, "Remove the selected command from the script.");
            this.buttonCmdRemove.Location = new System.Drawing.Point(129, 304);
            this.buttonCmdRemove.Name = "buttonCmdRemove";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonCmdRemove, true);
            this.buttonCmdRemove.Size = new System.Drawing.Size(91, 23);
            this.buttonCmdRemove.TabIndex = 23;
            this.buttonCmdRemove.Text = "Remove";
            this.buttonCmdRemove.UseVisualStyleBackColor = true;
            this.buttonCmdRemove.Click += new System.EventHandler(this.buttonCmdRemove_Click);
            // 
            // buttonCmdAdd
            // 
            this.buttonCmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProviderPackageTemplate.SetHelpString(this.buttonCmdAdd, "Add a command to the script.");
            this.buttonCmdAdd.Location = new System.Drawing.Point(16, 304);
            this.buttonCmdAdd.Name = "buttonCmdAdd";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonCmdAdd, true);
            this.buttonCmdAdd.Size = new System.Drawing.Size(97, 23);
            this.buttonCmdAdd.TabIndex = 22;
            this.buttonCmdAdd.Text = "Add";
            this.buttonCmdAdd.UseVisualStyleBackColor = true;
            this.buttonCmdAdd.Click += new System.EventHandler(this.buttonCmdAdd_Click);
            // 
            // buttonCmdCancel
            // 
            this.buttonCmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderPackageTemplate.SetHelpString(this.buttonCmdCancel, "Cancel the changes made in this session.");
            this.buttonCmdCancel.Location = new System.Drawing.Point(455, 336);
            this.buttonCmdCancel.Name = "buttonCmdCancel";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonCmdCancel, true);
            this.buttonCmdCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCmdCancel.TabIndex = 21;
            this.buttonCmdCancel.Text = "Cancel";
            this.buttonCmdCancel.UseVisualStyleBackColor = true;
            this.buttonCmdCancel.Click += new System.EventHandler(this.buttonCmdCancel_Click);
            // 
            // buttonCmdOk
            // 
            this.buttonCmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderPackageTemplate.SetHelpString(this.buttonCmdOk, "Accept all the changes made in this session.");
            this.buttonCmdOk.Location = new System.Drawing.Point(374, 336);
            this.buttonCmdOk.Name = "buttonCmdOk";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonCmdOk, true);
            this.buttonCmdOk.Size = new System.Drawing.Size(75, 23);
            this.buttonCmdOk.TabIndex = 20;
            this.buttonCmdOk.Text = "Ok";
            this.buttonCmdOk.UseVisualStyleBackColor = true;
            this.buttonCmdOk.Click += new System.EventHandler(this.buttonCmdOk_Click);
            // 
            // propertyGridCmd
            // 
            this.propertyGridCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderPackageTemplate.SetHelpString(this.propertyGridCmd, "Place to update a command.");
            this.propertyGridCmd.Location = new System.Drawing.Point(271, 75);
            this.propertyGridCmd.Name = "propertyGridCmd";
            this.helpProviderPackageTemplate.SetShowHelp(this.propertyGridCmd, true);
            this.propertyGridCmd.Size = new System.Drawing.Size(259, 252);
            this.propertyGridCmd.TabIndex = 17;
            this.propertyGridCmd.ToolbarVisible = false;
            this.propertyGridCmd.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridCmd_PropertyValueChanged);
            // 
            // buttonUp
            // 
            this.helpProviderPackageTemplate.SetHelpString(this.buttonUp, "More the selected command up one place in the list.");
            this.buttonUp.Location = new System.Drawing.Point(226, 75);
            this.buttonUp.Name = "buttonUp";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonUp, true);
            this.buttonUp.Size = new System.Drawing.Size(27, 27);
            this.buttonUp.TabIndex = 25;
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.helpProviderPackageTemplate.SetHelpString(this.buttonDown, "Move the selected command down one place in the command list.");
            this.buttonDown.Location = new System.Drawing.Point(226, 103);
            this.buttonDown.Name = "buttonDown";
            this.helpProviderPackageTemplate.SetShowHelp(this.buttonDown, true);
            this.buttonDown.Size = new System.Drawing.Size(27, 27);
            this.buttonDown.TabIndex = 26;
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Commands";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(268, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Properties";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(509, 26);
            this.label3.TabIndex = 27;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 50);
            this.panel1.TabIndex = 28;
            // 
            // ScriptConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 366);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.listViewCmds);
            this.Controls.Add(this.buttonCmdRemove);
            this.Controls.Add(this.buttonCmdAdd);
            this.Controls.Add(this.buttonCmdCancel);
            this.Controls.Add(this.buttonCmdOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.propertyGridCmd);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScriptConfig";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Script Editor";
            this.Load += new System.EventHandler(this.ScriptConfig_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.HelpProvider helpProviderPackageTemplate;
        private System.Windows.Forms.ListView listViewCmds;
        private System.Windows.Forms.Button buttonCmdRemove;
        private System.Windows.Forms.Button buttonCmdAdd;
        private System.Windows.Forms.Button buttonCmdCancel;
        private System.Windows.Forms.Button buttonCmdOk;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PropertyGrid propertyGridCmd;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
    }
}
