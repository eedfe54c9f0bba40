/*
 * Authenticates web-service clients on the server side with RSA keys, and sets up or resumes a
 * per-client symmetric session. Every authorized entry point first runs Initialize. Initialize
 * loads the server key pair and then, once the client id is stored, the client's public key from
 * the client-info store; for a resumed session it also reloads the symmetric key and IV.
 * AuthorizeMethodCall checks the client against the store and compares the call authorization with
 * the stored one. It then verifies the client's signature, saves the new call authorization and
 * re-signs the header with the server key. AuthorizeStartSession follows the same path, then
 * generates, stores and returns a new session key encrypted for the client.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Diagnostics;
using System.Security.Cryptography;

using Privifen.Library.Tools;

namespace Privifen.Library.Security.WebService
{
 /// <summary>
 /// Holds the server signature formatter and the client signature deformatter built from the RSA
 /// providers it creates. Client records, sessions and call authorizations are read and written
 /// through the ISecureClientInfo instance made in the constructor.
 /// </summary>
 public class ServerHelper : HelperBase, IDisposable
 {
  #region AppSettingsServerRsaKeyName
  /// <summary>
  /// AppSetting lookup key for the ServerRsaKeyName.
  /// </summary>
  public const string AppSettingsServerRsaKeyName = "ServerRsaKeyName";
  #endregion

  #region clientId

  /// <summary>
  /// the clientId
  /// </summary>
  private Guid clientId = Guid.Empty;

  #endregion

  #region sessionName

  /// <summary>
  /// The name of the session.
  /// </summary>
  private string sessionName = null;

  #endregion

  #region serverSignatureFormatter

  /// <summary>
  /// Holds a server AsymmetricSignatureFormatter.
  /// </summary>
  private AsymmetricSignatureFormatter serverSignatureFormatter = null;

  #endregion

  #region clientSignatureDeformatter

  /// <summary>
  /// Holds a client AsymmetricSignatureDeformatter.
  /// </summary>
  private AsymmetricSignatureDeformatter clientSignatureDeformatter = null;

  #endregion

  #region clientInfo

  /// <summary>
  /// access to the client information.
  /// </summary>
  private ISecureClientInfo clientInfo;

  #endregion

  #region serverRsaKeyName

  /// <summary>
  /// Cached server rsa key name read from the configuration file.
  /// </summary>
  private static string serverRsaKeyName;

  #endregion

  #region Constructors

  /// <summary>
  /// Initialize the ServerHelper instance.
  /// </summary>
  public ServerHelper()
  {
   // set up the server security settings from the config
   clientInfo = SecureClientInfoBase.CreateInstance();
  }

  #endregion

  #region Dispose

  /// <summary>
  /// Finalizer, calls Dispose(bool disposing) with false.
  /// </summary>
  ~ServerHelper()
  {
   // Dispose(bool disposing) executes if called by garbage collector;
   // disposing = false
   Dispose(false);
  }	// End Destructor

  /// <summary>
  /// This implementation of the standard Dispose() method does 
  /// everything within the extensible Dispose(bool) method.
  /// </summary>
  public override void Dispose()
  {
   // calling overridden Dispose() with disposing = true
   // a clean up (public means sometimes called by client)
   base.Dispose();
  }	// End Dispose

  /// <summary>
  /// Workhorse Dispose(bool) method performs the disposal.
  /// </summary>
  /// <param name="disposing"></param>
  public override void Dispose(bool disposing)
  {
   // if called by Dispose() - running PUBLIC so must clean up
   if(disposing)
   {
    // dispose the AsymmetricSignatureFormatter
    if(SafeDispose(serverSignatureFormatter))
     serverSignatureFormatter = null;

    // dispose the AsymmetricSignatureDeformatter
    if(SafeDispose(clientSignatureDeformatter))
     clientSignatureDeformatter = null;
   }

   // Runs after this class has released its formatter and deformatter, so the base class can
   // release what it owns. A field is nulled only when SafeDispose reports success.
   base.Dispose(disposing);
  }	// End Dispose

  #endregion

  #region Private Methods

  /// <summary>
  /// Initialize the server helper instance.
  /// </summary>
  /// <param name="clientId">clientId</param>
  /// <param name="startSession">startSession</param>
  private void Initialize(Guid
   clientId,
   bool startSession)
  {
   // call overload
   Initialize(clientId, null, startSession);
  }

  /// <summary>
  /// Initialize the server helper instance.
  /// </summary>
  /// <param name="clientId">clientId</param>
  /// <param name="sessionName">sessionName</param>
  /// <param name="startSession">startSession</param>
  private void Initialize(Guid
   clientId,
   string sessionName,
   bool startSession)
  {
   // The server provider is created before ClientId is assigned because its key comes only from
   // configuration, not from the client.
   EventLogUtility.WriteEntry("CreateServerProvider", EventLogEntryType.Information);

   // load the server rsa provider
   CreateServerProvider();

   // store the client session name
   this.sessionName = sessionName;

   // store the client id
   ClientId = clientId;

   // ClientId must already be set here, because CreateClientProvider reaches LoadClientKeyInfo,
   // which looks the key up by ClientId.
   EventLogUtility.WriteEntry("CreateClientProvider", EventLogEntryType.Information);

   // load the client rsa provider
   CreateClientProvider();

   // if the session already exist
   if(this.sessionName != null && this.sessionName.Length > 0 && !startSession)
   {
    // Reached only for a non-empty session name when no new session is starting; a new session
    // gets fresh keys in AuthorizeStartSession instead.
    EventLogUtility.WriteEntry("LoadClientSessionInfo", EventLogEntryType.Information);

    // load the client session info
    sessionInfo = LoadClientSessionInfo();

    // set up the symmetric provider
    if(sessionInfo != null)
     symmetricEncryption.SetKeyInfo(sessionInfo.SymmetricKey, sessionInfo.SymmetricIV);
   }

   // Completion is logged only when no earlier step raised an exception.
   EventLogUtility.WriteEntry("Initialize Complete", EventLogEntryType.Information);
  }	// End Initialize

  #endregion

	
  #region Public Methods

  /// <summary>
  /// Set and Get the ClientId, a unique identifier for the client.
  /// </summary>
  public Guid ClientId
  {
   get
   {
    return clientId;
   }
   // Initialize assigns this before CreateClientProvider runs, and the key, session and
   // call-authorization lookups all read it through this property.
   set
   {
    clientId = value;
   }
  }

			

  /// <summary>
  /// Retrieves the session name.
  /// </summary>
  public string SessionName
  {
   // Set only by Initialize; it stays null on the CheckAuthorization path, which passes no session
   // name.
   get
   {
    return sessionName;
   }
  }

	
  /// <summary>
  /// ServerRsaKeyName as read from the configuration file.
  /// </summary>
  public static string ServerRsaKeyName
  {
   // Reads the app setting lazily and caches it in the static field. When the setting is missing,
   // the field stays null and an empty string is returned, so the configuration is read again on
   // the next access.
   get
   {
    // if the app settings are not loaded
    if(serverRsaKeyName == null)
    {
     // load the app settings from the configuration file
     serverRsaKeyName = ConfigurationManager.AppSettings[AppSettingsServerRsaKeyName];

     // if not found
     if(serverRsaKeyName == null)
      return string.Empty;
    }
    return serverRsaKeyName;
   }
	 
  }		// End ServerRsaKeyName

		
  /// <summary>
  /// This method will return a String that contains the RSA key information.
  /// This is the only time the server will expose this information to the client.
  /// </summary>
  /// <returns></returns>
  public string GetServerPublicKeyInfo()
  {
   // a new instance has not loaded the server key yet
   if(serverProvider == null)
    CreateServerProvider();

   // return the server public key
   return serverProvider.ToXmlString(false);
  }		// End GetServerPublicKeyInfo

  /// <summary>
  /// Return the public key information as an xml node.
  /// </summary>
  /// <returns></returns>
  public XmlNode GetServerPublicKeyInfoNode()
  {
   // Wraps the public-only XML from GetServerPublicKeyInfo in an XmlNode using the base-class
   // helper.
   return GetNodeFromString(GetServerPublicKeyInfo());
  }		// End GetServerPublicKeyInfoNode

  /// <summary>
  /// Accept the client header and auth header and start a new session
  /// if authenticated.
  /// </summary>
  /// <param name="clientIdHeader">Client id header.</param>
  /// <param name="authorizationHeader">Client authorization to start a session.</param>
  /// <returns>Client information necessary to set up encryption.</returns>
  public SessionInfo AuthorizeStartSession(ClientIdentificationHeader clientIdHeader,
   AuthorizationHeader authorizationHeader)
  {
   // authorize the method call
   AuthorizeMethodCall(clientIdHeader, authorizationHeader, true);

   // create a session info for our use
   sessionInfo = new SessionInfo();

   // generate a new session key and iv
   byte[] symmetricKey, symmetricIV;
   // The key and IV come from the base class's symmetricEncryption object.
   symmetricEncryption.GenerateKeyInfo(out symmetricKey, out symmetricIV);
   // These plain values are what SaveClientSessionInfo stores on the server and what a later
   // Initialize reloads into symmetricEncryption. SaveClientSessionInfo needs a non-empty session
   // name, which AuthorizeMethodCall took from authorizationHeader.SessionName.
   sessionInfo.SymmetricKey = symmetricKey;
   sessionInfo.SymmetricIV = symmetricIV;

   // save the session information
   SaveClientSessionInfo(sessionInfo);

   // session info for the client
   SessionInfo sessionInfoClient = new SessionInfo();

   // encrypt the session key and iv
   RSACryptoServiceProvider clientProv = (RSACryptoServiceProvider)clientProvider;
   // Encrypts with the client's public key loaded in CreateClientProvider, with fOAEP false
   // (PKCS#1 v1.5 padding), so only the holder of the client's private key can recover the session
   // key. The returned SessionInfo carries only these encrypted values.
   sessionInfoClient.SymmetricKey = clientProv.Encrypt(sessionInfo.SymmetricKey, false);
   sessionInfoClient.SymmetricIV = clientProv.Encrypt(sessionInfo.SymmetricIV, false);

   // return the session info
   return sessionInfoClient;
  }		// End AuthorizeStartSession

  /// <summary>
  /// Verify that the client headers are authorized.
  /// </summary>
  /// <param name="clientIdHeader">Client id header.</param>
  /// <param name="authorizationHeader">Client authorization header.</param>
  public void AuthorizeMethodCall(ClientIdentificationHeader clientIdHeader,
   AuthorizationHeader authorizationHeader)
  {
   // authorize the method call
   AuthorizeMethodCall(clientIdHeader, authorizationHeader, false);
  }		// End AuthorizeMethodCall

  /// <summary>
  /// Check that the client is authorized.
  /// </summary>
  /// <param name="clientId">Client id.</param>
  /// <param name="name">Name of the client.</param>
  /// <param name="publicKeyXml">Clients public RSA key in xml.</param>
  /// <param name="clientAddress">Client IP address.</param>
  /// <param name="clientType">Enumeration defining type of client.</param>
  public virtual void CheckAuthorization(Guid
   clientId,
   string name,
   XmlNode publicKeyXml,
   string clientAddress,
   ClientType clientType)
  {
    // call overload
    CheckAuthorization(clientId, name, publicKeyXml, clientAddress, string.Empty, clientType);
  }

  /// <summary>
  /// Check that the client is authorized.
  /// </summary>
  /// <param name="clientId">Client id.</param>
  /// <param name="name">Name of the client.</param>
  /// <param name="publicKeyXml">Clients public RSA key in xml.</param>
  /// <param name="publicIP">Client's public IP address.</param>
  /// <param name="privateIP">Client's private IP address.</param>
  /// <param name="clientType">Enumeration defining type of client.</param>
  public virtual void CheckAuthorization(Guid
   clientId,
   string name,
   XmlNode publicKeyXml,
   string publicIP,
   string privateIP,
   ClientType clientType)
  {
   // Any exception in this block counts as a failed authorization, including an unknown client
   // whose key lookup fails inside Initialize.
   try
   {
    // Initialize first
    EventLogUtility.WriteEntry("Initialize", EventLogEntryType.Information);
    // No session name is passed, so the server and client providers are loaded but no session info
    // is read.
    Initialize(clientId, false);

	// The client-info store gives the final decision after the keys are loaded.
	EventLogUtility.WriteEntry("CheckAuthorization", EventLogEntryType.Information);

    // check with the InfoStore to see if we have this client authorized
    CheckAuthorization(clientId);
   }
   catch(Exception ex)
   {
    // log it
    Trace.WriteLine("WebService.ServerHelper - " + ex.ToString());

    // save the unathorized client if not found in the store and
    // exception should be thrown
    SaveUnauthorizedClient(clientId, name, publicIP, privateIP, publicKeyXml, clientType);
	
    // we didn't find authorization for the client
    ThrowSecurityException("Client not authorized");
   }
  }		// End CheckAuthorization

  /// <summary>
  /// Verify the signature encrypting the parameters.
  /// </summary>
  /// <param name="header">Parameters signature header.</param>
  /// <param name="parameters">Parameters called with this method.</param>
  public virtual void VerifyParametersSignature(ParametersSignatureHeader header,
   params object[] parameters)
  {
   // Hashes the parameters with the base-class CreateParametersHash and checks the hash against
   // the header signature using the client's public key. This requires a prior Initialize, since
   // clientSignatureDeformatter stays null until CreateClientProvider runs.
   if(!clientSignatureDeformatter.VerifySignature(CreateParametersHash(parameters), header.Signature))
    ThrowSecurityException("Parameters signature invalid");
  }		// End VerifyParametersSignature

  /// <summary>
  /// This method can be overridden to change how server key info is loaded.
  /// </summary>
  /// <returns>Key information needed by RSACryptoServiceProvider.</returns>
  protected virtual string LoadServerKeyInfo()
  {
   // Derived classes may override this method to take the server key from somewhere other than the
   // RSA key store.
   EventLogUtility.WriteEntry("RsaKeyStore.LoadKeyInfo", EventLogEntryType.Information);

   // When the setting is missing, ServerRsaKeyName passes an empty string as the key name.
   return RsaKeyStore.LoadKeyInfo(ServerRsaKeyName, true, true);
  }		// End LoadServerKeyInfo

  /// <summary>
  /// This method can be overridden to change how client key info is created.
  /// </summary>
  protected virtual void CreateClientProvider()
  {
   // create the client provider
   clientProvider = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize);

   // load the client key info
   string clientKeyInfo = LoadClientKeyInfo();

   // initialize the keys
   clientProvider.FromXmlString(clientKeyInfo);

   // create a client signature deformatter
   clientSignatureDeformatter = new RSAPKCS1SignatureDeformatter(clientProvider);
   // With PKCS#1 v1.5 signatures the hash algorithm is part of the signed encoding, so the client
   // must sign with SHA1 or verification fails.
   clientSignatureDeformatter.SetHashAlgorithm("SHA1"); 
  }		// End CreateClientProvider

  /// <summary>
  /// This method can be overridden to change how server providers are initialized.
  /// </summary>
  protected virtual void CreateServerProvider()
  {
   // The constructor uses the configured key size; FromXmlString below then replaces the generated
   // key with the stored one.
   EventLogUtility.WriteEntry("create the rsa object", EventLogEntryType.Information);

   // create the server provider
   serverProvider = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize);

   // The key XML comes from the overridable LoadServerKeyInfo.
   EventLogUtility.WriteEntry("load the server key info", EventLogEntryType.Information);

   // load the server key info
   string serverKeyInfo = LoadServerKeyInfo();

   // The catch only logs and rethrows with `throw;`, so callers still receive the original
   // exception and stack.
   EventLogUtility.WriteEntry("initialize the provider from the xml string", EventLogEntryType.Information);   

   // A malformed or empty key string fails here, before any signature formatter exists.
   try
   {
    // initialize the keys
    serverProvider.FromXmlString(serverKeyInfo);
   }
   catch (Exception ex)
   {
    // Writes the exception to the event log before it propagates.
    EventLogUtility.WriteEntry(ex);
    // Rethrows the original exception after logging it.
    throw;
   }

   // The formatter signs with the server's private key, loaded above from the full key XML.
   EventLogUtility.WriteEntry("Create signature formatter and set hash algorithm", EventLogEntryType.Information);

   // create the server signature formatter
   serverSignatureFormatter = new RSAPKCS1SignatureFormatter(serverProvider);
   // The bytes passed to CreateSignature are treated as a SHA1 digest, so clients must verify the
   // server signature with SHA1.
   serverSignatureFormatter.SetHashAlgorithm("SHA1"); 
  }		// End CreateServerProvider

  /// <summary>
  /// Check that the client is authorized.
  /// </summary>
  /// <param name="clientId">Client id.</param>
  protected void CheckAuthorization(Guid clientId)
  {
   // The store's CheckAuthorization decides alone; a false result goes to ThrowSecurityException
   // with "Not authorized".
   EventLogUtility.WriteEntry("call clientInfo.CheckAuthorization", EventLogEntryType.Information);

   // see if the client is authorized
   if(!clientInfo.CheckAuthorization(clientId))
    // throw exception
    ThrowSecurityException("Not authorized");
	
  }		// End CheckAuthorization

  /// <summary>
  /// Save the unauthorized client.
  /// </summary>
  /// <param name="clientId">Client id.</param>
  /// <param name="name">Name of the client.</param>
  /// <param name="clientAddress">Client IP address.</param>
  /// <param name="publicKeyXml">Client Public Key in a xml node.</param>
  /// <param name="clientType">Enumeration defining type of client.</param>
  protected void SaveUnauthorizedClient(Guid
   clientId,
   string name,
   string clientAddress,
   XmlNode publicKeyXml,
   ClientType clientType)
  {
   // call the overload
   SaveUnauthorizedClient(clientId, name, clientAddress, string.Empty, publicKeyXml, clientType);
  }

  /// <summary>
  /// Save the unauthorized client.
  /// </summary>
  /// <param name="clientId">Client id.</param>
  /// <param name="name">Name of the client.</param>
  /// <param name="publicIP">Client's public IP address.</param>
  /// <param name="privateIP">Client's private IP address.</param>
  /// <param name="publicKeyXml">Client Public Key in a xml node.</param>
  /// <param name="clientType">Enumeration defining type of client.</param>
  protected void SaveUnauthorizedClient(Guid
   clientId,
   string name,
   string publicIP,
   string privateIP,
   XmlNode publicKeyXml,
   ClientType clientType)
  {
   // Clients already known to the store, or with an empty name, are skipped silently. Any failure
   // here, including a null publicKeyXml reaching OuterXml, is reported as "Failed to save
   // unauthorized client". Called from CheckAuthorization's catch block, that message then
   // replaces "Client not authorized".
   try
   {
    // if the client is already known
    if(clientInfo.CheckClient(clientId))
     return;

    // check for the name of the client
    if(name == null || name.Length < 1)
     return;

    // save the client information
    clientInfo.Set(clientId, name, publicIP, privateIP, publicKeyXml.OuterXml, clientType);
   }
   catch(Exception ex)
   {
    // log the exception
    Trace.WriteLine(ex.ToString());

    // Reports the save failure through ThrowSecurityException after tracing the exception.
    ThrowSecurityException("Failed to save unauthorized client");
   }
  }		// End SaveUnauthorizedClient

  /// <summary>
  /// Load the client key info.
  /// </summary>
  /// <returns>Key information needed by RSACryptoServiceProvider.</returns>
  protected string LoadClientKeyInfo()
  {
   // Uses the ClientId property, so it depends on Initialize having assigned it first.
   string clientKeyInfo = clientInfo.LoadClientKeyInfo(ClientId);

   // check for null return
   if(clientKeyInfo == null)
    ThrowSecurityException("Client key info not found", SecurityCode.UnknownClient);

   // A null result was already sent to ThrowSecurityException with the UnknownClient code.
   return clientKeyInfo;
  }		// End LoadClientKeyInfo

  /// <summary>
  /// Saves the session information.
  /// </summary>
  /// <param name="sessionInfo">Information about a session used for Symmetric encryption.</param>
  protected void SaveClientSessionInfo(SessionInfo sessionInfo)
  {
   // make sure that the host is in the right state
   if(ClientId == Guid.Empty || SessionName == null || SessionName.Length < 1)
    ThrowSecurityException("ServerSecurity is in an invalid state for SaveClientSessionInfo");

   // save the session information
   clientInfo.SaveClientSessionInfo(ClientId, SessionName, sessionInfo);
  }		// End SaveClientSessionInfo

  /// <summary>
  /// Save the authorization for the next call.
  /// </summary>
  /// <param name="callAuthorization"></param>
  protected void SaveClientCallAuthorization(byte[] callAuthorization)
  {
   // make sure that the host is in the right state
   if(ClientId == Guid.Empty || SessionName == null || SessionName.Length < 1)
    ThrowSecurityException("ServerSecurity is in an invalid state for SaveClientCallAuthorization");

   // save client call authorization
   clientInfo.SaveClientCallAuthorization(ClientId, SessionName, callAuthorization);
  }		// End SaveClientCallAuthorization

  /// <summary>
  /// Loads the session information.
  /// </summary>
  /// <returns>Session information</returns>
  protected SessionInfo LoadClientSessionInfo()
  {
   // load the session info
   SessionInfo hostSessionInfo = clientInfo.LoadClientSessionInfo(ClientId, SessionName);

   // if null
   if(hostSessionInfo == null)
    ThrowSecurityException("Session info not found");

   // A missing session is passed to ThrowSecurityException rather than returned, so Initialize
   // only ever sets sessionInfo from this method to a loaded value.
   return hostSessionInfo;
  }		// End LoadClientSessionInfo

  /// <summary>
  /// Load the authorization for the next call.
  /// </summary>
  /// <returns></returns>
  protected byte[] LoadClientCallAuthorization()
  {
   // load call authorization
   byte[] callAuthorization = clientInfo.LoadClientCallAuthorization(ClientId, SessionName);

   // check for null return
   if(callAuthorization == null)
    ThrowSecurityException("Call authorization not found");

   // The stored bytes are compared element by element with the incoming header in
   // AuthorizeMethodCall.
   return callAuthorization;
  }		// End LoadClientCallAuthorization

  /// <summary>
  /// This method can be overridden for custom handling of the header authorization.
  /// 
  /// Verify that the client headers are authorized.
  /// </summary>
  /// <param name="clientIdHeader">Client id header.</param>
  /// <param name="authorizationHeader">Client authorization header.</param>
  /// <param name="startSession">startSession</param>
  protected virtual void AuthorizeMethodCall(ClientIdentificationHeader clientIdHeader,
   AuthorizationHeader authorizationHeader,
   bool startSession)
  {
   // make sure we have what we expect
   if(authorizationHeader == null)
    ThrowSecurityException("No security information");

   // Initialize first
   Initialize(clientIdHeader.ClientId, authorizationHeader.SessionName, startSession);

   // check with the InfoStore to see if we have this client authorized
   CheckAuthorization(clientIdHeader.ClientId);

   // if not initiating a session
   if(!startSession)
   {
    // load authorization from the store
    byte[] storedCallAuthorization = LoadClientCallAuthorization();

    // if the inbound call authorization does not match the saved
    if(!CompareArrays(storedCallAuthorization, authorizationHeader.CallAuthorization))
     ThrowSecurityException("Incorrect call authorization");
   }

   // Checks that the incoming call authorization was signed with the client's private key. When a
   // session starts, no stored value exists yet, so this signature and the store check are the
   // only proof for the call. Then, in order: CreateCallAuthorization acts on the header; whatever
   // header.CallAuthorization holds afterwards is saved as the expected value for the next call;
   // finally, the header's signature is replaced with the server's signature over those same
   // bytes.
   if(!clientSignatureDeformatter.VerifySignature(authorizationHeader.CallAuthorization, authorizationHeader.Signature))
    ThrowSecurityException("Client signature is invalid");

   // create the call authorization
   CreateCallAuthorization(authorizationHeader);

   // save call authorization
   SaveClientCallAuthorization(authorizationHeader.CallAuthorization);

   // replace server authorization signature
   authorizationHeader.Signature = serverSignatureFormatter.CreateSignature(authorizationHeader.CallAuthorization);	
  }		// End AuthorizeMethodCall

  #endregion
 }
}
