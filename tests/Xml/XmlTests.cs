/*
 * Tests the XML helpers: a schema validator and a per-type cache of XmlSerializer instances. Each
 * test writes its schema and documents to a temporary folder that is made in the constructor and
 * removed in Dispose. The validator tests check both the boolean result and the exact message
 * text. The cache tests check which argument combinations return the same serializer instance, and
 * that a serializer still honours the extra types and namespace it was requested with.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Privifen.Library.Data;
using Privifen.Library.Xml;
using Xunit;

namespace Privifen.Tests.Xml
{
    public class XmlTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own uniquely
        /// named folder and tests cannot see each other's files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "xsd" + Guid.NewGuid().ToString("N"));

        public XmlTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive flag is needed because the folder still holds the files that Write
            // created.
            Directory.Delete(folder, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ValidatorAcceptsAValidDocumentAndSaysWhyOthersFail()
        {
            // The schema only accepts an Item in the urn:plant namespace whose single Price child
            // parses as xs:int.
            string schema = Write("item.xsd",
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns='urn:plant' targetNamespace='urn:plant' elementFormDefault='qualified'>" +
                "<xs:element name='Item'><xs:complexType><xs:sequence><xs:element name='Price' type='xs:int'/></xs:sequence></xs:complexType></xs:element></xs:schema>");
            string good = Write("good.xml", "<Item xmlns='urn:plant'><Price>3</Price></Item>");
            // The namespace is right but "three" is not an int, so validation fails on the Price
            // content.
            string wrong = Write("wrong.xml", "<Item xmlns='urn:plant'><Price>three</Price></Item>");
            // The namespace is missing, which the validator reports with its own fixed message.
            string other = Write("other.xml", "<Item><Price>3</Price></Item>");
            string message = null;

            XmlValidator validator = new XmlValidator();
            Assert.True(validator.Validate(good, schema));
            Assert.Equal("Valid XML document.", validator.Message);
            Assert.False(XmlValidator.ValidateXml(wrong, schema, ref message));
            Assert.StartsWith("ERROR: ", message);
            Assert.Contains("Price", message);
            Assert.False(XmlValidator.ValidateXml(other, schema, ref message));
            Assert.Equal("Xml file and Schema file do not have the same namespace.", message);
        }

        [Fact]
        public void SerializerCacheGivesOneSerializerPerType()
        {
            XmlSerializer serializer = XmlSerializerCache.GetXmlSerializer(typeof(DataSource));

            // Asking with an empty extra-type array must return the same cached instance as asking
            // with no array at all.
            Assert.Same(serializer, XmlSerializerCache.GetXmlSerializer(typeof(DataSource), new Type[0]));
            Assert.NotSame(serializer, XmlSerializerCache.GetXmlSerializer(typeof(Parameter)));
            StringWriter text = new StringWriter();
            DataSource source = new DataSource();
            source.Provider = "XmlFileClient";
            serializer.Serialize(text, source);
            Assert.Equal("XmlFileClient", ((DataSource)serializer.Deserialize(new StringReader(text.ToString()))).Provider);
        }

        [Fact]
        public void SerializerCacheKeepsTheExtraTypesAndNamespaceAskedFor()
        {
            // The plain Parameter serializer is cached first, so the two calls below prove that a
            // different extra-type list or namespace does not get that cached entry back.
            XmlSerializerCache.GetXmlSerializer(typeof(Parameter));
            StringWriter text = new StringWriter();

            XmlSerializerCache.GetXmlSerializer(typeof(Parameter), new Type[] { typeof(DataSource) }).Serialize(text, new Parameter("source", new DataSource()));
            XmlSerializerCache.GetXmlSerializer(typeof(Parameter), "urn:plant").Serialize(text, new Parameter("kind", "x"));
            // The xsi:type attribute can only be written if DataSource was registered as an extra
            // type.
            Assert.Contains("xsi:type=\"DataSource\"", text.ToString());
            Assert.Contains("xmlns=\"urn:plant\"", text.ToString());
        }
    }
}
