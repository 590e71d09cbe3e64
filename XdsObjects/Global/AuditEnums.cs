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

namespace XdsObjects.Enums
{
    /// <summary>
    /// The audit events (DICOM / IHE ATNA event kinds) an audit record is made for
    /// </summary>
    [Flags]
    public enum AuditLoggingOptions
    {
        ApplicationStart = 1 << 0,
        ApplicationStop = 1 << 1,
        AuditLogUsed = 1 << 2,
        BeginStoring = 1 << 3,
        Export_Requestor = 1 << 4,
        Export_Responder = 1 << 5,
        Import_Requestor = 1 << 6,
        Import_Responder = 1 << 7,
        InstanceAvailable = 1 << 8,
        InstancesTransferred = 1 << 9,
        NodeAuthentication = 1 << 10,
        PatientRecord_Requestor = 1 << 11,
        PatientRecord_Responder = 1 << 12,
        Query_Requestor = 1 << 13,
        Query_Responder = 1 << 14,
        Retrieve_Requestor = 1 << 15,
        Retrieve_Responder = 1 << 16,
        SecurityAlert = 1 << 17,
        StudyDeleted = 1 << 18,
        UserLogin = 1 << 19,
        UserLogout = 1 << 20
    }
}
