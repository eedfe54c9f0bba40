namespace EVRANO
{
    partial class TaskPaneHeader
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.MenuStrip menuStrip1;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskPaneHeader));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dockingWindowListMenuItem = new Darwen.Windows.Forms.Controls.Docking.DockingWindowListMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemPackage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPort = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemItf = new System.Windows.Forms.ToolStripMenuItem();
            this.HeaderSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.instructionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator1,
            this.toolStripMenuItemPackage,
            this.toolStripMenuItemPort,
            this.toolStripMenuItemCmd,
            this.toolStripMenuItemItf,
            this.HeaderSep1,
            this.toolStripMenuItemHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 65);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(350, 27);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dockingWindowListMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(41, 23);
            this.toolStripMenuItem1.Text = "View";
            // 
            // dockingWindowListMenuItem
            // 
            this.dockingWindowListMenuItem.Name = "dockingWindowListMenuItem";
            this.dockingWindowListMenuItem.Size = new System.Drawing.Size(126, 22);
            this.dockingWindowListMenuItem.Text = "Toolbars";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripMenuItemPackage
            // 
            this.toolStripMenuItemPackage.AutoToolTip = true;
            this.toolStripMenuItemPackage.Name = "toolStripMenuItemPackage";
            this.toolStripMenuItemPackage.ShortcutKeyDisplayString = "Configure Data Input Package Suite";
            this.toolStripMenuItemPackage.Size = new System.Drawing.Size(12, 23);
            this.toolStripMenuItemPackage.ToolTipText = "Configure Data Input Package Suite";
            this.toolStripMenuItemPackage.Click += new System.EventHandler(this.toolStripMenuItemPackage_Click);
            // 
            // toolStripMenuItemPort
            // 
            this.toolStripMenuItemPort.AutoToolTip = true;
            this.toolStripMenuItemPort.Name = "toolStripMenuItemPort";
            this.toolStripMenuItemPort.ShortcutKeyDisplayString = "Configure Input and Output Data Port";
            this.toolStripMenuItemPort.Size = new System.Drawing.Size(12, 23);
            this.toolStripMenuItemPort.ToolTipText = "Configure Input and Output Data Port";
            this.toolStripMenuItemPort.Click += new System.EventHandler(this.toolStripMenuItemPort_Click);
            // 
            // toolStripMenuItemCmd
            // 
            this.toolStripMenuItemCmd.AutoToolTip = true;
            this.toolStripMenuItemCmd.Name = "toolStripMenuItemCmd";
            this.toolStripMenuItemCmd.ShortcutKeyDisplayString = "Configure Function Buttons for Output";
            this.toolStripMenuItemCmd.Size = new System.Drawing.Size(12, 23);
            this.toolStripMenuItemCmd.ToolTipText = "Configure Function Buttons for Output";
            this.toolStripMenuItemCmd.Click += new System.EventHandler(this.toolStripMenuItemCmd_Click);
            // 
            // toolStripMenuItemItf
            // 
            this.toolStripMenuItemItf.AutoToolTip = true;
            this.toolStripMenuItemItf.Name = "toolStripMenuItemItf";
            this.toolStripMenuItemItf.ShortcutKeyDisplayString = "Generate ITF file";
            this.toolStripMenuItemItf.Size = new System.Drawing.Size(12, 23);
            this.toolStripMenuItemItf.ToolTipText = "Generate ITF file";
            this.toolStripMenuItemItf.Click += new System.EventHandler(this.toolStripMenuItemItf_Click);
            // 
            // HeaderSep1
            // 
            this.HeaderSep1.Name = "HeaderSep1";
            this.HeaderSep1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripMenuItemHelp
            // 
            this.toolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.instructionsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
            this.toolStripMenuItemHelp.Size = new System.Drawing.Size(40, 23);
            this.toolStripMenuItemHelp.Text = "Help";
            // 
            // instructionsToolStripMenuItem
            // 
            this.instructionsToolStripMenuItem.Name = "instructionsToolStripMenuItem";
            this.instructionsToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.instructionsToolStripMenuItem.Text = "Instructions";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pictureBox1.Enabled = false;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(137, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // TaskPaneHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CausesValidation = false;
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Name = "TaskPaneHeader";
            this.Size = new System.Drawing.Size(350, 92);
            this.Load += new System.EventHandler(this.TaskPaneHeader_Load);
            this.Resize += new System.EventHandler(this.TaskPaneHeader_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private Darwen.Windows.Forms.Controls.Docking.DockingWindowListMenuItem dockingWindowListMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPackage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPort;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCmd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemItf;
        private System.Windows.Forms.ToolStripSeparator HeaderSep1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem instructionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

    }
}
