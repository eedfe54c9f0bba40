/*
 * Checks an XML file against an XSD file and gathers every warning and error into one message.
 * Validate first reads the first xmlns attribute in each file and rejects the pair unless both
 * values are non-empty and equal; only then does it stream the XML through a schema-validating
 * reader. The instance keeps a valid flag and a message between calls: ResetValidator clears them
 * at the start of each Validate, and AddErrorToMessage appends a line and clears the flag, so any
 * reported problem, warnings included, makes the result false. The static helpers build a fresh
 * validator for each call.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
namespace Privifen.Library.Xml
{
    /// <summary>
    /// Provides methods to validate an Xml document against a specified schema.
    /// </summary>
    public class XmlValidator
    {
        /// <summary>
        /// Newline-separated report of the last Validate call, or the success text when nothing was
        /// reported.
        /// </summary>
        private string message;
        /// <summary>
        /// Starts true and turns false only through AddErrorToMessage.
        /// </summary>
        private bool valid;

        #region Properties

        public string Message
        {
            get { return message; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the starting state, so Message is empty before any Validate call.
        /// </summary>
        public XmlValidator()
        {
            ResetValidator();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validates the specified XML file against the specified schema file.
        /// </summary>
        /// <param name="xmlFileUri">The path to the XML file.</param>
        /// <param name="schemaFileUri">The path to the schema file.</param>
        /// <returns>True if the xml is valid against the schema; false otherwise.</returns>
        public bool Validate(string xmlFileUri, string schemaFileUri)
        {
            ResetValidator();
            try
            {
                string xmlNamespace = GetXmlNamespace(xmlFileUri);
                string schemaNamespace = GetXmlNamespace(schemaFileUri);
                // Two equal non-empty values pass; if either file has no default xmlns,
                // GetXmlNamespace returns empty and the pair is rejected here, even when both
                // files lack one.
                if (xmlNamespace != schemaNamespace || String.IsNullOrEmpty(xmlNamespace) || string.IsNullOrEmpty(schemaNamespace))
                {
                    AddErrorToMessage("Xml file and Schema file do not have the same namespace.");
                    return valid;
                }
                XmlReaderSettings settings = new XmlReaderSettings();
                // A null target namespace lets the schema's own targetNamespace apply; a malformed
                // schema throws XmlSchemaException here, which the outer catch handles.
                settings.Schemas.Add(null, schemaFileUri);
                settings.ValidationType = ValidationType.Schema;
                // With a handler attached, validation problems arrive here instead of being
                // thrown, so reading continues and every problem is collected.
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validator_ValidationEventHandler);
                using (XmlReader reader = XmlReader.Create(xmlFileUri, settings))
                {
                    try
                    {
                        // Reading to the end is what drives validation of every node.
                        while (reader.Read())
                        {
                            ; // Loop through entire xml document to check for error
                        }
                        // The success text replaces the empty message only when no event or
                        // exception was recorded.
                        if (valid)
                        {
                            message = "Valid XML document.";
                        }

                    }
                    catch (Exception ex)
                    {
                        // Well-formedness errors surface as exceptions from Read, not as
                        // validation events.
                        AddErrorToMessage(ex.Message);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                return valid;
            }
            catch (System.Xml.Schema.XmlSchemaException ex)
            {
                // Schema load failures get a fixed explanation line followed by the parser's own
                // text.
                AddErrorToMessage("Invalid schema document. Must be a W3C compliant XML Schema.");
                AddErrorToMessage(ex.Message);
            }
            catch (Exception ex)
            {
                AddErrorToMessage(ex.Message);
            }
            return valid;
        }

        /// <summary>
        /// Validates the specified XML file against the specified schema file.
        /// </summary>
        /// <param name="xmlFileUri">The path to the XML file.</param>
        /// <param name="schemaFileUri">The path to the schema file.</param>
        /// <returns>True if the xml is valid against the schema; false otherwise.</returns>
        public static bool ValidateXml(string xmlFileUri, string schemaFileUri)
        {
            XmlValidator validator = new XmlValidator();
            return validator.Validate(xmlFileUri, schemaFileUri);
        }

        /// <summary>
        /// Same as the two-argument form, but it also hands back the collected report.
        /// </summary>
        public static bool ValidateXml(string xmlFileUri, string schemaFileUri, ref string message)
        {
            XmlValidator validator = new XmlValidator();
            bool result = validator.Validate(xmlFileUri, schemaFileUri);
            message = validator.Message;
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Scans elements in document order and returns the value of the first attribute named
        /// exactly xmlns; prefixed declarations such as xmlns:x do not match. Returns empty when
        /// none is found, and file errors propagate to Validate's catch.
        /// </summary>
        private string GetXmlNamespace(string fileUri)
        {
            string xmlNamespace = String.Empty;
            using (XmlReader reader = XmlReader.Create(fileUri))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.NodeType == XmlNodeType.Attribute && reader.Name == "xmlns")
                            {
                                xmlNamespace = reader.Value;
                                break;
                            }
                        }
                        // Stops at the first element that supplies one, so a nested default
                        // namespace is used only when no earlier element declares one.
                        if (!String.IsNullOrEmpty(xmlNamespace))
                        {
                            break;
                        }
                    }
                }
                reader.Close();

            }
            return xmlNamespace;
        }

        private void AddErrorToMessage(string errorMessage)
        {
            // For example, a message of A plus the error B gives A, a line break, then B; the
            // first error is added with no leading break.
            StringBuilder builder = new StringBuilder(message);
            if (!string.IsNullOrEmpty(message))
            {
                builder.Append("\r\n");
            }
            builder.Append(errorMessage);
            message = builder.ToString();
            valid = false;
        }

        /// <summary>
        /// Both severities are recorded and both clear the valid flag, so a schema warning alone
        /// fails validation.
        /// </summary>
        private void validator_ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            if (e.Severity == System.Xml.Schema.XmlSeverityType.Warning)
            {
                AddErrorToMessage("WARNING: " + e.Message);
            }
            else if (e.Severity == System.Xml.Schema.XmlSeverityType.Error)
            {
                AddErrorToMessage("ERROR: " + e.Message);
            }
        }

        private void ResetValidator()
        {
            message = string.Empty;
            valid = true;
        }

        #endregion
    }
}
