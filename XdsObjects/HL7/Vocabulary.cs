using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

// HL7 v3 vocabulary domains (voc.xsd) used by the generated message classes. XmlSerializer writes
// the member name, which is the HL7 code.
namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActClassControlAct
    {
        CACT,
        ACTN,
        INFO,
        STC,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActClassProcedure
    {
        PROC,
        SBADM,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActClassSupply
    {
        SPLY,
        DIET,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ActRelationshipFulfills
    {
        FLFS,
        OCCR,
        OREF,
        SCH,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum CommunicationFunctionType
    {
        RCV,
        RSP,
        SND,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum EntityClassDevice
    {
        DEV,
        CER,
        MODDV,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum EntityClassNonPersonLivingSubject
    {
        NLIV,
        ANM,
        MIC,
        PLNT,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum EntityClassPlace
    {
        PLC,
        CITY,
        COUNTRY,
        COUNTY,
        PROVINCE,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ParticipationPhysicalPerformer
    {
        PRF,
        DIST,
        PPRF,
        SPRF,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ParticipationTargetDevice
    {
        DEV,
        NRD,
        RDV,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum ParticipationTargetSubject
    {
        SBJ,
        SPC,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum RoleClassContact
    {
        CON,
        ECON,
        NOK,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum RoleClassEmployee
    {
        EMP,
        MIL,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum RoleClassLicensedEntity
    {
        LIC,
        NOT,
        PROV,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum RoleClassManufacturedProduct
    {
        MANU,
        THER,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_ActMoodIntentEvent
    {
        EVN,
        INT,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_ClinicalStatementActMood
    {
        EVN,
        INT,
        APT,
        ARQ,
        PRMS,
        PRP,
        RQO,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_ClinicalStatementProcedureMood
    {
        EVN,
        INT,
        APT,
        ARQ,
        PRMS,
        PRP,
        RQO,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_DeterminerInstanceKind
    {
        INSTANCE,
        KIND,
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public enum x_ParticipationAuthorPerformer
    {
        AUT,
        PRF,
    }
}
