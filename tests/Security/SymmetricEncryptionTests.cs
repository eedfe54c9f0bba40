/*
 * Checks the symmetric-encryption helper. Raw bytes, binary- and XML-serialized objects and data
 * sets encrypted by one instance decrypt both on it and on a second instance with the same key. A
 * generated key works, and a key differing in one byte fails. The fixed key and IV go to one
 * instance as Base64 strings and to the other as arrays, so both setters must end with the same
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using Privifen.Library.Security;
using Privifen.Library.Tools;
using Xunit;

namespace Privifen.Tests.Security
{
    public class SymmetricEncryptionTests
    {
        /// <summary>
        /// 24 key bytes here and 8 IV bytes below. The tests need only that both instances share
        /// them.
        /// </summary>
        private static readonly byte[] key =
        {
            0x49, 0x8A, 0x10, 0x67, 0xc4, 0x4f, 0xb1, 0x6C, 0x39, 0x31, 0x8d, 0xc7,
            0x0A, 0xd9, 0x28, 0xca, 0x02, 0x98, 0x63, 0x2C, 0x98, 0x2D, 0xe5, 0x6C
        };
        private static readonly byte[] iv = { 0x11, 0x52, 0x93, 0xd4, 0x25, 0x66, 0xa7, 0xe8 };

        [Fact]
        public void BytesObjectsAndDataSetsComeBackTwiceOnOneInstanceAndOnAnother()
        {
            SymmetricEncryption sender = new SymmetricEncryption();
            sender.SetKeyInfo(Convert.ToBase64String(key), Convert.ToBase64String(iv));
            SymmetricEncryption receiver = new SymmetricEncryption();
            receiver.SetKeyInfo(key, iv);

            byte[] bytes = { 1, 2, 3, 250, 251, 252, 0, 7, 8, 9, 10 };
            List<string> list = new List<string>(new string[] { "pump", "valve" });
            string[] names = { "tank", "gauge" };
            DataSet dataSet = new DataSet("Plant");
            DataTable table = dataSet.Tables.Add("Item");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Level", typeof(int));
            table.Rows.Add("tank", 40);

            // Two passes on the same instances show that a message handled once leaves them able
            // to handle the next.
            for (int message = 0; message < 2; message++)
            {
                byte[] encrypted = sender.EncryptData(bytes);
                // StreamTools.GetBytes turns the result of DecryptData into an array for
                // comparison.
                Assert.Equal(bytes, StreamTools.GetBytes(sender.DecryptData(encrypted)));
                Assert.Equal(bytes, StreamTools.GetBytes(receiver.DecryptData(encrypted)));

                Assert.Equal(list, (List<string>)receiver.DecryptAsBinary(sender.EncryptAsBinary(list)));
                // DecryptAsXml is given the expected type, string[] here, to read the object back.
                Assert.Equal(names, (string[])receiver.DecryptAsXml(sender.EncryptAsXml(names), typeof(string[])));

                // A DataSet encrypted as XML comes back through DecryptDataSet with its table,
                // column names and the int type of Level kept.
                DataSet decrypted = receiver.DecryptDataSet(sender.EncryptAsXml(dataSet));
                Assert.Equal("tank", decrypted.Tables["Item"].Rows[0]["Name"]);
                Assert.Equal(40, decrypted.Tables["Item"].Rows[0]["Level"]);
            }
        }

        [Fact]
        public void AGeneratedKeyEncryptsAndDecrypts()
        {
            SymmetricEncryption encryption = new SymmetricEncryption();
            encryption.GenerateKeyInfo();

            byte[] bytes = { 1, 2, 3, 250 };
            Assert.Equal(bytes, StreamTools.GetBytes(encryption.DecryptData(encryption.EncryptData(bytes))));
        }

        [Fact]
        public void AWrongKeyFailsToDecrypt()
        {
            SymmetricEncryption sender = new SymmetricEncryption();
            sender.SetKeyInfo(key, iv);
            byte[] otherKey = (byte[])key.Clone();
            // XOR changes only the first byte, so the two keys differ in that byte alone.
            otherKey[0] ^= 0x5a;
            SymmetricEncryption other = new SymmetricEncryption();
            other.SetKeyInfo(otherKey, iv);

            byte[] encrypted = sender.EncryptAsXml(new string[] { "tank", "gauge" });
            // Decryption with the wrong key must surface as a CryptographicException.
            Assert.Throws<CryptographicException>(() => other.DecryptAsXml(encrypted, typeof(string[])));
        }
    }
}
