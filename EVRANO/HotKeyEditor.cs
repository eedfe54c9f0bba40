using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace EVRANO
{
  /// <summary>
  /// Takes a key's hot key from a keystroke typed into a KeystrokeTrapperBox dropped down under
  /// the property in a property grid.
  /// </summary>
  class HotKeyEditor : UITypeEditor
  {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      if (context != null && context.Instance != null && provider != null)
      {
        IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (edSvc != null)
        {
          KeystrokeTrapperBox box = new KeystrokeTrapperBox();
          // Read only, so the typed key shows only as the formatted keystroke.
          box.ReadOnly = true;
          box.Initialize((Keys)value);
          edSvc.DropDownControl(box);
          return box.Keys;
        }
      }
      return value;
    }
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        return UITypeEditorEditStyle.DropDown;
      }
      return base.GetEditStyle(context);
    }
  }
}
