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
    }

    public class CommandBar
    {
        private readonly CommandBars owner;
        private string name;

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

        public void Delete()
        {
            owner.Items.Remove(this);
        }
    }

    public class CommandBarButton
    {
        private string tag = "";

        internal CommandBarButton()
        {
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
