// Stand-in for Microsoft.Office.Core (office.dll), Office's command bars: only the types and
// members that EVRANO calls, kept in memory.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public class CommandBars
    {
        internal readonly List<CommandBar> Items = new List<CommandBar>();

        internal CommandBars()
        {
        }

        /// <summary>
        /// A bar by its name or its 1-based position; as in Office, an unknown one throws.
        /// </summary>
        public CommandBar this[object index]
        {
            get
            {
                string name = index as string;
                foreach (CommandBar bar in Items)
                {
                    if ((name != null) && string.Equals(bar.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return bar;
                    }
                }
                if ((name == null) && (Convert.ToInt32(index) >= 1) && (Convert.ToInt32(index) <= Items.Count))
                {
                    return Items[Convert.ToInt32(index) - 1];
                }
                throw new COMException("Invalid index.", unchecked((int)0x80004005));
            }
        }

        /// <summary>
        /// A new, empty bar, shown only once it is made visible.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            // Position, MenuBar and Temporary are ignored in this stub. In Office they choose
            // where the bar docks, whether it replaces the menu bar, and whether it is deleted
            // when the application closes.
            return new CommandBar(this, (string)Name);
        }
    }

    public class CommandBar
    {
        private readonly CommandBars owner;
        private readonly CommandBarControls controls = new CommandBarControls();
        private string name;
        private bool visible;

        internal CommandBar(CommandBars owner, string name)
        {
            this.owner = owner;
            this.name = name;
            owner.Items.Add(this);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public CommandBarControls Controls
        {
            get { return controls; }
        }

        public void Delete()
        {
            owner.Items.Remove(this);
        }
    }

    public enum MsoBarPosition
    {
        msoBarLeft = 0,
        msoBarTop = 1,
        msoBarRight = 2,
        msoBarBottom = 3,
        msoBarFloating = 4
    }

    public enum MsoControlType
    {
        msoControlButton = 1
    }

    public enum MsoButtonStyle
    {
        msoButtonAutomatic = 0,
        msoButtonIcon = 1,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3
    }

    public class CommandBarControls
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        internal CommandBarControls()
        {
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Adds a control at the end of the bar; only buttons are made here.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Type, Id, Parameter, Before and Temporary are ignored in this stub, so every call
            // appends a new button. Office makes the control type asked for, copies a built-in
            // control by Id and inserts the control before the Before position.
            CommandBarControl control = new CommandBarButton();
            control.Owner = this;
            Items.Add(control);
            return control;
        }
    }

    public class CommandBarControl
    {
        internal CommandBarControls Owner;
        private string caption = "";
        private string tag = "";

        internal CommandBarControl()
        {
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public void Delete()
        {
            Owner.Items.Remove(this);
        }
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBarButton : CommandBarControl
    {
        private MsoButtonStyle style;

        internal CommandBarButton()
        {
        }

        public MsoButtonStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>
        /// The user clicked the button.
        /// </summary>
        internal void OnClick()
        {
            bool cancel = false;
            _CommandBarButtonEvents_ClickEventHandler handler = Click;
            if (handler != null)
            {
                handler(this, ref cancel);
            }
        }
    }
}
