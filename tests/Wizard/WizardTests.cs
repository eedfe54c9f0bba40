/*
 * Drives the wizard form through its buttons and sidebar tree with the dialog really shown. It
 * checks page order, when Next is enabled, the Finish and Cancel hooks, and the dialog results.
 * Each test builds a four-page Wizard, with one page nested under another in the tree, and hands
 * steps to Run, which executes them on the dialog's own STA thread once it is shown. Helpers find
 * the navigator buttons, the tree and the title label by searching the control hierarchy. Shown
 * asserts that exactly one page is visible and that the sidebar and title agree with CurrentPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Privifen.Library.Controls.Wizard;
using Xunit;

namespace Privifen.Tests.Wizard
{
    public class WizardTests
    {
        /// <summary>
        /// A wizard that records its hooks, with pages "1", "2", "2.1" under "2", and "3". Each page
        /// puts its own text in the title bar when it is shown.
        /// </summary>
        class Wizard : WizardForm
        {
            /// <summary>
            /// Hook calls in the order they happened, for asserting which of BeginWork, Finish and
            /// Cancel ran.
            /// </summary>
            public List<string> Calls = new List<string>();
            public TextBox Answer = new TextBox();

            public Wizard()
            {
                AddPage("1", "One");
                AddPage("2", "Two");
                AddPage("2.1", "Two point one");
                AddPage("3", "Three");
                // Answer sits on page "3" and starts as "yes", so CheckForPotentialErrors reports
                // no error until a test empties it.
                Pages[3].Controls.Add(Answer);
                Answer.Text = "yes";
            }

            public WizardPage AddPage(string indexName, string text)
            {
                WizardPage page = new WizardPage();
                page.IndexName = indexName;
                page.SideBarText = text;
                page.Text = text;
                page.Size = new System.Drawing.Size(400, 280);
                page.Controls.Add(new Label() { Text = "Page " + text });
                // Hooked to both ParentChanged and VisibleChanged, since a page may be shown by
                // being added to the form or by becoming visible. The title is set only once both
                // conditions hold.
                EventHandler entered = (s, e) => { if (page.Parent != null && page.Visible) TitleBarTitle = page.Text; };
                page.ParentChanged += entered;
                page.VisibleChanged += entered;
                Pages.Add(page);
                return page;
            }

            public override bool CheckForPotentialErrors()
            {
                // True means an error, so an empty answer counts as one and Finish is then held
                // back.
                return Answer.Text.Length == 0;
            }

            public override void OnBeginWork() { Calls.Add("BeginWork"); }
            /// <summary>
            /// Records the hook first, then calls the base so the default finish still runs.
            /// </summary>
            public override void OnFinish() { Calls.Add("Finish"); base.OnFinish(); }
            public override void OnCancel() { Calls.Add("Cancel"); base.OnCancel(); }
        }

        /// <summary>
        /// Shows the wizard with ShowDialog on a thread of its own and runs the steps inside its
        /// message loop; returns how the dialog closed (closing it if the steps did not).
        /// </summary>
        static DialogResult Run(Wizard wizard, Action steps)
        {
            DialogResult result = DialogResult.None;
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                // BeginInvoke queues the steps behind the Shown event, so they run inside the
                // dialog's message loop after the handler returns.
                wizard.Shown += (s, e) => wizard.BeginInvoke((MethodInvoker)(() =>
                {
                    try { steps(); }
                    catch (Exception ex) { failure = ex; }
                    // Closes only if the steps left it open, so ShowDialog returns and the thread
                    // can end.
                    if (wizard.Visible) wizard.Close();
                }));
                result = wizard.ShowDialog();
            });
            // Windows Forms dialogs need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // After 30 s a dialog still open fails the test instead of hanging it.
            Assert.True(ui.Join(30000), "the wizard did not close");
            if (failure != null)
                throw new Exception("step failed", failure);
            return result;
        }

        /// <summary>
        /// Depth-first, parent before its children, over every nested control.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        static Button Button(Wizard wizard, string text)
        {
            // The navigator's first child holds the buttons. A button matches when its caption
            // contains the given text.
            return All(wizard).OfType<WizardNavigator>().First().Controls[0].Controls.OfType<Button>()
                .First(b => b.Text.Contains(text));
        }

        static void Click(Wizard wizard, string button)
        {
            Button(wizard, button).PerformClick();
        }

        static TreeView Tree(Wizard wizard)
        {
            return All(wizard).OfType<TreeView>().First();
        }

        static string Shown(Wizard wizard)
        {
            WizardPage page = wizard.Pages[wizard.CurrentPage];
            Assert.True(page.Visible);
            Assert.Equal(1, wizard.Pages.Count(p => p.Parent == wizard && p.Visible));
            // The sidebar marks the current page with a bold node font, and exactly one node may
            // be bold.
            TreeNode bold = Nodes(Tree(wizard).Nodes).Single(n => n.NodeFont != null && n.NodeFont.Bold);
            Assert.Equal(page.SideBarText, bold.Text);
            // The first label inside the title bar shows the title that the page handlers in
            // AddPage set.
            Assert.Equal(page.Text, All(All(wizard).OfType<WizardTitleBar>().First()).OfType<Label>().First().Text);
            return page.IndexName;
        }

        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode m in Nodes(n.Nodes))
                    yield return m;
            }
        }

        [Fact]
        public void WalksThePagesInOrderAndFinishesWithOk()
        {
            Wizard wizard = new Wizard();
            // StartPage is an index into Pages, so 1 opens page "2".
            wizard.StartPage = 1;
            List<string> seen = new List<string>();
            string tree = null;
            DialogResult result = Run(wizard, () =>
            {
                tree = string.Join(",", Tree(wizard).Nodes.Cast<TreeNode>()
                    .Select(n => n.Text + "(" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text)) + ")"));
                seen.Add(Shown(wizard));
                Click(wizard, "Next");
                seen.Add(Shown(wizard));
                Click(wizard, "Next");
                seen.Add(Shown(wizard));
                // Three Previous clicks from "3" go through "2.1" and "2" to "1".
                Click(wizard, "Previous");
                Click(wizard, "Previous");
                Click(wizard, "Previous");
                seen.Add(Shown(wizard));
                // Back to Start returns to StartPage, "2" here, not to the first page.
                Click(wizard, "Back to Start");
                seen.Add(Shown(wizard));
                // On page "2" Finish runs no hook, as the empty Calls shows.
                Click(wizard, "Finish");
                Assert.Empty(wizard.Calls);
                Click(wizard, "Next");
                Click(wizard, "Next");
                // Two Next clicks from "2" reach "3", the last page, where Finish is visible.
                Assert.True(wizard.IsFinishVisible());
                Click(wizard, "Finish");
            });

            Assert.Equal("One(),Two(Two point one),Three()", tree);
            Assert.Equal(new[] { "2", "2.1", "3", "1", "2" }, seen);
            Assert.Equal(new[] { "BeginWork", "Finish" }, wizard.Calls);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void NextIsEnabledWhileTheCurrentPageAllowsMovingOn()
        {
            Wizard wizard = new Wizard();
            // AllowNext false on pages "1" and "2.1".
            wizard.Pages[0].AllowNext = false;
            wizard.Pages[2].AllowNext = false;
            List<string> seen = new List<string>();
            Run(wizard, () =>
            {
                // Next while page "1" forbids it stays on "1" with the button disabled.
                Click(wizard, "Next");
                seen.Add(Shown(wizard) + ":" + Button(wizard, "Next").Enabled);
                wizard.Pages[0].AllowNext = true;
                Click(wizard, "Next");
                seen.Add(Shown(wizard) + ":" + Button(wizard, "Next").Enabled);
                // The page left is no longer followed.
                wizard.Pages[0].AllowNext = false;
                Click(wizard, "Next");
                seen.Add(Shown(wizard) + ":" + Button(wizard, "Next").Enabled);
                // Allowing Next on the shown page enables the button at once, without navigating.
                wizard.Pages[2].AllowNext = true;
                seen.Add(Shown(wizard) + ":" + Button(wizard, "Next").Enabled);
            });

            Assert.Equal(new[] { "1:False", "2:True", "2.1:False", "2.1:True" }, seen);
        }

        [Fact]
        public void CancelRunsOnCancelAndClosesWithCancel()
        {
            Wizard wizard = new Wizard();
            // Cancel on the first page runs only OnCancel and closes the dialog.
            DialogResult result = Run(wizard, () => Click(wizard, "Cancel"));

            Assert.Equal(new[] { "Cancel" }, wizard.Calls);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void SideBarOpensClickablePagesOnlyWhenNavigationIsAllowed()
        {
            Wizard wizard = new Wizard();
            // Page "2.1" cannot be opened from the sidebar.
            wizard.Pages[2].Clickable = false;
            List<string> seen = new List<string>();
            Run(wizard, () =>
            {
                // Nodes in depth-first order: "1", "2", "2.1", "3".
                TreeNode[] nodes = Nodes(Tree(wizard).Nodes).ToArray();
                // Before AllowSidebarNavigation is set, selecting a node leaves page "1" showing.
                Tree(wizard).SelectedNode = nodes[3];
                seen.Add(Shown(wizard));
                wizard.AllowSidebarNavigation = true;
                Tree(wizard).SelectedNode = nodes[3];
                seen.Add(Shown(wizard));
                // Selecting the non-clickable "2.1" keeps "3" showing, and selecting "2" then
                // opens it.
                Tree(wizard).SelectedNode = nodes[2];
                seen.Add(Shown(wizard));
                Tree(wizard).SelectedNode = nodes[1];
                seen.Add(Shown(wizard));
            });

            Assert.Equal(new[] { "1", "3", "3", "2" }, seen);
        }

        [Fact]
        public void FinishIsHeldBackByPreventFinishAndByErrors()
        {
            Wizard wizard = new Wizard();
            // Start on the last page, index 3, with Finish hidden by PreventFinish.
            wizard.PreventFinish = true;
            wizard.StartPage = 3;
            bool heldBack = false;
            DialogResult result = Run(wizard, () =>
            {
                heldBack = !wizard.IsFinishVisible();
                wizard.PreventFinish = false;
                // Previous then Next comes back to page "3" with PreventFinish now cleared.
                Click(wizard, "Previous");
                Click(wizard, "Next");
                // With the answer empty, Finish runs no hook and the dialog stays open. With "yes"
                // it finishes.
                wizard.Answer.Text = "";
                Click(wizard, "Finish");
                Assert.Empty(wizard.Calls);
                wizard.Answer.Text = "yes";
                Click(wizard, "Finish");
            });

            Assert.True(heldBack);
            Assert.Equal(new[] { "BeginWork", "Finish" }, wizard.Calls);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void ReplacedNavigatorStillRunsOnBeginWork()
        {
            Wizard wizard = new Wizard();
            wizard.StartPage = 3;
            // A new WizardNavigator replaces the built-in one, and its Finish must still call
            // OnBeginWork and OnFinish.
            wizard.OverrideWizardComponents(null, null, new WizardNavigator());
            DialogResult result = Run(wizard, () => Click(wizard, "Finish"));

            Assert.Equal(new[] { "BeginWork", "Finish" }, wizard.Calls);
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void PageAddedAfterLoadCanBeOpened()
        {
            Wizard wizard = new Wizard();
            bool shown = false;
            Run(wizard, () =>
            {
                // Added while the dialog is shown, as index 4 after the constructor's four pages.
                WizardPage late = wizard.AddPage("4", "Four");
                wizard.CurrentPage = 4;
                // Opening it hides page "1", the page that was current.
                shown = late.Visible && !wizard.Pages[0].Visible;
            });

            Assert.True(shown);
        }
    }
}
