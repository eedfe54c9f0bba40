using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace EVRANO
{
  /// <summary>
  /// Opens the script dialog for a key's Script property in a property grid.
  /// </summary>
  class ScriptEditor : UITypeEditor
  {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      Script script = (Script)value;

      if (context != null && context.Instance != null && provider != null)
      {
        IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (edSvc != null)
        {
          // The dialog edits the script passed in, and that same object is returned.
          ScriptConfig.Execute(script);
        }
      }
      return script;
    }
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        return UITypeEditorEditStyle.Modal;
      }
      return base.GetEditStyle(context);
    }
  }
}
