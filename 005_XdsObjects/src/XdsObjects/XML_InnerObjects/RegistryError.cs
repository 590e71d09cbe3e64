/*
 * Shapes the error list of an ebXML registry response for XmlSerializer. RegistryErrorList carries
 * highestSeverity as an attribute and its errors as repeated RegistryError elements in the rs
 * namespace, with no wrapping element. Each RegistryError writes its four values as lowercase
 * attributes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    public class RegistryError
    {
        private string codeContext;
        private string errorCode;
        private string severity;
        private string location;
        #region Atrributes
        [XmlAttribute("codeContext")]
        public string CodeContext { get { return codeContext; } set { codeContext = value; } }
        [XmlAttribute("errorCode")]
        public string ErrorCode { get { return errorCode; } set { errorCode = value; } }
        [XmlAttribute("severity")]
        public string Severity { get { return severity; } set { severity = value; } }
        [XmlAttribute("location")]
        public string Location { get { return location; } set { location = value; } }
        #endregion
    }

    public class RegistryErrorList
    {
        /// <summary>
        /// Starts empty; when there are no errors, no RegistryError element is written.
        /// </summary>
        private List<RegistryError> registryErrors = new List<RegistryError>();
        [XmlAttribute]
        public string highestSeverity = "";
        [XmlElement("RegistryError", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public List<RegistryError> RegistryErrors { get { return registryErrors; } set { registryErrors = value; } }
    }
}
