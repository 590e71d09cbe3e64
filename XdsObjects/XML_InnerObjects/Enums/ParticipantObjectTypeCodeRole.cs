/*
 * Maps each participant object role to the numeric text XmlSerializer uses in XML. The values run
 * from 1 to 24 with no gaps, and each XML string equals the member's integer, so casting the
 * parsed number gives the member the serializer would choose.
 */
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects.Enums
{
    public enum ParticipantObjectTypeCodeRole
    {
        [XmlEnum("1")] Patient = 1,
        [XmlEnum("2")] Location = 2,
        [XmlEnum("3")] Report = 3,
        [XmlEnum("4")] Resource = 4,
        [XmlEnum("5")] Master_File = 5,
        [XmlEnum("6")] User = 6,
        [XmlEnum("7")] List = 7,
        [XmlEnum("8")] Doctor = 8,
        [XmlEnum("9")] Subscriber = 9,
        [XmlEnum("10")] Guarantor = 10,
        [XmlEnum("11")] Security_User_Entiry = 11,
        [XmlEnum("12")] Security_User_Group = 12,
        [XmlEnum("13")] Security_Resource = 13,
        [XmlEnum("14")] Security_Granularity_definition = 14,
        [XmlEnum("15")] Provider = 15,
        [XmlEnum("16")] Data_Destination = 16,
        [XmlEnum("17")] Data_Repository = 17,
        [XmlEnum("18")] Schedule = 18,
        [XmlEnum("19")] Customer = 19,
        [XmlEnum("20")] Job = 20,
        [XmlEnum("21")] Job_Stream = 21,
        [XmlEnum("22")] Table = 22,
        [XmlEnum("23")] Routing_Criteria = 23,
        /// <summary>
        /// Query is the last member, so an integer outside 1 to 24 cast to this enum names no
        /// member and has no XmlEnum text to serialize.
        /// </summary>
        [XmlEnum("24")] Query = 24

    }
}
