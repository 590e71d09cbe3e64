/*
 * Lists registry errors, each serialized as a RegistryError element in the rs 3.0 namespace;
 * highestSeverity starts as an empty string rather than null.
 */
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    public class RegistryErrorList
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string highestSeverity = "";
        List<RegistryError> _RegistryErrors = new List<RegistryError>();

        [System.Xml.Serialization.XmlElement("RegistryError", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public List<RegistryError> RegistryErrors
        {
            get { return _RegistryErrors; }
            set { _RegistryErrors = value; }
        }
    }
}
