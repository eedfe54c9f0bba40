using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

namespace Privifen.Library.Security.WebService
{
    #region class SecureClientInfo ------------------------------------
    /// <summary>
    /// This class is a wrapper for the database access for the client security data
    /// </summary>
    public class SecureClientInfo : SecureClientInfoBase
    {
        #region enum ClientOptions ------------------------------------
        /// <summary>
        /// OR-able flags for client options
        /// </summary>
        [Flags]
        public enum ClientOptions
        {
            /// <summary>0x0001</summary>
            XrtdRequest             =   0x0001,

        }
        #endregion

        #region Class Variables ---------------------------------------
        private SqlDataAdapter  adapter;
        #endregion

        #region Class Constructor -------------------------------------

        public SecureClientInfo() 
        {
            // Every instance writes an Information entry to the event log, so creating one per
            // call adds one log entry per call.
            Privifen.Library.Tools.EventLogUtility.WriteEntry("SecureClientInfo constructor", System.Diagnostics.EventLogEntryType.Information);
        }
        #endregion

        #region Public Methods ----------------------------------------

        /// <summary>
        /// Insert Client Info into the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        public void Insert(Guid clientId, string name, string address, 
            string publicKeyInfo, ClientType clientType)
        {
            // The default flags are 0 and both dates are NotAuthorizedDate, the same value
            // MakeNotAuthorized writes.
            Insert(clientId, name, address, publicKeyInfo, clientType, 
                (ClientOptions)0, SecureClientInfoBase.NotAuthorizedDate, 
                SecureClientInfoBase.NotAuthorizedDate);
        }
        /// <summary>
        /// Insert Client Info into the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        /// <param name="flags">options</param>
        public void Insert(Guid clientId, string name, string address, 
            string publicKeyInfo, ClientType clientType, ClientOptions flags)
        {
            // Only the flags are supplied by the caller. Both dates are filled with
            // NotAuthorizedDate.
            Insert(clientId, name, address, publicKeyInfo, clientType,
                flags, SecureClientInfoBase.NotAuthorizedDate,
                SecureClientInfoBase.NotAuthorizedDate);
        }
        /// <summary>
        /// Insert Client Info into the database
        /// </summary>
        /// <param name="row">DataRow for insertion</param>
        public void Insert(SecureClientInfoDataSet.SecureClientInfoRow row)
        {
            // The stored int columns are cast back to the enums without checking that the values
            // are defined.
            Insert(row.ClientId, row.Name, row.Address, row.PublicKeyInfo,
                (ClientType)row.ClientType, (ClientOptions)row.Flags,
                row.StartDate, row.EndDate);
        }
        /// <summary>
        /// Insert Client Info into the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        /// <param name="flags">options</param>
        /// <param name="startDate">first day client is authorized</param>
        /// <param name="endDate">last day client is authorized</param>
        public void Insert(Guid clientId, string name, string address,
            string publicKeyInfo, ClientType clientType, ClientOptions flags,
            DateTime startDate, DateTime endDate)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigInsertSecureClientInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));
                        cmd.Parameters.Add(new SqlParameter("@Name", name));
                        cmd.Parameters.Add(new SqlParameter("@Address", address));
                        cmd.Parameters.Add(new SqlParameter("@PublicKeyInfo", publicKeyInfo));
                        cmd.Parameters.Add(new SqlParameter("@ClientType", clientType));
                        cmd.Parameters.Add(new SqlParameter("@Flags", flags));
                        cmd.Parameters.Add(new SqlParameter("@StartDate", startDate));
                        cmd.Parameters.Add(new SqlParameter("@EndDate", endDate));

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                // A failed insert, such as one with a duplicate ClientId, is traced and passed on
                // to the caller.
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="publicIP">IP address for client (multicast group for SearchTool)</param>
        /// <param name="privateIP">not used</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        public override void Set(Guid clientId, string name, string publicIP, string privateIP,
            string publicKeyInfo, ClientType clientType)
        {
            // privateIP is dropped here, and the dates are reset to NotAuthorizedDate even for an
            // existing client.
            Set(clientId, name, publicIP, publicKeyInfo, clientType, (ClientOptions)0,
                SecureClientInfoBase.NotAuthorizedDate, SecureClientInfoBase.NotAuthorizedDate);
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        public void Set(Guid clientId, string name, string address, 
            string publicKeyInfo, ClientType clientType)
        {
            // Set with no dates always writes NotAuthorizedDate, so it removes any existing
            // authorization period.
            Set(clientId, name, address, publicKeyInfo, clientType, (ClientOptions)0,
                SecureClientInfoBase.NotAuthorizedDate, SecureClientInfoBase.NotAuthorizedDate);
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        /// <param name="flags">options</param>
        public void Set(Guid clientId, string name, string address, 
            string publicKeyInfo, ClientType clientType, ClientOptions flags)
        {
            Set(clientId, name, address, publicKeyInfo, clientType, flags, 
                SecureClientInfoBase.NotAuthorizedDate, SecureClientInfoBase.NotAuthorizedDate);
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="row">Data source of parameters</param>
        public void Set(SecureClientInfoDataSet.SecureClientInfoRow row)
        {
            Set(row.ClientId, row.Name, row.Address, row.PublicKeyInfo,
                (ClientType)row.ClientType, (ClientOptions)row.Flags,
                row.StartDate, row.EndDate);
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="address">IP address for client (multicast group for SearchTool)</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        /// <param name="flags">options</param>
        /// <param name="startDate">first day client is authorized</param>
        /// <param name="endDate">last day client is authorized</param>
        public void Set(Guid clientId, string name, string address, 
            string publicKeyInfo, ClientType clientType, ClientOptions flags,
            DateTime startDate, DateTime endDate)
        {
            // An empty string fills the privateIP slot. The overload it calls never reads that
            // value.
            Set(clientId, name, address, string.Empty, publicKeyInfo, clientType, flags,
                startDate, endDate);
        }
        /// <summary>
        /// Set Client Info in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="name">Friendly Name for client</param>
        /// <param name="publicIP">IP address for client (multicast group for SearchTool)</param>
        /// <param name="privateIP">not used</param>
        /// <param name="publicKeyInfo">RSA public key for client</param>
        /// <param name="clientType">Virtual reader or ET Config search tool</param>
        /// <param name="flags">options</param>
        /// <param name="startDate">first day client is authorized</param>
        /// <param name="endDate">last day client is authorized</param>
        public void Set(Guid clientId, string name, string publicIP, string privateIP, 
            string publicKeyInfo, ClientType clientType, ClientOptions flags,
            DateTime startDate, DateTime endDate)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureClientInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));

                        // ExecuteScalar returns null when the lookup yields no rows, so an unknown
                        // client goes through Insert, which opens its own second connection while
                        // this one stays open.
                        if (cmd.ExecuteScalar() == null)
                        {
                            // publicIP is stored as the address and privateIP is not passed on, so
                            // the insert and update branches store the same columns.
                            Insert(clientId, name, publicIP, publicKeyInfo, clientType,
                                flags, startDate, endDate);
                        }
                        else
                        {
                            // The @ClientId parameter added for the lookup stays on the command,
                            // so the update procedure receives it together with these new values.
                            cmd.Parameters.Add(new SqlParameter("@Name", name));
                            cmd.Parameters.Add(new SqlParameter("@Address", publicIP));
                            cmd.Parameters.Add(new SqlParameter("@PublicKeyInfo", publicKeyInfo));
                            cmd.Parameters.Add(new SqlParameter("@ClientType", clientType));
                            cmd.Parameters.Add(new SqlParameter("@Flags", flags));
                            cmd.Parameters.Add(new SqlParameter("@StartDate", startDate));
                            cmd.Parameters.Add(new SqlParameter("@EndDate", endDate));

                            // Changing CommandText keeps the existing Parameters collection, so
                            // the lookup and the update share one parameter set.
                            cmd.CommandText = "uspConfigUpdateSecureClientInfo";

                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // A failed lookup, insert or update is traced and passed on, so the caller knows
                // the row was not written.
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Check if the client is in the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <returns>true if client exists, false otherwise</returns>
        public override bool CheckClient(Guid clientId)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureClientInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        // The parameter type is given explicitly as UniqueIdentifier instead of
                        // being inferred from the value.
                        SqlParameter paramClientId = new SqlParameter("@ClientId", SqlDbType.UniqueIdentifier);
                        paramClientId.Value = clientId;

                        cmd.Parameters.Add(paramClientId);

                        // false also comes back from the catch block, so false means either an
                        // unknown client or a failed query.
                        if (cmd.ExecuteScalar() == null)
                            return false;

                        return true;
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Get the client public key and type
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="publicKeyInfo">out: RSA public key for client</param>
        /// <param name="clientType">out: Virtual reader or ET Config search tool</param>
        public void GetClientInfo(Guid clientId, out string publicKeyInfo, out ClientType clientType)
        {
            // These defaults are set before any database work. This method has no catch, so
            // SqlException and the missing-row InvalidOperationException both reach the caller,
            // unlike the other lookups here.
            publicKeyInfo = null;
            clientType = ClientType.Guest;

            using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
            {
                using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureClientInfo", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    conn.Open();

                    cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));

                    using(SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                            throw new InvalidOperationException("Client security info does not exist");

                        // A direct cast throws InvalidCastException if the column holds DBNull.
                        publicKeyInfo = (string)reader["PUBLIC_KEY_INFO"];
                        // The stored integer is cast to ClientType without checking that it is a
                        // defined member.
                        clientType = (ClientType)reader["CLIENT_TYPE"];
                    }
                }
            }
        }
        /// <summary>
        /// Check if the client is authorized to use the security service
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <returns>true if authorized, false otherwise</returns>
        public override bool CheckAuthorization(Guid clientId)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureClientInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));

                        using(SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // A client with no row is treated as not authorized.
                            if (!reader.Read())
                                return false;
                            DateTime startDate = (DateTime)reader["START_DATE"];
                            DateTime endDate = (DateTime)reader["END_DATE"];

                            // Only the stored start and end dates decide the result. Flags and
                            // client type play no part.
                            return SecureClientInfoBase.IsAuthorized(startDate, endDate);
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                // A database error also gives not authorized, so a failed query never grants
                // access.
                return false;
            }
        }
        /// <summary>
        /// Verify the row is authorized
        /// </summary>
        /// <param name="row">Data source for verification</param>
        /// <returns>true if authorized</returns>
        public static bool IsAuthorized(SecureClientInfoDataSet.SecureClientInfoRow row)
        {
            return SecureClientInfoBase.IsAuthorized(row.StartDate, row.EndDate);
        }
        /// <summary>
        /// Removes authorization from the client
        /// </summary>
        /// <param name="row">Data source</param>
        public static void MakeNotAuthorized(SecureClientInfoDataSet.SecureClientInfoRow row)
        {
            // Both ends are set to the same NotAuthorizedDate that the default Insert and Set
            // overloads store. The change reaches the database only through UpdateClientTable.
            row.StartDate = SecureClientInfoBase.NotAuthorizedDate;
            row.EndDate = SecureClientInfoBase.NotAuthorizedDate;
        }

        /// <summary>
        /// Deletes the client from the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="sessionName">Session name for client</param>
        public void Delete(Guid clientId, string sessionName)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("uspConfigDeleteSecureSessionInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        // The same @ClientId parameter is reused for the second procedure below.
                        // sessionName is not passed.
                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));

                        cmd.ExecuteNonQuery();

                        cmd.CommandText = "uspConfigDeleteSecureClientInfo";

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Gets client info from database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <returns>RSA public key information for client</returns>
		public override string LoadClientKeyInfo(Guid clientId)
		{
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureClientInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));

                        using(SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                            // ToString turns a DBNull column into an empty string, while a missing
                            // row gives null.
                            return reader["PUBLIC_KEY_INFO"].ToString();
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                return null;
            }
		}
        private void AddClientSessionInfoRow(SqlConnection conn, Guid clientId, string sessionName)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("uspConfigGetSecureSessionInfo", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));
                    cmd.Parameters.Add(new SqlParameter("@SessionName", sessionName));

                    // If a row for this client and session already exists, it is left untouched,
                    // so stored keys are never reset here.
                    if (cmd.ExecuteScalar() != null)
                        return;

                    // A new session row starts with zero-filled arrays of 20, 24 and 8 bytes, so
                    // the update that follows always has a row to change.
                    cmd.Parameters.Add(new SqlParameter("@CallAuthorization", new byte[20]));
                    cmd.Parameters.Add(new SqlParameter("@SymmetricKey", new byte[24]));
                    cmd.Parameters.Add(new SqlParameter("@SymmetricIV", new byte[8]));

                    // The lookup parameters stay on the command, so the insert gets @ClientId and
                    // @SessionName plus the three arrays.
                    cmd.CommandText = "uspConfigInsertSecureSessionInfo";

                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
            }
        }
        /// <summary>
        /// Saves the symmentric keys to the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="sessionName">name of session</param>
        /// <param name="sessionInfo">keys to save</param>
        public override void SaveClientSessionInfo(Guid clientId, string sessionName, SessionInfo sessionInfo)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigUpdateSecureSessionInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
               
                        conn.Open();

                        // This must run before the update on the same open connection, or the
                        // update procedure has no session row to change. Errors inside it are only
                        // traced, and the update still runs.
                        AddClientSessionInfoRow(conn, clientId, sessionName);

                        cmd.Parameters.AddWithValue("@ClientId", clientId);
                        cmd.Parameters.AddWithValue("@SessionName", sessionName);
                        // Only the key and IV are passed, so the call authorization value in the
                        // row is not sent by this method.
                        cmd.Parameters.AddWithValue("@SymmetricKey", sessionInfo.SymmetricKey);
                        cmd.Parameters.AddWithValue("@SymmetricIV", sessionInfo.SymmetricIV);

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
            }
        }
        /// <summary>
        /// Saves the call authorization key to the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="sessionName">name of session</param>
        /// <param name="callAuthorization">key to save</param>
        public override void SaveClientCallAuthorization(Guid clientId, string sessionName, byte[] callAuthorization)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigUpdateSecureSessionInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
               
                        conn.Open();

                        AddClientSessionInfoRow(conn, clientId, sessionName);

                        cmd.Parameters.AddWithValue("@ClientId", clientId);
                        // Only the call authorization is passed, so the key and IV are not sent by
                        // this method.
                        cmd.Parameters.AddWithValue("@CallAuthorization", callAuthorization);
                        cmd.Parameters.AddWithValue("@SessionName", sessionName);
                
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
            }
        }
        /// <summary>
        /// Gets session info from database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="sessionName">name of session</param>
        /// <returns>Session information</returns>
        public override SessionInfo LoadClientSessionInfo(Guid clientId, string sessionName)
        {
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureSessionInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));
                        cmd.Parameters.Add(new SqlParameter("@SessionName", sessionName));

                        using(SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // No session row gives null, and so does a database error at line 578,
                            // so callers cannot tell the two apart.
                            if (!reader.Read())
                                return null;
							SessionInfo sessionInfo = new SessionInfo();
							// The cast throws InvalidCastException if the column is DBNull. That
							// exception is not caught here.
							sessionInfo.SymmetricKey = (byte[])reader["SYMMETRIC_KEY"];
							sessionInfo.SymmetricIV = (byte[])reader["SYMMETRIC_IV"];
							
							return sessionInfo;
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Gets the call authorization key from the database
        /// </summary>
        /// <param name="clientId">Unique identifier for client</param>
        /// <param name="sessionName">name of session</param>
        /// <returns>call authorization key</returns>
		public override byte[] LoadClientCallAuthorization(Guid clientId, string sessionName)
		{
            try
            {
                using(SqlConnection conn = new SqlConnection(SecureClientInfoBase.ConnectionString))
                {
                    using(SqlCommand cmd = new SqlCommand("uspConfigGetSecureSessionInfo", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        conn.Open();

                        cmd.Parameters.Add(new SqlParameter("@ClientId", clientId));
                        cmd.Parameters.Add(new SqlParameter("@SessionName", sessionName));
                        using(SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                            // The cast throws InvalidCastException if the column is DBNull. That
                            // exception is not caught here.
                            return (byte[])reader["CALL_AUTHORIZATION"];
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                return null;
            }
		}

        /// <summary>
        /// Builds the table adapter on first use and caches it in the field, so every later call on
        /// this instance reuses the same commands and connection.
        /// </summary>
        private SqlDataAdapter GetAdapter()
        {
            try
            {
                // The cached adapter is returned as is, and its commands are built only once per
                // instance.
                if (adapter != null)
                    return adapter;
                
                adapter = new SqlDataAdapter(
                    "SELECT Client_Id, Name, Address, Public_Key_Info, Client_Type, Flags, Start_Date, End_Date FROM Secure_Client_Info",
                    SecureClientInfoBase.ConnectionString);

                // Fill names its first result table "Table". This mapping sends that result into
                // Secure_Client_Info instead.
                adapter.TableMappings.Add("Table", "Secure_Client_Info");
              
                // The trailing SELECT returns the inserted row so the adapter can refresh the
                // DataRow from it.
                adapter.InsertCommand = new SqlCommand(
                    "INSERT INTO Secure_Client_Info(Client_Id, Name, Address, Public_Key_Info, Client_Type, Flags, Start_Date, End_Date) VALUES (@ClientId, @Name, @Address, @PublicKeyInfo, @ClientType, @Flags, @StartDate, @EndDate); SELECT Client_Id, Name, Address, Public_Key_Info, Client_Type, Flags, Start_Date, End_Date FROM Secure_Client_Info WHERE (Client_Id = @ClientId)", 
                    adapter.SelectCommand.Connection);
                
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@ClientId", SqlDbType.UniqueIdentifier, 16, "Client_Id"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar, 50, "Name"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@Address", SqlDbType.NVarChar, 50, "Address"));
                // The size limits 50 and 2048 are given here. Values longer than these are cut to
                // that size by the parameter.
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@PublicKeyInfo", SqlDbType.NVarChar, 2048, "Public_Key_Info"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@ClientType", SqlDbType.Int, 4, "Client_Type"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@Flags", SqlDbType.Int, 4, "Flags"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime, 8, "Start_Date"));
                adapter.InsertCommand.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime, 8, "End_Date"));

                // The SET clause may change Client_Id, so the WHERE clause matches on the original
                // key. The trailing SELECT then looks up the row by its new key.
                adapter.UpdateCommand = new SqlCommand(
                    "UPDATE Secure_Client_Info SET Client_Id = @ClientId, Name = @Name, Address = @Address, Public_Key_Info = @PublicKeyInfo, Client_Type = @ClientType, Flags = @Flags, Start_Date = @StartDate, End_Date = @EndDate WHERE (Client_Id = @Original_ClientId); SELECT Client_Id, Name, Address, Public_Key_Info, Client_Type, Flags, Start_Date, End_Date FROM Secure_Client_Info WHERE (Client_Id = @ClientId)", 
                    adapter.SelectCommand.Connection);

                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@ClientId", SqlDbType.UniqueIdentifier, 16, "Client_Id"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar, 50, "Name"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@Address", SqlDbType.NVarChar, 50, "Address"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@PublicKeyInfo", SqlDbType.NVarChar, 2048, "Public_Key_Info"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@ClientType", SqlDbType.Int, 4, "Client_Type"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@Flags", SqlDbType.Int, 4, "Flags"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@StartDate", SqlDbType.DateTime, 8, "Start_Date"));
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime, 8, "End_Date"));
                // DataRowVersion.Original binds the key value as it was when loaded, so a row
                // whose ClientId was edited still finds its database record.
                adapter.UpdateCommand.Parameters.Add(new SqlParameter("@Original_ClientId", SqlDbType.UniqueIdentifier, 16, ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Client_Id", DataRowVersion.Original, null));

                adapter.DeleteCommand = new SqlCommand(
                    "DELETE FROM Secure_Client_Info WHERE (Client_Id = @Original_ClientId)", 
                    adapter.SelectCommand.Connection);

                // Deleted rows only have an Original version, so the key must come from that
                // version.
                adapter.DeleteCommand.Parameters.Add(new SqlParameter("@Original_ClientId", SqlDbType.UniqueIdentifier, 16, ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Client_Id", DataRowVersion.Original, null));

                return adapter;
            }
            catch (SqlException ex)
            {
                Trace.WriteLine("SecureClientInfo - " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns secute_client_info table for manipulation / display on client
        /// </summary>
        /// <returns>table</returns>
        public SecureClientInfoDataSet.SecureClientInfoDataTable GetClientTable()
        {
            SqlDataAdapter adapter = GetAdapter();
            SecureClientInfoDataSet.SecureClientInfoDataTable table =
                new Privifen.Library.Security.WebService.SecureClientInfoDataSet.SecureClientInfoDataTable();

            // Fill opens and closes the adapter's connection itself, since the connection is
            // closed when Fill is called.
            adapter.Fill(table);

            return table;
        }
        /// <summary>
        /// Pushes change
        /// </summary>
        /// <param name="table">table to be updated</param>
        public void UpdateClientTable(SecureClientInfoDataSet.SecureClientInfoDataTable table)
        {
            SqlDataAdapter adapter = GetAdapter();

            // Update sends inserts, updates and deletes row by row through the commands built in
            // GetAdapter.
            adapter.Update(table);
            // After this, every row is Unchanged, so a second call sends nothing until rows are
            // edited again.
            table.AcceptChanges();
        }
        #endregion
    }
    #endregion
}
