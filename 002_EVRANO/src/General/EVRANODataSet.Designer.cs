namespace EVRANO.General {
    public partial class EVRANODataSet : global::System.Data.DataSet {
        public partial class UdpPortDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            public event UdpPortRowChangeEventHandler UdpPortRowDeleted
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.t = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Combine(this.t, value)));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.t = ((UdpPortRowChangeEventHandler)(global::System.Delegate.Remove(this.t, value)));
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
                if ((this.q != null)) {
                    this.q(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.p != null)) {
                    this.p(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.t != null)) {
                    this.t(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.r != null)) {
                    this.r(this, new UdpPortRowChangeEvent(((UdpPortRow)(e.Row)), e.Action));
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
    }
}
#pragma warning restore 1591
