/*
 * Root message for an XDS.b provide-and-register submission. The SubmitObjectsRequest metadata in
 * the lcm namespace comes first, followed by the document contents as repeated Document elements.
 * XmlSerializer writes it with the xdsb prefix declared.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
    public class ProvideAndRegisterDocumentSetRequest
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
        public SubmitObjectsRequest SubmitObjectsRequest;
        [XmlElement("Document")]
        public List<Document> Documents = new List<Document>();

        public ProvideAndRegisterDocumentSetRequest()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("xdsb", "urn:ihe:iti:xds-b:2007");
        }
    }
}
