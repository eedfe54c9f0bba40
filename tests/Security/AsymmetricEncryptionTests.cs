/*
 * Checks the RSA helpers of the security library and the signing of transport requests. One key
 * pair is shared by every test. Its public half, given either as RSA parameters or as an XML key
 * string, encrypts and verifies, and its private half decrypts and signs. The request tests write
 * a signed request to a memory stream and read it back. They then check that verification passes
 * only while the signed header, and the body when it is hashed, arrive unchanged.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Privifen.Library.Communications.Xrtd;
using Privifen.Library.Security;
using Xunit;

namespace Privifen.Tests.Security
{
    public class AsymmetricEncryptionTests
    {
        /// <summary>
        /// Static, so one 1024-bit pair is generated per run and shared by both tests.
        /// ExportParameters(false) and ToXmlString(false) give only the public half; true includes
        /// the private half.
        /// </summary>
        static readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);

        [Fact]
        public void EncryptsAndDecryptsAndSignsAndVerifies()
        {
            string cipherText = AsymmetricEncryption.Encrypt(rsa.ExportParameters(false), "Sign 3 text");
            Assert.NotEqual("Sign 3 text", cipherText);
            Assert.Equal("Sign 3 text", AsymmetricEncryption.Decrypt(rsa.ExportParameters(true), cipherText));

            byte[] hash = AsymmetricEncryption.CreateHash("Sign 3 text");
            string signature = AsymmetricEncryption.SignToString(rsa.ToXmlString(true), hash);
            Assert.True(AsymmetricEncryption.VerifySignature(rsa.ToXmlString(false), hash, signature));
            // Verification also accepts RSAParameters in place of an XML key string. A hash of a
            // different text must not match the signature.
            Assert.False(AsymmetricEncryption.VerifySignature(rsa.ExportParameters(false), AsymmetricEncryption.CreateHash("Sign 4 text"), signature));
        }

        /// <summary>
        /// Writes with XrtdWriter and parses with XrtdReader over one stream. Rewinding to position
        /// 0 is needed so the reader starts at the written bytes rather than after them.
        /// </summary>
        static XrtdRequest SendAndReceive(XrtdRequest request)
        {
            MemoryStream stream = new MemoryStream();
            new XrtdWriter(stream, Encoding.ASCII).WriteRequest(request);
            stream.Position = 0;
            return new XrtdReader(stream, Encoding.ASCII).ReadRequest();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SignedRequestVerifiesUntouchedAndFailsAltered(bool hashBody)
        {
            XrtdRequest request = new XrtdRequest();
            request.Method = "RTD::DATA";
            request.Url = "/sign";
            request.Headers["Sign"] = "3";
            request.Body = new MemoryStream(Encoding.ASCII.GetBytes("ROW ONE"));
            // The hashBody flag goes in as the third argument. Every verification below passes the
            // same flags and header name as this call.
            request.Sign(rsa.ToXmlString(true), true, hashBody, "Sign");

            XrtdRequest received = SendAndReceive(request);
            Assert.True(received.VerifySignature(rsa.ToXmlString(false), true, hashBody, "Sign"));

            // A fresh round trip for each check, so the header change below touches only this
            // received copy.
            received = SendAndReceive(request);
            received.Headers["Sign"] = "4";
            Assert.False(received.VerifySignature(rsa.ToXmlString(false), true, hashBody, "Sign"));

            // A changed body is expected to break the signature only when the body was hashed, so
            // this case runs only for hashBody true.
            if (hashBody)
            {
                received = SendAndReceive(request);
                received.Body = new MemoryStream(Encoding.ASCII.GetBytes("ROW TWO"));
                Assert.False(received.VerifySignature(rsa.ToXmlString(false), true, hashBody, "Sign"));
            }
        }
    }
}
