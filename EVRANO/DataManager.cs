/*
 * Builds the objects a property grid uses to edit how data packages map onto the columns of a
 * worksheet range. DataMap creates one PackageMap for each package-map row of a RangeSetting. Each
 * PackageMap holds one Mapping per mapping row, creating mapping rows for every column when none
 * exist yet. Edits made through Field, Key, Package and Type write straight into the configuration
 * dataset rows. UpdateHeaders rebuilds the mappings after the range's columns change. The
 * converter and editor classes supply the grid's display text, dropdown lists and a modal header
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using EVRANO.General;

namespace EVRANO
{
    /// <summary>
    /// Links one column (header row) to one package field, storing the choice in a mapping row. The
    /// grid labels it by its column name through MappingConverter.
    /// </summary>
    [TypeConverter(typeof(MappingConverter))]
    class Mapping
    {
        /// <summary>
        /// Dataset row that Field and Key write into. It stays null after the header-based
        /// constructor until PackageMap assigns Row.
        /// </summary>
        private EVRANODataSet.MappingRow _mappingRow  = null;
        private PackageMap _parent = null;
        private EVRANODataSet.HeaderRow _headerRow = null;
        private EVRANODataSet.PackageFieldRow _fieldRow = null;
        private bool key = false;

        /// <summary>
        /// Used when building fresh mappings: there is no mapping row yet and the field may be
        /// null. The caller assigns Row right afterwards so later Field and Key edits have a row to
        /// write to.
        /// </summary>
        public Mapping(PackageMap parent, Header header, EVRANODataSet.PackageFieldRow fieldRow)
        {
            _parent = parent;
            _headerRow = header.Row;
            _fieldRow = fieldRow;
        }

        /// <summary>
        /// The field row is resolved from the parent's PackageID. PackageMap sets its package row
        /// before creating mappings, so the lookup uses the right package.
        /// </summary>
        public Mapping(PackageMap parent, EVRANODataSet.MappingRow mappingRow)
        {
            _parent = parent;
            _mappingRow = mappingRow;
            _headerRow = mappingRow.HeaderRow;
            _fieldRow = Globals.Configuration.GetPackageFieldRow(_parent.PackageID, mappingRow.PackageFieldID);
        }

        /// <summary>
        /// The copy shares the same dataset rows, so an edit through either object changes the same
        /// data.
        /// </summary>
        public Mapping(Mapping mapping)
        {
            _parent = mapping._parent;
            _mappingRow = mapping._mappingRow;
            _headerRow = mapping._headerRow;
            _fieldRow = mapping._fieldRow;
        }

        [Browsable(false)]
        public EVRANODataSet.MappingRow Row 
        {
            // Only a field id above -1 triggers a field lookup. Any other id leaves the current
            // field row as it was, which may be null, so Field then reads empty.
            set
            {
                _mappingRow = value;
                if (_mappingRow != null)
                {
                    if (_mappingRow.PackageFieldID > -1)
                    {
                        _fieldRow = Globals.Configuration.GetPackageFieldRow(_parent.PackageID, _mappingRow.PackageFieldID);
                    }
                }
            }
            get
            {
                return _mappingRow;
            }
        }

        [Browsable(false)]
        public PackageMap Parent
        {
            get
            {
                return _parent;
            }
        }

        [Browsable(false)]
        public string Header
        {
            get
            {
                if (_headerRow != null)
                {
                    return _headerRow.Name;
                }
                return string.Empty;
            }
            set {}
        }

        [TypeConverter(typeof(PackageFieldEnumerationConverter))]
        [Description("Each mapping guides EVRANO setting data from the defined package field into a cell of the defined column. Select the package field for this map.")]
        public string Field
        {
            get
            {
                if (_fieldRow != null)
                {
                    return _fieldRow.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
            // The name is looked up within the parent package. If nothing matches, _fieldRow
            // becomes null and Field reads empty, while the mapping row keeps its previous
            // PackageFieldID.
            set
            {
                _fieldRow = Globals.Configuration.GetPackageFieldRow(Parent.PackageID, value);
                if (_fieldRow != null)
                {
                    _mappingRow.PackageFieldID = _fieldRow.ID;
                }
            }
        }

        [DefaultValue(false)]
        public bool Key
        {
            // Key reads and writes the mapping row directly, so the value persists with the
            // dataset rather than with this object.
            get { return _mappingRow.Key; }
            set
            {
                key = value;
                _mappingRow.Key = value;
            }
        }
    }

    /// <summary>
    /// Routes one input package into the range's columns, holding one Mapping per column or per
    /// stored mapping row. The grid shows it as "Input Mapping".
    /// </summary>
    [TypeConverter(typeof(InputMappingConverter))]
    [Description("Each mapping guides EVRANO setting data from the defined package field into a cell of the defined column. Select the column for this map.")]
    class PackageMap
    {
        private MappingType type;
        private Mapping[] mappings;
        private EVRANODataSet.PackageMapRow _packageMapRow = null;
        private EVRANODataSet.PackageRow _packageRow = null;
        private RangeSetting _dataRangeSetting = null;

        public PackageMap(RangeSetting dataRangeSetting, EVRANODataSet.PackageMapRow packageMapRow)
        {
            _dataRangeSetting = dataRangeSetting;
            _packageMapRow = packageMapRow;

            // Resolved before any Mapping is built, because the Mapping constructors need
            // PackageID to find field rows.
            _packageRow = Globals.Configuration.GetPackageRow(packageMapRow.PackageID);

            int ndx = 0;
            // Existing child rows are read through the "PackageMap_Mapping" relation, and the
            // mapping order follows the order of these rows.
            EVRANODataSet.MappingRow[] mappingRows = (EVRANODataSet.MappingRow[])packageMapRow.GetChildRows("PackageMap_Mapping");
            if (mappingRows.Length > 0)
            {
                mappings = new Mapping[mappingRows.Length];
                foreach (EVRANODataSet.MappingRow row in mappingRows)
                {
                    Mapping map = new Mapping(this, row);
                    mappings[ndx++] = map;
                }
            }
            else
            {
                // With no stored rows, one mapping row is added per column. For example, a range
                // with 3 columns gets 3 new rows and 3 mappings with no field row.
                mappings = new Mapping[_dataRangeSetting.Columns.Length];
                foreach (Header column in _dataRangeSetting.Columns)
                {
                    Mapping map = new Mapping(this, column, null);
                    map.Row = Globals.Configuration.AddMappingRow(_packageMapRow, column.Row);
                    mappings[ndx++] = map;
                }
            }
        }

        [Browsable(false)]
        public EVRANODataSet.PackageMapRow Row
        {
            get
            {
                return _packageMapRow;
            }
            set
            {
                _packageMapRow = value;
            }
        }

        [Browsable(false)]
        public int PackageID
        {
            get
            {
                // -1 signals no package; Mapping passes this value to its field lookups.
                if (_packageRow != null) return _packageRow.ID;
                return -1;
            }
        }

        [TypeConverter(typeof(PackageEnumerationConverter))]
        [Description("You can route data of an input data package to the current worksheet and map data fields of the package to particular columns. Select the package to set up the mapping.")]
        [Category("Mapping")]
        public string Package
        {
            // An unknown name sets _packageRow to null, so Package reads "" and PackageID reads
            // -1, but the map row keeps its old PackageID.
            set
            {
                _packageRow = Globals.Configuration.GetPackageRow(value);
                if (_packageRow != null)
                {
                    _packageMapRow.PackageID = _packageRow.ID;
                }
            }
            get
            {
                if (_packageRow != null) return _packageRow.Name;
                return "";
            }
        }

        [Category("Mapping")]
        [Description("There are two ways for EVRANO to wire data from an input package to the current worksheet: mapping and overwriting. For mapping, EVRANO will find a data row on the current worksheet based on the defined key, populate data cell(s) of the row; for overwriting, EVRANO will populate data from the input package to the selected row if there is a valid selection.")]
        public MappingType Type 
        {
            // Stored as a byte in the map row when one exists; the local field is used only when
            // there is no row.
            set
            {
                if (_packageMapRow != null)
                {
                    _packageMapRow.Type = (byte)value;
                }
                else
                {
                    type = value;
                }
            }
            get
            {
                if (_packageMapRow != null)
                {
                    return (MappingType)_packageMapRow.Type;
                }
                return type;
            }
        }

        [TypeConverter(typeof(GeneralArrayConverter))]
        [Description("The mapping list matches the column list. You can set up a mapping for each column.")]
        [Category("Mapping")]
        public Mapping[] Mappings
        {
            get { return mappings; }
        }

        /// <summary>
        /// Rebuilds the mappings to match the current columns, reusing each column's existing
        /// mapping row and adding one where it is missing. Rows for columns that are no longer
        /// present get no Mapping.
        /// </summary>
        internal void UpdateHeaders()
        {
            try
            {
                mappings = null;

                int ndx = 0;
                mappings = new Mapping[_dataRangeSetting.Columns.Length];

                // For example, columns A, B and C where only A and B have rows: A and B reuse
                // their rows, C gets a new one, and the array length is 3.
                foreach (Header column in _dataRangeSetting.Columns)
                {
                    Mapping map = new Mapping(this, column, null);
                    map.Row = Globals.Configuration.GetMappingRow(_packageMapRow, column.Row);
                    if (map.Row == null)
                    {
                        map.Row = Globals.Configuration.AddMappingRow(_packageMapRow, column.Row);
                    }
                    mappings[ndx++] = map;
                }
            }
            catch (System.Exception ex)
            {
                // On an exception the message is traced. The new array keeps its full length, with
                // null slots after the column that failed.
                Trace.WriteLine("PackageMap/UpdateHeaders: " + ex.Message);
            }
        }

    }

    class MappingConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is Mapping)
            {
                Mapping map = (Mapping)value;
                // The grid text for a collapsed mapping is its column name, or empty when there is
                // no header row.
                return map.Header;
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }

    class InputMappingConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is PackageMap)
            {
                return "Input Mapping";
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }


    public class PackageEnumerationConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // Dropdown of package names from the configuration. If an exception occurs, null
                // is returned after tracing.
                ArrayList packages = Globals.Configuration.GetPackageList();
                return new TypeConverter.StandardValuesCollection(packages.ToArray());
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("PackageEnumerationConverter/StandardValuesCollection: " + ex.Message);
            }

            return null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Non-exclusive, so the grid also accepts typed text that is not in the list.
            return false;
        }
    }

    public class PackageFieldEnumerationConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                // The instance being edited is the Mapping, and fields are listed for its parent
                // package, looked up by name.
                Mapping map = (Mapping)context.Instance;
                ArrayList fields = Globals.Configuration.GetPackageFieldList(map.Parent.Package);
                return new TypeConverter.StandardValuesCollection(fields.ToArray()); 
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("HeaderEnumerationConverter/StandardValuesCollection: " + ex.Message);
            }

            return null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }

    class DataMap
    {
        private RangeSetting parent = null;
        private List<PackageMap> maps;

        /// <summary>
        /// A null setting leaves maps null, so Maps returns null.
        /// </summary>
        public DataMap(RangeSetting setting)
        {
            parent = setting;

            if(parent != null) 
            {
                // One PackageMap per package-map row of the range's row, each built with the same
                // range setting.
                EVRANODataSet.PackageMapRow[] packageMapRows = parent.Row.GetPackageMapRows();
                maps = new List<PackageMap>();
                foreach(EVRANODataSet.PackageMapRow row in packageMapRows) 
                {
                    maps.Add(new PackageMap(setting, row));
                }
            }
        }

        public RangeSetting Parent 
        {
            get { return parent; }
        }

        public List<PackageMap> Maps 
        {
            set 
            {
                maps = value;
            }
            get 
            {
                return maps;
            }
        }

        /// <summary>
        /// Passes a column change on to every package map so each one rebuilds its mappings.
        /// </summary>
        internal void UpdateHeaders() 
        {
            foreach (PackageMap map in maps) 
            {
                map.UpdateHeaders();
            }
        }
    }

    class DataMapConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destType)
        {
            // Returns the same fixed text whatever the value or destination type.
            return "Package Mapping Collection";
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }

    /// <summary>
    /// Shows an array property as its items, each expandable in the grid.
    /// </summary>
    class GeneralArrayConverter : ArrayConverter
    {
    }

    class HeaderConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is Header)
            {
                return ((Header)value).Title;
            }

            return base.ConvertTo(context, culture, value, destType);
        }
    }

    /// <summary>
    /// Modal grid editor for a Header array, backed by the HeaderConfig dialog.
    /// </summary>
    class HeaderEditor : UITypeEditor
    {
        public HeaderEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            Header[] headers = (Header[])value;

            // First, determine whether a context value or a provider of services
            // are available.
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                // Next, use the provider to obtain an IWindowsFormsEditorService
                // object.
                IWindowsFormsEditorService service =
                    (IWindowsFormsEditorService)provider.GetService(
                    typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    // The dialog opens only when the grid supplies an editor service and an
                    // instance.
                    HeaderConfig.Execute(headers);
                }
            }
            // The result always comes from HeaderConfig.Headers, whether or not the dialog was
            // shown.
            return HeaderConfig.Headers;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            // Modal style requires an instance; otherwise the base style applies.
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }

}
