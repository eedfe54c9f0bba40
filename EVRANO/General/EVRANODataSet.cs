/*
 * Holds an in-memory relational cache built on System.Data. It has typed tables for commands, TCP
 * ports and data ranges, and typed rows for TCP, UDP and serial ports and for data ranges. Each
 * table builds its columns and constraints in InitClass, called from its constructor, and
 * overrides NewRowFromBuilder and GetRowType so that NewRow and row arrays give back its own row
 * class. Each typed row caches its owning table when constructed and reads and writes values
 * through that table's column properties. Getters that catch the cast failure turn a DBNull read
 * into StrongTypingException. Rows reach parent and child rows by looking up relations such as
 * Port_TcpPort, Sheet_DataRange and DataRange_Key by name, so those relations must exist in the
 * data set under exactly these names.
 */
namespace EVRANO.General {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class EVRANODataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class CommandDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            /// <summary>
            /// Each column field below is assigned when InitClass creates the column and again by
            /// InitVars, which rebinds it by name. The public ...Column properties return these
            /// references directly instead of searching Columns, so the fields must always point at
            /// this table's own columns.
            /// </summary>
            private global::System.Data.DataColumn columnID;

            /// <summary>
            /// KeyID is filled from the first column of a parent KeyRow in AddCommandRow, so it
            /// holds that row's key value rather than a number the caller picks directly.
            /// </summary>
            private global::System.Data.DataColumn columnKeyID;

            /// <summary>
            /// Index is a short column with no default, so a new row leaves it DBNull until a value
            /// is assigned or AddCommandRow supplies one.
            /// </summary>
            private global::System.Data.DataColumn columnIndex;

            private global::System.Data.DataColumn columnPortID;

            private global::System.Data.DataColumn columnType;

            /// <summary>
            /// HeaderID1 to HeaderID3 each pair with the Sort column that follows them, matching
            /// the argument order HeaderID1, Sort1, HeaderID2, Sort2 and so on in AddCommandRow.
            /// </summary>
            private global::System.Data.DataColumn columnHeaderID1;

            private global::System.Data.DataColumn columnSort1;

            private global::System.Data.DataColumn columnHeaderID2;

            private global::System.Data.DataColumn columnSort2;

            private global::System.Data.DataColumn columnHeaderID3;

            private global::System.Data.DataColumn columnSort3;

            /// <summary>
            /// RecordCount, HoldingTime, SignNumber, SignDimming, DisplayMode and DisplayTimes are
            /// all short columns with defaults set in InitClass, so each holds a number on a fresh
            /// row rather than DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnRecordCount;

            private global::System.Data.DataColumn columnHoldingTime;

            private global::System.Data.DataColumn columnSignNumber;

            private global::System.Data.DataColumn columnSignDimming;

            private global::System.Data.DataColumn columnDisplayMode;

            private global::System.Data.DataColumn columnDisplayTimes;

            /// <summary>
            /// DeleteSequence is the table's single bool column, and its default in InitClass keeps
            /// it false on a new row.
            /// </summary>
            private global::System.Data.DataColumn columnDeleteSequence;

            /// <summary>
            /// The source and destination groups mirror each other column for column: a char drive,
            /// two string columns and a short frame, in the same order in both.
            /// </summary>
            private global::System.Data.DataColumn columnSourceDrive;

            private global::System.Data.DataColumn columnSourceLibrary;

            private global::System.Data.DataColumn columnSourceSequence;

            private global::System.Data.DataColumn columnSourceFrame;

            private global::System.Data.DataColumn columnDestinationDrive;

            private global::System.Data.DataColumn columnDestinationLibrary;

            private global::System.Data.DataColumn columnDestinationSequence;

            private global::System.Data.DataColumn columnDestinationFrame;

            /// <summary>
            /// The four handler fields stay null until something subscribes. The On... overrides
            /// below test them for null before raising, and the event accessors further down add
            /// and remove handlers on them.
            /// </summary>
            private CommandRowChangeEventHandler commandRowChangingEvent;

            private CommandRowChangeEventHandler commandRowChangedEvent;

            private CommandRowChangeEventHandler commandRowDeletingEvent;

            private CommandRowChangeEventHandler commandRowDeletedEvent;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CommandDataTable() {
                // The name is set before the columns are built, so the table is known as "Command"
                // while InitClass runs. XML written from the data set uses this name as the
                // element name for each row.
                this.TableName = "Command";
                // InitClass runs between BeginInit and EndInit, so the column and constraint setup
                // is treated as one initialization of the table.
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// IDColumn and the other ...Column properties return the cached field, which is why
            /// Clone has to call InitVars: a stale field would point at a column of a different
            /// table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            /// <summary>
            /// Use KeyIDColumn to build lookups on the parent key. Its value type is int, the same
            /// as ID.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyIDColumn {
                get {
                    return this.columnKeyID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
                }
            }

            /// <summary>
            /// PortIDColumn is an int column whose default is -1, so a row added without a PortID
            /// holds -1. Filters for rows with no PortID set must test for -1, not DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortIDColumn {
                get {
                    return this.columnPortID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeaderID1Column {
                get {
                    return this.columnHeaderID1;
                }
            }

            /// <summary>
            /// The Sort columns are System.Byte, so their values range from 0 to 255. Use these
            /// properties or ColumnName rather than Caption to tell them apart.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Sort1Column {
                get {
                    return this.columnSort1;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeaderID2Column {
                get {
                    return this.columnHeaderID2;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Sort2Column {
                get {
                    return this.columnSort2;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeaderID3Column {
                get {
                    return this.columnHeaderID3;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Sort3Column {
                get {
                    return this.columnSort3;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RecordCountColumn {
                get {
                    return this.columnRecordCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HoldingTimeColumn {
                get {
                    return this.columnHoldingTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SignNumberColumn {
                get {
                    return this.columnSignNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SignDimmingColumn {
                get {
                    return this.columnSignDimming;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DisplayModeColumn {
                get {
                    return this.columnDisplayMode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DisplayTimesColumn {
                get {
                    return this.columnDisplayTimes;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeleteSequenceColumn {
                get {
                    return this.columnDeleteSequence;
                }
            }

            /// <summary>
            /// SourceDriveColumn stores one char, such as the default 'C', not a path string.
            /// DestinationDriveColumn has the same type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceDriveColumn {
                get {
                    return this.columnSourceDrive;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceLibraryColumn {
                get {
                    return this.columnSourceLibrary;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceSequenceColumn {
                get {
                    return this.columnSourceSequence;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceFrameColumn {
                get {
                    return this.columnSourceFrame;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DestinationDriveColumn {
                get {
                    return this.columnDestinationDrive;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DestinationLibraryColumn {
                get {
                    return this.columnDestinationLibrary;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DestinationSequenceColumn {
                get {
                    return this.columnDestinationSequence;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DestinationFrameColumn {
                get {
                    return this.columnDestinationFrame;
                }
            }

            /// <summary>
            /// The accessors are synchronized, so subscribing and unsubscribing from several
            /// threads cannot lose a handler; raising the event is not covered by that lock.
            /// </summary>
            public event CommandRowChangeEventHandler CommandRowChanging {
                // Synchronized on an instance accessor locks the table object itself. Other code
                // that locks on this table can therefore delay subscribing or unsubscribing until
                // it releases that lock.
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Delegate combination builds a new delegate and stores it back in the field.
                    // A handler list already read by OnRowChanging is not altered by a later
                    // subscription.
                    this.commandRowChangingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Removing a handler that was never added leaves the field as it was. Removing
                    // the last handler sets the field back to null, which the null checks in the
                    // overrides rely on.
                    this.commandRowChangingEvent -= value;
                }
            }
            
            /// <summary>
            /// Backed by the commandRowChangedEvent field, which OnRowChanged invokes after the base event.
            /// </summary>
            public event CommandRowChangeEventHandler CommandRowChanged {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.commandRowChangedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.commandRowChangedEvent -= value;
                }
            }
            
            /// <summary>
            /// Backed by commandRowDeletingEvent, invoked from OnRowDeleting while the row can still be read.
            /// </summary>
            public event CommandRowChangeEventHandler CommandRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Subscribing here is locked on the table like the other typed events.
                    // Handlers receive the row together with the Delete action.
                    this.commandRowDeletingEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.commandRowDeletingEvent -= value;
                }
            }
            
            /// <summary>
            /// Backed by commandRowDeletedEvent, invoked from OnRowDeleted after the row is marked deleted, so its
            /// current values can no longer be read.
            /// </summary>
            public event CommandRowChangeEventHandler CommandRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Handlers registered here run after those attached to the table's base
                    // RowDeleted event, because OnRowDeleted calls the base first.
                    this.commandRowDeletedEvent += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.commandRowDeletedEvent -= value;
                }
            }

            /// <summary>
            /// The row must come from NewCommandRow or NewRow on this table and must not already be
            /// in a table. Rows.Add throws ArgumentException for a row that already belongs to one,
            /// and adding also runs the ID uniqueness check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCommandRow(CommandRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Creates, fills and adds a row in one step, taking the parent KeyRow instead of a raw
            /// KeyID. The parent must not be null, because its first column is read to fill KeyID.
            /// ID is left to AutoIncrement.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CommandRow AddCommandRow(KeyRow parentKeyRowByKey_Command, short Index, int PortID, short Type, int HeaderID1, byte Sort1, int HeaderID2, byte Sort2, int HeaderID3, byte Sort3, short RecordCount, short HoldingTime, short SignNumber, short SignDimming, short DisplayMode, short DisplayTimes, bool DeleteSequence, char SourceDrive, string SourceLibrary, string SourceSequence, short SourceFrame, char DestinationDrive, string DestinationLibrary, string DestinationSequence, short DestinationFrame) {
                // NewRow goes through NewRowFromBuilder, so the cast to CommandRow holds for this
                // table and any table made by CreateInstance.
                CommandRow rowCommandRow = ((CommandRow)(this.NewRow()));
                // Column order must match InitClass exactly, because ItemArray assigns by
                // position; inserting or reordering a column there silently shifts every value
                // here into the wrong column or raises a cast error.
                rowCommandRow.ItemArray = new object[] {
                        null,
                        parentKeyRowByKey_Command[0],
                        Index,
                        PortID,
                        Type,
                        HeaderID1,
                        Sort1,
                        HeaderID2,
                        Sort2,
                        HeaderID3,
                        Sort3,
                        RecordCount,
                        HoldingTime,
                        SignNumber,
                        SignDimming,
                        DisplayMode,
                        DisplayTimes,
                        DeleteSequence,
                        SourceDrive,
                        SourceLibrary,
                        SourceSequence,
                        SourceFrame,
                        DestinationDrive,
                        DestinationLibrary,
                        DestinationSequence,
                        DestinationFrame};
                // Adding the row raises RowChanging and RowChanged, so CommandRowChanging and
                // CommandRowChanged handlers run before this method returns.
                this.Rows.Add(rowCommandRow);
                // The returned row is already in the table. Its ID comes from AutoIncrement,
                // because the null first slot in ItemArray leaves that column untouched. For
                // example, with the default seed and step, after rows 0, 1 and 2 this one holds ID
                // 3.
                return rowCommandRow;
            }
            
            /// <summary>
            /// Implements IEnumerable on the table itself, so foreach over a CommandDataTable walks
            /// its rows in Rows order without going through the Rows property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                // Enumerates the untyped Rows collection, so items come back as object and must be
                // cast to CommandRow by the caller.
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                // base.Clone copies the schema but leaves the cached column fields pointing at the
                // source table's columns; InitVars rebinds them to the clone's own columns, and
                // without it typed accessors on the clone would read the wrong table.
                CommandDataTable cln = ((CommandDataTable)(base.Clone()));
                cln.InitVars();
                // The clone starts with the same columns, constraints and defaults but no rows. No
                // typed event handlers carry over, since CreateInstance builds a fresh table whose
                // handler fields are null.
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                // Returning the typed table here keeps Clone and Copy producing CommandDataTable
                // instances, which the cast in Clone relies on.
                return new CommandDataTable();
            }
            
            /// <summary>
            /// Looks up each column by its name, so these strings must match the names given in
            /// InitClass. A name that no longer matches makes the collection lookup return null,
            /// and anything reading that column property afterwards gets null instead of a column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnKeyID = base.Columns["KeyID"];
                this.columnIndex = base.Columns["Index"];
                this.columnPortID = base.Columns["PortID"];
                this.columnType = base.Columns["Type"];
                this.columnHeaderID1 = base.Columns["HeaderID1"];
                this.columnSort1 = base.Columns["Sort1"];
                this.columnHeaderID2 = base.Columns["HeaderID2"];
                this.columnSort2 = base.Columns["Sort2"];
                this.columnHeaderID3 = base.Columns["HeaderID3"];
                this.columnSort3 = base.Columns["Sort3"];
                this.columnRecordCount = base.Columns["RecordCount"];
                this.columnHoldingTime = base.Columns["HoldingTime"];
                this.columnSignNumber = base.Columns["SignNumber"];
                this.columnSignDimming = base.Columns["SignDimming"];
                this.columnDisplayMode = base.Columns["DisplayMode"];
                this.columnDisplayTimes = base.Columns["DisplayTimes"];
                this.columnDeleteSequence = base.Columns["DeleteSequence"];
                this.columnSourceDrive = base.Columns["SourceDrive"];
                this.columnSourceLibrary = base.Columns["SourceLibrary"];
                this.columnSourceSequence = base.Columns["SourceSequence"];
                this.columnSourceFrame = base.Columns["SourceFrame"];
                this.columnDestinationDrive = base.Columns["DestinationDrive"];
                this.columnDestinationLibrary = base.Columns["DestinationLibrary"];
                this.columnDestinationSequence = base.Columns["DestinationSequence"];
                this.columnDestinationFrame = base.Columns["DestinationFrame"];
            }
            
            /// <summary>
            /// Creates the columns in the exact order that the ItemArray in AddCommandRow expects,
            /// adds the unique constraint on ID, and then sets captions and defaults. It runs once,
            /// from the constructor, on a table that has no columns yet.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                // ID is the only AutoIncrement column in this table, and the unique constraint
                // added below keeps two rows from sharing an ID value.
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                // KeyID has no default and no AllowDBNull rule, so a row made with NewCommandRow
                // holds DBNull there until it is set.
                this.columnKeyID = new global::System.Data.DataColumn("KeyID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKeyID);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
                this.columnPortID = new global::System.Data.DataColumn("PortID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortID);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnHeaderID1 = new global::System.Data.DataColumn("HeaderID1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderID1);
                // Sort columns use System.Byte, so they accept 0 through 255, and a value outside
                // that range cannot be stored in them.
                this.columnSort1 = new global::System.Data.DataColumn("Sort1", typeof(global::System.Byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSort1);
                this.columnHeaderID2 = new global::System.Data.DataColumn("HeaderID2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderID2);
                this.columnSort2 = new global::System.Data.DataColumn("Sort2", typeof(global::System.Byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSort2);
                this.columnHeaderID3 = new global::System.Data.DataColumn("HeaderID3", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderID3);
                this.columnSort3 = new global::System.Data.DataColumn("Sort3", typeof(global::System.Byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSort3);
                this.columnRecordCount = new global::System.Data.DataColumn("RecordCount", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecordCount);
                this.columnHoldingTime = new global::System.Data.DataColumn("HoldingTime", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoldingTime);
                this.columnSignNumber = new global::System.Data.DataColumn("SignNumber", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSignNumber);
                this.columnSignDimming = new global::System.Data.DataColumn("SignDimming", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSignDimming);
                this.columnDisplayMode = new global::System.Data.DataColumn("DisplayMode", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayMode);
                this.columnDisplayTimes = new global::System.Data.DataColumn("DisplayTimes", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayTimes);
                this.columnDeleteSequence = new global::System.Data.DataColumn("DeleteSequence", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeleteSequence);
                // SourceDrive and DestinationDrive are char columns that hold one character each,
                // not strings.
                this.columnSourceDrive = new global::System.Data.DataColumn("SourceDrive", typeof(char), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceDrive);
                this.columnSourceLibrary = new global::System.Data.DataColumn("SourceLibrary", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceLibrary);
                this.columnSourceSequence = new global::System.Data.DataColumn("SourceSequence", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceSequence);
                this.columnSourceFrame = new global::System.Data.DataColumn("SourceFrame", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceFrame);
                this.columnDestinationDrive = new global::System.Data.DataColumn("DestinationDrive", typeof(char), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinationDrive);
                this.columnDestinationLibrary = new global::System.Data.DataColumn("DestinationLibrary", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinationLibrary);
                this.columnDestinationSequence = new global::System.Data.DataColumn("DestinationSequence", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinationSequence);
                this.columnDestinationFrame = new global::System.Data.DataColumn("DestinationFrame", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestinationFrame);
                // The constraint passes false for primary key, so ID is unique but is not set as
                // the table's primary key by this line.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnID}, false));
                // AutoIncrement with the default seed and step numbers new rows 0, 1, 2 and so on,
                // for example three rows added in a row get IDs 0, 1 and 2.
                this.columnID.AutoIncrement = true;
                // Setting AllowDBNull to false rejects any attempt to store DBNull in ID.
                // AutoIncrement supplies a value for rows that never set it, so ordinary adds pass
                // this rule.
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                // Minus one is the default for PortID and the three HeaderID columns, so a new row
                // that never sets them holds -1 rather than DBNull.
                this.columnPortID.DefaultValue = ((object)(-1));
                // Type starts at 1000 in a new row unless AddCommandRow or the caller supplies
                // another value. The cast to short matches the column's type, and a boxed int
                // would not.
                this.columnType.DefaultValue = ((short)(1000));
                this.columnHeaderID1.DefaultValue = ((object)(-1));
                // All three Sort columns share the caption "Column1"; only the caption is shared,
                // the column names stay Sort1, Sort2 and Sort3.
                this.columnSort1.Caption = "Column1";
                // The Sort defaults are boxed as byte because the columns are typed System.Byte; a
                // boxed int default would not match the column type.
                this.columnSort1.DefaultValue = ((object)(((byte)(0))));
                this.columnHeaderID2.DefaultValue = ((object)(-1));
                this.columnSort2.Caption = "Column1";
                this.columnSort2.DefaultValue = ((object)(((byte)(0))));
                this.columnHeaderID3.DefaultValue = ((object)(-1));
                this.columnSort3.Caption = "Column1";
                this.columnSort3.DefaultValue = ((object)(((byte)(0))));
                // Defaults for a new command row: RecordCount 4, HoldingTime 10, SignNumber 1,
                // SignDimming 2, DisplayMode 2 and DisplayTimes 1, each cast to short to match its
                // column type.
                this.columnRecordCount.DefaultValue = ((short)(4));
                this.columnHoldingTime.DefaultValue = ((short)(10));
                this.columnSignNumber.DefaultValue = ((short)(1));
                this.columnSignDimming.DefaultValue = ((short)(2));
                this.columnDisplayMode.DefaultValue = ((short)(2));
                this.columnDisplayTimes.DefaultValue = ((short)(1));
                // DeleteSequence is false on a new row, not DBNull, so reading it never meets a
                // null value unless one is written explicitly.
                this.columnDeleteSequence.DefaultValue = ((object)(false));
                // Source and destination both default to drive 'C', library "default", an empty
                // sequence and frame 1, so a bare new row has matching source and destination.
                this.columnSourceDrive.DefaultValue = ((object)('C'));
                // The library default is the literal "default" on both sides, unlike the sequence
                // columns, which default to an empty string.
                this.columnSourceLibrary.DefaultValue = "default";
                // The sequence defaults are empty strings rather than DBNull, so reading them on a
                // new row returns "" instead of throwing.
                this.columnSourceSequence.DefaultValue = "";
                // Frames default to 1 rather than 0 on both the source side and the destination
                // side.
                this.columnSourceFrame.DefaultValue = ((short)(1));
                this.columnDestinationDrive.DefaultValue = ((object)('C'));
                this.columnDestinationLibrary.DefaultValue = "default";
                this.columnDestinationSequence.DefaultValue = "";
                this.columnDestinationFrame.DefaultValue = ((short)(1));
            }
            
            /// <summary>
            /// The returned row already holds every default set in InitClass, for example Type
            /// 1000, RecordCount 4 and SourceLibrary "default", along with an AutoIncrement ID. Its
            /// RowState stays Detached until it is added.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CommandRow NewCommandRow() {
                // The row is only created, not added; the caller must add it to Rows for it to be
                // stored or to raise change events.
                return ((CommandRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this each time it needs a row object, so every row this table
            /// creates, whether by NewRow or while loading data, is a CommandRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                // Called by NewRow; this is what lets every row of this table be cast to
                // CommandRow.
                return new CommandRow(builder);
            }
            
            /// <summary>
            /// GetRowType gives the element type DataTable uses when it builds row arrays, such as
            /// the results of Select, so those arrays can be cast to CommandRow[].
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CommandRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                // The base DataTable event fires first, then the typed CommandRowChanged handlers,
                // so untyped listeners always see the change before typed ones.
                base.OnRowChanged(e);
                // The handler field is null when nobody subscribed, and the check skips building
                // the event object in that case.
                if ((this.commandRowChangedEvent != null)) {
                    // e.Action is passed through unchanged, so a handler sees Add for a row added
                    // by AddCommandRow and Change after a later edit of that row.
                    this.commandRowChangedEvent(this, new CommandRowChangeEvent(((CommandRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                // An exception thrown by a CommandRowChanging handler propagates out of the change
                // and stops it from being applied.
                base.OnRowChanging(e);
                if ((this.commandRowChangingEvent != null)) {
                    // These handlers run before the change is committed, while the
                    // CommandRowChanged handlers run after it. Both receive the same
                    // CommandRowChangeEvent shape.
                    this.commandRowChangingEvent(this, new CommandRowChangeEvent(((CommandRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                // e.Row is cast to CommandRow for the typed handlers; rows in this table are
                // always CommandRow because of NewRowFromBuilder.
                base.OnRowDeleted(e);
                if ((this.commandRowDeletedEvent != null)) {
                    this.commandRowDeletedEvent(this, new CommandRowChangeEvent(((CommandRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                // The base RowDeleting event runs first, then the typed handlers, matching the
                // order the other three overrides use.
                base.OnRowDeleting(e);
                if ((this.commandRowDeletingEvent != null)) {
                    // Handlers here can still read the row's current values, so this is the point
                    // at which to copy anything needed after the delete. An exception thrown here
                    // propagates out of the delete call.
                    this.commandRowDeletingEvent(this, new CommandRowChangeEvent(((CommandRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove acts like Delete followed by AcceptChanges for that row, so the deleting
            /// and deleted events above fire. The row must belong to this table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCommandRow(CommandRow row) {
                // Remove detaches the row entirely, unlike Delete, so no deleted-row state is kept
                // for later update.
                this.Rows.Remove(row);
            }
            
            /// <summary>
            /// Builds the XML schema type that describes this table for serialization. It is a
            /// sequence made of an optional inline XML Schema part and a required diffgram part,
            /// plus fixed namespace and tableTypeName attributes.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A new EVRANODataSet is built on every call only to obtain the schema and namespace,
                // so the call costs a full data set construction.
                EVRANODataSet ds = new EVRANODataSet();
                // The full data set schema is added to the caller's schema set xs, not just this
                // table's part, so the set ends up holding the schema for every table in the data
                // set.
                xs.Add(ds.GetSchemaSerializable());
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                // The first wildcard allows any number of XML Schema elements, from zero up, so
                // the inline schema may be absent.
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                // decimal.MaxValue is the value XmlSchemaAny uses for an unbounded maxOccurs.
                any1.MaxOccurs = decimal.MaxValue;
                // Lax processing validates content when a matching schema is known and skips it
                // otherwise.
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                // The diffgram wildcard has a minimum of one, so the serialized form of this table
                // must carry diffgram content.
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                // any2 keeps the default maxOccurs of 1, so exactly one diffgram element fits
                // here, while any1 allows any number of schema elements.
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                // Both attributes carry fixed values, so an instance using this type must carry
                // exactly these values for them.
                attribute1.Name = "namespace";
                // The fixed namespace and table type name let the reader match the XML back to
                // this data set and to CommandDataTable.
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                // The literal is not derived from the class, so renaming CommandDataTable leaves
                // this value unchanged.
                attribute2.FixedValue = "CommandDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TcpPortDataTable : global::System.Data.DataTable {

            /// <summary>
            /// Three cached columns: PortID as the int key, Address as a string and Port as an int.
            /// InitClass fills all three.
            /// </summary>
            private global::System.Data.DataColumn columnPortID;

            private global::System.Data.DataColumn columnAddress;

            private global::System.Data.DataColumn columnPort;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TcpPortDataTable() {
                // The table name "TcpPort" is the same name that the TcpPortRow getters quote in
                // their DBNull messages.
                this.TableName = "TcpPort";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// PortIDColumn is the table's primary key column, set up by Constraint1 in InitClass.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortIDColumn {
                get {
                    return this.columnPortID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortColumn {
                get {
                    return this.columnPort;
                }
            }

            /// <summary>
            /// Adds a row made by NewTcpPortRow. A second row with a PortID already present fails
            /// the primary key check, and a row with a DBNull PortID fails the AllowDBNull rule.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTcpPortRow(TcpPortRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder below returns TcpPortRow. The new row has
            /// DBNull in all three columns until they are set, since InitClass gives them no
            /// defaults.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TcpPortRow NewTcpPortRow() {
                return ((TcpPortRow)(this.NewRow()));
            }

            /// <summary>
            /// Takes the row out of Rows entirely, as Delete followed by AcceptChanges would, so no
            /// deleted state remains for it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTcpPortRow(TcpPortRow row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Creates the three columns and makes PortID the primary key. Unlike the command
            /// table's ID, PortID has no AutoIncrement, so every caller must assign it before
            /// adding the row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPortID = new global::System.Data.DataColumn("PortID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortID);
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnPort = new global::System.Data.DataColumn("Port", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPort);
                // Passing true marks this constraint as the primary key, so PortID becomes the
                // table's PrimaryKey and Rows.Find can look rows up by it.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnPortID}, true));
                this.columnPortID.AllowDBNull = false;
                this.columnPortID.Unique = true;
            }

            /// <summary>
            /// Makes every row this table creates a TcpPortRow, which the TcpPortRow constructor
            /// relies on when it casts Table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TcpPortRow(builder);
            }

            /// <summary>
            /// Lets row arrays built by this table, such as Select results or child arrays taken
            /// from a parent row, be cast to TcpPortRow[].
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TcpPortRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TcpPortRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Set once in the constructor and used by every accessor to reach the column objects,
            /// so each accessor indexes the row by DataColumn rather than by column name.
            /// </summary>
            private TcpPortDataTable tableTcpPort;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TcpPortRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The table reference is cached once at construction; the column properties read
                // through it, so the row must belong to a TcpPortDataTable.
                this.tableTcpPort = ((TcpPortDataTable)(this.Table));
            }
       
           [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PortID {
                get {
                    // PortID has no DBNull handling, so reading it while null throws
                    // InvalidCastException rather than StrongTypingException.
                    return ((int)(this[this.tableTcpPort.PortIDColumn]));
                }
                // The setter writes through the row indexer. Once the row is in the table, that
                // raises the table's change events and runs the primary key check immediately.
                set {
                    this[this.tableTcpPort.PortIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Address is a string column with no default, so a new row holds DBNull here until a
            /// value is set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Address {
                get {
                    try {
                        // A DBNull Address makes the cast fail, which is rethrown as
                        // StrongTypingException; call IsAddressNull first to avoid it.
                        return ((string)(this[this.tableTcpPort.AddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Address\' in table \'TcpPort\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTcpPort.AddressColumn] = value;
                }
            }
            
            /// <summary>
            /// Port follows the same pattern as Address: a DBNull read becomes
            /// StrongTypingException, and IsPortNull and SetPortNull test and clear the value.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Port {
                get {
                    try {
                        return ((int)(this[this.tableTcpPort.PortColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Port\' in table \'TcpPort\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTcpPort.PortColumn] = value;
                }
            }
            
            /// <summary>
            /// The parent is found through the relation named "Port_TcpPort" in this table's
            /// ParentRelations, looked up by name on every get and set. Passing null to the setter
            /// sets the related column back to DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PortRow PortRow {
                get {
                    // Returns null when no parent row matches through the Port_TcpPort relation.
                    return ((PortRow)(this.GetParentRow(this.Table.ParentRelations["Port_TcpPort"])));
                }
                set {
                    // Setting the parent copies the parent key into this row's related column
                    // through the named relation.
                    this.SetParentRow(value, this.Table.ParentRelations["Port_TcpPort"]);
                }
            }
            
            /// <summary>
            /// Returns true when Address holds DBNull, which is the case in which the Address
            /// getter would throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddressNull() {
                return this.IsNull(this.tableTcpPort.AddressColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddressNull() {
                // Writing DBNull here is the only way to clear the value, because the typed setter
                // takes a non-nullable int or string.
                this[this.tableTcpPort.AddressColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests Port for DBNull. Call it before reading Port on rows that may never have had a
            /// port set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortNull() {
                return this.IsNull(this.tableTcpPort.PortColumn);
            }
            
            /// <summary>
            /// Stores DBNull in Port, after which IsPortNull returns true and the Port getter
            /// throws StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortNull() {
                this[this.tableTcpPort.PortColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class UdpPortRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Holds the owning UdpPortDataTable. Its PortIDColumn, PortColumn and AddressColumn
            /// properties are what every accessor here reads.
            /// </summary>
            private UdpPortDataTable tableUdpPort;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UdpPortRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the owning UdpPortDataTable, so this row type only works with rows
                // created by that table.
                this.tableUdpPort = ((UdpPortDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PortID {
                get {
                    return ((int)(this[this.tableUdpPort.PortIDColumn]));
                }
                // Writing PortID goes through the row indexer, which raises the table's change
                // events once the row is in a table.
                set {
                    this[this.tableUdpPort.PortIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Port {
                get {
                    try {
                        // Only Port and Address turn a DBNull read into StrongTypingException;
                        // PortID is read with a bare cast.
                        return ((int)(this[this.tableUdpPort.PortColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Port\' in table \'UdpPort\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUdpPort.PortColumn] = value;
                }
            }
            
            /// <summary>
            /// Address uses the same DBNull-to-StrongTypingException pattern as Port. Test
            /// IsAddressNull first when the address may be missing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Address {
                get {
                    try {
                        return ((string)(this[this.tableUdpPort.AddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Address\' in table \'UdpPort\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUdpPort.AddressColumn] = value;
                }
            }
            
            /// <summary>
            /// Setting the parent through the "Port_UdpPort" relation copies the parent's key into
            /// this row. The relation must have this row's table as its child table, or
            /// SetParentRow rejects it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PortRow PortRow {
                get {
                    // Returns null when no parent row matches through the Port_UdpPort relation.
                    return ((PortRow)(this.GetParentRow(this.Table.ParentRelations["Port_UdpPort"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Port_UdpPort"]);
                }
            }
            
            /// <summary>
            /// True when Port is DBNull, in which case the Port getter would throw
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortNull() {
                return this.IsNull(this.tableUdpPort.PortColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortNull() {
                this[this.tableUdpPort.PortColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddressNull() {
                return this.IsNull(this.tableUdpPort.AddressColumn);
            }
            
            /// <summary>
            /// Clears Address to DBNull, after which IsAddressNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddressNull() {
                this[this.tableUdpPort.AddressColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SerialPortRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Holds the owning SerialPortDataTable. PortID, Parity, DataBits, Port and BaudRate
            /// are all read through its column properties.
            /// </summary>
            private SerialPortDataTable tableSerialPort;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SerialPortRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the owning SerialPortDataTable for the column lookups below.
                this.tableSerialPort = ((SerialPortDataTable)(this.Table));
            }
 
            /// <summary>
            /// PortID is an int here while Port below is a string, so the two values are not
            /// interchangeable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PortID {
                get {
                    return ((int)(this[this.tableSerialPort.PortIDColumn]));
                }
                set {
                    this[this.tableSerialPort.PortIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Parity {
                get {
                    // Parity, Port and BaudRate are read with a bare cast, so a DBNull value there
                    // throws InvalidCastException; only DataBits has a null check pair.
                    return ((string)(this[this.tableSerialPort.ParityColumn]));
                }
                set {
                    this[this.tableSerialPort.ParityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataBits {
                get {
                    try {
                        // DataBits is stored as a string, not a number, so callers must parse it
                        // themselves.
                        return ((string)(this[this.tableSerialPort.DataBitsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataBits\' in table \'SerialPort\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSerialPort.DataBitsColumn] = value;
                }
            }
            
            /// <summary>
            /// Port is a string on serial rows, unlike the int Port on TCP and UDP rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Port {
                get {
                    return ((string)(this[this.tableSerialPort.PortColumn]));
                }
                set {
                    this[this.tableSerialPort.PortColumn] = value;
                }
            }
            
            /// <summary>
            /// BaudRate is an int that is stored and returned as given. This accessor performs no
            /// range check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int BaudRate {
                get {
                    return ((int)(this[this.tableSerialPort.BaudRateColumn]));
                }
                set {
                    this[this.tableSerialPort.BaudRateColumn] = value;
                }
            }
            
            /// <summary>
            /// The setter copies the parent's key through the "Port_SerialPort" relation, in the
            /// same way TcpPortRow and UdpPortRow use their own relations.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PortRow PortRow {
                get {
                    // Returns null when no parent row matches through the Port_SerialPort
                    // relation.
                    return ((PortRow)(this.GetParentRow(this.Table.ParentRelations["Port_SerialPort"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Port_SerialPort"]);
                }
            }
            
            /// <summary>
            /// True when DataBits is DBNull. Check it before reading DataBits, whose getter throws
            /// StrongTypingException in that case.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataBitsNull() {
                return this.IsNull(this.tableSerialPort.DataBitsColumn);
            }
            
            /// <summary>
            /// Clears DataBits to DBNull, after which IsDataBitsNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataBitsNull() {
                this[this.tableSerialPort.DataBitsColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class DataRangeDataTable : global::System.Data.DataTable {

            /// <summary>
            /// Cached column references filled by InitClass. The ...Column properties below return
            /// them directly.
            /// </summary>
            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnHeaderCount;

            private global::System.Data.DataColumn columnHeaderColor;

            /// <summary>
            /// PortID here is an int column with no default, unlike the command table's PortID,
            /// which defaults to -1.
            /// </summary>
            private global::System.Data.DataColumn columnPortID;

            private global::System.Data.DataColumn columnRecordsToShow;

            /// <summary>
            /// HoldTime here and HoldingTime in the command table are separate columns in separate
            /// tables, both of type short.
            /// </summary>
            private global::System.Data.DataColumn columnHoldTime;

            private global::System.Data.DataColumn columnType;

            /// <summary>
            /// SheetID holds the key copied from a parent SheetRow by AddDataRangeRow.
            /// </summary>
            private global::System.Data.DataColumn columnSheetID;

            private global::System.Data.DataColumn columnRowIndex;

            private global::System.Data.DataColumn columnHeaderIndex;

            private global::System.Data.DataColumn columnItemCount;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRangeDataTable() {
                // Naming the table "DataRange" matches the table name quoted in the DataRangeRow
                // exception messages.
                this.TableName = "DataRange";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// IDColumn is the table's primary key and uses AutoIncrement, both set in InitClass.
            /// </summary>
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
            public global::System.Data.DataColumn HeaderCountColumn {
                get {
                    return this.columnHeaderCount;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeaderColorColumn {
                get {
                    return this.columnHeaderColor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortIDColumn {
                get {
                    return this.columnPortID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RecordsToShowColumn {
                get {
                    return this.columnRecordsToShow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HoldTimeColumn {
                get {
                    return this.columnHoldTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            /// <summary>
            /// SheetIDColumn is the column that AddDataRangeRow fills from the parent SheetRow's
            /// first column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SheetIDColumn {
                get {
                    return this.columnSheetID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RowIndexColumn {
                get {
                    return this.columnRowIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HeaderIndexColumn {
                get {
                    return this.columnHeaderIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ItemCountColumn {
                get {
                    return this.columnItemCount;
                }
            }

            /// <summary>
            /// Builds, fills and adds a data range row in one call. The SheetRow argument sits
            /// between Type and RowIndex and must not be null, because its first column is read. A
            /// null Name leaves that slot unchanged, which means DBNull, and the add then fails the
            /// Name rule.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRangeRow AddDataRangeRow(string Name, short HeaderCount, int HeaderColor, int PortID, short RecordsToShow, short HoldTime, byte Type, SheetRow parentSheetRowBySheet_DataRange, short RowIndex, short HeaderIndex, short ItemCount) {
                // The cast holds because NewRowFromBuilder returns DataRangeRow for this table.
                DataRangeRow rowDataRangeRow = ((DataRangeRow)(this.NewRow()));
                // Values are assigned by position in the InitClass order: ID, Name, HeaderCount,
                // HeaderColor, PortID, RecordsToShow, HoldTime, Type, SheetID, RowIndex,
                // HeaderIndex, ItemCount. The null first slot leaves ID to AutoIncrement.
                rowDataRangeRow.ItemArray = new object[] {
                        null,
                        Name,
                        HeaderCount,
                        HeaderColor,
                        PortID,
                        RecordsToShow,
                        HoldTime,
                        Type,
                        parentSheetRowBySheet_DataRange[0],
                        RowIndex,
                        HeaderIndex,
                        ItemCount};
                // Adding runs the primary key and Name checks, so a failure throws here and the
                // row is not added to the table.
                this.Rows.Add(rowDataRangeRow);
                return rowDataRangeRow;
            }

            /// <summary>
            /// Creates twelve columns, makes ID an auto-incrementing primary key and requires Name.
            /// No column gets a default, so every other column is DBNull on a new row until set,
            /// which is why most getters in DataRangeRow catch the cast failure.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnHeaderCount = new global::System.Data.DataColumn("HeaderCount", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderCount);
                this.columnHeaderColor = new global::System.Data.DataColumn("HeaderColor", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderColor);
                this.columnPortID = new global::System.Data.DataColumn("PortID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortID);
                this.columnRecordsToShow = new global::System.Data.DataColumn("RecordsToShow", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecordsToShow);
                this.columnHoldTime = new global::System.Data.DataColumn("HoldTime", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoldTime);
                // Type is a byte column, so its values are limited to 0 through 255.
                this.columnType = new global::System.Data.DataColumn("Type", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnSheetID = new global::System.Data.DataColumn("SheetID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSheetID);
                this.columnRowIndex = new global::System.Data.DataColumn("RowIndex", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowIndex);
                this.columnHeaderIndex = new global::System.Data.DataColumn("HeaderIndex", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderIndex);
                this.columnItemCount = new global::System.Data.DataColumn("ItemCount", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnItemCount);
                // Unlike the command table's Constraint1, this one passes true, so ID becomes the
                // table's PrimaryKey and Rows.Find can search by it.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                            this.columnID}, true));
                // With the default seed of 0 and step of 1, the first three rows added get IDs 0,
                // 1 and 2.
                this.columnID.AutoIncrement = true;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                // Name is the only column besides ID that rejects DBNull, so a row must have a
                // Name before it can be added.
                this.columnName.AllowDBNull = false;
            }

            /// <summary>
            /// Every row this table creates is a DataRangeRow, which the DataRangeRow constructor
            /// depends on when it casts Table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataRangeRow(builder);
            }

            /// <summary>
            /// Lets row arrays built by this table, such as Select results, be cast to
            /// DataRangeRow[].
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DataRangeRow);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataRangeRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Set once in the constructor. Every property below indexes the row by the column
            /// objects this table exposes.
            /// </summary>
            private DataRangeDataTable tableDataRange;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataRangeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the owning DataRangeDataTable for the column lookups below.
                this.tableDataRange = ((DataRangeDataTable)(this.Table));
            }
 
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    // ID and Name are read with a bare cast, so a DBNull there throws
                    // InvalidCastException instead of StrongTypingException.
                    return ((int)(this[this.tableDataRange.IDColumn]));
                }
                // Assigning ID by hand overrides AutoIncrement for this row. A value already used
                // by another row fails the primary key check.
                set {
                    this[this.tableDataRange.IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Name cannot be DBNull on a row that is in the table, because the column disallows
            /// it. A detached new row can still hold DBNull here, and reading it then throws
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableDataRange.NameColumn]));
                }
                set {
                    this[this.tableDataRange.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// HeaderCount is a short with no default. A DBNull read becomes StrongTypingException
            /// naming the column and the DataRange table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HeaderCount {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.HeaderCountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderCount\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.HeaderCountColumn] = value;
                }
            }
            
            /// <summary>
            /// HeaderColor is stored as a plain int, and this accessor does no conversion to or
            /// from any color type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int HeaderColor {
                get {
                    try {
                        return ((int)(this[this.tableDataRange.HeaderColorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderColor\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.HeaderColorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PortID {
                get {
                    try {
                        // PortID here can be DBNull and has its own IsPortIDNull check, unlike
                        // PortID on the port rows.
                        return ((int)(this[this.tableDataRange.PortIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PortID\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.PortIDColumn] = value;
                }
            }
            
            /// <summary>
            /// RecordsToShow is a short with no default, so a DBNull read throws
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short RecordsToShow {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.RecordsToShowColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RecordsToShow\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.RecordsToShowColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HoldTime {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.HoldTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoldTime\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.HoldTimeColumn] = value;
                }
            }
            
 
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Type {
                get {
                    try {
                        // Type is a byte on this table but a short on the Command table, so values
                        // from one may not fit the other.
                        return ((byte)(this[this.tableDataRange.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.TypeColumn] = value;
                }
            }

            /// <summary>
            /// SheetID is filled by AddDataRangeRow from the parent SheetRow's first column. A
            /// DBNull read throws StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SheetID {
                get {
                    try {
                        return ((int)(this[this.tableDataRange.SheetIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SheetID\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.SheetIDColumn] = value;
                }
            }
            
            /// <summary>
            /// RowIndex, HeaderIndex and ItemCount are shorts, so each holds values from -32768 to
            /// 32767.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short RowIndex {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.RowIndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RowIndex\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.RowIndexColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short HeaderIndex {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.HeaderIndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HeaderIndex\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.HeaderIndexColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ItemCount {
                get {
                    try {
                        return ((short)(this[this.tableDataRange.ItemCountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ItemCount\' in table \'DataRange\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataRange.ItemCountColumn] = value;
                }
            }
            
            /// <summary>
            /// Setting the parent through the "Sheet_DataRange" relation copies the parent's key
            /// into this row. Passing null clears the related column to DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SheetRow SheetRow {
                get {
                    // Returns null when no sheet row matches through the Sheet_DataRange relation.
                    return ((SheetRow)(this.GetParentRow(this.Table.ParentRelations["Sheet_DataRange"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Sheet_DataRange"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderCountNull() {
                // Check this before reading HeaderCount; the getter throws StrongTypingException
                // when the value is DBNull.
                return this.IsNull(this.tableDataRange.HeaderCountColumn);
            }
            
            /// <summary>
            /// Stores DBNull in HeaderCount, after which IsHeaderCountNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderCountNull() {
                this[this.tableDataRange.HeaderCountColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when HeaderColor is DBNull, which is the case in which its getter throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderColorNull() {
                return this.IsNull(this.tableDataRange.HeaderColorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderColorNull() {
                this[this.tableDataRange.HeaderColorColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Lets callers tell an unset PortID apart from a real value before reading it, since
            /// this column has no default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortIDNull() {
                return this.IsNull(this.tableDataRange.PortIDColumn);
            }
            
            /// <summary>
            /// Clears PortID to DBNull, after which IsPortIDNull returns true and the PortID getter
            /// throws StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortIDNull() {
                this[this.tableDataRange.PortIDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Returns the child rows through the "DataRange_Key" relation, or an empty array when
            /// there are none. The cast to KeyRow[] holds because the child table's GetRowType
            /// reports its row type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public KeyRow[] GetKeyRows() {
                return ((KeyRow[])(this.GetChildRows(this.Table.ChildRelations["DataRange_Key"])));
            }
            
            /// <summary>
            /// Follows the relation named "DataRange_DataMap" to the child rows and returns them as
            /// PackageMapRow[]. An empty array means there are no child rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PackageMapRow[] GetPackageMapRows() {
                return ((PackageMapRow[])(this.GetChildRows(this.Table.ChildRelations["DataRange_DataMap"])));
            }
        }
    }
}
#pragma warning restore 1591
