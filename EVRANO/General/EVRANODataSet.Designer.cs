namespace EVRANO.General {
    public partial class EVRANODataSet : global::System.Data.DataSet {
        private TcpPortDataTable tableTcpPort;
        
        private UdpPortDataTable tableUdpPort;
        
        private SerialPortDataTable tableSerialPort;
        
        private DataRangeDataTable tableDataRange;
        
        private PortDataTable tablePort;
        
        private PackageDataTable tablePackage;
        
        private PackageFieldDataTable tablePackageField;
        
        private PackageSuiteDataTable tablePackageSuite;
        
        private HeaderDataTable tableHeader;
        
        private MappingDataTable tableMapping;
        
        private SheetDataTable tableSheet;
        
        private PackageMapDataTable tablePackageMap;
        
        private KeyDataTable tableKey;
        
        private CommandDataTable tableCommand;
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public EVRANODataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public TcpPortDataTable TcpPort {
            get {
                return this.tableTcpPort;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public UdpPortDataTable UdpPort {
            get {
                return this.tableUdpPort;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public SerialPortDataTable SerialPort {
            get {
                return this.tableSerialPort;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public DataRangeDataTable DataRange {
            get {
                return this.tableDataRange;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PortDataTable Port {
            get {
                return this.tablePort;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PackageDataTable Package {
            get {
                return this.tablePackage;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PackageFieldDataTable PackageField {
            get {
                return this.tablePackageField;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PackageSuiteDataTable PackageSuite {
            get {
                return this.tablePackageSuite;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public HeaderDataTable Header {
            get {
                return this.tableHeader;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public MappingDataTable Mapping {
            get {
                return this.tableMapping;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public SheetDataTable Sheet {
            get {
                return this.tableSheet;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PackageMapDataTable PackageMap {
            get {
                return this.tablePackageMap;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public KeyDataTable Key {
            get {
                return this.tableKey;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public CommandDataTable Command {
            get {
                return this.tableCommand;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitClass() {
            this.DataSetName = "EVRANODataSet";
            this.Namespace = "http://tempuri.org/EVRANODataSet.xsd";
            this.tableTcpPort = new TcpPortDataTable();
            base.Tables.Add(this.tableTcpPort);
            this.tableUdpPort = new UdpPortDataTable();
            base.Tables.Add(this.tableUdpPort);
            this.tableSerialPort = new SerialPortDataTable();
            base.Tables.Add(this.tableSerialPort);
            this.tableDataRange = new DataRangeDataTable();
            base.Tables.Add(this.tableDataRange);
            this.tablePort = new PortDataTable();
            base.Tables.Add(this.tablePort);
            this.tablePackage = new PackageDataTable();
            base.Tables.Add(this.tablePackage);
            this.tablePackageField = new PackageFieldDataTable();
            base.Tables.Add(this.tablePackageField);
            this.tablePackageSuite = new PackageSuiteDataTable();
            base.Tables.Add(this.tablePackageSuite);
            this.tableHeader = new HeaderDataTable();
            base.Tables.Add(this.tableHeader);
            this.tableMapping = new MappingDataTable();
            base.Tables.Add(this.tableMapping);
            this.tableSheet = new SheetDataTable();
            base.Tables.Add(this.tableSheet);
            this.tablePackageMap = new PackageMapDataTable();
            base.Tables.Add(this.tablePackageMap);
            this.tableKey = new KeyDataTable();
            base.Tables.Add(this.tableKey);
            this.tableCommand = new CommandDataTable();
            base.Tables.Add(this.tableCommand);
            // Each relation also adds a foreign-key constraint: deleting a row deletes its child
            // rows, and accepting or rejecting a row's changes does the same to its children.
            // Columns that hold -1 for "none" (Port.SuiteID, DataRange.PortID, Command.PortID and
            // HeaderID1-3, Mapping.PackageFieldID, PackageMap.PackageID) are in no relation.
            this.Relations.Add("Port_SerialPort", this.tablePort.IDColumn, this.tableSerialPort.PortIDColumn);
            this.Relations.Add("Port_TcpPort", this.tablePort.IDColumn, this.tableTcpPort.PortIDColumn);
            this.Relations.Add("Port_UdpPort", this.tablePort.IDColumn, this.tableUdpPort.PortIDColumn);
            this.Relations.Add("Sheet_DataRange", this.tableSheet.IDColumn, this.tableDataRange.SheetIDColumn);
            this.Relations.Add("DataRange_Column", this.tableDataRange.IDColumn, this.tableHeader.DataRangeIDColumn);
            this.Relations.Add("DataRange_DataMap", this.tableDataRange.IDColumn, this.tablePackageMap.DataRangeIDColumn);
            this.Relations.Add("DataRange_Key", this.tableDataRange.IDColumn, this.tableKey.DataRangeIDColumn);
            this.Relations.Add("Key_Command", this.tableKey.IDColumn, this.tableCommand.KeyIDColumn);
            this.Relations.Add("PackageMap_Mapping", this.tablePackageMap.IDColumn, this.tableMapping.PackageMapIDColumn);
            this.Relations.Add("Header_Mapping", this.tableHeader.IDColumn, this.tableMapping.HeaderIDColumn);
            this.Relations.Add("PackageSuite_Package", this.tablePackageSuite.IDColumn, this.tablePackage.SuiteIDColumn);
            this.Relations.Add("Package_PackageField", this.tablePackage.IDColumn, this.tablePackageField.PackageIDColumn);
            foreach (global::System.Data.DataRelation relation in this.Relations) {
                relation.ChildKeyConstraint.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            }
        }
        
        public partial class UdpPortDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPortID;

            private global::System.Data.DataColumn columnPort;

            private global::System.Data.DataColumn columnAddress;

            private UdpPortRowChangeEventHandler udpPortRowChangingEvent;

            private UdpPortRowChangeEventHandler udpPortRowChangedEvent;

            private UdpPortRowChangeEventHandler udpPortRowDeletingEvent;

            private UdpPortRowChangeEventHandler udpPortRowDeletedEvent;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public UdpPortDataTable() {
                this.TableName = "UdpPort";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PortIDColumn {
                get {
                    return this.columnPortID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PortColumn {
                get {
                    return this.columnPort;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }

            public event UdpPortRowChangeEventHandler UdpPortRowChanging
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.udpPortRowChangingEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Combine(this.udpPortRowChangingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.udpPortRowChangingEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Remove(this.udpPortRowChangingEvent, value)));
                }
            }

            public event UdpPortRowChangeEventHandler UdpPortRowChanged
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.udpPortRowChangedEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Combine(this.udpPortRowChangedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.udpPortRowChangedEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Remove(this.udpPortRowChangedEvent, value)));
                }
            }

            public event UdpPortRowChangeEventHandler UdpPortRowDeleting
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.udpPortRowDeletingEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Combine(this.udpPortRowDeletingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.udpPortRowDeletingEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Remove(this.udpPortRowDeletingEvent, value)));
                }
            }


            public event UdpPortRowChangeEventHandler UdpPortRowDeleted
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.udpPortRowDeletedEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Combine(this.udpPortRowDeletedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.udpPortRowDeletedEvent = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Remove(this.udpPortRowDeletedEvent, value)));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddUdpPortRow(UdpPortRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public UdpPortRow AddUdpPortRow(PortRow parentPortRowByPort_UdpPort, int Port, string Address) {
                UdpPortRow rowUdpPortRow = ((UdpPortRow)(this.NewRow()));
                rowUdpPortRow.ItemArray = new object[] {
                        parentPortRowByPort_UdpPort[0],
                        Port,
                        Address};
                this.Rows.Add(rowUdpPortRow);
                return rowUdpPortRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public UdpPortRow FindByPortID(int PortID) {
                return ((UdpPortRow)(this.Rows.Find(new object[] {
                            PortID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                UdpPortDataTable cln = ((UdpPortDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new UdpPortDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnPortID = base.Columns["PortID"];
                this.columnPort = base.Columns["Port"];
                this.columnAddress = base.Columns["Address"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnPortID = new global::System.Data.DataColumn("PortID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortID);
                this.columnPort = new global::System.Data.DataColumn("Port", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPort);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPortID}, true));
                this.columnPortID.AllowDBNull = false;
                this.columnPortID.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public UdpPortRow NewUdpPortRow() {
                return ((UdpPortRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UdpPortRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(UdpPortRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.udpPortRowChangedEvent != null)) {
                    this.udpPortRowChangedEvent(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.udpPortRowChangingEvent != null)) {
                    this.udpPortRowChangingEvent(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.udpPortRowDeletedEvent != null)) {
                    this.udpPortRowDeletedEvent(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.udpPortRowDeletingEvent != null)) {
                    this.udpPortRowDeletingEvent(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemoveUdpPortRow(UdpPortRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                EVRANODataSet ds = new EVRANODataSet();
                xs.Add(ds.GetSchemaSerializable());
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "UdpPortDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class SerialPortDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPortID;
            
            private global::System.Data.DataColumn columnParity;
            
            private global::System.Data.DataColumn columnDataBits;
            
            private global::System.Data.DataColumn columnPort;
            
            private global::System.Data.DataColumn columnBaudRate;

            private SerialPortRowChangeEventHandler serialPortRowChangingEvent;
            
            private SerialPortRowChangeEventHandler serialPortRowChangedEvent;
            
            private SerialPortRowChangeEventHandler serialPortRowDeletingEvent;
            
            private SerialPortRowChangeEventHandler serialPortRowDeletedEvent;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SerialPortDataTable() {
                this.TableName = "SerialPort";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal SerialPortDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected SerialPortDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PortIDColumn {
                get {
                    return this.columnPortID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn ParityColumn {
                get {
                    return this.columnParity;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn DataBitsColumn {
                get {
                    return this.columnDataBits;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PortColumn {
                get {
                    return this.columnPort;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn BaudRateColumn {
                get {
                    return this.columnBaudRate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SerialPortRow this[int index] {
                get {
                    return ((SerialPortRow)(this.Rows[index]));
                }
            }
            
            public event SerialPortRowChangeEventHandler SerialPortRowChanging {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.serialPortRowChangingEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Combine(this.serialPortRowChangingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.serialPortRowChangingEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Remove(this.serialPortRowChangingEvent, value)));
                }
            }
            
            public event SerialPortRowChangeEventHandler SerialPortRowChanged {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.serialPortRowChangedEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Combine(this.serialPortRowChangedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.serialPortRowChangedEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Remove(this.serialPortRowChangedEvent, value)));
                }
            }
            
            public event SerialPortRowChangeEventHandler SerialPortRowDeleting {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.serialPortRowDeletingEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Combine(this.serialPortRowDeletingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.serialPortRowDeletingEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Remove(this.serialPortRowDeletingEvent, value)));
                }
            }
            
            public event SerialPortRowChangeEventHandler SerialPortRowDeleted {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.serialPortRowDeletedEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Combine(this.serialPortRowDeletedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.serialPortRowDeletedEvent = ((SerialPortRowChangeEventHandler)(global::System.Delegate.Remove(this.serialPortRowDeletedEvent, value)));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddSerialPortRow(SerialPortRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SerialPortRow AddSerialPortRow(PortRow parentPortRowByPort_SerialPort, string Parity, string DataBits, string Port, int BaudRate) {
                SerialPortRow rowSerialPortRow = ((SerialPortRow)(this.NewRow()));
                rowSerialPortRow.ItemArray = new object[] {
                        parentPortRowByPort_SerialPort[0],
                        Parity,
                        DataBits,
                        Port,
                        BaudRate};
                this.Rows.Add(rowSerialPortRow);
                return rowSerialPortRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                SerialPortDataTable cln = ((SerialPortDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SerialPortDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnPortID = base.Columns["PortID"];
                this.columnParity = base.Columns["Parity"];
                this.columnDataBits = base.Columns["DataBits"];
                this.columnPort = base.Columns["Port"];
                this.columnBaudRate = base.Columns["BaudRate"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnPortID = new global::System.Data.DataColumn("PortID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortID);
                this.columnParity = new global::System.Data.DataColumn("Parity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParity);
                this.columnDataBits = new global::System.Data.DataColumn("DataBits", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataBits);
                this.columnPort = new global::System.Data.DataColumn("Port", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPort);
                this.columnBaudRate = new global::System.Data.DataColumn("BaudRate", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBaudRate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPortID}, false));
                this.columnPortID.AllowDBNull = false;
                this.columnPortID.Unique = true;
                this.columnParity.AllowDBNull = false;
                this.columnParity.DefaultValue = "None";
                this.columnDataBits.DefaultValue = "8 Bits";
                this.columnPort.AllowDBNull = false;
                this.columnBaudRate.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SerialPortRow NewSerialPortRow() {
                return ((SerialPortRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SerialPortRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(SerialPortRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.serialPortRowChangedEvent != null)) {
                    this.serialPortRowChangedEvent(this, new SerialPortRowChangeEvent(((SerialPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.serialPortRowChangingEvent != null)) {
                    this.serialPortRowChangingEvent(this, new SerialPortRowChangeEvent(((SerialPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.serialPortRowDeletedEvent != null)) {
                    this.serialPortRowDeletedEvent(this, new SerialPortRowChangeEvent(((SerialPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.serialPortRowDeletingEvent != null)) {
                    this.serialPortRowDeletingEvent(this, new SerialPortRowChangeEvent(((SerialPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemoveSerialPortRow(SerialPortRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                EVRANODataSet ds = new EVRANODataSet();
                xs.Add(ds.GetSchemaSerializable());
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "SerialPortDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PortDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnProtocol;
            
            private global::System.Data.DataColumn columnType;
            
            private global::System.Data.DataColumn columnFormat;
            
            private global::System.Data.DataColumn columnSuiteID;

            private PortRowChangeEventHandler portRowChangingEvent;
            
            private PortRowChangeEventHandler portRowChangedEvent;
            
            private PortRowChangeEventHandler portRowDeletingEvent;
            
            private PortRowChangeEventHandler portRowDeletedEvent;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PortDataTable() {
                this.TableName = "Port";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal PortDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected PortDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn ProtocolColumn {
                get {
                    return this.columnProtocol;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn FormatColumn {
                get {
                    return this.columnFormat;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SuiteIDColumn {
                get {
                    return this.columnSuiteID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PortRow this[int index] {
                get {
                    return ((PortRow)(this.Rows[index]));
                }
            }
            
            public event PortRowChangeEventHandler PortRowChanging {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.portRowChangingEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Combine(this.portRowChangingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.portRowChangingEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Remove(this.portRowChangingEvent, value)));
                }
            }
            
            public event PortRowChangeEventHandler PortRowChanged {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.portRowChangedEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Combine(this.portRowChangedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.portRowChangedEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Remove(this.portRowChangedEvent, value)));
                }
            }
            
            public event PortRowChangeEventHandler PortRowDeleting {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.portRowDeletingEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Combine(this.portRowDeletingEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.portRowDeletingEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Remove(this.portRowDeletingEvent, value)));
                }
            }
            
            public event PortRowChangeEventHandler PortRowDeleted {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.portRowDeletedEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Combine(this.portRowDeletedEvent, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.portRowDeletedEvent = ((PortRowChangeEventHandler)(global::System.Delegate.Remove(this.portRowDeletedEvent, value)));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddPortRow(PortRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PortRow AddPortRow(string Name, byte Protocol, byte Type, byte Format, int SuiteID) {
                PortRow rowPortRow = ((PortRow)(this.NewRow()));
                rowPortRow.ItemArray = new object[] {
                        null,
                        Name,
                        Protocol,
                        Type,
                        Format,
                        SuiteID};
                this.Rows.Add(rowPortRow);
                return rowPortRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                PortDataTable cln = ((PortDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PortDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnName = base.Columns["Name"];
                this.columnProtocol = base.Columns["Protocol"];
                this.columnType = base.Columns["Type"];
                this.columnFormat = base.Columns["Format"];
                this.columnSuiteID = base.Columns["SuiteID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnProtocol = new global::System.Data.DataColumn("Protocol", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProtocol);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnFormat = new global::System.Data.DataColumn("Format", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormat);
                this.columnSuiteID = new global::System.Data.DataColumn("SuiteID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSuiteID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, false));
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint2", new global::System.Data.DataColumn[] {
                                this.columnName}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnName.Unique = true;
                this.columnSuiteID.DefaultValue = -1;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PortRow NewPortRow() {
                return ((PortRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PortRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(PortRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.portRowChangedEvent != null)) {
                    this.portRowChangedEvent(this, new PortRowChangeEvent(((PortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.portRowChangingEvent != null)) {
                    this.portRowChangingEvent(this, new PortRowChangeEvent(((PortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.portRowDeletedEvent != null)) {
                    this.portRowDeletedEvent(this, new PortRowChangeEvent(((PortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.portRowDeletingEvent != null)) {
                    this.portRowDeletingEvent(this, new PortRowChangeEvent(((PortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemovePortRow(PortRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PortRow : global::System.Data.DataRow {

            private PortDataTable tablePort;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal PortRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePort = ((PortDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int ID {
                get {
                    return ((int)(this[this.tablePort.IDColumn]));
                }
                set {
                    this[this.tablePort.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePort.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Port\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePort.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte Protocol {
                get {
                    try {
                        return ((byte)(this[this.tablePort.ProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Protocol\' in table \'Port\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePort.ProtocolColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte Type {
                get {
                    try {
                        return ((byte)(this[this.tablePort.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'Port\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePort.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte Format {
                get {
                    try {
                        return ((byte)(this[this.tablePort.FormatColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Format\' in table \'Port\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePort.FormatColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int SuiteID {
                get {
                    try {
                        return ((int)(this[this.tablePort.SuiteIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SuiteID\' in table \'Port\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePort.SuiteIDColumn] = value;
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PackageSuiteDataTable : global::System.Data.DataTable {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageSuiteDataTable() {
                this.TableName = "PackageSuite";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageSuiteRow AddPackageSuiteRow(string Name, byte Type) {
                PackageSuiteRow rowPackageSuiteRow = ((PackageSuiteRow)(this.NewRow()));
                rowPackageSuiteRow.ItemArray = new object[] {
                        null,
                        Name,
                        Type};
                this.Rows.Add(rowPackageSuiteRow);
                return rowPackageSuiteRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PackageSuiteRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(PackageSuiteRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PackageSuiteRow : global::System.Data.DataRow {

            private PackageSuiteDataTable tablePackageSuite;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal PackageSuiteRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePackageSuite = ((PackageSuiteDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int ID {
                get {
                    return ((int)(this[this.tablePackageSuite.IDColumn]));
                }
                set {
                    this[this.tablePackageSuite.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePackageSuite.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PackageSuite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageSuite.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte Type {
                get {
                    try {
                        return ((byte)(this[this.tablePackageSuite.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'PackageSuite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageSuite.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageRow[] GetPackageRows() {
                return ((PackageRow[])(this.GetChildRows(this.Table.ChildRelations["PackageSuite_Package"])));
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PackageDataTable : global::System.Data.DataTable {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnSuiteID;

            private global::System.Data.DataColumn columnIndex;

            private global::System.Data.DataColumn columnLength;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageDataTable() {
                this.TableName = "Package";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SuiteIDColumn {
                get {
                    return this.columnSuiteID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn LengthColumn {
                get {
                    return this.columnLength;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageRow AddPackageRow(string Name, PackageSuiteRow parentPackageSuiteRowByPackageSuite_Package, short Index, short Length) {
                PackageRow rowPackageRow = ((PackageRow)(this.NewRow()));
                rowPackageRow.ItemArray = new object[] {
                        null,
                        Name,
                        parentPackageSuiteRowByPackageSuite_Package[0],
                        Index,
                        Length};
                this.Rows.Add(rowPackageRow);
                return rowPackageRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnSuiteID = new global::System.Data.DataColumn("SuiteID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSuiteID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnLength = new global::System.Data.DataColumn("Length", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLength);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PackageRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(PackageRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PackageRow : global::System.Data.DataRow {

            private PackageDataTable tablePackage;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal PackageRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePackage = ((PackageDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int ID {
                get {
                    return ((int)(this[this.tablePackage.IDColumn]));
                }
                set {
                    this[this.tablePackage.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePackage.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Package\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackage.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int SuiteID {
                get {
                    try {
                        return ((int)(this[this.tablePackage.SuiteIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SuiteID\' in table \'Package\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackage.SuiteIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public short Index {
                get {
                    try {
                        return ((short)(this[this.tablePackage.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'Package\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackage.IndexColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public short Length {
                get {
                    try {
                        return ((short)(this[this.tablePackage.LengthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Length\' in table \'Package\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackage.LengthColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageFieldRow[] GetPackageFieldRows() {
                return ((PackageFieldRow[])(this.GetChildRows(this.Table.ChildRelations["Package_PackageField"])));
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class PackageFieldDataTable : global::System.Data.DataTable {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnIndex;

            private global::System.Data.DataColumn columnPackageID;

            private global::System.Data.DataColumn columnMask;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnLength;

            private global::System.Data.DataColumn columnOffset;

            private global::System.Data.DataColumn columnValue;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageFieldDataTable() {
                this.TableName = "PackageField";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PackageIDColumn {
                get {
                    return this.columnPackageID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn MaskColumn {
                get {
                    return this.columnMask;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn LengthColumn {
                get {
                    return this.columnLength;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn OffsetColumn {
                get {
                    return this.columnOffset;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public PackageFieldRow AddPackageFieldRow(short Index, PackageRow parentPackageRowByPackage_PackageField, string Mask, string Name, short Length, short Offset, string Value) {
                PackageFieldRow rowPackageFieldRow = ((PackageFieldRow)(this.NewRow()));
                rowPackageFieldRow.ItemArray = new object[] {
                        null,
                        Index,
                        parentPackageRowByPackage_PackageField[0],
                        Mask,
                        Name,
                        Length,
                        Offset,
                        Value};
                this.Rows.Add(rowPackageFieldRow);
                return rowPackageFieldRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnPackageID = new global::System.Data.DataColumn("PackageID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPackageID);
                this.columnMask = new global::System.Data.DataColumn("Mask", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMask);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnLength = new global::System.Data.DataColumn("Length", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLength);
                this.columnOffset = new global::System.Data.DataColumn("Offset", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOffset);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, false));
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PackageFieldRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(PackageFieldRow);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PackageFieldRow : global::System.Data.DataRow {

            private PackageFieldDataTable tablePackageField;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal PackageFieldRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePackageField = ((PackageFieldDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int ID {
                get {
                    return ((int)(this[this.tablePackageField.IDColumn]));
                }
                set {
                    this[this.tablePackageField.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public short Index {
                get {
                    try {
                        return ((short)(this[this.tablePackageField.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.IndexColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int PackageID {
                get {
                    try {
                        return ((int)(this[this.tablePackageField.PackageIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PackageID\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.PackageIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Mask {
                get {
                    try {
                        return ((string)(this[this.tablePackageField.MaskColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Mask\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.MaskColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePackageField.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public short Length {
                get {
                    try {
                        return ((short)(this[this.tablePackageField.LengthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Length\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.LengthColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public short Offset {
                get {
                    try {
                        return ((short)(this[this.tablePackageField.OffsetColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Offset\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.OffsetColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tablePackageField.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'PackageField\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePackageField.ValueColumn] = value;
                }
            }
        }
    }
}
#pragma warning restore 1591
