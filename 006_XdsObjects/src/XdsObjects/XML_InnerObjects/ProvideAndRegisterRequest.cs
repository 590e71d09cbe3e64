/*
 * Builds the root of an ebXML submit request: the constructor registers the "lcm" namespace prefix
 * for serialization and seeds the object list with one ObjectRef per string returned by
 * Mimetypes.shortType2oid. datacheck then has each registry package check its own data.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.Core;

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
    public class SubmitObjectsRequest
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public RegistryObjectList RegistryObjectList = new RegistryObjectList();

        public SubmitObjectsRequest()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("lcm", "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");
            // This runs in the constructor, so every new request already holds these references
            // before any caller adds packages.
            foreach (string s in Mimetypes.shortType2oid())
            {
                RegistryObjectList.ObjectRefs.Add(new ObjectRef(s));
            }
        }

        internal void datacheck()
        {
            foreach (RegistryPackage rp in RegistryObjectList.RegistryPackages)
                rp.datacheck();
        }
    }
}
