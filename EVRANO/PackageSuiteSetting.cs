/*
 * Wraps one package suite data row for the property grid. The constructor reads the suite's child
 * rows through the "PackageSuite_Package" relation and builds one PackageSetting for each, in the
 * order the rows come back, passing itself as the parent. Name and Type read and write the row
 * directly and fall back to defaults when the row is null. The package array is built once and the
 * Packages setter only swaps it out, so later changes to the child rows are not reflected here.
 * The two converters supply the grid labels: the suite's name and a fixed collection label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// Package suite is the configurable parameter to describe the input data packages.
    /// </summary>
    [TypeConverter(typeof(PackageSuiteConverter))]
    class PackageSuiteSetting
    {
        #region private field
        /// <summary>
        /// The row that Name and Type read and write; ID and the setters fall back to defaults or
        /// do nothing when it is null.
        /// </summary>
        private EVRANODataSet.PackageSuiteRow _row;
        /// <summary>
        /// Filled once in the constructor; the Packages setter replaces it without adding, deleting
        /// or renumbering rows.
        /// </summary>
        private PackageSetting[] packages;
        #endregion
        /// <summary>
        /// Construct a new Settings/PackageSuite from the given data row.
        /// </summary>
        /// <param name="suiteRow">EVRANODataSet.PackageSuiteRow</param>
        public PackageSuiteSetting(EVRANODataSet.PackageSuiteRow suiteRow)
        {
            _row = suiteRow;
            // The cast expects GetChildRows to return an array typed as PackageRow, so the
            // relation's child table must be the package table.
            EVRANODataSet.PackageRow[] packageRows=(EVRANODataSet.PackageRow[])_row.GetChildRows("PackageSuite_Package");
            packages = new PackageSetting[packageRows.Length];
            int i = 0;
            foreach (EVRANODataSet.PackageRow packageRow in packageRows)
            {
                // Uses the two-argument constructor, which wraps an existing row; the default
                // constructor would add a new row under Globals.CurrentEditingSuite instead.
                packages[i++] = new PackageSetting(this,packageRow); 
            }
        }
        /// <summary>
        /// Gets the data row.
        /// </summary>
        [Browsable(false)]
        public EVRANODataSet.PackageSuiteRow Row
        {
            get { return _row; }
        }
        /// <summary>
        /// Gets the package suite ID.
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
                    // -1 marks a suite with no row.
                    return -1;
                }
            }
        }
        /// <summary>
        /// Gets/sets the name of the package suite.
        /// </summary>
        [Category("General"),
         Description("The name of this package suite.")]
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
        /// Gets/sets the data type of the packages in the suite.
        /// </summary>
        [Category("General"),
         Description("The data type of the packages in the suite.")]
        public PackageType Type
        {
            get 
            {
                if (_row != null)
                {
                    // The cast does not check the value: a stored 0 gives Ascii, while a stored 3
                    // gives an unnamed PackageType that the grid shows as 3.
                    return (PackageType)_row.Type;
                }
                return PackageType.Ascii;
            }
            set 
            {
                if (_row != null)
                {
                    // Stores the enum's number as a byte, e.g. Ascii is written as 0.
                    _row.Type = (byte)value;
                }    
            }
        }
        /// <summary>
        /// Gets/sets the collection of the package instances.
        /// </summary>
        [Category("General"),
         DefaultValue(CollectionLabels.PackageCollectionLabel),
         Description("An input data source may deliver multiple types of packages. This is the list of the package types in the suite."),
         TypeConverter(typeof(PackageArrayConverter))]
        public PackageSetting[] Packages
        {
            get { return packages; }
            set 
            { 
                // Only the array changes here; the PackageSetting rows keep their own Index and
                // parent.
                packages = value;
            }
        }
    }

    class PackageSuiteConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // The grid shows the suite by its Name, which is an empty string when the row is null.
            if (destType == typeof(string) && value is PackageSuiteSetting)
            {
                return ((PackageSuiteSetting)value).Name;
            }

            // Any other value or target type goes to the expandable converter's default handling.
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    class PackageArrayConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // A package array is shown as one fixed label instead of a list of its elements.
            if (destType == typeof(string) && value is PackageSetting[])
            {
                return CollectionLabels.PackageCollectionLabel;
            }

            // Other types and target types use ArrayConverter's default conversion.
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
