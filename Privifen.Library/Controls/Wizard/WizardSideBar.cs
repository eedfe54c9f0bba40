/*
 * Shows the owning WizardForm's pages as a tree down the left side, nesting each page under the
 * node that shares its dotted IndexName prefix, so "2.1" goes under "2". OnLoad takes the owner
 * from Parent, builds the tree and marks the first node. Clicking a node moves the form to that
 * page when navigation is both allowed and enabled, and SelectPage lets the form move the marker
 * the other way. The current page is shown only by a bold node font, and lastNode tracks which
 * node has it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Privifen.Library.Controls.Wizard
{
	public class WizardSideBar : Privifen.Library.Controls.Wizard.WizardControl
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.TreeView ppTree;
		private TreeNode lastNode;
		private Font defaultFont;
		private Font defaultBoldFont;
		private bool allowCategoricalTreeItems;
		private bool allowNavigation;
		private bool enableNavigation = true;
		private WizardForm owner;

		public WizardSideBar()
		{
			InitializeComponent();
			this.Dock = DockStyle.Left;
		}

		/// <summary>
		/// Requires owner, which OnLoad sets only when Parent is a WizardForm. Pages are inserted
		/// in Pages order, so a child page listed before its parent finds no parent node yet.
		/// </summary>
		protected virtual void InitializeTree()
		{
			if(owner.Pages.Count > 0)
			{
				TreeNode n;
				foreach(WizardPage page in owner.Pages)
				{
					n = new TreeNode(page.SideBarText);
					n.Tag = page;
					n.NodeFont = defaultFont;
					InsertNode(n);
				}
			}
		}

		private void InsertNode(TreeNode nodeInsert)
		{
			if(nodeInsert.Tag is WizardPage)
			{
				string index = ((WizardPage)nodeInsert.Tag).IndexName;
				string[] split;
				TreeNode insertionNode;
				split = index.Split(new char[] {'.'});
				// A one-part name such as "3" is a top-level page, and a null result for a deeper
				// name also places the page at top level.
				if((split.Length -1) == 0)
				{
					ppTree.Nodes.Add(nodeInsert);
				}
				else
				{
					insertionNode = FindInsertionNode(split);
					if(insertionNode != null)
					{
						insertionNode.Nodes.Add(nodeInsert);
					}
					else
					{
						ppTree.Nodes.Add(nodeInsert);
					}
				}
			}
		}

		/// <summary>
		/// Walks one tree level for each part of the name except the last, scanning the current
		/// level's nodes with j. A page node matches when its own IndexName has the same part at
		/// that level, and a category node matches when its Text equals the part; a match descends
		/// a level and restarts j. Tracing "2.1" over roots "1" and "2": node "1" fails, node "2"
		/// matches, i reaches 1, and node "2" is returned.
		/// </summary>
		private TreeNode FindInsertionNode(string[] toInsert)
		{
			if(toInsert.Length > 0)
			{
				TreeNode parent = null;
				TreeNode curr = null;
				string[] split;
				int i = 0, j = 0;
				while(i != (toInsert.Length - 1))
				{
					if(i == 0)
					{
						if(j < ppTree.Nodes.Count)
						{
							curr = ppTree.Nodes[j++];
						}
						else
						{
							// When the level runs out without a match, either a category node
							// named after the part is added, which then matches at once by its
							// Text, or the page cannot be placed and an exception is thrown.
							if(AllowCategoricalTreeItems)
							{
								curr = new TreeNode(toInsert[i]);
								curr.NodeFont = defaultFont;
								ppTree.Nodes.Add(curr);
							}
							else
							{
								throw new Exception(string.Format("A proper place to insert '{0}' in the side bar could not be found.", toInsert[i]));
							}
						}
					}
					else
					{
						if(j < parent.Nodes.Count)
						{
							curr = parent.Nodes[j++];
						}
						else
						{
							if(AllowCategoricalTreeItems)
							{
								curr = new TreeNode(toInsert[i]);
								curr.NodeFont = defaultFont;
								parent.Nodes.Add(curr);
							}
							else
							{
								throw new Exception(string.Format("A proper place to insert '{0}' in the side bar could not be found.", toInsert[i]));
							}
						}
					}
					if(curr.Tag is WizardPage)
					{
						split = ((WizardPage)curr.Tag).IndexName.Split(new char[] {'.'});
						if((split[i]) == toInsert[i])
						{
							parent = curr;
							j = 0;
							++i;
						}
					}
					else
					{
						if(curr.Text == (toInsert[i]))
						{
							parent = curr;
							j = 0;
							++i;
						}
					}
				}
				// This is null only when toInsert has a single part, since the loop then does not
				// run.
				return parent;
			}
			return null;
		}

		private TreeNode FindInsertionNode(string indexName)
		{
			if(indexName != string.Empty)
			{
				TreeNode parent = null;
				TreeNode curr = null;
				string[] split;
				string[] pageParts;
				split = indexName.Split(new char[] {'.'});
				int i = 0, j = 0;
				while(i != (split.Length - 1))
				{
					if(i == 0)
					{
						if(j < ppTree.Nodes.Count)
						{
							curr = ppTree.Nodes[j++];
						}
						else
						{
							if(AllowCategoricalTreeItems)
							{
								curr = new TreeNode(split[i]);
								curr.NodeFont = defaultFont;
								ppTree.Nodes.Add(curr);
							}
							else
							{
								throw new Exception(string.Format("A proper place to insert '{0}' in the side bar could not be found.", indexName));
							}
						}
					}
					else
					{
						if(j < parent.Nodes.Count)
						{
							curr = parent.Nodes[j++];
						}
						else
						{
							if(AllowCategoricalTreeItems)
							{
								curr = new TreeNode(split[i]);
								curr.NodeFont = defaultFont;
								parent.Nodes.Add(curr);
							}
							else
							{
								throw new Exception(string.Format("A proper place to insert '{0}' in the side bar could not be found.", indexName));
							}
						}
					}
					if(curr.Tag is WizardPage)
					{
						pageParts = ((WizardPage)curr.Tag).IndexName.Split(new char[] {'.'});
						if((pageParts[i]) == (split[i]))
						{
							parent = curr;
							j = 0;
							i++;
						}
					}
					else
					{
						if(curr.Text == (split[i]))
						{
							parent = curr;
							j = 0;
							++i;
						}
					}
				}
				return parent;
			}
			return null;
		}

		public bool EnableNavigation
		{
			get{ return enableNavigation; }
			set{ enableNavigation = value; }
		}

		public bool AllowNavigation
		{
			get{ return allowNavigation; }
			set{ allowNavigation = value; }
		}

		/// <summary>
		/// Hiding the tree also makes SelectPage do nothing.
		/// </summary>
		public bool ShowNavigation
		{
			get{ return ppTree.Visible; }
			set{ ppTree.Visible = value; }
		}

		/// <summary>
		/// This is read while the tree is built, so it must be set before OnLoad to affect where
		/// pages are placed.
		/// </summary>
		public bool AllowCategoricalTreeItems
		{
			get
			{
				return allowCategoricalTreeItems;
			}
			set
			{
				allowCategoricalTreeItems = value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// The fonts made in OnLoad go after the tree whose nodes use them.
			if( disposing && defaultFont != null )
			{
				defaultFont.Dispose();
				defaultBoldFont.Dispose();
			}
		}

		#region Overrides
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Skipped in the designer, so the designer never runs the tree building that needs an
			// owner form.
			if(!this.DesignMode)
			{
				if(this.Parent is WizardForm)
				{
					owner = (WizardForm)this.Parent;
				}
				defaultFont = new Font(ppTree.Font, FontStyle.Regular);
				defaultBoldFont = new Font(ppTree.Font, FontStyle.Bold);
				ppTree.HideSelection = true;
				InitializeTree();
				if(ppTree.Nodes.Count > 0)
				{
					// Marks the first top-level node as if it had been clicked, which also makes
					// it the form's current page when navigation is allowed.
					AfterTreeSelect(this, new TreeViewEventArgs(ppTree.Nodes[0], TreeViewAction.ByMouse));
				}
			}
		}
		#endregion

		private void AfterTreeSelect(object sender, TreeViewEventArgs e)
		{
			if(allowNavigation && enableNavigation)
			{
				// The page is found by the node's text, so node text must be kept equal to the
				// page's SideBarText, which UpdateSideBarName and UpdateSideBarNames do.
				int pageIndex = owner.FindPageBySideBarText(e.Node.Text);
				if(pageIndex != -1)
				{
					WizardPage page = owner.Pages[pageIndex];
					// Pages that are not clickable leave the marker and the current page
					// unchanged.
					if(page.Clickable == true)
					{
						if(lastNode != null)
						{
							lastNode.NodeFont = defaultFont;
						}
						e.Node.NodeFont = defaultBoldFont;
						owner.CurrentPage = pageIndex;
						lastNode = e.Node;
					}
				}
			}
			// Clearing the selection in every case leaves the bold font as the only marker.
			ppTree.SelectedNode = null;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ppTree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// ppTree
			// 
			this.ppTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ppTree.BackColor = System.Drawing.Color.DarkBlue;
			this.ppTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ppTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ppTree.ForeColor = System.Drawing.Color.Gold;
			this.ppTree.ImageIndex = -1;
			this.ppTree.Location = new System.Drawing.Point(0, 24);
			this.ppTree.Name = "ppTree";
			this.ppTree.SelectedImageIndex = -1;
			this.ppTree.ShowLines = false;
			this.ppTree.Size = new System.Drawing.Size(136, 344);
			this.ppTree.TabIndex = 0;
			this.ppTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.AfterTreeSelect);
			// 
			// WizardSideBar
			// 
			this.BackColor = System.Drawing.Color.DarkBlue;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ppTree});
			this.Name = "WizardSideBar";
			this.Size = new System.Drawing.Size(136, 368);
			this.ResumeLayout(false);

		}
		#endregion

		public void SelectPage(int pageIndex)
		{
			if(this.ShowNavigation)
			{
				if(ppTree.Nodes.Count > 0)
				{
					// pageIndex must be a valid index into owner.Pages, and the node is found by
					// page reference, not by text.
					TreeNode tn = FindNode(owner.Pages[pageIndex]);
					if(lastNode != null)
					{
						lastNode.NodeFont = defaultFont;
					}
					// A page added after the tree was built has no node, so nothing is marked.
					if(tn != null)
					{
						tn.EnsureVisible();
						tn.NodeFont = defaultBoldFont;
					}
					lastNode = tn;
				}
			}
		}

		private TreeNode FindNode(WizardPage page)
		{
			return SearchNodes(page, this.ppTree.Nodes);
		}

		/// <summary>
		/// A depth-first search that returns the first node whose Tag is the same page object.
		/// Category nodes have a null Tag and never match, but their children are still searched.
		/// </summary>
		private TreeNode SearchNodes(WizardPage page, TreeNodeCollection nodes)
		{
			TreeNode holding;
			foreach(TreeNode n in nodes)
			{
				if(((WizardPage)n.Tag) == page)
				{
					return n;
				}
				else if(n.Nodes.Count > 0)
				{
					holding = SearchNodes(page, n.Nodes);
					if(holding != null)
					{
						return holding;
					}
				}
			}
			return null;
		}

		private TreeNode FindNode(string indexName)
		{
			if(indexName != "")
			{
				TreeNode currentNode = null;
				TreeNode parent = null;
				string[] names = indexName.Split(new char[] {'.'});
				int subLevel = 0, subLengths = names.Length;
				int curLoc = 0;
				while(subLevel != subLengths)
				{
					if(subLevel == 0)
					{
						if(curLoc < ppTree.Nodes.Count)
						{
							currentNode = ppTree.Nodes[curLoc++];
						}
						else
						{
							return null;
						}
					}
					else
					{
						if(curLoc < parent.Nodes.Count)
						{
							currentNode = parent.Nodes[curLoc++];
						}
						else
						{
							return null;
						}
					}
					string[] testName = ((WizardPage)currentNode.Tag).IndexName.Split(new char[] {'.'});
					if((testName[subLevel]) == (names[subLevel]))
					{
						parent = currentNode;
						curLoc = 0;
						subLevel++;
					}
				}
				return parent;
			}
			return null;
		}

		public void UpdateSideBarNames()
		{
			UpdateCollection(this.ppTree.Nodes);
		}

		public void UpdateSideBarName(WizardPage page)
		{
			TreeNode n = FindNode(page);
			if(n != null)
			{
				n.Text = page.SideBarText;
			}
		}

		/// <summary>
		/// Children are renamed before their parent, and nodes with no Tag, which are the category
		/// nodes, keep their text.
		/// </summary>
		private void UpdateCollection(TreeNodeCollection nodes)
		{
			foreach(TreeNode n in nodes)
			{
				if(n.Nodes.Count > 0)
				{
					UpdateCollection(n.Nodes);
				}
				if(n.Tag != null)
				{
					n.Text = ((WizardPage)n.Tag).SideBarText;
				}
			}
		}

		public void ExpandAllItems(bool expand)
		{
			if(expand)
			{
				this.ppTree.ExpandAll();
			}
			else
			{
				ppTree.CollapseAll();
			}
		}
	}
}
