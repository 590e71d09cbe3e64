/*
 * Gives four participant object types, each serialized as text equal to its integer value.
 */
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects.Enums
{
    public enum  ParticipantObjectTypeCode
    {
        [XmlEnum("1")]Person = 1,
        [XmlEnum("2")]System_Object = 2,
        [XmlEnum("3")]Organization = 3,
        [XmlEnum("4")]Other = 4
    }
}
