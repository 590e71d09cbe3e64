/*
 * Base shape for registry objects serialized by XmlSerializer: each public field becomes an XML
 * attribute of the same name, and id is typed as an XML ID.
 */
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class Identifiable
    {
        public Identifiable()
        {
        }
        public Identifiable(string id)
        {
            this.id = id;
        }

        [XmlAttribute()]
        public string home;
        [XmlAttribute(DataType = "ID")]
        public string id;

        [XmlAttribute()]
        public string lid;
        [XmlAttribute()]
        public string objectType;
        [XmlAttribute()]
        public string status;
        [XmlAttribute()]
        public string versionInfo;
    }
}
