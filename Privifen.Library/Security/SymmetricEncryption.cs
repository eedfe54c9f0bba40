/*
 * Encrypts and decrypts byte arrays, binary-serialized objects, XML-serialized objects and
 * DataSets with one SymmetricAlgorithm instance, chosen from configuration or passed in by type.
 * Every encrypt path serializes its input into a MemoryStream and passes the bytes to EncryptData.
 * Every decrypt path gets a rewound stream from DecryptData and deserializes from it. The key and
 * IV are shared state held in fields, so SetKeyInfo or GenerateKeyInfo must run before any encrypt
 * or decrypt call. The extra serializer types must match on both the encrypting and the decrypting
 * side.
 */
using System;
using System.Configuration;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Privifen.Library.Tools;
using Privifen.Library.Xml;

namespace Privifen.Library.Security
{
    /// <summary>
    /// Encryptor class for performing data encryption and decryption with a supplied symmetric algorithm.
    /// The actual algorithm is defined in the app.config file for application consumption.
    /// The following are valid algorithms: TripleDESCryptoServiceProvider (default for this class), 
    /// DESCryptoServiceProvider and AesCryptoServiceProvider.  
    /// It is possible to add other algorithms that inherit from SymmetricAlgorithm.  
    /// To make a decisions regarding algorithmic security, refer to technical references on symmetric algorithms.
    /// </summary>
    public class SymmetricEncryption : IDisposable
    {
        /// <summary>
        /// The crypto provider for symmetric encryption/decryption
        /// </summary>
        SymmetricAlgorithm symmetricProvider;

        /// <summary>
        /// The symmetric key
        /// </summary>
        byte[] symmetricKey;

        /// <summary>
        /// The symmetric IV
        /// </summary>
        byte[] symmetricIV;

        /// <summary>
        /// Flag indicating whether or not this object has been disposed
        /// </summary>
        bool disposed;

        /// <summary>
        /// An array of the additional .Net types for the XML Serializer to be aware of
        /// </summary>
        /// <remarks>
        /// This array gets initialized with a 0 length array in case someone tries to call XML Serializer-related
        /// methods before calling <link>symmetricEncryption.SetExtraSerializedTypes</link>.
        /// </remarks>
        Type[] extraSerializedTypes = new Type[0];

        /// <summary>
        /// Construct the encryption service object.
        /// </summary>
        public SymmetricEncryption()
        {
            // Leaving type null here is what sends both the missing-setting case and the
            // unresolved-name case into the single fallback below.
            Type type = null; // should remain null if no entry in config file
            // The value is a type name for Type.GetType, so a type outside mscorlib or this
            // assembly needs its assembly-qualified name.
            string providerTypeName = ConfigurationManager.AppSettings["SymmetricCryptographyProvider"];
            if (providerTypeName != null)
            {
                // The one-argument Type.GetType returns null instead of throwing when the name
                // cannot be resolved, so a mistyped setting silently falls back to the default
                // algorithm.
                type = Type.GetType(providerTypeName);
            }

			// If there is nothing in the config file for this value OR the type is not found for whatever reason, use the default
			// TripleDES algorithm
            if (type == null)
            {
                type = typeof(TripleDESCryptoServiceProvider);
            }

            // From here on, both constructors share the same initialization path.
            Initialize(type);
        }

        /// <summary>
        /// Construct the encryption service object with a specific
        /// type of symmetric algorithm (such as DES, 3DES, AES, Rijndael, etc.)
        /// </summary>
        /// <param name="providerType">SymmetricAlgorithm type</param>
        public SymmetricEncryption(Type providerType)
        {
            // The type is not checked here, so a type that does not derive from SymmetricAlgorithm
            // or has no public parameterless constructor fails inside Initialize.
            Initialize(providerType);
        }

        /// <summary>
        /// Initialize the crypto service object with the supplied SymmetricAlgorithm type
        /// </summary>
        /// <param name="providerType">SymmetricAlgorithm type</param>
        private void Initialize(Type providerType)
        {
            // Activator.CreateInstance needs a public parameterless constructor, and the cast
            // throws InvalidCastException for a type that is not a SymmetricAlgorithm.
            symmetricProvider = (SymmetricAlgorithm)Activator.CreateInstance(providerType);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SymmetricEncryption()
        {
            // It passes false because, during finalization, the managed provider may already have
            // been finalized and must not be touched.
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the object
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) clears the provider; the finalizer is then skipped because there is
            // nothing left for it to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal version of Dispose
        /// </summary>
        /// <param name="disposing">Flag indicating whether or not called from Dispose method</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, so the provider is cleared at most
            // once.
            if (!disposed)
            {
                if (disposing)
                {
                    // Clear releases the provider's resources and wipes its key material. The key
                    // and IV arrays held in this object's fields are not touched.
                    symmetricProvider.Clear();
                }
            }
            // The flag is set even on the finalizer path, so any later Dispose call does nothing.
            this.disposed = true;
        }

        /// <summary>
        /// Generate a new symmetric key and IV.
        /// </summary>
        public void GenerateKeyInfo()
        {
            // The key length comes from the provider's current KeySize, so it follows the chosen
            // algorithm's default.
            symmetricProvider.GenerateKey();
            symmetricProvider.GenerateIV();
            // The new values are copied into this object's fields because EncryptData and
            // DecryptData read the fields, not the provider's Key and IV.
            SetKeyInfo(symmetricProvider.Key, symmetricProvider.IV);
        }

        /// <summary>
        /// Internal helper method to produce a key and IV
        /// </summary>
        /// <param name="symmetricKey">The generated key</param>
        /// <param name="symmetricIV">The generated IV</param>
        internal void GenerateKeyInfo(out byte[] symmetricKey, out byte[] symmetricIV)
        {
            // It reuses the public overload, so the fields and the out values describe the same
            // key and IV.
            this.GenerateKeyInfo();
            symmetricKey = symmetricProvider.Key;
            // The values are read back from the provider, which holds the key and IV that were
            // just generated.
            symmetricIV = symmetricProvider.IV;
        }

        /// <summary>
        /// Set the symmetric key information used for symmetric encryption/decryption.  
		/// This takes base64 encoded strings.
        /// </summary>
        /// <param name="symmetricKey">The base64 string providing the key content</param>
        /// <param name="symmetricIV">The base64 string providing the IV content</param>
        public void SetKeyInfo(string symmetricKey, string symmetricIV)
        {
            // FromBase64String throws FormatException on malformed input. Key and IV lengths are
            // not checked until CreateEncryptor or CreateDecryptor receives them.
            SetKeyInfo(Convert.FromBase64String(symmetricKey), Convert.FromBase64String(symmetricIV));
        }

        /// <summary>
        /// Set the symmetric key information used for symmetric encryption/decryption.
        /// </summary>
        /// <param name="symmetricKey">byte[] containing the key data</param>
        /// <param name="symmetricIV">byte[] containing the IV data</param>
        public void SetKeyInfo(byte[] symmetricKey, byte[] symmetricIV)
        {
            // The arrays are stored by reference, so a caller that later changes them changes the
            // key used by the next encrypt or decrypt call.
            this.symmetricKey = symmetricKey;
            this.symmetricIV = symmetricIV;
        }

        /// <summary>
        /// Sets the array of Types that the <see cref="SymmetricEncryption" /> object will use to serialize an object
        /// as XML.
        /// </summary>
        /// <param name="types">An array of types.</param>
        /// <remarks>
        /// The XmlSerializer will only "know" to serialize the type of an encrypted object and not any derived types
        /// that may also be contained in the serialization target.  In this case, call this method passing the derived
        /// types so they can be serialized as well.
        /// </remarks>
        public void SetExtraSerializedTypes(Type[] types)
        {
            // This replaces any earlier array instead of adding to it. Both EncryptAsXml and
            // DecryptAsXml use it, so the decrypting instance must be given the same types.
            this.extraSerializedTypes = types;
        }

        #region Generalized Raw Data Type Encryption/Decryption

        /// <summary>
        /// Encrypts a byte[]
        /// </summary>
        /// <param name="rawData">The original byte array to encrypt</param>
        /// <returns>A byte[] containing the encrypted data</returns>
        public byte[] EncryptData(byte[] rawData)
        {
            // Create a memorystream to place the encrypted data.
            MemoryStream memoryStream = new MemoryStream();

			// The cryptostream encrypts the data as it is output to the crypto management stream, 
			// which then outputs to the memory stream.  The transform is made per message, since a
			// finished one need not start the next message afresh (Mono's do not).
			CryptoStream cryptoStream = new CryptoStream(memoryStream, symmetricProvider.CreateEncryptor(symmetricKey, symmetricIV), CryptoStreamMode.Write);
			// Each call builds a new encryptor from the stored key and IV, so every message starts
			// from the same IV.
			cryptoStream.Write(rawData, 0, rawData.Length);
			// FlushFinalBlock pads and writes the last block. With TripleDES's 8-byte block and
			// the default PKCS7 padding, 10 input bytes give 16 bytes of output, and 16 input
			// bytes give 24.
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();

			// MemoryStream.ToArray still works after the stream has been closed, so the ciphertext
			// can be read once cryptoStream.Close has closed memoryStream.
			return memoryStream.ToArray();
		}

        /// <summary>
        /// Decrypts a byte[] containing encrypted data.
        /// </summary>
        /// <param name="encryptedData">A byte[] containing encrypted data.</param>
        /// <returns>A Stream (filled with an internal MemoryStream) containing the decrypted data. 
        /// Stream position is already set for reading from the beginning.</returns>
        public Stream DecryptData(byte[] encryptedData)
        {
            // Create a memorystream to place the decrypted data.
            MemoryStream memoryStream = new MemoryStream();

            // The cryptostream decrypts the data as it is output to the crypto management stream, 
            // which then outputs to the memory stream
            CryptoStream cryptoStream = new CryptoStream(memoryStream, symmetricProvider.CreateDecryptor(symmetricKey, symmetricIV), CryptoStreamMode.Write);
            // The key and IV must be the ones used to encrypt; a mismatch usually shows up as a
            // padding error when the final block is flushed.
            cryptoStream.Write(encryptedData, 0, encryptedData.Length);
			// Here the final block is decrypted and its padding removed. Invalid padding throws
			// CryptographicException.
			cryptoStream.FlushFinalBlock();

            // The stream is rewound because, after the writes, its position is at the end.
            // Deserializers reading from the returned stream would otherwise see nothing.
            memoryStream.Position = 0;

            // cryptoStream is left open because closing it would also close memoryStream, the
            // stream being returned.
            return memoryStream;
        }

        #endregion

        #region Raw Data Type (Binary, Xml) Encryption/Decryption

		/// <summary>
		/// Encrypt an object that is serializable. 
		/// For example, DataSets, Arrays, Structs, Classes that support serialization, etc.
		/// Note: This kind of encryption must rely on deserialization to be decrypted, much
		/// like XML encryption. This shouldn't be used for strings since an encrypted string
		/// can just be Base64 encoded to provide the same functionality.
		/// </summary>
		/// <param name="parameter">The object to encrypt</param>
		/// <returns>The newly encrypted form of the serializable object as a byte[]</returns>
		public byte[] EncryptAsBinary(object parameter)
		{
			// Create a binary formatter for serialization
			BinaryFormatter formatter = new BinaryFormatter();
			
			// Serialize into a memory stream
			MemoryStream memStream = new MemoryStream();
			// BinaryFormatter throws SerializationException if parameter's type, or any object it
			// references, is not marked serializable.
			formatter.Serialize(memStream, parameter);

			// memStream.ToArray() contains exactly the serialized object
			return EncryptData(memStream.ToArray());
		}

		/// <summary>
		/// Encrypt an object that is serializable. 
		/// For example, DataSets, Arrays, Structs, Classes that support serialization, etc.
		/// Note: This kind of encryption must rely on deserialization to be decrypted, much
		/// like XML encryption. This shouldn't be used for strings since an encrypted string
		/// can just be Base64 encoded to provide the same functionality.
		/// </summary>
		/// <param name="parameter">The object to encrypt</param>
		/// <returns>The newly encrypted form of the serializable object as a byte[]</returns>
		public byte[] EncryptAsXml(object parameter)
		{
            // Serialize the object into a memory stream
			MemoryStream memStream = new MemoryStream();

            // Get an instance of XmlSerializer, and IncludeTypes if there are any
            XmlSerializer serializer = XmlSerializerCache.GetXmlSerializer(parameter.GetType(), this.extraSerializedTypes);
            // parameter must not be null, because its GetType() call just above picks the
            // serializer. Decryption then has to pass this same runtime type to DecryptAsXml.
            serializer.Serialize(memStream, parameter);

			// memStream.ToArray() contains exactly the serialized object
			return EncryptData(memStream.ToArray());
		}
		    
		/// <summary>
		/// Encrypt a dataset. This must rely on deserialization on the decryption side through another dataset. 
		/// Note: You can possibly use the EncryptAsBinary for this method, but there's
		/// something special in ADO.NET that makes this method more straightforward.
		/// </summary>
		/// <param name="dataSet">The dataset to encrypt as Xml</param>
		/// <returns>The newly encrypted dataset as a byte[]</returns>
		public byte[] EncryptAsXml(DataSet dataSet)
		{
			// Put it into XML from the dataset
			MemoryStream memStream = new MemoryStream();
            // The schema is written as well so Relations, Constraints, and the exact data types 
            // are saved for decryption.
			dataSet.WriteXml(memStream, XmlWriteMode.WriteSchema);
			// DecryptDataSet reads this back with XmlReadMode.Auto, which takes up the inline
			// schema written here.
			return EncryptData(memStream.ToArray());
		}

		/// <summary>
		/// Decrypt a byte array that contains an encrypted, binary formatted object.
		/// </summary>
		/// <param name="encryptedData">A byte array containing a serialized object in its encrypted form</param>
		/// <returns>The deserialized object, but the caller needs to know what kind of object was originally
		/// serialized to perform the cast</returns>
		public object DecryptAsBinary(byte[] encryptedData)
		{
			// Get the binary deserializer
			BinaryFormatter formatter = new BinaryFormatter();
			// The stream from DecryptData is already at position 0, so Deserialize reads the whole
			// plaintext. The caller must cast the result.
			return formatter.Deserialize(DecryptData(encryptedData));
		}

		/// <summary>
		/// Decrypt the encrypted data as a (serialized) object. 
		/// Note: the caller needs to know what the actual object used to be, so that it may
		/// perform the correct cast that it needs to from the result. 
		/// In other words, the caller needs to know the type being serialized.
		/// </summary>
		/// <param name="encryptedData">The encrypted data as a byte[]. This is more than 
        /// likely the result of the EncryptData method.</param>
        /// <param name="objectType">The type of object contained in the encryptedData byte[]</param>
		/// <returns>The deserialized and decrypted object</returns>
		public object DecryptAsXml(byte[] encryptedData, Type objectType)
		{
            // Get an instance of XmlSerializer, and IncludeTypes if there are any
            XmlSerializer serializer = XmlSerializerCache.GetXmlSerializer(objectType, this.extraSerializedTypes);
			// objectType and the extra types must match those used by EncryptAsXml, or Deserialize
			// throws InvalidOperationException.
			return serializer.Deserialize(DecryptData(encryptedData));
		}

		/// <summary>
		/// Decrypt a Stream that contains an encrypted DataSet
		/// </summary>
		/// <param name="encryptedData">The stream </param>
		/// <returns>A DataSet that has been decrypted.</returns>
		public DataSet DecryptDataSet(Stream encryptedData)
		{
			// StreamTools.GetBytes turns the stream into a byte[], which the byte[] overload then
			// decrypts.
			return DecryptDataSet(StreamTools.GetBytes(encryptedData));
		}

		/// <summary>
		/// Decrypt a byte[] that contains an encapsulated, encrypted DataSet
		/// </summary>
		/// <param name="encryptedData">The byte[] containing the encrypted DataSet</param>
		/// <returns>A DataSet that has been decrypted.</returns>
		public DataSet DecryptDataSet(byte[] encryptedData)
		{
			// A new, empty DataSet is filled here, so tables, relations and constraints come only
			// from the schema and data in the decrypted XML.
			DataSet dataSetResult = new DataSet();
            // DecryptData returns a stream of currently serialized data in the 
            // originally expected form of the dataSet.  It is converted to a dataSet using ReadXml.
            dataSetResult.ReadXml(DecryptData(encryptedData), XmlReadMode.Auto);
			// The returned DataSet is independent of this object and stays valid after Dispose.
			return dataSetResult;
		}
		#endregion
	}
}
