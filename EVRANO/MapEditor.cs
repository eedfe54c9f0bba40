/*
 * Edits a DataMap from the property grid through a modal dialog. It calls MappingConfig.Execute
 * only when a context with an instance, a provider and a Windows Forms editor service are all
 * present, and returns the same map reference either way.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace EVRANO
{
  class MapEditor : UITypeEditor
  {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      DataMap map = (DataMap)value;

      if (context != null && context.Instance != null && provider != null)
      {
        IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (edSvc != null)
        {
          MappingConfig.Execute(map);
        }
      }
      return map;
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
