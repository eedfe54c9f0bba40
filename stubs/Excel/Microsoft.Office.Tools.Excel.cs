// Stand-in for Microsoft.Office.Tools.Excel (the VSTO runtime's Excel host items): the workbook
// host item a customization's ThisWorkbook derives from, bound to the open workbook through the
// host item provider as VSTO binds it, and the worksheet host item.
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Native = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools.Excel
{
    public class Workbook : ISupportInitialize
    {
        private readonly Native.Workbook native;

        public Workbook(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeServiceProvider,
            string primaryCookie, object container, string identifier)
        {
            object obj;
            hostItemProvider.GetHostObject("Microsoft.Office.Interop.Excel.Workbook", primaryCookie, out obj);
            native = (Native.Workbook)obj;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public event Native.WorkbookEvents_SheetChangeEventHandler SheetChange
        {
            add { native.SheetChange += value; }
            remove { native.SheetChange -= value; }
        }

        public event Native.WorkbookEvents_SheetActivateEventHandler SheetActivate
        {
            add { native.SheetActivate += value; }
            remove { native.SheetActivate -= value; }
        }

        public event Native.WorkbookEvents_NewSheetEventHandler NewSheet
        {
            add { native.NewSheet += value; }
            remove { native.NewSheet -= value; }
        }

        public event Native.WorkbookEvents_SheetCalculateEventHandler SheetCalculate
        {
            add { native.SheetCalculate += value; }
            remove { native.SheetCalculate -= value; }
        }

        public event Native.WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange
        {
            add { native.SheetSelectionChange += value; }
            remove { native.SheetSelectionChange -= value; }
        }

        public event Native.WorkbookEvents_BeforeSaveEventHandler BeforeSave
        {
            add { native.BeforeSave += value; }
            remove { native.BeforeSave -= value; }
        }

        internal Native.Workbook Native
        {
            get { return native; }
        }

        public Native.Application Application
        {
            get { return native.Application; }
        }

        public bool Saved
        {
            get { return native.Saved; }
            set { native.Saved = value; }
        }

        /// <summary>
        /// The workbook's folder.
        /// </summary>
        public string Path
        {
            get { return native.Path; }
        }

        public object ActiveSheet
        {
            get { return native.ActiveSheet; }
        }

        public Native.Sheets Worksheets
        {
            get { return native.Worksheets; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void OnStartup()
        {
            EventHandler handler = Startup;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public virtual void OnShutdown()
        {
            EventHandler handler = Shutdown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class Worksheet
    {
        private readonly object container;

        /// <summary>
        /// This Worksheet keeps only the container and binds to no sheet, so it exposes none of a
        /// sheet's members. The VSTO worksheet host item wraps a worksheet of the workbook and
        /// exposes them.
        /// </summary>
        public Worksheet(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeServiceProvider,
            string primaryCookie, object container, string identifier)
        {
            this.container = container;
        }

        public object Container
        {
            get { return container; }
        }
    }
}
