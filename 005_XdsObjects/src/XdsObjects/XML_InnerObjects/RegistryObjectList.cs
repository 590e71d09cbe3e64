/*
 * Holds the contents of an ebXML RegistryObjectList: object references, document entries (written
 * as ExtrinsicObject), registry packages, classifications and associations. Each list is
 * serialized as repeated elements in the rim namespace with no wrapper, grouped by kind in
 * declaration order rather than interleaved. The constructor declares the rim prefix, and every
 * list starts empty, so an unused kind writes nothing.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    public class RegistryObjectList
    {
        #region Attributes
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        [XmlElement("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<ObjectRef> ObjectRefs = new List<ObjectRef>();
        [XmlElement("ExtrinsicObject", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<DocumentEntry> ExtrinsicObjects = new List<DocumentEntry>();
        [XmlElement("RegistryPackage", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<RegistryPackage> RegistryPackages = new List<RegistryPackage>();
        [XmlElement("Classification", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Classification> Classifications = new List<Classification>();
        [XmlElement("Association", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Association> Associations = new List<Association>();
        #endregion

        public RegistryObjectList()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
        }
    }
}
