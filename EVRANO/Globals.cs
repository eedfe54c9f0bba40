using System.Collections;
using System.Threading;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The customization's shared objects: the workbook, its managers and the message queues
    /// between them, set up once at startup.
    /// </summary>
    internal static class Globals
    {
        internal static ThisWorkbook ThisWorkbook { get; set; }

        internal static Microsoft.Office.Tools.Excel.Worksheet EVRANO1 { get; set; }

        internal static Configuration Configuration { get; set; }

        internal static Document Document { get; set; }

        internal static MessageDispatcher MessageDispatcher { get; set; }

        internal static DataInput DataInput { get; set; }

        internal static Display DisplayManager { get; set; }

        internal static TaskPane TaskPane { get; set; }

        /// <summary>
        /// Messages for the workbook, handled on its timer.
        /// </summary>
        internal static Queue Messages2Excel { get; set; }

        /// <summary>
        /// Messages for the ticker in the task pane header.
        /// </summary>
        internal static Queue Messages2MessagerCenter { get; set; }

        internal static EventWaitHandle UpdateEvent { get; set; }

        /// <summary>
        /// The range whose keys the key editor shows.
        /// </summary>
        internal static RangeSetting CurrentKeyEditingRange { get; set; }

        /// <summary>
        /// The package suite the package editor shows.
        /// </summary>
        internal static PackageSuiteSetting CurrentEditingSuite { get; set; }
    }
}
