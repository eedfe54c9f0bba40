namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// The symmetric key and IV of a session.  The server returns them encrypted with the client's public key.
    /// </summary>
    public class SessionInfo
    {
        public byte[] SymmetricKey;
        public byte[] SymmetricIV;
    }
}
