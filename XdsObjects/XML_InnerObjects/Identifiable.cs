/*
 * Base class that gives every registry object its serialized id, home, status, lid and version
 * attributes, plus a slot list that is already created when construction finishes.
 */
using System.Xml.Serialization;
using XdsObjects;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class Identifiable
    {
        [XmlAttribute]
        public string id;
        [XmlAttribute]
        public string home;
        [XmlAttribute]
        public string status;
        [XmlAttribute]
        public string lid;
        [XmlAttribute]
        public string VersionInfo;
        [XmlElement("Slot", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public SlotCollection Slots = new SlotCollection();
        public Identifiable(string Id)
        {
            id = Id;
        }
        /// <summary>
        /// Generates a new UUID, so subclasses that use this constructor start with a unique id.
        /// </summary>
        public Identifiable()
        {
            id = XdsInternal.newUUID();
        }
    }
}
