using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// HL7 v3 common message element types (COCT_MT*) that the generated message classes use as
// field types. Members only where the library reads or writes them.
namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.BirthPlace", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030000UV04BirthPlace
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.Guarantor", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030000UV04Guarantor
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.Guardian", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030000UV04Guardian
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.Member", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030000UV04Member
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.OtherIDs", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030000UV04OtherIDs
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030007UV.Citizen", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVCitizen
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030007UV.LanguageCommunication", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVLanguageCommunication
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030007UV.Member", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVMember
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030007UV.OtherIDs", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVOtherIDs
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030007UV.Student", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVStudent
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030202UV01.Birthplace", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030202UV01Birthplace
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT060000UV01.Entity", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT060000UV01Entity
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT060000UV01.Escort", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT060000UV01Escort
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT060000UV01.Location", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT060000UV01Location
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT060000UV01.Performer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT060000UV01Performer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT080000UV.Precondition", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT080000UVPrecondition
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT080000UV.ProcessStep", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT080000UVProcessStep
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT080000UV.Specimen", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT080000UVSpecimen
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT090000UV01.AssignedEntity", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT090000UV01AssignedEntity
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT150000UV02.Organization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT150000UV02Organization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT150002UV01.Organization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT150002UV01Organization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT150007UV.Organization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT150007UVOrganization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.Country", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVCountry
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.Manufacturer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVManufacturer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.PackagedMedicine", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVPackagedMedicine
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.Subject11", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVSubject11
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.Subject14", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVSubject14
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT260003UV.SeverityObservation", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT260003UVSeverityObservation
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Consultant", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Consultant
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.ContentPackagedProduct", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04ContentPackagedProduct
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Destination", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Destination
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Location", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Location
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.ManufacturedProductOrganization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04ManufacturedProductOrganization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Origin", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Origin
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.PertinentInformation", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04PertinentInformation
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Referrer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Referrer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT490000UV04.Warrantor", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT490000UV04Warrantor
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT500000UV04.CoveredParty", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT500000UV04CoveredParty
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT510000UV06.CoverageRecord", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT510000UV06CoverageRecord
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT510000UV06.CoveredParty", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT510000UV06CoveredParty
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Author", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVAuthor
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Component", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVComponent
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Conditions", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVConditions
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Criterion", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVCriterion
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.DataEnterer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVDataEnterer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Definition", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVDefinition
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Informant", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVInformant
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Location", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVLocation
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Organization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVOrganization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Performer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVPerformer
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.RecordTarget", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVRecordTarget
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.ResponsibleParty2", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVResponsibleParty2
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.SourceOf1", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVSourceOf1
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.SourceOf2", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVSourceOf2
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.SourceOf3", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVSourceOf3
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Subject1", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVSubject1
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Subject2", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVSubject2
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT530000UV.Verifier", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT530000UVVerifier
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT670000UV04.Account", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT670000UV04Account
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT670000UV04.GuarantorOrganization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT670000UV04GuarantorOrganization
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT670000UV04.GuarantorPerson", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT670000UV04GuarantorPerson
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT710000UV01.Place", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT710000UV01Place
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT960000UV05.Position", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT960000UV05Position
    {
    }

    /// <summary>An assigned entity (the custodian of a registration), played by an organization.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT090003UV01.AssignedEntity", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT090003UV01AssignedEntity
    {
        [XmlElement("id")]
        public II[] id { get; set; }

        [XmlElement("assignedOrganization", typeof(COCT_MT090003UV01Organization))]
        public object Item { get; set; }

        [XmlAttribute]
        public string classCode { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT090003UV01.Organization", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT090003UV01Organization
    {
        [XmlElement("name")]
        public EN[] name { get; set; }

        [XmlAttribute]
        public string classCode { get; set; }

        [XmlAttribute]
        public string determinerCode { get; set; }
    }

    /// <summary>A person in an assigned role (the author of a query).</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT090100UV01.AssignedPerson", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT090100UV01AssignedPerson
    {
        [XmlElement("id")]
        public II[] id { get; set; }

        [XmlAttribute]
        public string classCode { get; set; }
    }
}
