/*
 * Builds a DataSet holding one table of client records keyed by a Guid, with typed rows whose
 * properties cast the column values. The table defines its columns in its constructor and makes a
 * SecureClientInfoRow for every new or loaded row, so every row can be cast to that type. Only
 * StartDate and EndDate can be set through the row; other columns change only through the indexer
 * by column name.
 */
using System;
using System.Data;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// Typed data set of the Secure_Client_Info table, for administering clients.  The columns keep the
    /// database's names; the rows' properties give them as ClientId, Name, Address and so on.
    /// </summary>
    public class SecureClientInfoDataSet : DataSet
    {
        public SecureClientInfoDataSet()
        {
            this.DataSetName = "SecureClientInfoDataSet";
            base.Tables.Add(new SecureClientInfoDataTable());
        }

        /// <summary>
        /// The clients, keyed by Client_Id.
        /// </summary>
        public class SecureClientInfoDataTable : DataTable
        {
            public SecureClientInfoDataTable()
                : base("Secure_Client_Info")
            {
                // Only Client_Id is kept in a variable, for the key; the rows read every column by
                // its database name.
                DataColumn clientIdColumn = this.Columns.Add("Client_Id", typeof(Guid));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Address", typeof(string));
                this.Columns.Add("Public_Key_Info", typeof(string));
                this.Columns.Add("Client_Type", typeof(int));
                this.Columns.Add("Flags", typeof(int));
                this.Columns.Add("Start_Date", typeof(DateTime));
                this.Columns.Add("End_Date", typeof(DateTime));
                // With Client_Id as the key, a second row with the same Guid throws
                // ConstraintException, and the column stops accepting DBNull.
                this.PrimaryKey = new DataColumn[] { clientIdColumn };
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SecureClientInfoRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SecureClientInfoRow);
            }
        }

        /// <summary>
        /// One client.
        /// </summary>
        public class SecureClientInfoRow : DataRow
        {
            internal SecureClientInfoRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public Guid ClientId
            {
                // Every property casts directly, so DBNull in any column throws
                // InvalidCastException. A database NULL in Name or End_Date, for example, breaks
                // the getter, not the load.
                get { return (Guid)this["Client_Id"]; }
            }

            public string Name
            {
                get { return (string)this["Name"]; }
            }

            public string Address
            {
                get { return (string)this["Address"]; }
            }

            public string PublicKeyInfo
            {
                get { return (string)this["Public_Key_Info"]; }
            }

            public int ClientType
            {
                get { return (int)this["Client_Type"]; }
            }

            public int Flags
            {
                get { return (int)this["Flags"]; }
            }

            public DateTime StartDate
            {
                get { return (DateTime)this["Start_Date"]; }
                // Setting a date on a row in the table marks an Unchanged row Modified, so it is
                // picked up as a change.
                set { this["Start_Date"] = value; }
            }

            public DateTime EndDate
            {
                get { return (DateTime)this["End_Date"]; }
                set { this["End_Date"] = value; }
            }
        }
    }
}
