/*
 * Root of an XDS.b provide-and-register request, serialized in the xds-b namespace with the xdsb
 * prefix. It carries an lcm 3.0 SubmitObjectsRequest, which the constructor leaves null, and
 * writes one Document element for each entry in Documents, which starts empty.
 */
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    [System.Xml.Serialization.XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
    [System.ServiceModel.XmlSerializerFormat]
    public class ProvideAndRegisterDocumentSetRequest
    {
        [System.Xml.Serialization.XmlNamespaceDeclarations]
        public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
        [System.Xml.Serialization.XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
        public SubmitObjectsRequest SubmitObjectsRequest;
        [System.Xml.Serialization.XmlElement("Document")]
        public List<Document> Documents = new List<Document>();

        public ProvideAndRegisterDocumentSetRequest()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            xmlns.Add("xdsb", "urn:ihe:iti:xds-b:2007");
        }
    }
}
