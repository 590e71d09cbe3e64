/*
 * Defines the registry response returned by the service and its ad hoc query variant.
 * XmlSerializerFormat makes WCF use XmlSerializer, so the Xml attributes here shape the message:
 * status becomes an attribute and the error list an rs element. AdhocQueryResponse renames the
 * root to AdhocQueryResponse in the query namespace and adds a registry object list.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
    public class RegistryResponse
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        internal RegistryErrorList m_registryErrorList;
        /// <summary>
        /// Status starts empty rather than null, so XmlSerializer still writes a status attribute
        /// when none is set.
        /// </summary>
        string m_status = "";
        public RegistryResponse()
        {
            // Registers the tns and rim prefixes so serialized responses use them instead of
            // generated ones.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("tns", "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0");
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
        }
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public RegistryErrorList RegistryErrorList
        {
            get
            {
                return m_registryErrorList;
            }
            set
            {
                m_registryErrorList = value;
            }
        }
        [XmlAttribute("status")]
        public string Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }
    }
    [XmlRoot("AdhocQueryResponse", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")]
    [XmlSerializerFormat]
    public class AdhocQueryResponse : RegistryResponse
    {
        /// <summary>
        /// Created with the response so callers can add objects without a null check.
        /// </summary>
        [XmlElement("RegistryObjectList", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public RegistryObjectList RegistryObjList = new RegistryObjectList();
    }
}
