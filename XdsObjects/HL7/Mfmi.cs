using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// HL7 v3 master file / registry control act parts (MFMI_MT*) used as field types of the
// generated message classes.
namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700701UV01.ActDefinition", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700701UV01ActDefinition
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.AuthorOrPerformer", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01AuthorOrPerformer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.DataEnterer", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01DataEnterer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.InformationRecipient", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01InformationRecipient
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.Overseer", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01Overseer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.QueryAck", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01QueryAck
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "MFMI_MT700711UV01.Reason", Namespace = "urn:hl7-org:v3")]
    public class MFMI_MT700711UV01Reason
    {
    }
}
