using System;
using System.Configuration;
using System.Data.SqlTypes;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// Base of the stores of client security data.  The appSettings key SecureClientInfoProvider may name
    /// another store type (assembly qualified); SecureClientInfo, on SQL Server, is the default.
    /// </summary>
    public abstract class SecureClientInfoBase : ISecureClientInfo
    {
        /// <summary>
        /// The date stored as both ends of a client's authorization period while it is not authorized
        /// </summary>
        public static readonly DateTime NotAuthorizedDate = SqlDateTime.MinValue.Value;

        /// <summary>
        /// The connection string of the security database (appSettings key SecureClientInfoConnectionString)
        /// </summary>
        public static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["SecureClientInfoConnectionString"]; }
        }

        /// <summary>
        /// Creates the store named in the configuration, or a SecureClientInfo
        /// </summary>
        public static ISecureClientInfo CreateInstance()
        {
            string typeName = ConfigurationManager.AppSettings["SecureClientInfoProvider"];
            if (typeName == null)
            {
                return new SecureClientInfo();
            }
            return (ISecureClientInfo)Activator.CreateInstance(Type.GetType(typeName, true));
        }

        /// <summary>
        /// Determines if today is within the authorization period, from its first day to its last day
        /// </summary>
        public static bool IsAuthorized(DateTime startDate, DateTime endDate)
        {
            DateTime today = DateTime.Today;
            return startDate.Date <= today && today <= endDate.Date;
        }

        public abstract void Set(Guid clientId, string name, string publicIP, string privateIP, string publicKeyInfo, ClientType clientType);
        public abstract bool CheckClient(Guid clientId);
        public abstract bool CheckAuthorization(Guid clientId);
        public abstract string LoadClientKeyInfo(Guid clientId);
        public abstract void SaveClientSessionInfo(Guid clientId, string sessionName, SessionInfo sessionInfo);
        public abstract void SaveClientCallAuthorization(Guid clientId, string sessionName, byte[] callAuthorization);
        public abstract SessionInfo LoadClientSessionInfo(Guid clientId, string sessionName);
        public abstract byte[] LoadClientCallAuthorization(Guid clientId, string sessionName);
    }
}
