/*
 * Edits package suites and their packages in a two-level tree. Top-level nodes carry a
 * PackageSuiteSetting in their Tag and child nodes carry a PackageSetting. The property grid edits
 * whichever node is selected, and each selection also records the owning suite in
 * Globals.CurrentEditingSuite. After a grid edit the selected node's text is refreshed, and for a
 * suite its child nodes are rebuilt from its Packages array. Add and Remove go through the
 * configuration, and OK or Cancel commits or discards the Package group of changes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVRANO.General;
using EVRANO.Properties;

namespace EVRANO
{
    /// <summary>
    /// The package dialog: the suites of packages that input ports receive. The tree holds the
    /// suites and under each its packages; the grid edits the selected one, a package's fields
    /// included.
    /// </summary>
    internal class RtdPackage : Form
    {
        private TreeView treeViewSuites;
        private Button buttonSuiteAdd;
        private Button buttonRemove;
        private Button buttonOk;
        private Button buttonCancel;
        private Label label1;
        private Label label2;
        private PropertyGrid propertyGridPackage;

        public RtdPackage()
        {
            InitializeComponent();
            // Mono's scaling of the form leaves the grid's rows wider than the grid until a resize.
            propertyGridPackage.Width--;
            propertyGridPackage.Width++;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.treeViewSuites = new TreeView();
            this.buttonSuiteAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.propertyGridPackage = new PropertyGrid();
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // treeViewSuites
            // 
            this.treeViewSuites.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.treeViewSuites.HideSelection = false;
            this.treeViewSuites.Location = new Point(16, 31);
            this.treeViewSuites.Name = "treeViewSuites";
            this.treeViewSuites.Size = new Size(227, 313);
            this.treeViewSuites.TabIndex = 1;
            this.treeViewSuites.AfterSelect += new TreeViewEventHandler(this.treeViewSuites_AfterSelect);
            // 
            // buttonSuiteAdd
            // 
            this.buttonSuiteAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonSuiteAdd.Location = new Point(94, 350);
            this.buttonSuiteAdd.Name = "buttonSuiteAdd";
            this.buttonSuiteAdd.Size = new Size(73, 23);
            this.buttonSuiteAdd.TabIndex = 2;
            this.buttonSuiteAdd.Text = "Add";
            this.buttonSuiteAdd.Click += new EventHandler(this.buttonSuiteAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRemove.Location = new Point(171, 350);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(73, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(505, 382);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Location = new Point(424, 382);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "Ok";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // propertyGridPackage
            // 
            this.propertyGridPackage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGridPackage.Location = new Point(260, 31);
            this.propertyGridPackage.Name = "propertyGridPackage";
            this.propertyGridPackage.Size = new Size(320, 342);
            this.propertyGridPackage.TabIndex = 4;
            this.propertyGridPackage.ToolbarVisible = false;
            this.propertyGridPackage.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGridPackage_PropertyValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Package suites:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(257, 12);
            this.label2.Name = "label2";
            this.label2.Text = "Properties:";
            // 
            // RtdPackage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 416);
            this.Controls.Add(this.treeViewSuites);
            this.Controls.Add(this.buttonSuiteAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.propertyGridPackage);
            this.Icon = Resources.Package;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RtdPackage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Package Suite Configuration";
            this.Load += new EventHandler(this.RtdPackage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void RtdPackage_Load(object sender, EventArgs e)
        {
            foreach (EVRANODataSet.PackageSuiteRow row in Globals.Configuration.dsConfiguration.PackageSuite.Rows)
            {
                // Each suite is generated from its row ID and becomes a top-level node with its
                // packages beneath it.
                AddSuite(Globals.Configuration.GeneratePackageSuite(row.ID), false);
            }
            if (treeViewSuites.Nodes.Count > 0)
            {
                // Setting SelectedNode fires AfterSelect, which fills the grid and records the
                // editing suite.
                treeViewSuites.SelectedNode = treeViewSuites.Nodes[0];
            }
        }

        /// <summary>
        /// Shows the selected suite or package; its suite is the one being edited, to which the
        /// grid adds new packages.
        /// </summary>
        private void treeViewSuites_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The tree has only two levels, so a node with a parent is a package and the parent is
            // its suite. A top-level node is its own suite.
            TreeNode suiteNode = e.Node.Parent ?? e.Node;
            Globals.CurrentEditingSuite = (PackageSuiteSetting)suiteNode.Tag;
            propertyGridPackage.SelectedObject = e.Node.Tag;
        }

        /// <summary>
        /// Keeps the tree's names and packages in step with the grid.
        /// </summary>
        private void propertyGridPackage_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            TreeNode node = treeViewSuites.SelectedNode;
            if (node == null) return;

            // A suite edit can change its Packages array, so its children are cleared and rebuilt
            // from that array. The suite node itself stays selected.
            if (node.Tag is PackageSuiteSetting)
            {
                node.Text = ((PackageSuiteSetting)node.Tag).Name;
                AddPackages(node);
            }
            else
            {
                node.Text = ((PackageSetting)node.Tag).Name;
            }
        }

        /// <summary>
        /// A new suite comes with one package.
        /// </summary>
        private void buttonSuiteAdd_Click(object sender, EventArgs e)
        {
            try
            {
                PackageSuiteSetting suite = Globals.Configuration.AddPackageSuite();
                // A null return means no suite was made, and then the tree is left unchanged.
                if (suite == null) return;

                // Selecting the new node fires AfterSelect, which shows the new suite in the grid.
                AddSuite(suite, true);
            }
            catch (Exception ex) { Trace.WriteLine("RtdPackage/buttonSuiteAdd_Click: " + ex.Message); }
        }

        /// <summary>
        /// Removes the selected suite with its packages, or the selected package from its suite.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewSuites.SelectedNode;
                if (node == null) return;

                bool removed;
                // A top-level node is a suite. Its child nodes go with it when the node is removed
                // below.
                if (node.Parent == null)
                {
                    removed = Globals.Configuration.RemovePackageSuite((PackageSuiteSetting)node.Tag);
                }
                else
                {
                    removed = Globals.Configuration.RemovePackage(node.Tag);
                    // Only after the configuration succeeds is the package dropped from the
                    // suite's array, which keeps the array in step with the tree.
                    if (removed)
                    {
                        PackageSuiteSetting suite = (PackageSuiteSetting)node.Parent.Tag;
                        // FindAll builds a new array without this package, compared by reference;
                        // for example, three packages become two and the others keep their order.
                        suite.Packages = Array.FindAll(suite.Packages, p => p != node.Tag);
                    }
                }
                if (!removed)
                {
                    MessageBox.Show("Removing the selected item failed!");
                    return;
                }
                // The grid is cleared before the node goes, so it never shows a removed item.
                propertyGridPackage.SelectedObject = null;
                node.Remove();
            }
            catch (Exception ex) { Trace.WriteLine("RtdPackage/buttonRemove_Click: " + ex.Message); }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Globals.Configuration.AcceptChanges(DataGroup.Package);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Globals.Configuration.CancelChange(DataGroup.Package);
            Close();
        }

        private void AddSuite(PackageSuiteSetting suite, bool select)
        {
            TreeNode node = treeViewSuites.Nodes.Add(suite.Name);
            node.Tag = suite;
            AddPackages(node);
            // Expanded so the suite's packages are visible at once.
            node.Expand();
            if (select) treeViewSuites.SelectedNode = node;
        }

        private static void AddPackages(TreeNode suiteNode)
        {
            // Clears first so that repeated calls after grid edits never duplicate children. An
            // empty Packages array leaves the suite with no child nodes.
            suiteNode.Nodes.Clear();
            foreach (PackageSetting package in ((PackageSuiteSetting)suiteNode.Tag).Packages)
            {
                suiteNode.Nodes.Add(package.Name).Tag = package;
            }
        }
    }
}
