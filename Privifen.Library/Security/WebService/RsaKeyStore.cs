using System.Security.Cryptography;

namespace Privifen.Library.Security.WebService
{
    /// <summary>
    /// RSA keys kept in named key containers of the machine's (or the user's) key store.
    /// </summary>
    public sealed class RsaKeyStore
    {
        private RsaKeyStore()
        {
        }

        /// <summary>
        /// Determines if a key container exists in the machine key store
        /// </summary>
        public static bool IsKeyStored(string keyContainerName)
        {
            return LoadKeyInfo(keyContainerName) != null;
        }

        /// <summary>
        /// Stores the key (public, or with its private part) in the machine key store, replacing the container's key
        /// </summary>
        public static void SaveKeyInfo(string keyContainerName, string keyInfo)
        {
            DeleteKey(keyContainerName);
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(GetParameters(keyContainerName, true, true)))
            {
                rsa.FromXmlString(keyInfo);
                // Set after the import, so that the imported key is the one kept
                rsa.PersistKeyInCsp = true;
            }
        }

        /// <summary>
        /// Deletes a key container from the machine key store
        /// </summary>
        public static void DeleteKey(string keyContainerName)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(GetParameters(keyContainerName, true, true)))
            {
                rsa.PersistKeyInCsp = false;
                rsa.Clear();
            }
        }

        /// <summary>
        /// Loads a key from the machine key store
        /// </summary>
        /// <returns>The key's XML, with the private part when the container holds it; null if there is no such container</returns>
        public static string LoadKeyInfo(string keyContainerName)
        {
            return LoadKeyInfo(keyContainerName, false, true);
        }

        /// <summary>
        /// Loads a key from a key store
        /// </summary>
        /// <param name="keyContainerName">The name of the key container</param>
        /// <param name="create">True to create the container with a new key if it does not exist</param>
        /// <param name="machineStore">True for the machine key store, false for the user's</param>
        /// <returns>The key's XML, with the private part when the container holds it; null if there is no such container</returns>
        public static string LoadKeyInfo(string keyContainerName, bool create, bool machineStore)
        {
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize,
                    GetParameters(keyContainerName, create, machineStore)))
                {
                    return rsa.ToXmlString(!rsa.PublicOnly);
                }
            }
            catch (CryptographicException)
            {
                if (create)
                {
                    throw;
                }
                return null;
            }
        }

        private static CspParameters GetParameters(string keyContainerName, bool create, bool machineStore)
        {
            CspParameters parameters = new CspParameters();
            parameters.KeyContainerName = keyContainerName;
            if (machineStore)
            {
                parameters.Flags |= CspProviderFlags.UseMachineKeyStore;
            }
            if (!create)
            {
                parameters.Flags |= CspProviderFlags.UseExistingKey;
            }
            return parameters;
        }
    }
}
