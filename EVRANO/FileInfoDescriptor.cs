using System;
using System.ComponentModel;
using System.IO;

namespace EVRANO
{
    /// <summary>
    /// Class FileInfoDescriptor is for the property grid's input redirect.
    /// </summary>
    public class FileInfoDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The name must be "Import" so PackageSetting.GetProperties can put this descriptor in
        /// place of the reflected property. The editor attribute gives the grid a file-name dialog,
        /// and the string converter lets the path be typed.
        /// </summary>
        public FileInfoDescriptor()
            : base("Import",
            new Attribute[]
                {
                    new EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor)),
                    new TypeConverterAttribute(typeof(StringConverter))
                })
        {
        }
        public override void SetValue(object component, object value)
        {
            // Passing true skips the component's ICustomTypeDescriptor, so Find returns the
            // reflected Import property rather than this descriptor, which keeps this method from
            // calling itself. That property's setter then runs the import.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component, null, true);
            PropertyDescriptor _info = props.Find("Import", true);
            if (_info != null)
            {
                _info.SetValue(component, (string)value);
            }            
        }

        public override object GetValue(object component)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component, null, true);
            PropertyDescriptor _info = props.Find("Import", true);
            if (_info != null)
            {
                return _info.GetValue(component);    
            }
            return null;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override void ResetValue(object component)
        {
            PropertyDescriptorCollection props = 
                TypeDescriptor.GetProperties(component, null, true);
            PropertyDescriptor _info = props.Find("Import", true);
            if (_info != null)
            {
                // Null clears the path without importing and leaves the fields unchanged.
                _info.SetValue(component,null);
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
