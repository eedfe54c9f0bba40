/*
 * Gives a string property a drop-down of the configured ports in a property grid. The list is not
 * exclusive, so users can still type a value that is not in it.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace EVRANO
{
    class StreamPortTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is rebuilt from the configuration each time the grid asks for it, so newly
            // added ports appear.
            return new StandardValuesCollection(Globals.Configuration.FormatPortArray());
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
