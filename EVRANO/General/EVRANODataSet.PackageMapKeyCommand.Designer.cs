namespace EVRANO.General {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class EVRANODataSet : global::System.Data.DataSet {
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SheetRow : global::System.Data.DataRow {

            private SheetDataTable tableSheet;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SheetRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSheet = ((SheetDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    try {
                        return ((int)(this[this.tableSheet.IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID\' in table \'Sheet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSheet.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableSheet.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Sheet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSheet.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDNull() {
                return this.IsNull(this.tableSheet.IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDNull() {
                this[this.tableSheet.IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableSheet.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableSheet.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRangeRow[] GetDataRangeRows() {
                return ((DataRangeRow[])(this.GetChildRows(this.Table.ChildRelations["Sheet_DataRange"])));
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PackageMapDataTable : global::System.Data.DataTable {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnDataRangeID;

            private global::System.Data.DataColumn columnPackageID;

            private global::System.Data.DataColumn columnType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PackageMapDataTable() {
                this.TableName = "PackageMap";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataRangeIDColumn {
                get {
                    return this.columnDataRangeID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PackageIDColumn {
                get {
                    return this.columnPackageID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PackageMapRow AddPackageMapRow(DataRangeRow parentDataRangeRowByDataRange_DataMap, int PackageID, byte Type) {
                PackageMapRow rowPackageMapRow = ((PackageMapRow)(this.NewRow()));
                rowPackageMapRow.ItemArray = new object[] {
                        null,
                        parentDataRangeRowByDataRange_DataMap[0],
                        PackageID,
                        Type};
                this.Rows.Add(rowPackageMapRow);
                return rowPackageMapRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnDataRangeID = new global::System.Data.DataColumn("DataRangeID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataRangeID);
                this.columnPackageID = new global::System.Data.DataColumn("PackageID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPackageID);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PackageMapRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PackageMapRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PackageMapRow : global::System.Data.DataRow {
            
            private PackageMapDataTable tablePackageMap;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PackageMapRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePackageMap = ((PackageMapDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    try {
                        return ((int)(this[this.tablePackageMap.IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ID\' in table \'PackageMap\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageMap.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataRangeID {
                get {
                    try {
                        return ((int)(this[this.tablePackageMap.DataRangeIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataRangeID\' in table \'PackageMap\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageMap.DataRangeIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PackageID {
                get {
                    try {
                        return ((int)(this[this.tablePackageMap.PackageIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PackageID\' in table \'PackageMap\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageMap.PackageIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Type {
                get {
                    try {
                        return ((byte)(this[this.tablePackageMap.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'PackageMap\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageMap.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRangeRow DataRangeRow {
                get {
                    return ((DataRangeRow)(this.GetParentRow(this.Table.ParentRelations["DataRange_DataMap"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["DataRange_DataMap"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDNull() {
                return this.IsNull(this.tablePackageMap.IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDNull() {
                this[this.tablePackageMap.IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataRangeIDNull() {
                return this.IsNull(this.tablePackageMap.DataRangeIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataRangeIDNull() {
                this[this.tablePackageMap.DataRangeIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPackageIDNull() {
                return this.IsNull(this.tablePackageMap.PackageIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPackageIDNull() {
                this[this.tablePackageMap.PackageIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tablePackageMap.TypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tablePackageMap.TypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public MappingRow[] GetMappingRows() {
                return ((MappingRow[])(this.GetChildRows(this.Table.ChildRelations["PackageMap_Mapping"])));
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class KeyDataTable : global::System.Data.DataTable {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnIndex;

            private global::System.Data.DataColumn columnDataRangeID;

            private global::System.Data.DataColumn columnHotKey;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public KeyDataTable() {
                this.TableName = "Key";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataRangeIDColumn {
                get {
                    return this.columnDataRangeID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HotKeyColumn {
                get {
                    return this.columnHotKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public KeyRow AddKeyRow(string Name, short Index, DataRangeRow parentDataRangeRowByDataRange_Key, int HotKey) {
                KeyRow rowKeyRow = ((KeyRow)(this.NewRow()));
                rowKeyRow.ItemArray = new object[] {
                        null,
                        Name,
                        Index,
                        parentDataRangeRowByDataRange_Key[0],
                        HotKey};
                this.Rows.Add(rowKeyRow);
                return rowKeyRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnDataRangeID = new global::System.Data.DataColumn("DataRangeID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataRangeID);
                this.columnHotKey = new global::System.Data.DataColumn("HotKey", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHotKey);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnIndex.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new KeyRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(KeyRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class KeyRow : global::System.Data.DataRow {
            
            private KeyDataTable tableKey;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal KeyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableKey = ((KeyDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    return ((int)(this[this.tableKey.IDColumn]));
                }
                set {
                    this[this.tableKey.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableKey.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Key\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKey.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Index {
                get {
                    return ((short)(this[this.tableKey.IndexColumn]));
                }
                set {
                    this[this.tableKey.IndexColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataRangeID {
                get {
                    try {
                        return ((int)(this[this.tableKey.DataRangeIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataRangeID\' in table \'Key\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKey.DataRangeIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HotKey {
                get {
                    try {
                        return ((int)(this[this.tableKey.HotKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HotKey\' in table \'Key\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableKey.HotKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRangeRow DataRangeRow {
                get {
                    return ((DataRangeRow)(this.GetParentRow(this.Table.ParentRelations["DataRange_Key"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["DataRange_Key"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableKey.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableKey.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataRangeIDNull() {
                return this.IsNull(this.tableKey.DataRangeIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataRangeIDNull() {
                this[this.tableKey.DataRangeIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHotKeyNull() {
                return this.IsNull(this.tableKey.HotKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHotKeyNull() {
                this[this.tableKey.HotKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CommandRow[] GetCommandRows() {
                return ((CommandRow[])(this.GetChildRows(this.Table.ChildRelations["Key_Command"])));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CommandRow : global::System.Data.DataRow {
            
            private CommandDataTable tableCommand;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CommandRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCommand = ((CommandDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    return ((int)(this[this.tableCommand.IDColumn]));
                }
                set {
                    this[this.tableCommand.IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int KeyID {
                get {
                    try {
                        return ((int)(this[this.tableCommand.KeyIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'KeyID\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.KeyIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Index {
                get {
                    try {
                        return ((short)(this[this.tableCommand.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.IndexColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PortID {
                get {
                    try {
                        return ((int)(this[this.tableCommand.PortIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PortID\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.PortIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Type {
                get {
                    try {
                        return ((short)(this[this.tableCommand.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HeaderID1 {
                get {
                    try {
                        return ((int)(this[this.tableCommand.HeaderID1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderID1\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.HeaderID1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Sort1 {
                get {
                    try {
                        return ((byte)(this[this.tableCommand.Sort1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Sort1\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.Sort1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HeaderID2 {
                get {
                    try {
                        return ((int)(this[this.tableCommand.HeaderID2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderID2\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.HeaderID2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Sort2 {
                get {
                    try {
                        return ((byte)(this[this.tableCommand.Sort2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Sort2\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.Sort2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HeaderID3 {
                get {
                    try {
                        return ((int)(this[this.tableCommand.HeaderID3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderID3\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.HeaderID3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Sort3 {
                get {
                    try {
                        return ((byte)(this[this.tableCommand.Sort3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Sort3\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.Sort3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short RecordCount {
                get {
                    try {
                        return ((short)(this[this.tableCommand.RecordCountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RecordCount\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.RecordCountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HoldingTime {
                get {
                    try {
                        return ((short)(this[this.tableCommand.HoldingTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoldingTime\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    if ((value >= 1)) {
                        this[this.tableCommand.HoldingTimeColumn] = value;
                    }
                    else {
                        throw new global::System.InvalidOperationException("Please enter an integer greater than 0.");
                    }
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short SignNumber {
                get {
                    try {
                        return ((short)(this[this.tableCommand.SignNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SignNumber\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SignNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short SignDimming {
                get {
                    try {
                        return ((short)(this[this.tableCommand.SignDimmingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SignDimming\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SignDimmingColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DisplayMode {
                get {
                    try {
                        return ((short)(this[this.tableCommand.DisplayModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayMode\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DisplayModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DisplayTimes {
                get {
                    try {
                        return ((short)(this[this.tableCommand.DisplayTimesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayTimes\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DisplayTimesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DeleteSequence {
                get {
                    try {
                        return ((bool)(this[this.tableCommand.DeleteSequenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DeleteSequence\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DeleteSequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public char SourceDrive {
                get {
                    try {
                        return ((char)(this[this.tableCommand.SourceDriveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SourceDrive\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SourceDriveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SourceLibrary {
                get {
                    try {
                        return ((string)(this[this.tableCommand.SourceLibraryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SourceLibrary\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SourceLibraryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SourceSequence {
                get {
                    try {
                        return ((string)(this[this.tableCommand.SourceSequenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SourceSequence\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SourceSequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short SourceFrame {
                get {
                    try {
                        return ((short)(this[this.tableCommand.SourceFrameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SourceFrame\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.SourceFrameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public char DestinationDrive {
                get {
                    try {
                        return ((char)(this[this.tableCommand.DestinationDriveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DestinationDrive\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DestinationDriveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DestinationLibrary {
                get {
                    try {
                        return ((string)(this[this.tableCommand.DestinationLibraryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DestinationLibrary\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DestinationLibraryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DestinationSequence {
                get {
                    try {
                        return ((string)(this[this.tableCommand.DestinationSequenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DestinationSequence\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DestinationSequenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DestinationFrame {
                get {
                    try {
                        return ((short)(this[this.tableCommand.DestinationFrameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DestinationFrame\' in table \'Command\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCommand.DestinationFrameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public KeyRow KeyRow {
                get {
                    return ((KeyRow)(this.GetParentRow(this.Table.ParentRelations["Key_Command"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Key_Command"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyIDNull() {
                return this.IsNull(this.tableCommand.KeyIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyIDNull() {
                this[this.tableCommand.KeyIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIndexNull() {
                return this.IsNull(this.tableCommand.IndexColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIndexNull() {
                this[this.tableCommand.IndexColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortIDNull() {
                return this.IsNull(this.tableCommand.PortIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortIDNull() {
                this[this.tableCommand.PortIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tableCommand.TypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tableCommand.TypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderID1Null() {
                return this.IsNull(this.tableCommand.HeaderID1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderID1Null() {
                this[this.tableCommand.HeaderID1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSort1Null() {
                return this.IsNull(this.tableCommand.Sort1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSort1Null() {
                this[this.tableCommand.Sort1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderID2Null() {
                return this.IsNull(this.tableCommand.HeaderID2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderID2Null() {
                this[this.tableCommand.HeaderID2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSort2Null() {
                return this.IsNull(this.tableCommand.Sort2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSort2Null() {
                this[this.tableCommand.Sort2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderID3Null() {
                return this.IsNull(this.tableCommand.HeaderID3Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderID3Null() {
                this[this.tableCommand.HeaderID3Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSort3Null() {
                return this.IsNull(this.tableCommand.Sort3Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSort3Null() {
                this[this.tableCommand.Sort3Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRecordCountNull() {
                return this.IsNull(this.tableCommand.RecordCountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRecordCountNull() {
                this[this.tableCommand.RecordCountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHoldingTimeNull() {
                return this.IsNull(this.tableCommand.HoldingTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHoldingTimeNull() {
                this[this.tableCommand.HoldingTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSignNumberNull() {
                return this.IsNull(this.tableCommand.SignNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSignNumberNull() {
                this[this.tableCommand.SignNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSignDimmingNull() {
                return this.IsNull(this.tableCommand.SignDimmingColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSignDimmingNull() {
                this[this.tableCommand.SignDimmingColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayModeNull() {
                return this.IsNull(this.tableCommand.DisplayModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayModeNull() {
                this[this.tableCommand.DisplayModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayTimesNull() {
                return this.IsNull(this.tableCommand.DisplayTimesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayTimesNull() {
                this[this.tableCommand.DisplayTimesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeleteSequenceNull() {
                return this.IsNull(this.tableCommand.DeleteSequenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeleteSequenceNull() {
                this[this.tableCommand.DeleteSequenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceDriveNull() {
                return this.IsNull(this.tableCommand.SourceDriveColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceDriveNull() {
                this[this.tableCommand.SourceDriveColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceLibraryNull() {
                return this.IsNull(this.tableCommand.SourceLibraryColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceLibraryNull() {
                this[this.tableCommand.SourceLibraryColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceSequenceNull() {
                return this.IsNull(this.tableCommand.SourceSequenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceSequenceNull() {
                this[this.tableCommand.SourceSequenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceFrameNull() {
                return this.IsNull(this.tableCommand.SourceFrameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceFrameNull() {
                this[this.tableCommand.SourceFrameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestinationDriveNull() {
                return this.IsNull(this.tableCommand.DestinationDriveColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestinationDriveNull() {
                this[this.tableCommand.DestinationDriveColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestinationLibraryNull() {
                return this.IsNull(this.tableCommand.DestinationLibraryColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestinationLibraryNull() {
                this[this.tableCommand.DestinationLibraryColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestinationSequenceNull() {
                return this.IsNull(this.tableCommand.DestinationSequenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestinationSequenceNull() {
                this[this.tableCommand.DestinationSequenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestinationFrameNull() {
                return this.IsNull(this.tableCommand.DestinationFrameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestinationFrameNull() {
                this[this.tableCommand.DestinationFrameColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class TcpPortRowChangeEvent : global::System.EventArgs {
            
            private TcpPortRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TcpPortRowChangeEvent(TcpPortRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
        }
    }
}

#pragma warning restore 1591
