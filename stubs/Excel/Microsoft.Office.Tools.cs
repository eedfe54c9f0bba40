// Stand-in for Microsoft.Office.Tools (the VSTO runtime's document-level controls): the actions
// pane, a plain UserControl that the host docks beside the sheet.
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public class ActionsPane : UserControl, ISupportInitialize
    {
        public ActionsPane(IHostItemProvider hostItemProvider, IRuntimeServiceProvider runtimeServiceProvider,
            string primaryCookie, object container, string identifier)
        {
            Name = identifier;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
