using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// The converter lets the grid expand this object and captions it with its Index.
    /// </summary>
    [TypeConverter(typeof(PackageConverter))]
    class PackageSetting : ICustomTypeDescriptor
    {
        #region private members
        private PackageSuiteSetting _parent;
        private EVRANODataSet.PackageRow _row;
        private PackageFieldSetting[] fields;
        #endregion

        /// <summary>
        /// Default constructor is only for the new created package.
        /// </summary>
        public PackageSetting()
        {
            // With no suite being edited, the row, parent and fields stay null: ID and Index give
            // -1, Name gives an empty string, and Fields gives null.
            if (Globals.CurrentEditingSuite != null)
            {
                EVRANODataSet.PackageRow row=Globals.Configuration.AddPackageRow(Globals.CurrentEditingSuite.Row);
                _parent = Globals.CurrentEditingSuite;
                _row = row;
                // The cast relies on the typed table returning an array of its own row class; a
                // plain DataRow[] would throw InvalidCastException.
                EVRANODataSet.PackageFieldRow[] fRows = (EVRANODataSet.PackageFieldRow[])_row.GetChildRows("Package_PackageField");
                int i = 0;
                fields = new PackageFieldSetting[fRows.Length];
                foreach (EVRANODataSet.PackageFieldRow fRow in fRows)
                {
                    fields[i++] = new PackageFieldSetting(this, fRow);
                }
            }
        }
        /// <summary>
        /// Constructs a package from the given data row.
        /// </summary>
        /// <param name="parent">The package suite holding this package.</param>
        /// <param name="row">The data row of the package.</param>
        public PackageSetting(PackageSuiteSetting parent, EVRANODataSet.PackageRow row)
        {
            _parent = parent;
            _row = row;
            // Fields follow the order GetChildRows returns, not their Index values.
            EVRANODataSet.PackageFieldRow[] fRows = (EVRANODataSet.PackageFieldRow[])_row.GetChildRows("Package_PackageField");
            int i = 0;
            fields = new PackageFieldSetting[fRows.Length];
            foreach (EVRANODataSet.PackageFieldRow fRow in fRows)
            {
                fields[i++] = new PackageFieldSetting(this, fRow);
            }
        }
        /// <summary>
        /// Gets the data row.
        /// </summary>
        [Browsable(false)]
        public EVRANODataSet.PackageRow Row
        {
            get { return _row; }
        }
        /// <summary>
        /// Gets the package ID
        /// </summary>
        [Browsable(false)]
        public int ID
        {
            get 
            {
                if (_row != null)
                {
                    return _row.ID;
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Gets/sets the index of the package.
        /// </summary>
        [Browsable(false)]
        public short Index
        {
            get
            {
                if (_row != null)
                {
                    return _row.Index;
                }
                return -1;
            }
            set 
            {
                if (_row != null)
                {
                    _row.Index = value;
                }
            }
        }
        /// <summary>
        /// Gets/sets the name of the package.
        /// </summary>
        [Description("The name of this package.")]
        public string Name
        {
            get 
            {
                if (_row != null)
                {
                    return _row.Name;
                }
                return string.Empty;
            }
            set 
            {
                if (_row != null)
                {
                    _row.Name = value;
                }    
            }
        }
        /// <summary>
        /// Gets/sets the list of fields.
        /// </summary>
        [Description("A package consists of a list field. A field has a fixed data pattern and fixed size"),
         TypeConverter(typeof(FieldArrayConverter))]
        public PackageFieldSetting[] Fields
        {
            get { return fields; }
            // Renumbers the fields 1, 2, 3... in array order, overwriting their previous Index.
            // Each field without a row gets a new row under this package, and each field no
            // longer in the array has its row deleted. value must not be null,
            // since the loop enumerates it.
            set 
            {
                short index = 1;
                // Fields left out of the new array lose their rows.
                if (fields != null)
                {
                    foreach (var f in fields)
                    {
                        if (f != null && f.Row != null && Array.IndexOf(value, f) < 0)
                        {
                            f.Row.Delete();
                        }
                    }
                }
                fields = value;
                foreach (var f in fields)
                {
                    f.Index = index++;
                    if (f.Row == null)
                    {
                        f.Row = Globals.Configuration.AddPackageFieldRow(_row, f);
                    }                
                }
            }
        }
        private string import;
        /// <summary>
        /// Gets/sets the path of the ITF file the package definition is imported from.
        /// </summary>
        [Description("If there is an ITF file defining the data format of the input data, importing the file will populate the package definition")]
        public string Import
        {
            get { return import; }
            set
            {
                // Importing runs only when the path changes to a non-empty value. Setting the same
                // path again does not re-import, and clearing it leaves the fields as they are.
                if (import != value)
                {
                    import = value;
                    if (!string.IsNullOrEmpty(import))
                    {
                        PopulatePackageFromItf();
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the fields from the ITF file. Lines before the first line starting with
        /// "[FIELD" form the header, and every later line is data. Each line is joined with "|" so
        /// the regexes can match across lines. Example: "DESCRIPTION=Score", "NUMFIELDS=2" give
        /// "DESCRIPTION=Score|NUMFIELDS=2|"; "[FIELD1]", "NAME=Home", "LENGTH=3" give
        /// "[FIELD1]|NAME=Home|LENGTH=3|".
        /// </summary>
        internal void PopulatePackageFromItf()
        {
            // Every exception is traced and passed on to the caller, once the rows added so far
            // are dropped and the old name and fields are back.
            EVRANODataSet.PackageFieldRow[] pFields = null;
            PackageFieldSetting[] oldFields = fields;
            string oldName = null;
            try
            {
                FileInfo info = new FileInfo(import);
                // A missing file returns before anything is deleted, so the current fields stay.
                if (!info.Exists)
                    return;
                StringBuilder header = new StringBuilder();
                StringBuilder data = new StringBuilder();
                Regex packageRegex = new Regex(
                    @"DESCRIPTION=([^\|]*)\|NUMFIELDS=(\d*)\w*",
                    RegexOptions.IgnoreCase);
                Regex fieldRegex = new Regex(
                    @"\[FIELD([^\|]*)\]\|NAME=([^\|]*)\|LENGTH=([^\|]*)\w*",
                    RegexOptions.IgnoreCase);
                
                using (StreamReader sr = info.OpenText())
                {
                    bool fieldsStarted = false;
                    string line = "";
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!fieldsStarted)
                        {
                            // This test is case-sensitive, unlike the regexes, so a line starting
                            // with "[field" stays in the header.
                            if (line.StartsWith("[FIELD"))
                            {
                                fieldsStarted = true;
                                data.Append(line);
                                data.Append("|");
                            }
                            else
                            {
                                header.Append(line);
                                header.Append("|");
                            }
                        }
                        else
                        {
                            data.Append(line);
                            data.Append("|");
                        }
                    }
                }
                // The old field rows, deleted once all the new rows are in
                pFields = _row.GetPackageFieldRows();
                oldName = _row.Name;
                // From here fields stays null until the header matches. Without a
                // DESCRIPTION/NUMFIELDS match, the first field throws NullReferenceException,
                // which the catch traces.
                fields = null;
                // Populate the new rows
                Match match = packageRegex.Match(header.ToString());
                if (match.Success)
                {
                    GroupCollection groups = match.Groups;
                   _row.Name=groups[1].Value;
                   // NUMFIELDS sets the array size, so every field index must lie in 1..NUMFIELDS.
                   // An empty NUMFIELDS value makes int.Parse throw.
                   fields = new PackageFieldSetting[int.Parse(groups[2].Value)];
                }
                // Offsets accumulate in file order, not index order: lengths 4, 3, 5 give offsets
                // 0, 4, 7. The short sum wraps negative past 32767 in the default unchecked
                // context.
                short offset = 0;
                match = fieldRegex.Match(data.ToString());
                while (match.Success)
                {
                    GroupCollection groups = match.Groups;
                    EVRANODataSet.PackageFieldRow row = Globals.Configuration.AddPackageFieldRow(_row);
                    // The text between "[FIELD" and "]" is the 1-based index and must parse as a
                    // short, as must LENGTH.
                    short index = short.Parse(groups[1].Value);
                    short length = short.Parse(groups[3].Value);
                    row.Index = index;
                    row.Name = groups[2].Value;
                    // The mask holds one '*' per character, e.g. "****" for length 4.
                    row.Mask = new string('*',length);
                    row.Length = length;
                    row.Offset = offset;
                    offset += length;
                    // Fields are placed by their index. A repeated index replaces the earlier
                    // setting in the array, and an index that is never listed leaves a null slot.
                    fields[index - 1] = new PackageFieldSetting(this, row);
                    match = match.NextMatch();
                }
                // Remove all the old child rows
                foreach (var pField in pFields)
                {
                    pField.Delete();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("PackageSetting/PopulatePackageFromItf: " + e.Message);
                if (pFields != null)
                {
                    foreach (var pField in _row.GetPackageFieldRows())
                    {
                        if (Array.IndexOf(pFields, pField) < 0)
                            pField.Delete();
                    }
                    _row.Name = oldName;
                    fields = oldFields;
                }
                throw;
            }
        }
        /// <summary>
        /// Returns the collection of attributes for this object.
        /// </summary>
        /// <returns>An <see cref="AttributeCollection"/> that provides the extensible attributes for this object. Returns an empty collection if there are no extensible attributes for this object.</returns>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        /// <summary>
        /// Returns the class name for this object.
        /// </summary>
        /// <returns>A <see cref="string"/> containing the class name of the object, or null if the class does not have a name. </returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        /// <summary>
        /// Returns the name for this object.
        /// </summary>
        /// <returns>A <see cref="string"/> containing the name of the object, or null if the object does not have a name. </returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        /// <summary>
        /// Returns a type converter for this object.
        /// </summary>
        /// <returns>A <see cref="TypeConverter"/> that is the converter for this object, or null if there is no <see cref="TypeConverter"/> for this object.</returns>
        public TypeConverter GetConverter()
        {
            return null;
        }
        /// <summary>
        /// Returns the default event for this object.
        /// </summary>
        /// <returns>An <see cref="EventDescriptor"/> that represents the default event for this object, or null if this object does not have events.</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }
        /// <summary>
        /// Returns the default property for this object.
        /// </summary>
        /// <returns>A <see cref="PropertyDescriptor"/> that represents the default property for this object, or null if this object does not have properties.</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }
        /// <summary>
        /// Returns an editor of the specified type for this object.
        /// </summary>
        /// <param name="editorBaseType">A <see cref="Type"/> that represents the editor for this object.</param>
        /// <returns>An <see cref="Object"/> of the specified type that is the editor for this object, or null if the editor cannot be found.</returns>
        public object GetEditor(Type editorBaseType)
        {
            return null;
        }
        /// <summary>
        /// Returns the events for this instance of a component using the specified attribute array as a filter.
        /// </summary>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that is used as a filter.</param>
        /// <returns>An <see cref="EventDescriptorCollection"/> that represents the filtered events for this component instance.</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        /// <summary>
        /// Returns the events for this instance of a component.
        /// </summary>
        /// <returns>An <see cref="EventDescriptorCollection"/> that represents the events for this component instance.</returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, null, true);
        }
        /// <summary>
        /// Returns the properties for this instance of a component using the attribute array as a filter.
        /// </summary>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that is used as a filter.</param>
        /// <returns>A <see cref="PropertyDescriptorCollection"/> that represents the filtered properties for this component instance.</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Swaps the reflected Import property for a FileInfoDescriptor so the grid offers a
            // file dialog for it. The replacement is appended last and is not checked against the
            // attribute filter.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, attributes, true);
            List<PropertyDescriptor> collection = new List<PropertyDescriptor>();
            foreach (var prop in props)
            {
                // This name must equal both the property name and the FileInfoDescriptor name, or
                // the string property shows alongside the file descriptor.
                if (((PropertyDescriptor)prop).Name != "Import")
                    collection.Add((PropertyDescriptor)prop);
            }
            collection.Add(new FileInfoDescriptor());
            // Convert the list of PropertyDescriptors to a collection that the
            // ICustomTypeDescriptor can use, and return it.
            return new PropertyDescriptorCollection(collection.ToArray());
        }
        /// <summary>
        /// Returns the properties for this instance of a component.
        /// </summary>
        /// <returns>A <see cref="PropertyDescriptorCollection"/> that represents the properties for this component instance.</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[] { });
        }
        /// <summary>
        /// Returns an object that contains the property described by the specified property descriptor.
        /// </summary>
        /// <param name="pd">A <see cref="PropertyDescriptor"/> that represents the property whose owner is to be found.</param>
        /// <returns>An <see cref="Object"/> that represents the owner of the specified property.</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }

    class PackageConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            string s = string.Empty;
            // Only the exact type gets the numbered caption. Any other value shows "Package", and
            // a null value throws NullReferenceException.
            if (value.GetType() == typeof(PackageSetting))
            {
                PackageSetting ps = (PackageSetting)value;
                // A package without a row is shown as "Package [-1]".
                s = string.Format("Package [{0}]", ps.Index);
            }
            else
                s = "Package";
            return s;
        }
    }

    class FieldArrayConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is PackageFieldSetting[])
            {
                return CollectionLabels.FieldCollectionLabel;
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
