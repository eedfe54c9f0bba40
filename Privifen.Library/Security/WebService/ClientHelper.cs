/*
 * Acts as the client side of a signed web service exchange, holding a local RSA key pair and the
 * server's public key. Initialize loads the local key from the key store and builds the client
 * provider with a SHA1 PKCS#1 signature formatter. SaveServerKeyInfo or LoadServerKeyInfo builds
 * the server provider and its deformatter. StartSession and the SignParameters methods sign
 * outgoing data with the client key, and VerifySignature checks server data with the server key.
 * SetSessionInfo RSA-decrypts the server's symmetric key and IV and hands them to the inherited
 * symmetric encryption, so Initialize must run before any signing or decrypting.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Privifen.Library.Security.WebService
{
	/// <summary>
	/// Represents the client of a web service.  It is used for logging in to the web service and for calculating signatures and encryptions
	/// </summary>
	public class ClientHelper : HelperBase, IDisposable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ClientHelper()
		{
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~ClientHelper()
		{
			// Passes false so only the base cleanup runs; the managed formatter objects are not
			// touched from the finalizer thread.
			Dispose(false);
		}

		#region P/Invoke

		[DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		// ReSharper disable InconsistentNaming
		static extern bool CryptAcquireContext(
			ref IntPtr hProv,
			string pszContainer,
			string pszProvider,
			uint dwProvType,
			uint dwFlags);
		// ReSharper restore InconsistentNaming
		const uint cryptMachineKeySet = 0x00000020;
		const string providerName = "Microsoft Enhanced Cryptographic Provider v1.0";

		[DllImport("advapi32.dll")]
		static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

		#endregion

		#region Fields

		/// <summary>
		/// Name containing local keys
		/// </summary>
		public const string LocalKeyContainerName = "LocalMachineWebServiceClient";

		/// <summary>
		/// Set by Initialize and copied into every authorization header built by StartSession.
		/// </summary>
		private string sessionName;
		/// <summary>
		/// XML key info for the local key pair; it must hold the private part, because the client
		/// formatter signs with it and the client provider decrypts with it.
		/// </summary>
		private string clientKeyInfo;
		/// <summary>
		/// Cached server key XML; while it is non-null, LoadServerKeyInfo returns immediately
		/// without reading the store.
		/// </summary>
		private string serverKeyInfo;
		/// <summary>
		/// Null until CreateClientProvider runs, so signing before Initialize throws a
		/// NullReferenceException.
		/// </summary>
		AsymmetricSignatureFormatter clientSignatureFormatter;
		/// <summary>
		/// Null until a server key is saved or loaded, and cleared again by DeleteServerKeyInfo.
		/// </summary>
		AsymmetricSignatureDeformatter serverSignatureDeformatter;

		#endregion

		#region Disposal

		/// <summary>
		/// Releases resources held by the helper
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Releases the signature formatter and deformatter
		/// </summary>
		/// <param name="disposing">True when called from Dispose, false when called from the finalizer</param>
		public override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Each reference is cleared only when SafeDispose reports success.
				if (SafeDispose(clientSignatureFormatter))
				{
					clientSignatureFormatter = null;
				}
				if (SafeDispose(serverSignatureDeformatter))
				{
					serverSignatureDeformatter = null;
				}
			}
			// Runs in both paths so the base class can release whatever it owns.
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		#region Friendly

		/// <summary>
		/// Session name
		/// </summary>
		public string SessionName
		{
			get { return sessionName; }
		}

		#endregion

		#endregion

		#region Public methods

		#region Initialization methods

		/// <summary>
		/// Initializes ClientHelper.  Must be called at start up
		/// </summary>
		/// <param name="sessionName">The name used for the session.  It will be passed to the web service for logging in</param>
		public void Initialize(string sessionName)
		{
			// Stored first so the session name is set even if loading the key later throws.
			this.sessionName = sessionName;
			LoadClientKeyInfo();
			// Uses the field that LoadClientKeyInfo has just filled, so these two calls must stay
			// in this order.
			CreateClientProvider(clientKeyInfo);
		}

		/// <summary>
		/// Determines if a key within the key store already exists
		/// </summary>
		/// <param name="keyContainerName">The name of the key container</param>
		/// <returns>True if the container exists, otherwise false</returns>
		public static bool IsKeyStored(string keyContainerName)
		{
			return RsaKeyStore.IsKeyStored(keyContainerName);
		}

		/// <summary>
		/// Saves the server's key info, providing cryptographic capabilities using the server's public key
		/// </summary>
		/// <param name="serverKeyContainerName">The key container name used for storing the server's info</param>
		/// <param name="serverKeyInfo">Xml containing the server's key info</param>
		public void SaveServerKeyInfo(string serverKeyContainerName, string serverKeyInfo)
		{
			// Persists the key before building the provider, so a later LoadServerKeyInfo on a new
			// instance finds it.
			RsaKeyStore.SaveKeyInfo(serverKeyContainerName, serverKeyInfo);
			// Caching here makes a later LoadServerKeyInfo return true at once without touching
			// the store.
			this.serverKeyInfo = serverKeyInfo;
			CreateServerProvider(serverKeyInfo);
		}

		/// <summary>
		/// Deletes the key info associated with the key container name
		/// </summary>
		/// <param name="serverKeyContainerName">The name of the key container</param>
		public void DeleteServerKeyInfo(string serverKeyContainerName)
		{
			RsaKeyStore.DeleteKey(serverKeyContainerName);
			this.serverKeyInfo = null;
			// The inherited server provider is released, and the reference is dropped only if
			// disposal succeeded.
			if (SafeDispose(serverProvider))
			{
				serverProvider = null;
			}
			// Until SaveServerKeyInfo or LoadServerKeyInfo rebuilds the deformatter, a call to
			// VerifySignature would throw a NullReferenceException.
			serverSignatureDeformatter = null;
		}

		/// <summary>
		/// Sets current session information.  Used mainly for session reestablishment
		/// </summary>
		/// <param name="sessionInfo">Current session info</param>
		public void SetSessionInfo(SessionInfo sessionInfo)
		{
			// Reuses the existing session object so the inherited symmetric state keeps the same
			// instance across reestablishment.
			if (this.sessionInfo == null)
			{
				this.sessionInfo = new SessionInfo();
			}
			RSACryptoServiceProvider rsaProvider = (RSACryptoServiceProvider)clientProvider;
			// The key and IV arrive encrypted with the client's public key; false selects PKCS#1
			// v1.5 padding rather than OAEP, which must match how they were encrypted.
			this.sessionInfo.SymmetricKey = rsaProvider.Decrypt(sessionInfo.SymmetricKey, false);
			this.sessionInfo.SymmetricIV = rsaProvider.Decrypt(sessionInfo.SymmetricIV, false);
			// After this call the symmetric encryption uses the decrypted key and IV for the
			// session's later calls.
			symmetricEncryption.SetKeyInfo(this.sessionInfo.SymmetricKey, this.sessionInfo.SymmetricIV);
		}

		/// <summary>
		/// Decrypts key info using local client key info
		/// </summary>
		/// <param name="keyInfo">The key info to be decrypted</param>
		/// <returns>The decrypted key info</returns>
		public byte[] DecryptKeyInfo(byte[] keyInfo)
		{
			// Uses the same PKCS#1 v1.5 padding as SetSessionInfo and needs the client's private
			// key, so Initialize must have run.
			RSACryptoServiceProvider rsaProvider = (RSACryptoServiceProvider)clientProvider;
			return rsaProvider.Decrypt(keyInfo, false);
		}

		/// <summary>
		/// Gets the public key information associated with the local client
		/// </summary>
		/// <returns>The local public key info</returns>
		public string GetClientPublicKeyInfo()
		{
			// Passing false exports only the modulus and exponent, so the private key never leaves
			// the client.
			return clientProvider.ToXmlString(false);
		}

		/// <summary>
		/// Gets the public key information associated with the local client using an Xml Node rather than a string
		/// </summary>
		/// <returns>XmlNode containing the local public key info</returns>
		public XmlNode GetClientPublicKeyInfoNode()
		{
			// Wraps the same public-key XML as an XmlNode.
			return GetNodeFromString(GetClientPublicKeyInfo());
		}

		/// <summary>
		/// Loads the server's key info from the key store
		/// </summary>
		/// <param name="serverKeyContainerName">The server's key container name within the key store</param>
		/// <returns>True if the server's key info was loaded, otherwise false</returns>
		public virtual bool LoadServerKeyInfo(string serverKeyContainerName)
		{
			// Returns true at once whenever a key is cached, even if a different container name is
			// passed.
			if (serverKeyInfo != null)
			{
				return true;
			}

			// A null result means no stored key exists; the method then returns false and builds
			// no provider.
			serverKeyInfo = RsaKeyStore.LoadKeyInfo(serverKeyContainerName);
			if (serverKeyInfo == null)
			{
				return false;
			}
			CreateServerProvider(serverKeyInfo);
			return true;
		}

		#endregion

		#region Web service start/verify methods

		/// <summary>
		/// Creates cryptographic info to be passed to the web service
		/// </summary>
		/// <returns>Authorization header containing cryptographic info</returns>
		public virtual AuthorizationHeader StartSession()
		{
			AuthorizationHeader authorization = new AuthorizationHeader();
			authorization.SessionName = sessionName;
			// The call authorization must be filled before signing, because the signature covers
			// exactly those bytes.
			CreateCallAuthorization(authorization);
			SignCallAuthorization(authorization);
			return authorization;
		}

		/// <summary>
		/// Signs the cryptographic information using the client's private key
		/// </summary>
		/// <param name="authorizationInfo">Cryptographic information to be signed</param>
		public virtual void SignCallAuthorization(AuthorizationHeader authorizationInfo)
		{
			// Hashes CallAuthorization with SHA1 and signs the hash with the client's private key.
			authorizationInfo.Signature = clientSignatureFormatter.CreateSignature(authorizationInfo.CallAuthorization);
		}

		/// <summary>
		/// Verifies the cryptographic info from the web service is signed using the server's private key
		/// </summary>
		/// <param name="authorizationInfo">Cryptographic info to be verified</param>
		public virtual void VerifySignature(AuthorizationHeader authorizationInfo)
		{
			// Requires a loaded server key; the bytes are hashed with SHA1 and checked against the
			// signature using the server's public key.
			if (!serverSignatureDeformatter.VerifySignature(authorizationInfo.CallAuthorization,
			                                                authorizationInfo.Signature))
			{
				// A mismatch throws instead of returning a result, so callers continue only with
				// verified data.
				ThrowSecurityException("Server signature not valid");
			}
		}

		/// <summary>
		/// Digital signs unencrypted parameter data
		/// </summary>
		/// <param name="parameters">Unencrypted parameter data to sign</param>
		/// <remarks>Used for web method calls that do not require encrypted parameters</remarks>
		public ParametersSignatureHeader SignParameters(params object[] parameters)
		{
			ParametersSignatureHeader signatureHeader = new ParametersSignatureHeader();
			// The parameters are hashed first, and the signature is computed over that hash.
			byte[] hash = CreateParametersHash(parameters);
			signatureHeader.Signature = clientSignatureFormatter.CreateSignature(hash);
			return signatureHeader;
		}

		/// <summary>
		/// Digital signs unencrypted parameter data
		/// </summary>
		/// <param name="parameters">Unencrypted parameter data to sign</param>
		/// <remarks>Used for web method calls that do not require encrypted parameters</remarks>
		public ParametersSignatureHeader SignParameters2(byte[] parameters)
		{
			ParametersSignatureHeader signatureHeader = new ParametersSignatureHeader();
			// Same flow as SignParameters, but the hash is built from one byte array by
			// CreateParametersHash2.
			byte[] hash = CreateParametersHash2(parameters);
			signatureHeader.Signature = clientSignatureFormatter.CreateSignature(hash);
			return signatureHeader;
		}

		#endregion

		#endregion

		#region Legacy protected methods

		/// <summary>
		/// Loads the local client's key info from the local key store
		/// </summary>
		protected virtual void LoadClientKeyInfo()
		{
			// Reads the fixed local container, so every instance on this machine shares one client
			// key pair.
			clientKeyInfo = RsaKeyStore.LoadKeyInfo(LocalKeyContainerName, true, true);
		}

		/// <summary>
		/// Creates RSA crypto provider using the client's key info
		/// </summary>
		/// <param name="clientKeyInfo">The client's key info</param>
		protected virtual void CreateClientProvider(string clientKeyInfo)
		{
			// The key size given here is replaced by the key that FromXmlString imports next.
			clientProvider = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize);
			clientProvider.FromXmlString(clientKeyInfo);
			// PKCS#1 v1.5 signing bound to the client key; SetHashAlgorithm must come before any
			// CreateSignature call.
			clientSignatureFormatter = new RSAPKCS1SignatureFormatter(clientProvider);
			// Must equal the hash algorithm the server's verifier uses, or every client signature
			// fails verification.
			clientSignatureFormatter.SetHashAlgorithm("SHA1");
		}

		/// <summary>
		/// Creates RSA crypto provider using the server's key info
		/// </summary>
		/// <param name="serverKeyInfo">The server's key info</param>
		protected virtual void CreateServerProvider(string serverKeyInfo)
		{
			// Built only from the server's public key, so this provider can verify signatures but
			// cannot create them.
			serverProvider = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize);
			serverProvider.FromXmlString(serverKeyInfo);
			serverSignatureDeformatter = new RSAPKCS1SignatureDeformatter(serverProvider);
			// Must match the hash the server signs with, or VerifySignature always throws.
			serverSignatureDeformatter.SetHashAlgorithm("SHA1");
		}

		#endregion
	}
}
