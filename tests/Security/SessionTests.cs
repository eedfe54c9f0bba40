/*
 * Runs the client and server halves of the secured web-service protocol against each other in one
 * process. Each test registers the client and shows it is refused until its row in the in-memory
 * store gets a start and end date. It then starts a session and signs calls with the authorization
 * header that passes between client and server. The client helper and its key-store entries are
 * shared state, so Dispose removes the client's key, the server's key and the copied server key
 * after every test.
 */
using System;
using System.Security;
using Privifen.Library.Security.WebService;
using SecureClientStore;
using Xunit;

namespace Privifen.Tests.Security
{
    /// <summary>
    /// Client and server of a secured web service in one process: each web method call is a new
    /// ServerHelper, as in an ASMX service, with the in-memory client store (see App.config).
    /// </summary>
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Key-store name under which the client keeps its copy of the server's public key; Dispose
        /// deletes it.
        /// </summary>
        private const string ServerKeyCopy = "PrivifenTestsServerPublicKey";
        private const string Session = "Orders";

        /// <summary>
        /// xUnit creates a new class instance per test, so each test registers under a new client
        /// id.
        /// </summary>
        private readonly Guid clientId = Guid.NewGuid();
        private readonly ClientIdentificationHeader identification = new ClientIdentificationHeader();
        /// <summary>
        /// Not readonly: StartAuthorizedSession disposes it and creates a new one to act as a
        /// restart.
        /// </summary>
        private ClientHelper client = new ClientHelper();

        public SessionTests()
        {
            identification.ClientId = clientId;
        }

        public void Dispose()
        {
            client.Dispose();
            RsaKeyStore.DeleteKey(ClientHelper.LocalKeyContainerName);
            RsaKeyStore.DeleteKey(ServerHelper.ServerRsaKeyName);
            RsaKeyStore.DeleteKey(ServerKeyCopy);
        }

        [Fact]
        public void AnAuthorizedClientStartsASessionAndSignsEachCall()
        {
            AuthorizationHeader authorization = StartAuthorizedSession();

            // Two rounds show the same header can be signed again and accepted again. The client
            // signs, a fresh ServerHelper authorizes, and the client then checks the signature the
            // header now carries.
            for (int call = 0; call < 2; call++)
            {
                client.SignCallAuthorization(authorization);
                new ServerHelper().AuthorizeMethodCall(identification, authorization);
                client.VerifySignature(authorization);
            }

            byte[] picture = { 9, 8, 7 };
            // One ServerHelper both authorizes the call and checks the parameter signatures that
            // follow it.
            ServerHelper server = new ServerHelper();
            client.SignCallAuthorization(authorization);
            server.AuthorizeMethodCall(identification, authorization);
            server.VerifyParametersSignature(client.SignParameters("pump 2", 40, picture), "pump 2", 40, picture);
            // The signature from SignParameters2 covers only the byte array and is checked against
            // the same picture.
            server.VerifyParametersSignature(client.SignParameters2(picture), picture);
        }

        [Fact]
        public void ReplayedOrAlteredHeadersAndParametersAreRefused()
        {
            AuthorizationHeader authorization = StartAuthorizedSession();
            client.SignCallAuthorization(authorization);
            // Snapshot of a header the server has already accepted once, used below as a replay.
            AuthorizationHeader used = Copy(authorization);
            new ServerHelper().AuthorizeMethodCall(identification, authorization);
            // Signed again so the current header stays valid for the final check. The copies below
            // each differ from it by one flipped bit.
            client.SignCallAuthorization(authorization);

            AuthorizationHeader alteredCall = Copy(authorization);
            // XOR with 1 flips the lowest bit of byte 3.
            alteredCall.CallAuthorization[3] ^= 1;
            AuthorizationHeader alteredSignature = Copy(authorization);
            alteredSignature.Signature[3] ^= 1;
            foreach (AuthorizationHeader refused in new AuthorizationHeader[] { used, alteredCall, alteredSignature })
            {
                // A new ServerHelper per attempt, as each web method call gets.
                Assert.Throws<SecurityException>(() => new ServerHelper().AuthorizeMethodCall(identification, refused));
            }

            ServerHelper server = new ServerHelper();
            // The unaltered, freshly signed header is still accepted after the three refusals.
            server.AuthorizeMethodCall(identification, authorization);
            // Parameters signed as "pump 2" but checked as "pump 3" must throw.
            Assert.Throws<SecurityException>(() =>
                server.VerifyParametersSignature(client.SignParameters("pump 2", 40), "pump 3", 40));
        }

        /// <summary>
        /// Registers the client, which is refused until an administrator sets its dates, then starts
        /// a session and takes its key.
        /// </summary>
        private AuthorizationHeader StartAuthorizedSession()
        {
            // First run: the client initializes the session name and saves the server's public key
            // under ServerKeyCopy.
            client.Initialize(Session);
            client.SaveServerKeyInfo(ServerKeyCopy, new ServerHelper().GetServerPublicKeyInfo());
            // The client restarts, and finds the server's key in the key store
            client.Dispose();
            client = new ClientHelper();
            client.Initialize(Session);
            Assert.True(client.LoadServerKeyInfo(ServerKeyCopy));

            // Both registration and session start throw while the client's row has no authorized
            // dates, yet the row is created with the name given here.
            Assert.Throws<SecurityException>(() => new ServerHelper().CheckAuthorization(
                clientId, "Desk 1", client.GetClientPublicKeyInfoNode(), "127.0.0.1", ClientType.Player));
            Assert.Throws<SecurityException>(() => new ServerHelper().AuthorizeStartSession(identification, client.StartSession()));

            // The cast holds only because the configured store is the in-memory one. Editing its
            // table and saving it back takes the administrator's part.
            MemorySecureClientInfo store = (MemorySecureClientInfo)SecureClientInfoBase.CreateInstance();
            SecureClientInfoDataSet.SecureClientInfoDataTable clients = store.GetClientTable();
            SecureClientInfoDataSet.SecureClientInfoRow row = (SecureClientInfoDataSet.SecureClientInfoRow)clients.Rows.Find(clientId);
            Assert.Equal("Desk 1", row.Name);
            Assert.False(SecureClientInfo.IsAuthorized(row));
            // A 30-day window beginning today, after which the second CheckAuthorization call no
            // longer throws.
            row.StartDate = DateTime.Today;
            row.EndDate = DateTime.Today.AddDays(30);
            store.UpdateClientTable(clients);
            new ServerHelper().CheckAuthorization(clientId, "Desk 1", client.GetClientPublicKeyInfoNode(), "127.0.0.1", ClientType.Player);

            AuthorizationHeader authorization = client.StartSession();
            SessionInfo sessionInfo = new ServerHelper().AuthorizeStartSession(identification, authorization);
            client.VerifySignature(authorization);
            client.SetSessionInfo(sessionInfo);
            // The symmetric key the store holds for this session must equal what the client
            // decrypts from the SessionInfo.
            Assert.Equal(store.LoadClientSessionInfo(clientId, Session).SymmetricKey, client.DecryptKeyInfo(sessionInfo.SymmetricKey));
            return authorization;
        }

        /// <summary>
        /// The byte arrays are cloned, so flipping a bit in a copy leaves the original header
        /// unchanged.
        /// </summary>
        private static AuthorizationHeader Copy(AuthorizationHeader authorization)
        {
            AuthorizationHeader copy = new AuthorizationHeader();
            copy.SessionName = authorization.SessionName;
            copy.CallAuthorization = (byte[])authorization.CallAuthorization.Clone();
            copy.Signature = (byte[])authorization.Signature.Clone();
            return copy;
        }
    }
}
