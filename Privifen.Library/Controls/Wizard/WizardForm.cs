using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Privifen.Library.Controls.Wizard
{
    /// <summary>
    /// A base class used to create new wizards
    /// </summary>
    public class WizardForm : Form
    {
        #region Variables

        private Container components = null;

        private WizardTitleBar titleBar;
        private WizardSideBar sideBar;
        private WizardNavigator navigator;
        /// <summary>
        /// This is a position in pages, starting at 0, not a page's Index value.
        /// </summary>
        private int currentPage;
        private int startPage;
        private bool initialized;
        /// <summary>
        /// Only AutoNumber changes this here, setting it to 0.
        /// </summary>
        private int indexMode;
        /// <summary>used to hold off on displaying a finish button</summary>
        private bool preventFinish;

        /// <summary>A Generic List containing all the WizardPage</summary>
        private List<WizardPage> pages;

        /// <summary>
        /// The numeric values 0, 1 and 2 are the codes SetZOrder accepts for each part.
        /// </summary>
        private enum WizardComponent
        {
            TitleBar,
            SideBar,
            Navigator
        }
        #endregion

        #region Construct and Destruct

        /// <summary>
        /// Creates a new instance of the Wizard class
        /// </summary>
        public WizardForm()
        {
            //Initializes the components the the WizardForm control.
            InitializeComponent();

            // The page list, bars and navigator are created only in this block, and the members
            // below use them without null checks. The parts are added once and then SetZOrder
            // clears and re-adds them in stacking order.
            if (!this.DesignMode)
            {
                //Creates a new publically accesable List of the WizardPages called pages
                pages = new List<WizardPage>();

                //Creates a new titlebar control
                titleBar = new WizardTitleBar();

                //Creates a new sidebar control
                sideBar = new WizardSideBar();

                //Creates a new navigator control
                navigator = new WizardNavigator();

                //Subscribes the wizard form to the navigator control
                navigator.Finished += new System.EventHandler(OnFinished);

                //Subscribes the wizard form to the navigator control
                navigator.Canceling += new System.EventHandler(OnCanceling);

                //Subscribes the wizard form to the navigator control
                navigator.Finishing += new System.EventHandler(OnFinishing);

                //Sets the width of the titlebar to the width of the wizardform
                titleBar.Width = this.Width;

                //Sets the width of the navigator to the width of the wizard form
                navigator.Width = this.Width;

                //Adds the titlebar to the wizardForm controls
                this.Controls.Add(titleBar);

                //Adds the navigator to the wizardForm controls
                this.Controls.Add(navigator);

                //Adds the sidebar to the wizardForm controls
                this.Controls.Add(sideBar);

                //Sets the visibility of the navigation buttons
                SetNavButtonVisibility(false, false, true, false, false, true);

                //puts the three components in Z order
                SetZOrder((int)WizardComponent.SideBar,
                          (int)WizardComponent.Navigator,
                          (int)WizardComponent.TitleBar);

                // Brings the title bar to the front
                titleBar.BringToFront();
            }
        }

        /// <summary>
        /// Disposes of the WizardForm components
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Methods

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The start page is applied the first time the form becomes visible. The flag stops
            // later hide and show cycles from resetting the user's position, so setting StartPage
            // after that has no effect.
            if (!this.initialized && !this.DesignMode)
            {
                // This goes through the CurrentPage setter. With no pages it does nothing, but the
                // flag below is still set.
                CurrentPage = this.startPage;
                this.initialized = true;
            }
        }

        /// <summary>
        /// Initialize the components for the WizardForm
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // Wizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(648, 406);
            this.Name = "Wizard";
            this.Text = "Wizard";

        }
        #endregion

        #region Get and Set

        /// <summary>Gets or sets the wizard's window title</summary>
        public string WizardTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>Gets or sets the index mode</summary>
        public int IndexMode
        {
            get { return this.indexMode; }
            set { this.indexMode = value; }
        }

        /// <summary>Gets or sets the title bar height</summary>
        public int TitleBarHeight
        {
            get { return titleBar.Height; }
            set { titleBar.Height = value; }
        }

        /// <summary>Gets or sets the sidebar width</summary>
        public int SideBarWidth
        {
            get { return sideBar.Width; }
            set { sideBar.Width = value; }
        }

        /// <summary>Gets the List of pages</summary>
        public List<WizardPage> Pages
        {
            get { return this.pages; }
        }

        /// <summary>Gets or sets the title bar's title field</summary>
        public string TitleBarTitle
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>Gets or sets the title bar's title font</summary>
        public Font TitleBarTitleFont
        {
            get { return titleBar.TitleFont; }
            set { titleBar.TitleFont = value; }
        }

        /// <summary>Gets or sets the title bar's description field</summary>
        public string TitleBarDescription
        {
            get { return titleBar.Description; }
            set { titleBar.Description = value; }
        }

        /// <summary>Gets or sets the title bar's description font</summary>
        public Font TitleBarDescriptionFont
        {
            get { return titleBar.DescriptionFont; }
            set { titleBar.DescriptionFont = value; }
        }

        /// <summary>Gets or sets the current page</summary>
        public int CurrentPage
        {
            get { return this.currentPage; }
            set
            {
                // -1, which FindPage returns when nothing matches, and an empty list are ignored.
                // The old index must still be valid because its page is hidden first. Other
                // out-of-range values throw from the list.
                if (value != -1 && pages.Count > 0)
                {
                    //temporary store for the currentPage (previous page)
                    WizardPage currentPage = pages[this.currentPage];

                    //unsubscribes from the navigator at the previous page
                    navigator.UnsubscribeFromEvents(currentPage);

                    //hides the control
                    currentPage.Hide();

                    // The field is updated before the sidebar and navigator are told, so they see
                    // the new index.
                    this.currentPage = value;//changes currentPage to the value being inputted
                    currentPage = pages[this.currentPage]; // resets the temp variable

                    // A page is added to the form only on its first visit. Its Bounds are then
                    // shifted past the sidebar and title bar once; for example, a page at (0,0)
                    // with a 150-wide sidebar and a 60-high title bar lands at (150,60). Later
                    // visits do not shift it again.
                    if (!this.Controls.Contains(pages[this.currentPage]))//Checks if the control is not in the collection of controls
                    {
                        Rectangle bounds = currentPage.Bounds; //start a temp rectangle with the currentpages bounds

                        bounds.X += this.sideBar.Width;//adds the sidebar width to the x value of the rectangle
                        bounds.Y += this.titleBar.Height;//adds the titlebar height to the Y value of the rectangle

                        currentPage.Bounds = bounds;//sets the boundries of the current page

                        this.Controls.Add(currentPage);//adds the current page back into the controls collection
                    }
                    this.sideBar.SelectPage(this.currentPage);//sets the sidebar selected page to the current page

                    if (this.sideBar.ShowNavigation)//checks to see if the wizard shows navigation
                    {
                        UpdateSideBarNames();//Updates the side bar names with the current page index
                    }

                    // The previous page was unsubscribed above, so the navigator is wired to one
                    // page at a time before EnterPage runs.
                    navigator.SubscribeToEvents(currentPage);//subscribes the navigator back to the current page

                    //tells the navigator that a page has been entered
                    navigator.EnterPage();

                    // The page is shown last, after the sidebar and navigator reflect it.
                    currentPage.Show();
                }
            }
        }

        /// <summary>Start Page being displayed</summary>
        public int StartPage
        {
            get { return this.startPage; }
            set { this.startPage = value; }
        }

        /// <summary>Gets or sets if the eanble option button is shown</summary>
        public bool EnableSidebarNavigation
        {
            get { return sideBar.EnableNavigation; }
            set { sideBar.EnableNavigation = value; }
        }

        /// <summary>Gets or sets if clicking can be done on a page</summary>
        public bool AllowSidebarNavigation
        {
            get { return sideBar.AllowNavigation; }
            set { sideBar.AllowNavigation = value; }
        }

        /// <summary>Gets or sets the showNavigation field</summary>
        public bool ShowSidebarNavigation
        {
            get { return sideBar.ShowNavigation; }
            set { sideBar.ShowNavigation = value; }
        }

        /// <summary>Gets or sets whether the sidebar allows categorical tree items</summary>
        public bool AllowCategoricalTreeItems
        {
            get { return sideBar.AllowCategoricalTreeItems; }
            set { sideBar.AllowCategoricalTreeItems = value; }
        }

        /// <summary>Gets or sets whether the finish button is held back</summary>
        public bool PreventFinish
        {
            get { return preventFinish; }
            set { preventFinish = value; }
        }
        #endregion
        #region Virtual Methods

        /// <summary>
        /// Sets the Z-order of Title Bar, Side Bar, and Navigator
        /// </summary>
        /// <param name="top">-Integer value of control you want to be on top.
        /// -0 TitleBar
        /// -1 SideBar
        /// -2 Navigator</param> 
        /// <param name="second">-Integer value of control you want to be in the middle.
        /// -0 TitleBar
        /// -1 SideBar
        /// -2 Navigator</param> 
        /// <param name="bottom">-Integer value of control you want to be on the bottom.
        /// -0 TitleBar
        /// -1 SideBar
        /// -2 Navigator</param> 
        public virtual void SetZOrder(int top, int second, int bottom)
        {
            // create and initialize a rectangle to be used
            Rectangle topRect = new Rectangle(0, 0, 0, 0);

            // create and initialize a rectangle to be used
            Rectangle secondRect = new Rectangle(0, 0, 0, 0);

            // create and initialize a rectangle to be used
            Rectangle bottomRect = new Rectangle(0, 0, 0, 0);

            // create and initialize a rectangle to be used
            Rectangle hidingRect = new Rectangle(0, 0, 0, 0);

            // counter used to assign the Z-order
            int zorderCounter = 1;

            // Clear our controls.
            this.Controls.Clear();

            // add the bottom
            if (bottom == (int)WizardComponent.TitleBar)
            {
                //adds the title bar to the collection of controls
                this.Controls.Add(titleBar);
            }
            else if (bottom == (int)WizardComponent.SideBar)
            {
                //adds the sidebar to the collection of controls
                this.Controls.Add(sideBar);
            }
            else if (bottom == (int)WizardComponent.Navigator)
            {
                //adds the nav buttons to the collection of controls
                this.Controls.Add(navigator);
            }
            else
            {
                // This throws after Controls.Clear, so the form keeps only the parts already
                // re-added.
                throw new Exception("Unknown Z-Order value given.");
            }

            // add the second
            if (second == (int)WizardComponent.TitleBar)
            {
                //adds the title bar to the collection of controls
                this.Controls.Add(titleBar);
            }
            else if (second == (int)WizardComponent.SideBar)
            {
                //adds the sidebar to the collection of controls
                this.Controls.Add(sideBar);
            }
            else if (second == (int)WizardComponent.Navigator)
            {
                //adds the nav buttons to the collection of controls
                this.Controls.Add(navigator);
            }
            else
            {
                throw new Exception("Unknown Z-Order value given.");
            }

            // add the top
            if (top == (int)WizardComponent.TitleBar)
            {
                //adds the title bar to the collection of controls
                this.Controls.Add(titleBar);
            }
            else if (top == (int)WizardComponent.SideBar)
            {
                //adds the sidebar to the collection of controls
                this.Controls.Add(sideBar);
            }
            else if (top == (int)WizardComponent.Navigator)
            {
                //adds the nav buttons to the collection of controls
                this.Controls.Add(navigator);
            }
            else
            {
                throw new Exception("Unknown Z-Order value given.");
            }

            // do hidden areas
            if (top == (int)WizardComponent.TitleBar)
            {
                // ZOrder 1 marks the topmost part, then 2 and 3 follow. Bounds are captured now,
                // so later resizing is not reflected.
                titleBar.ZOrder = zorderCounter++;
                topRect = titleBar.Bounds;
            }
            else if (top == (int)WizardComponent.SideBar)
            {
                sideBar.ZOrder = zorderCounter++;
                topRect = sideBar.Bounds;
            }
            else if (top == (int)WizardComponent.Navigator)
            {
                navigator.ZOrder = zorderCounter++;
                topRect = navigator.Bounds;
            }
            else
            {
                throw new Exception("Unknown hidden area value given.");
            }

            // do hidden areas
            if (second == (int)WizardComponent.TitleBar)
            {
                titleBar.ZOrder = zorderCounter++;
                secondRect = titleBar.Bounds;
                hidingRect = secondRect;
                // This keeps the part of the second control covered by the top one. When they do
                // not overlap it becomes Rectangle.Empty, which is still added.
                hidingRect.Intersect(topRect);
                titleBar.HiddenArea.Add(hidingRect);
            }
            else if (second == (int)WizardComponent.SideBar)
            {
                sideBar.ZOrder = zorderCounter++;
                secondRect = sideBar.Bounds;
                hidingRect = secondRect;
                hidingRect.Intersect(topRect);
                sideBar.HiddenArea.Add(hidingRect);
            }
            else if (second == (int)WizardComponent.Navigator)
            {
                navigator.ZOrder = zorderCounter++;
                secondRect = navigator.Bounds;
                hidingRect = secondRect;
                hidingRect.Intersect(topRect);
                navigator.HiddenArea.Add(hidingRect);
            }
            else
            {
                throw new Exception("Unknown hidden area value given.");
            }

            // do hidden areas
            if (bottom == (int)WizardComponent.TitleBar)
            {
                titleBar.ZOrder = zorderCounter++;
                bottomRect = titleBar.Bounds;
                hidingRect = bottomRect;
                // The bottom part records two covered regions, one for each part above it. Either
                // can be Rectangle.Empty.
                hidingRect.Intersect(topRect);
                titleBar.HiddenArea.Add(hidingRect);
                hidingRect = bottomRect;
                hidingRect.Intersect(secondRect);
                titleBar.HiddenArea.Add(hidingRect);
            }
            else if (bottom == (int)WizardComponent.SideBar)
            {
                sideBar.ZOrder = zorderCounter++;
                bottomRect = sideBar.Bounds;
                hidingRect = bottomRect;
                hidingRect.Intersect(topRect);
                sideBar.HiddenArea.Add(hidingRect);
                hidingRect = bottomRect;
                hidingRect.Intersect(secondRect);
                sideBar.HiddenArea.Add(hidingRect);
            }
            else if (bottom == (int)WizardComponent.Navigator)
            {
                navigator.ZOrder = zorderCounter++;
                bottomRect = navigator.Bounds;
                hidingRect = bottomRect;
                hidingRect.Intersect(topRect);
                navigator.HiddenArea.Add(hidingRect);
                hidingRect = bottomRect;
                hidingRect.Intersect(secondRect);
                navigator.HiddenArea.Add(hidingRect);
            }
            else
            {
                throw new Exception("Unknown hidden area value given.");
            }
        }

        /// <summary>
        /// Allows for override of any of the Wiard Components being displayed to the user
        /// </summary>
        /// <param name="titlebarCtrl">WizardTitleBar</param>
        /// <param name="sidebarCtrl">WizardSideBar</param>
        /// <param name="navigatorCtrl">WizardNavigator</param>
        public virtual void OverrideWizardComponents(WizardTitleBar titlebarCtrl, WizardSideBar sidebarCtrl, WizardNavigator navigatorCtrl)
        {
            //make sure the titlebar is there and the new one is not null
            if (this.titleBar != null && titlebarCtrl != null)
            {
                //remove the titlebar from out collection
                this.Controls.Remove(this.titleBar);

                //dispose the empty titlebar object
                this.titleBar.Dispose();

                //set the titlebar to the new titlebar
                this.titleBar = titlebarCtrl;

                //add the new titlebar 
                this.Controls.Add(this.titleBar);
            }

            //make sure the sidebar is there and the new one is not null
            if (this.sideBar != null && sidebarCtrl != null)
            {
                //remove the sidebar from our collection
                this.Controls.Remove(this.sideBar);

                //dispose the empty sidebar object
                this.sideBar.Dispose();

                //set the sidebar to the new sidebar
                this.sideBar = sidebarCtrl;

                //add the new sidebar to our collection
                this.Controls.Add(this.sideBar);
            }

            //make sure the navigator is there and the new one is not null
            if (this.navigator != null && navigatorCtrl != null)
            {
                //remove the navigator from our collection
                this.Controls.Remove(this.navigator);

                //dispose the empty navigator
                this.navigator.Dispose();

                //set the navigator to the new navigator
                this.navigator = navigatorCtrl;

                //add the new navgator to our collection
                this.Controls.Add(this.navigator);

                //subscribe this form to the navigator for onFinished and OnCanceling
                this.navigator.Finished += new EventHandler(OnFinished);

                //subscribe this form to the navigator for onFinished and OnCanceling
                this.navigator.Canceling += new EventHandler(OnCanceling);

                //subscribe this form to the navigator for OnFinishing
                this.navigator.Finishing += new EventHandler(OnFinishing);
            }
        }

        /// <summary>
        /// Sets the visibility of the navigation buttons
        /// </summary>
        /// <param name="backtostart">Back To Start Button</param>
        /// <param name="previous">Previous Button</param>
        /// <param name="next">Next Button</param>
        /// <param name="finish">Finish Button</param>
        /// <param name="apply">Apply Button</param>
        /// <param name="cancel">Cancel Button</param>
        public virtual void SetNavButtonVisibility(bool backtostart, bool previous, bool next, bool finish, bool apply, bool cancel)
        {
            //calls the SetNavButtonVisibilty method in the navigator
            this.navigator.SetVisibility(backtostart, previous, next, finish, apply, cancel);
        }

        /// <summary>
        /// Sets the wizard form to desplay the page that the premade windows form control that corresponds to the index
        /// </summary>
        /// <param name="indexName">name of the associated page to be displayed</param>
        /// <returns>displays the correct WizardPage</returns>
        public virtual int FindPage(string indexName)
        {
            // The result is the list position, not the page's Index, and the first match wins. The
            // comparison is ordinal and case-sensitive.
            int count = 0;
            foreach (WizardPage page in pages)
            {
                if (page.IndexName.Equals(indexName))
                    return count;
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Sets the wizard form to desplay the page that the premade windows form control that corresponds to the index
        /// </summary>
        /// <param name="index">index of the associated page to be displayed</param>
        /// <returns>displays the correct WizardPage</returns>
        public virtual int FindPage(int index)
        {
            // This matches the page's Index property, which can differ from its list position
            // unless AutoNumber has run. The returned value is the position.
            int count = 0;
            foreach (WizardPage page in pages)
            {
                if (page.Index == index)
                    return count;
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Sets the wizard form to desplay the page that the premade windows form control that corresponds to the index
        /// </summary>
        /// <param name="sideBarText">sideBarText identifier of the associated page to be displayed</param>
        /// <returns>displays the correct WizardPage</returns>
        public virtual int FindPageBySideBarText(string sideBarText)
        {
            // The comparison is case-sensitive and the first match wins. -1 means no page has that
            // text.
            int count = 0;
            foreach (WizardPage page in pages)
            {
                if (page.SideBarText.Equals(sideBarText))
                    return count;
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Checks all pages to see if any errors exist.  Returns false by default;
        /// derived wizards may override it.
        /// </summary>
        /// <returns>True if errors exist.</returns>
        public virtual bool CheckForPotentialErrors()
        {
            return false;
        }

        /// <summary>
        /// Sets the indexes of the pages to be consecutive
        /// </summary>
        public void AutoNumber()
        {
            // Indexes become 0 to n-1 in list order, so afterwards FindPage(int) returns the value
            // it was given.
            int count = 0;
            foreach (WizardPage page in pages)
            {
                page.Index = count++;
            }

            this.IndexMode = 0;
        }

        /// <summary>
        /// Updates the sidebar names
        /// </summary>
        public void UpdateSideBarNames()
        {
            this.sideBar.UpdateSideBarNames();
        }

        /// <summary>
        /// Updates a given side bar name
        /// </summary>
        /// <param name="page">the WizardPage name to update</param>
        public void UpdateSideBarName(WizardPage page)
        {
            this.sideBar.UpdateSideBarName(page);
        }

        /// <summary>
        /// Tells all the tree portions of the side bar to expand off or on
        /// </summary>
        /// <param name="expand">true to expand</param>
        public void SideBarExpandAll(bool expand)
        {
            this.sideBar.ExpandAllItems(expand);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Method to handle whenever the cancel page key is pressed.
        /// </summary>
        public virtual void OnCancel()
        {
            // DialogResult is set before Close, so ShowDialog returns Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Method to handle whenever the finish page key is pressed.
        /// </summary>
        public virtual void OnFinish()
        {
            // DialogResult is set before Close, so ShowDialog returns OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// This method is fired before the OnFinish method without themes having 
        /// a chance to change.
        /// </summary>
        public virtual void OnBeginWork()
        { }

        /// <summary>
        /// Sets the functions for the OnFinishing delegate
        /// </summary>
        private void OnFinishing(object sender, EventArgs e)
        {
            // Finishing reaches this hook before Finished triggers OnFinish, so overrides can do
            // their work before the form closes.
            this.OnBeginWork();
        }

        /// <summary>
        /// Sets the functions for the OnFinish delegate
        /// </summary>
        private void OnFinished(object sender, EventArgs e)
        {
            this.OnFinish();
        }

        /// <summary>
        /// Sets the functions for the OnCancel delegate
        /// </summary>
        private void OnCanceling(object sender, EventArgs e)
        {
            this.OnCancel();
        }


        /// <summary>
        /// Used to tell whether the finish button is showing on the navigator.  This is used
        /// for checking to see if the finish button got blocked.
        /// </summary>
        /// <returns>True if the finish button is visible</returns>
        public bool IsFinishVisible()
        {
            // Without a navigator, Finish counts as not visible.
            if (this.navigator != null)
                return this.navigator.IsFinishVisible();
            else
                return false;
        }
        #endregion
    }
}
