using System;
using System.Xml;
using System.IO;
using System.Collections.Specialized;

namespace Privifen.Library.Tools.Persistence
{
    /// <summary>
    /// Persists values in xml.
    /// </summary>
    public abstract class NamedValueXmlHandler
    {
        #region Constants

        /// <summary>
        /// The Privifen common path.
        /// </summary>
        protected const string dakConfigCommon = @"Privifen\Common";
        #endregion

        #region Public Members

        /// <summary>
        /// Path where it can be persisted.
        /// </summary>
        public abstract string PersistPath { get; }

        /// <summary>
        /// The name of the root element.
        /// </summary>
        public abstract string RootElementName { get; }

        /// <summary>
        /// The name of the configuration element.
        /// </summary>
        public abstract string ConfigElementName { get; }

        /// <summary>
        /// Sets default members if the machine id or name is not found.
        /// </summary>
        protected virtual void SetDefaults()
        {
            // nada
        }

        /// <summary>
        /// Allows you to save a registry backup.
        /// </summary>
        protected virtual void SaveRegistryBackup()
        {
            // nada
        }

        #endregion

        private NameValueCollection items = new NameValueCollection();
        public NamedValueXmlHandler()
        {
        }

        public NameValueCollection Items { get { return items; } }

        public virtual String XmlVersion
        {
            get { return "1.0"; }
        }

        public virtual String XmlEncoding
        {
            get { return "UTF-16"; }
        }

        public virtual String XmlStandAlone
        {
            get { return null; }
        }

        #region Private Members

        /// <summary>
        /// Appends a child node if it is not found.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="name">The child node name to append.</param>
        /// <returns></returns>
        private XmlElement AppendXmlElement(XmlNode parentNode, string name)
        {
            // SelectSingleNode takes an XPath, so a name is used as an XPath expression and must
            // be a valid element name.
            XmlElement element = parentNode.SelectSingleNode(name) as XmlElement;
            if (element == null)
            {
                XmlDocument ownerDocument = parentNode.OwnerDocument;
                // An XmlDocument has no owner document, so a null owner means the parent itself is
                // the document.
                if (ownerDocument == null)
                {
                    // Then this is the owner document so cast it as such.
                    ownerDocument = parentNode as XmlDocument;
                    if (ownerDocument == null)
                        return null;
                }

                element = ownerDocument.CreateElement(name);
                parentNode.AppendChild(element);
            }

            return element;
        }

        /// <summary>
        /// Appends a xml declaration if it does not exist.
        /// </summary>
        /// <param name="xmlDoc">The xml document.</param>
        /// <returns></returns>
        private XmlDeclaration AppendXmlDeclaration(XmlDocument xmlDoc)
        {
            // Save n' Excaliber.
            if (xmlDoc.DocumentElement == null)
                return null;

            // Look for it.
            foreach (XmlNode xmlNode in xmlDoc.ChildNodes)
            {
                XmlDeclaration xmlDeclaration = xmlNode as XmlDeclaration;
                if (xmlDeclaration != null)
                    return xmlDeclaration;
            }

            // Found nothing so make it before the root element.
            XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration(XmlVersion, XmlEncoding, XmlStandAlone);
            // The declaration must precede the root element; it is only added once a root exists.
            xmlDoc.InsertBefore(xmlDec, xmlDoc.DocumentElement);
            return xmlDec;
        }

        /// <summary>
        /// Loads the name/value from the xml file.
        /// </summary>
        private void LoadXml()
        {
            // A missing file leaves Items untouched so SetDefaults can fill it in.
            if (!File.Exists(PersistPath))
                return;

            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the load from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;

            // Any parse or IO failure is treated as no saved data rather than an error.
            try
            {
                xmlDoc.Load(PersistPath);
            }
            catch
            {
                // Bad file.
                return;
            }

            // Malformed.
            if (xmlDoc.DocumentElement == null)
                return;

            // Assign the values in the name/value pairs.
            XmlElement xmlConfig = xmlDoc.DocumentElement.SelectSingleNode(ConfigElementName) as XmlElement;
            if (xmlConfig == null)
                return;

            // Read the literal values.
            foreach (XmlNode xmlNode in xmlConfig.ChildNodes)
            {
                XmlElement xmlElem = xmlNode as XmlElement;
                // Child elements overwrite existing Items entries; text, comment and whitespace
                // nodes are skipped.
                if (xmlElem != null && xmlElem.InnerText != null)
                {
                    Items[xmlElem.Name] = xmlElem.InnerText;
                }
            }

            return;
        }

        /// <summary>
        /// Saves the properties to the xml and registry.
        /// </summary>
        private void SaveXml()
        {
            // Create the document.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // A corrupt file is dropped and replaced by a fresh document on save, discarding its
            // other content.
            try
            {
                // Loading the existing file first keeps elements this handler does not know about.
                if (File.Exists(PersistPath))
                    xmlDoc.Load(PersistPath);
            }
            catch
            {
                // Bad file so ignore.
            }

            // Create the root element if needed.
            XmlElement xmlRoot = AppendXmlElement(xmlDoc, RootElementName);

            // Create the config element if needed.
            XmlElement xmlConfig = AppendXmlElement(xmlRoot, ConfigElementName);

            // Check for the xml declaration.
            AppendXmlDeclaration(xmlDoc);

            // Overwrite or add the values in the name/value pairs.
            foreach (string key in Items.Keys)
            {
                // Create the element.
                XmlElement xmlElem = AppendXmlElement(xmlConfig, key);

                // Assign the value.
                xmlElem.InnerText = Items[key];
            }


            // Save it as xml.
            xmlDoc.Save(PersistPath);

            return;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the xml data into memory.
        /// </summary>
        public void Load()
        {
            // Harvest the xml file.
            LoadXml();

            // Update the defaults and the registry.
            SetDefaults();

            // Save new defaults.
            Save();
        }

        /// <summary>
        /// Saves the existing properties.
        /// </summary>
        public void Save()
        {
            // Update the defaults and the registry.
            SetDefaults();

            // Registry backup.
            SaveRegistryBackup();

            // Save the xml.
            SaveXml();
        }
        #endregion
    }
}
