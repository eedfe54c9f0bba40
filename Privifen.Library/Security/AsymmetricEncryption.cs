using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Privifen.Library.Tools;

namespace Privifen.Library.Security {

	/// <summary>
	/// Secure an RSA encryption/decreption.
	/// </summary>
	public sealed class AsymmetricEncryption {

		/// <summary>
		/// Prevent instantiation.
		/// </summary>
		private AsymmetricEncryption() {
			// Prevent implementation
		}

		#region Encryption/Decryption

		/// <summary>
		/// Encrypts a string of data using the public key of the RSAParameters provided.
		/// </summary>
		/// <param name="keyInfo">The public key containing parameters.</param>
		/// <param name="plaintext">Identifiable string of unencrypted data.</param>
		/// <returns>Encrypted base64 string.</returns>
		public static String Encrypt(RSAParameters keyInfo, String plaintext) {
            using (new PerformanceTimer("Encrypt")) {
                // The key size only sizes the temporary key; ImportParameters then replaces it
                // with the supplied key.
                using ( RSACryptoServiceProvider rsa = new RSACryptoServiceProvider ( AsymmetricCryptography.RSAKeySize ) ) {
				    // Load the public key.
				    rsa.ImportParameters(keyInfo);

				    // Encrypt & base64.
				    byte[] data = Encoding.Unicode.GetBytes(plaintext);
				    // False selects PKCS#1 v1.5 padding, which limits plaintext to the key size in
				    // bytes minus 11; a 2048-bit key takes 245 bytes, 122 UTF-16 characters.
				    byte[] encrypted = rsa.Encrypt(data, false);
				    return Convert.ToBase64String(encrypted);
			    }
            }
		}

		/// <summary>
		/// Decrypts an encrypted base64 string using the private key of the RSAParameters provided.
		/// </summary>
		/// <param name="keyInfo">The private key including parameters.</param>
		/// <param name="cipherText">Encrypted base64 string.</param>
		/// <returns>Decrypted plaintext.</returns>
		public static String Decrypt(RSAParameters keyInfo, String cipherText) {
            using (new PerformanceTimer("Decrypt")) {
                using ( RSACryptoServiceProvider rsa = new RSACryptoServiceProvider ( AsymmetricCryptography.RSAKeySize ) ) {
				    // Load the private key.
				    rsa.ImportParameters(keyInfo);

				    // Base64 & decrypt.
				    byte[] data = Convert.FromBase64String(cipherText);
				    // Padding must match Encrypt, and the bytes are decoded as UTF-16 to mirror
				    // the encoding used there.
				    byte[] decrypted = rsa.Decrypt(data, false);
				    return Encoding.Unicode.GetString(decrypted);
			    }
            }
		}

		#endregion

		#region Hash & Signing

		/// <summary>
		/// Creates a sha1 hash from a block of data.
		/// </summary>
		/// <param name="data">The data to hash.</param>
		/// <returns>The data hash.</returns>
		public static byte[] CreateHash(String data) {
			// Hashes the UTF-16 bytes, so signers and verifiers must hash the same encoding to
			// match.
			return CreateHash(Encoding.Unicode.GetBytes(data));
		}

		/// <summary>
		/// Creates a sha1 hash from a block of data.
		/// </summary>
		/// <param name="data">The data to hash.</param>
		/// <returns>The data hash.</returns>
		public static byte[] CreateHash(Byte[] data) {
            using (new PerformanceTimer("CreateHash")) {
			    using(SHA1Managed sha1 = new SHA1Managed()) {
				    return sha1.ComputeHash(data);
			    }
            }
		}

		/// <summary>
		/// Signs data using a private key.
		/// </summary>
		/// <param name="keyInfo">The private key with parameters.</param>
		/// <param name="hash">The hash to sign.</param>
		/// <returns>An encrypted signature.</returns>
		public static String SignToString(string keyInfo, byte[] hash) {
			return Convert.ToBase64String(Sign(keyInfo, hash));
		}

		/// <summary>
		/// Signs data using a private key and returns base64 data.
		/// </summary>
		/// <param name="keyInfo">The private key with parameters.</param>
		/// <param name="hash">The hash to sign.</param>
		/// <returns>An encrypted signature.</returns>
		public static String SignToString(RSAParameters keyInfo, byte[] hash) {
			return Convert.ToBase64String(Sign(keyInfo, hash));
		}

		/// <summary>
		/// Signs data using a private key and returns byte data.
		/// </summary>
		/// <param name="keyInfo">The private key with parameters.</param>
		/// <param name="hash">The hash to sign.</param>
		/// <returns>An encrypted signature.</returns>
		public static Byte[] Sign(RSAParameters keyInfo, byte[] hash) {
            using (new PerformanceTimer("Sign")) {
			    using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize)) {
				    rsa.ImportParameters(keyInfo);
				    return Sign(rsa, hash);
			    }
            }
		}

		/// <summary>
		/// Signs data using a private key from a string and returns byte data.
		/// </summary>
		/// <param name="keyInfo">The private key with parameters.</param>
		/// <param name="hash">The hash to sign.</param>
		/// <returns>An encrypted signature.</returns>
		public static Byte[] Sign(String keyInfo, byte[] hash) {
            using(new PerformanceTimer("Sign")) {
			    // No key size is passed here, unlike the RSAParameters overload; the XML key
			    // replaces the generated one anyway.
			    using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()) {
				    rsa.FromXmlString(keyInfo);
				    return Sign(rsa, hash);
			    }
            }
		}

		/// <summary>
		/// Signs data using a private key provided by an RSAProvider.
		/// </summary>
		/// <param name="provider">The provider with a private key.</param>
		/// <param name="hash">The hash to sign.</param>
		/// <returns>An encrypted signature.</returns>
		public static Byte[] Sign(RSACryptoServiceProvider provider, byte[] hash) {
			RSAPKCS1SignatureFormatter sigFormatter = new RSAPKCS1SignatureFormatter(provider);
			// The hash passed in must be a SHA1 digest of 20 bytes, as produced by CreateHash.
			sigFormatter.SetHashAlgorithm("SHA1");
			return sigFormatter.CreateSignature(hash);
		}

		/// <summary>
		/// Verifies a signature generated with a paired private key.
		/// </summary>
		/// <param name="keyInfo">The public key with parameters.</param>
		/// <param name="hash">The hash to verify.</param>
		/// <param name="signature">The signature to verify.</param>
		/// <returns>true if the signature matches.</returns>
		public static bool VerifySignature(RSAParameters keyInfo, byte[] hash, string signature) {
			return VerifySignature(keyInfo, hash, Convert.FromBase64String(signature));
		}

		/// <summary>
		/// Verifies a signature generated with a paired private key.
		/// </summary>
		/// <param name="keyInfo">The public key with parameters.</param>
		/// <param name="hash">The hash to verify.</param>
		/// <param name="signature">The signature to verify.</param>
		/// <returns>true if the signature matches.</returns>
		public static bool VerifySignature(String keyInfo, byte[] hash, string signature) {
			// The signature string is base64 and must be decoded before verification; bad base64
			// throws FormatException.
			using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize)) {
				rsa.FromXmlString(keyInfo);
				return VerifySignature ( rsa, hash, Convert.FromBase64String(signature) );
			}
		}

		/// <summary>
		/// Verifies a signature generated with a paired private key.
		/// </summary>
		/// <param name="keyInfo">The public key with parameters.</param>
		/// <param name="hash">The hash to verify.</param>
		/// <param name="signature">The signature to verify.</param>
		/// <returns>true if the signature matches.</returns>
		public static bool VerifySignature(RSAParameters keyInfo, byte[] hash, byte[] signature) {
            using (new PerformanceTimer("VerifySignature with key")) {
			    using(RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(AsymmetricCryptography.RSAKeySize)) {
				    rsa.ImportParameters(keyInfo);
				    return VerifySignature(rsa, hash, signature);
			    }
            }
		}

		/// <summary>
		/// Verifies a signature generated with a paired private key.
		/// </summary>
		/// <param name="provider">The public asymmetric provider.</param>
		/// <param name="hash">The hash to verify.</param>
		/// <param name="signature">The signature to verify.</param>
		/// <returns>true if the signature matches.</returns>
		public static bool VerifySignature(AsymmetricAlgorithm provider, byte[] hash, byte[] signature) {
            using (new PerformanceTimer("VerifySignature with provider")) {
			    RSAPKCS1SignatureDeformatter dfmt = new RSAPKCS1SignatureDeformatter(provider);
			    // Must match the SHA1 algorithm set when signing, or verification returns false.
			    dfmt.SetHashAlgorithm("SHA1");
			    return dfmt.VerifySignature(hash, signature);
            }
		}
		#endregion

	}
}
