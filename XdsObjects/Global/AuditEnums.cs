using System;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects.Enums
{
    /// <summary>
    /// RFC 3881 NetworkAccessPointTypeCode
    /// </summary>
    public enum NetworkAccessPointTypeCode
    {
        [XmlEnum("1")] MachineNameIncludingDNSName = 1,
        [XmlEnum("2")] IPAddress = 2,
        [XmlEnum("3")] TelephoneNumber = 3
    }

    /// <summary>
    /// RFC 3881 EventActionCode: Create, Read, Update, Delete, Execute
    /// </summary>
    public enum EventActionCode
    {
        C,
        R,
        U,
        D,
        E
    }

    /// <summary>
    /// RFC 3881 ParticipantObjectDataLifeCycle
    /// </summary>
    public enum ParticipantObjectDataLifeCycle
    {
        [XmlEnum("1")] Origination_Or_Creation = 1,
        [XmlEnum("2")] Import_Or_Copy_From_Original = 2,
        [XmlEnum("3")] Amendment = 3,
        [XmlEnum("4")] Verification = 4,
        [XmlEnum("5")] Translation = 5,
        [XmlEnum("6")] Access_Or_Use = 6,
        [XmlEnum("7")] De_Identification = 7,
        [XmlEnum("8")] Aggregation_Summarization_Derivation = 8,
        [XmlEnum("9")] Report = 9,
        [XmlEnum("10")] Export_Or_Copy_To_Target = 10,
        [XmlEnum("11")] Disclosure = 11,
        [XmlEnum("12")] Receipt_Of_Disclosure = 12,
        [XmlEnum("13")] Archiving = 13,
        [XmlEnum("14")] Logical_Deletion = 14,
        [XmlEnum("15")] Permanent_Erasure_Or_Physical_Destruction = 15
    }
}
