using System;
using System.Windows.Forms;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// The button row along the bottom of a WizardForm. It moves the form between its pages and
    /// raises Finishing, Finished and Canceling for the form to handle.
    /// </summary>
    public class WizardNavigator : WizardControl
    {
        private FlowLayoutPanel buttons;
        private Button backToStartButton;
        private Button previousButton;
        private Button nextButton;
        private Button finishButton;
        private Button applyButton;
        private Button cancelButton;
        /// <summary>The page the navigator acts for, between SubscribeToEvents and UnsubscribeFromEvents</summary>
        private WizardPage page;

        /// <summary>Raised by Finish and Apply, before the work is finished</summary>
        public event EventHandler Finishing;

        /// <summary>Raised by Finish after Finishing</summary>
        public event EventHandler Finished;

        /// <summary>Raised by Cancel</summary>
        public event EventHandler Canceling;

        public WizardNavigator()
        {
            // Right to left, so the buttons read Back to Start ... Cancel and hidden ones leave no gap.
            this.buttons = new FlowLayoutPanel();
            this.buttons.Dock = DockStyle.Fill;
            this.buttons.FlowDirection = FlowDirection.RightToLeft;
            this.cancelButton = AddButton("Cancel", new EventHandler(CancelClick));
            this.applyButton = AddButton("Apply", new EventHandler(ApplyClick));
            this.finishButton = AddButton("Finish", new EventHandler(FinishClick));
            this.nextButton = AddButton("Next >", new EventHandler(NextClick));
            this.previousButton = AddButton("< Previous", new EventHandler(PreviousClick));
            this.backToStartButton = AddButton("<< Back to Start", new EventHandler(BackToStartClick));
            this.backToStartButton.Width = 110;

            this.Height = 36;
            this.Dock = DockStyle.Bottom;
            this.Controls.Add(this.buttons);
        }

        private Button AddButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += click;
            this.buttons.Controls.Add(button);
            return button;
        }

        private WizardForm Wizard
        {
            get { return (WizardForm)this.Parent; }
        }

        /// <summary>The position of the navigator's page in the wizard's pages</summary>
        private int Position
        {
            get { return Wizard.Pages.IndexOf(this.page); }
        }

        /// <summary>
        /// Follows the page: Next is enabled while the page allows moving on.
        /// </summary>
        public void SubscribeToEvents(WizardPage page)
        {
            this.page = page;
            page.AllowNextChanged += PageAllowNextChanged;
            this.nextButton.Enabled = page.AllowNext;
        }

        public void UnsubscribeFromEvents(WizardPage page)
        {
            page.AllowNextChanged -= PageAllowNextChanged;
            if (this.page == page)
            {
                this.page = null;
            }
        }

        /// <summary>
        /// Shows the buttons that fit the page just entered: Back to Start away from the start page,
        /// Previous after the first page, Next before the last one, and Finish on the last one
        /// unless the wizard's PreventFinish holds it back. Apply and Cancel keep their visibility.
        /// </summary>
        public void EnterPage()
        {
            int position = Position;
            int last = Wizard.Pages.Count - 1;
            this.backToStartButton.Visible = position != Wizard.StartPage;
            this.previousButton.Visible = position > 0;
            this.nextButton.Visible = position < last;
            this.finishButton.Visible = position == last && !Wizard.PreventFinish;
        }

        public void SetVisibility(bool backToStart, bool previous, bool next, bool finish, bool apply, bool cancel)
        {
            this.backToStartButton.Visible = backToStart;
            this.previousButton.Visible = previous;
            this.nextButton.Visible = next;
            this.finishButton.Visible = finish;
            this.applyButton.Visible = apply;
            this.cancelButton.Visible = cancel;
        }

        public bool IsFinishVisible()
        {
            return this.finishButton.Visible;
        }

        private void PageAllowNextChanged(object sender, BoolEventArgs e)
        {
            this.nextButton.Enabled = e.Value;
        }

        private void BackToStartClick(object sender, EventArgs e)
        {
            Wizard.CurrentPage = Wizard.StartPage;
        }

        private void PreviousClick(object sender, EventArgs e)
        {
            Wizard.CurrentPage = Position - 1;
        }

        private void NextClick(object sender, EventArgs e)
        {
            Wizard.CurrentPage = Position + 1;
        }

        /// <summary>
        /// Finishing lets the wizard do its work, then Finished closes it; neither is raised while
        /// the wizard's CheckForPotentialErrors finds an error.
        /// </summary>
        private void FinishClick(object sender, EventArgs e)
        {
            if (!Wizard.CheckForPotentialErrors())
            {
                Raise(Finishing);
                Raise(Finished);
            }
        }

        /// <summary>
        /// Apply does the wizard's work, as Finish does, but leaves it open.
        /// </summary>
        private void ApplyClick(object sender, EventArgs e)
        {
            if (!Wizard.CheckForPotentialErrors())
            {
                Raise(Finishing);
            }
        }

        private void CancelClick(object sender, EventArgs e)
        {
            Raise(Canceling);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
