// Stand-in for the SQL Server database behind SecureClientInfo (the Secure_Client_Info table, the
// session table and their uspConfig* procedures), which cannot run here: the same store kept in
// memory and shared by every instance in the process, so that each ServerHelper (one per call)
// sees what the others saved. Name it in the appSettings key SecureClientInfoProvider.
using System;
using System.Collections.Generic;
using Privifen.Library.Security.WebService;

namespace SecureClientStore
{
    public class MemorySecureClientInfo : SecureClientInfoBase
    {
        private static readonly SecureClientInfoDataSet.SecureClientInfoDataTable clients =
            new SecureClientInfoDataSet.SecureClientInfoDataTable();
        private static readonly Dictionary<string, SessionInfo> sessions = new Dictionary<string, SessionInfo>();
        private static readonly Dictionary<string, byte[]> callAuthorizations = new Dictionary<string, byte[]>();

        /// <summary>
        /// Adds or replaces a client; as in SecureClientInfo, privateIP is not kept and the client is
        /// not authorized until its dates are set.
        /// </summary>
        public override void Set(Guid clientId, string name, string publicIP, string privateIP,
            string publicKeyInfo, ClientType clientType)
        {
            lock (clients)
            {
                SecureClientInfoDataSet.SecureClientInfoRow row = Find(clientId);
                if (row != null)
                {
                    clients.Rows.Remove(row);
                }
                clients.Rows.Add(clientId, name, publicIP, publicKeyInfo, (int)clientType, 0,
                    NotAuthorizedDate, NotAuthorizedDate);
                clients.AcceptChanges();
            }
        }

        public override bool CheckClient(Guid clientId)
        {
            lock (clients)
            {
                return Find(clientId) != null;
            }
        }

        public override bool CheckAuthorization(Guid clientId)
        {
            lock (clients)
            {
                SecureClientInfoDataSet.SecureClientInfoRow row = Find(clientId);
                return row != null && IsAuthorized(row.StartDate, row.EndDate);
            }
        }

        public override string LoadClientKeyInfo(Guid clientId)
        {
            lock (clients)
            {
                SecureClientInfoDataSet.SecureClientInfoRow row = Find(clientId);
                return row == null ? null : row.PublicKeyInfo;
            }
        }

        public override void SaveClientSessionInfo(Guid clientId, string sessionName, SessionInfo sessionInfo)
        {
            SessionInfo copy = new SessionInfo();
            copy.SymmetricKey = (byte[])sessionInfo.SymmetricKey.Clone();
            copy.SymmetricIV = (byte[])sessionInfo.SymmetricIV.Clone();
            lock (sessions)
            {
                sessions[clientId + "/" + sessionName] = copy;
            }
        }

        public override void SaveClientCallAuthorization(Guid clientId, string sessionName, byte[] callAuthorization)
        {
            lock (callAuthorizations)
            {
                callAuthorizations[clientId + "/" + sessionName] = (byte[])callAuthorization.Clone();
            }
        }

        public override SessionInfo LoadClientSessionInfo(Guid clientId, string sessionName)
        {
            SessionInfo sessionInfo;
            lock (sessions)
            {
                sessions.TryGetValue(clientId + "/" + sessionName, out sessionInfo);
            }
            return sessionInfo;
        }

        public override byte[] LoadClientCallAuthorization(Guid clientId, string sessionName)
        {
            byte[] callAuthorization;
            lock (callAuthorizations)
            {
                callAuthorizations.TryGetValue(clientId + "/" + sessionName, out callAuthorization);
            }
            return callAuthorization;
        }

        /// <summary>
        /// The clients, for administration, as SecureClientInfo.GetClientTable gives them
        /// </summary>
        public SecureClientInfoDataSet.SecureClientInfoDataTable GetClientTable()
        {
            lock (clients)
            {
                return (SecureClientInfoDataSet.SecureClientInfoDataTable)clients.Copy();
            }
        }

        /// <summary>
        /// Keeps the table's changes, as SecureClientInfo.UpdateClientTable does
        /// </summary>
        public void UpdateClientTable(SecureClientInfoDataSet.SecureClientInfoDataTable table)
        {
            lock (clients)
            {
                clients.Merge(table);
                clients.AcceptChanges();
            }
            table.AcceptChanges();
        }

        private static SecureClientInfoDataSet.SecureClientInfoRow Find(Guid clientId)
        {
            return (SecureClientInfoDataSet.SecureClientInfoRow)clients.Rows.Find(clientId);
        }
    }
}
