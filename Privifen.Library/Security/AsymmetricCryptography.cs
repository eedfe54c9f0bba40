using System;
using System.Configuration;
using System.Security.Cryptography;


namespace Privifen.Library.Security {
    /// <summary>
    /// Implementation defined sizes.
    /// </summary>
    public sealed class AsymmetricCryptography {
        private const int defaultKeySize = 2048;

        /// <summary>
        /// Prevent instantiation.
        /// </summary>
        private AsymmetricCryptography() {
            // Prevent instantiation.
        }

        /// <summary>
        /// Provides the configured key size for all RSA operations to ensure overall security.
        ///<para/>Configure using the appSettings element with AsymmetricCryptographyKeySize.
        /// </summary>
        public static int RSAKeySize {
            get {
                // A missing setting falls back to 2048 bits; a non-numeric value throws from
                // Convert.ToInt32.
                string keySize = ConfigurationManager.AppSettings["AsymmetricCryptographyKeySize"];
                if (keySize == null)
                    return defaultKeySize;

                // Convert and return.
                return Convert.ToInt32(keySize);
            }
        }
    }
}
