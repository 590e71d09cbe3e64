/*
 * Models an ebXML submission for XML serialization, with the root element in the lcm namespace and
 * its RegistryObjectList written in the rim namespace. The constructor declares the lcm prefix and
 * adds one ObjectRef for each UUID returned by XdsUuids.GetUuids. CheckLength hands the length
 * check to each registry package in turn.
 */
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [XmlRoot(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
    [XmlSerializerFormat]
    public class SubmitObjectsRequest
    {
        // The request starts off with this wrapper and then the RegistryObjectList
        // I force a repeat definition to the rim: namespace

        [XmlNamespaceDeclarations] 
        public XmlSerializerNamespaces xmlns;

        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")] 
        public RegistryObjectList RegistryObjectList = new RegistryObjectList();

        public SubmitObjectsRequest()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("lcm", "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");
            // These references are added at construction, before any caller adds registry packages
            // to the list.
            var regPackageRefs = XdsUuids.GetUuids();
            foreach (var r in regPackageRefs)
            {
                RegistryObjectList.ObjectRefs.Add(new ObjectRef(r));
            }
        }

        internal void CheckLength()
        {
            foreach (var rp in RegistryObjectList.RegistryPackages)
            {
                rp.CheckLength();
            }
        }
    }
}
