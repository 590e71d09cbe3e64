/*
 * Models an identifier that an outside scheme assigns to a registry object, written as XML
 * attributes naming the object, the scheme and the value.
 */
using System.Xml.Serialization;
using XdsObjects;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class ExternalIdentifier : RegistryObject
    {
        [XmlAttribute]
        public string registryObject;
        [XmlAttribute]
        public string identificationScheme;
        [XmlAttribute]
        public string value;
        public ExternalIdentifier()
        { }
        public ExternalIdentifier(string ID)
        {
            id = ID;
        }
    }
}
