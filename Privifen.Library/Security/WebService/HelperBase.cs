using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using Privifen.Library.Xml;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// What the client and server sides of a secured web service share: their RSA providers, the
    /// session key and the rolling call authorization they sign.
    /// </summary>
    public abstract class HelperBase : IDisposable
    {
        /// <summary>
        /// The client's RSA provider (with the private key on the client, the public key on the server)
        /// </summary>
        protected AsymmetricAlgorithm clientProvider;

        /// <summary>
        /// The server's RSA provider (with the private key on the server, the public key on the client)
        /// </summary>
        protected AsymmetricAlgorithm serverProvider;

        /// <summary>
        /// The session's symmetric key and IV
        /// </summary>
        protected SessionInfo sessionInfo;

        /// <summary>
        /// Encrypts with the session key
        /// </summary>
        protected SymmetricEncryption symmetricEncryption = new SymmetricEncryption();

        /// <summary>
        /// Releases the providers
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the providers and the session's encryption
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from the finalizer</param>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SafeDispose(clientProvider))
                {
                    clientProvider = null;
                }
                if (SafeDispose(serverProvider))
                {
                    serverProvider = null;
                }
                if (SafeDispose(symmetricEncryption))
                {
                    symmetricEncryption = null;
                }
            }
        }

        /// <summary>
        /// Disposes an object when it is disposable
        /// </summary>
        /// <param name="item">The object, or null</param>
        /// <returns>True when there was an object to release</returns>
        protected static bool SafeDispose(object item)
        {
            IDisposable disposable = item as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            return item != null;
        }

        /// <summary>
        /// Loads an XML string into a node
        /// </summary>
        protected XmlNode GetNodeFromString(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        /// <summary>
        /// Puts a new random call authorization in the header.  It is signed as a SHA1 hash, so it has 20 bytes.
        /// </summary>
        protected void CreateCallAuthorization(AuthorizationHeader authorizationInfo)
        {
            byte[] callAuthorization = new byte[20];
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(callAuthorization);
            }
            authorizationInfo.CallAuthorization = callAuthorization;
        }

        /// <summary>
        /// Refuses the call
        /// </summary>
        protected void ThrowSecurityException(string message)
        {
            ThrowSecurityException(message, SecurityCode.NotAuthorized);
        }

        /// <summary>
        /// Refuses the call; the message starts with the code, as an HTTP status line does
        /// </summary>
        protected void ThrowSecurityException(string message, SecurityCode code)
        {
            throw new SecurityException((int)code + " " + message);
        }

        /// <summary>
        /// Hashes the parameters of a web method: a byte array as it is, any other value as its XML serialization
        /// </summary>
        protected byte[] CreateParametersHash(params object[] parameters)
        {
            MemoryStream data = new MemoryStream();
            foreach (object parameter in parameters)
            {
                byte[] bytes = parameter as byte[];
                if (bytes != null)
                {
                    data.Write(bytes, 0, bytes.Length);
                }
                else if (parameter != null)
                {
                    XmlSerializer serializer = XmlSerializerCache.GetXmlSerializer(parameter.GetType());
                    serializer.Serialize(data, parameter);
                }
            }
            return CreateParametersHash2(data.ToArray());
        }

        /// <summary>
        /// Hashes one byte array parameter, as CreateParametersHash does
        /// </summary>
        protected byte[] CreateParametersHash2(byte[] parameters)
        {
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                return sha1.ComputeHash(parameters);
            }
        }

        /// <summary>
        /// Compares two byte arrays by content
        /// </summary>
        protected static bool CompareArrays(byte[] first, byte[] second)
        {
            if (first == null || second == null || first.Length != second.Length)
            {
                return false;
            }
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
