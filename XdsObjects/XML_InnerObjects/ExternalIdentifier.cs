/*
 * Holds an ebXML ExternalIdentifier whose registryObject, identificationScheme and value fields
 * serialize as XML attributes; the one-argument constructor sets only the inherited id.
 */
namespace XdsObjects.XML_InnerObjects
{
    public class ExternalIdentifier : RegistryObject
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string registryObject;

        [System.Xml.Serialization.XmlAttribute()]
        public string identificationScheme;

        [System.Xml.Serialization.XmlAttribute()]
        public string value;

        public ExternalIdentifier()
        {

        }

        public ExternalIdentifier(string ID)
        {
            id = ID;
        }
    }
}
