using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// MCCI_MT000100UV01: the HL7 v3 transmission wrapper parts (receiver, sender and their devices).
namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.Receiver", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01Receiver
    {
        public MCCI_MT000100UV01Device device { get; set; }

        [XmlAttribute]
        public CommunicationFunctionType typeCode { get; set; }

        public MCCI_MT000100UV01Receiver()
        {
            typeCode = CommunicationFunctionType.RCV;
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.Sender", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01Sender
    {
        public MCCI_MT000100UV01Device device { get; set; }

        [XmlAttribute]
        public CommunicationFunctionType typeCode { get; set; }

        public MCCI_MT000100UV01Sender()
        {
            typeCode = CommunicationFunctionType.SND;
        }
    }

    /// <summary>The sending or receiving application (device), named by its id.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.Device", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01Device
    {
        [XmlElement("id")]
        public II[] id { get; set; }

        [XmlElement("telecom")]
        public TEL[] telecom { get; set; }

        public MCCI_MT000100UV01Agent asAgent { get; set; }

        [XmlAttribute]
        public EntityClassDevice classCode { get; set; }

        [XmlAttribute]
        public string determinerCode { get; set; }

        public MCCI_MT000100UV01Device()
        {
            classCode = EntityClassDevice.DEV;
            determinerCode = "INSTANCE";
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.Agent", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01Agent
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.RespondTo", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01RespondTo
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MCCI_MT000100UV01.AttentionLine", Namespace = "urn:hl7-org:v3")]
    public class MCCI_MT000100UV01AttentionLine
    {
    }
}
