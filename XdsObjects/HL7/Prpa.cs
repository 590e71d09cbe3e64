using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// HL7 v3 patient administration (PRPA) messages of IHE PIX V3:
//   PRPA_IN201301UV02  Patient Registry Record Added (ITI-44 patient identity feed)
//   PRPA_IN201309UV02  Patient Registry Get Identifiers Query (ITI-45; root class in XML_InnerObjects/PRPA_IN201309UV02.cs)
//   PRPA_IN201310UV02  Patient Registry Get Identifiers Query Response
// Element order follows the HL7 schemas (XmlSerializer writes members in declaration order).
namespace XdsObjects.XML_InnerObjects
{
    #region PRPA_IN201301UV02 (patient identity feed)

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:hl7-org:v3")]
    [XmlRoot(Namespace = "urn:hl7-org:v3", IsNullable = false)]
    public class PRPA_IN201301UV02
    {
        public II id { get; set; }

        public TS creationTime { get; set; }

        public II interactionId { get; set; }

        public CS processingCode { get; set; }

        public CS processingModeCode { get; set; }

        public CS acceptAckCode { get; set; }

        [XmlElement("receiver")]
        public MCCI_MT000100UV01Receiver[] receiver { get; set; }

        public MCCI_MT000100UV01Sender sender { get; set; }

        public PRPA_IN201301UV02MFMI_MT700701UV01ControlActProcess controlActProcess { get; set; }

        [XmlAttribute]
        public string ITSVersion { get; set; }

        public PRPA_IN201301UV02()
        {
            ITSVersion = "XML_1.0";
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201301UV02.MFMI_MT700701UV01.ControlActProcess", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201301UV02MFMI_MT700701UV01ControlActProcess
    {
        public CD code { get; set; }

        [XmlElement("subject")]
        public PRPA_IN201301UV02MFMI_MT700701UV01Subject1[] subject { get; set; }

        [XmlAttribute]
        public ActClassControlAct classCode { get; set; }

        [XmlAttribute]
        public x_ActMoodIntentEvent moodCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201301UV02.MFMI_MT700701UV01.Subject1", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201301UV02MFMI_MT700701UV01Subject1
    {
        public PRPA_IN201301UV02MFMI_MT700701UV01RegistrationEvent registrationEvent { get; set; }

        [XmlAttribute]
        public string typeCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201301UV02.MFMI_MT700701UV01.RegistrationEvent", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201301UV02MFMI_MT700701UV01RegistrationEvent
    {
        public CS statusCode { get; set; }

        public PRPA_IN201301UV02MFMI_MT700701UV01Subject2 subject1 { get; set; }

        public MFMI_MT700701UV01Custodian custodian { get; set; }

        [XmlAttribute]
        public string classCode { get; set; }

        [XmlAttribute]
        public string moodCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201301UV02.MFMI_MT700701UV01.Subject2", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201301UV02MFMI_MT700701UV01Subject2
    {
        public PRPA_MT201301UV02Patient patient { get; set; }

        [XmlAttribute]
        public ParticipationTargetSubject typeCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201301UV02.Patient", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201301UV02Patient
    {
        [XmlElement("id")]
        public II[] id { get; set; }

        public CS statusCode { get; set; }

        /// <summary>The patient as a person (patientPerson).</summary>
        [XmlElement("patientPerson", typeof(PRPA_MT201301UV02Person))]
        public object Item { get; set; }

        public COCT_MT150003UV03Organization providerOrganization { get; set; }

        [XmlAttribute]
        public string classCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201301UV02.Person", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201301UV02Person
    {
        [XmlElement("name")]
        public PN[] name { get; set; }

        public CE administrativeGenderCode { get; set; }

        public TS birthTime { get; set; }

        [XmlElement("addr")]
        public AD[] addr { get; set; }

        // Both attributes are required by the schema, with these fixed values.
        [XmlAttribute]
        public string classCode { get; set; }

        [XmlAttribute]
        public string determinerCode { get; set; }

        public PRPA_MT201301UV02Person()
        {
            classCode = "PSN";
            determinerCode = "INSTANCE";
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201302UV02.MFMI_MT700701UV01.ControlActProcess", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201302UV02MFMI_MT700701UV01ControlActProcess
    {
    }

    #endregion

    #region PRPA_IN201309UV02 (PIX query)

    /// <summary>The transmission wrapper of the PIX query (base of <see cref="PRPA_IN201309UV02"/>).</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201309UV02.MCCI_MT000100UV01.Message", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201309UV02MCCI_MT000100UV01Message
    {
        public II id { get; set; }

        public TS creationTime { get; set; }

        public II interactionId { get; set; }

        public CS processingCode { get; set; }

        public CS processingModeCode { get; set; }

        public CS acceptAckCode { get; set; }

        [XmlElement("receiver")]
        public MCCI_MT000100UV01Receiver[] receiver { get; set; }

        public MCCI_MT000100UV01Sender sender { get; set; }

        public PRPA_IN201309UV02QUQI_MT021001UV01ControlActProcess controlActProcess { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201309UV02.QUQI_MT021001UV01.ControlActProcess", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201309UV02QUQI_MT021001UV01ControlActProcess
    {
        public CD code { get; set; }

        [XmlElement("authorOrPerformer")]
        public QUQI_MT021001UV01AuthorOrPerformer[] authorOrPerformer { get; set; }

        public PRPA_MT201307UV02QueryByParameter queryByParameter { get; set; }

        [XmlAttribute]
        public ActClassControlAct classCode { get; set; }

        [XmlAttribute]
        public x_ActMoodIntentEvent moodCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201307UV02.QueryByParameter", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201307UV02QueryByParameter
    {
        public II queryId { get; set; }

        public CS statusCode { get; set; }

        public CS responsePriorityCode { get; set; }

        public PRPA_MT201307UV02ParameterList parameterList { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201307UV02.ParameterList", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201307UV02ParameterList
    {
        /// <summary>The assigning authorities whose identifiers are wanted (all when absent).</summary>
        [XmlElement("dataSource")]
        public PRPA_MT201307UV02DataSource[] dataSource { get; set; }

        /// <summary>The identifier the query starts from.</summary>
        [XmlElement("patientIdentifier")]
        public PRPA_MT201307UV02PatientIdentifier[] patientIdentifier { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201307UV02.DataSource", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201307UV02DataSource
    {
        [XmlElement("value")]
        public II[] value { get; set; }

        public ST semanticsText { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201307UV02.PatientIdentifier", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201307UV02PatientIdentifier
    {
        [XmlElement("value")]
        public II[] value { get; set; }

        public ST semanticsText { get; set; }
    }

    #endregion

    #region PRPA_IN201310UV02 (PIX query response)

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "urn:hl7-org:v3")]
    [XmlRoot(Namespace = "urn:hl7-org:v3", IsNullable = false)]
    public class PRPA_IN201310UV02
    {
        public PRPA_IN201310UV02MFMI_MT700711UV01ControlActProcess controlActProcess { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201310UV02.MFMI_MT700711UV01.Subject1", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201310UV02MFMI_MT700711UV01Subject1
    {
        public PRPA_IN201310UV02MFMI_MT700711UV01RegistrationEvent registrationEvent { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201310UV02.MFMI_MT700711UV01.RegistrationEvent", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201310UV02MFMI_MT700711UV01RegistrationEvent
    {
        public PRPA_IN201310UV02MFMI_MT700711UV01Subject2 subject1 { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201310UV02.MFMI_MT700711UV01.Subject2", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201310UV02MFMI_MT700711UV01Subject2
    {
        public PRPA_MT201304UV02Patient patient { get; set; }
    }

    /// <summary>The patient of the PIX response: its identifiers in the requested domains.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.Patient", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02Patient
    {
        [XmlElement("id")]
        public II[] id { get; set; }
    }

    #endregion

    #region PRPA_MT201304UV02 parts used only as field types

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.Citizen", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02Citizen
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.Member", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02Member
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.OtherIDs", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02OtherIDs
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.PatientOfOtherProvider", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02PatientOfOtherProvider
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_MT201304UV02.Student", Namespace = "urn:hl7-org:v3")]
    public class PRPA_MT201304UV02Student
    {
    }

    #endregion
}
