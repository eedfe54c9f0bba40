using System;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// Interface for a database containing needed information for secure web services.
    /// </summary>
    public interface ISecureClientInfo
    {
        /// <summary>
        /// Registers a client by id with its addresses, public key info and type.
        /// </summary>
        void Set(Guid clientId, string name, string publicIP, string privateIP, string publicKeyInfo, ClientType clientType);
        bool CheckClient(Guid clientId);
        bool CheckAuthorization(Guid clientId);

        string LoadClientKeyInfo(Guid clientId);
        /// <summary>
        /// Session data and call authorizations are keyed by both client id and session name.
        /// </summary>
        void SaveClientSessionInfo(Guid clientId, string sessionName, SessionInfo sessionInfo);
        void SaveClientCallAuthorization(Guid clientId, string sessionName, byte[] callAuthorization);

        SessionInfo LoadClientSessionInfo(Guid clientId, string sessionName);
        byte[] LoadClientCallAuthorization(Guid clientId, string sessionName);
    }

    /// <summary>
    /// Security Codes returned from secure requests to update service.
    /// </summary>
    public enum SecurityCode
    {
        /// <summary>
        /// Codes sit in the 4xx range beside HTTP status codes, starting at 451.
        /// </summary>
        UnknownClient = 451,
        NotAuthorized = 452
    }

    /// <summary>
    /// A representation of the client types as defined in the database.
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// Numbers must match the client type values stored in the database.
        /// </summary>
        Unknown = 0,
        Guest = 1,
        Player = 2,
        Controller = 3,
        DataClient = 4
    }
}
