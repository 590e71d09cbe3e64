using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// HL7 v3 query control act parts (QUQI_MT021001UV01).
namespace XdsObjects.XML_InnerObjects
{
    /// <summary>The author or performer of a query: a person in an assigned role.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "QUQI_MT021001UV01.AuthorOrPerformer", Namespace = "urn:hl7-org:v3")]
    public class QUQI_MT021001UV01AuthorOrPerformer
    {
        [XmlElement("assignedPerson", typeof(COCT_MT090100UV01AssignedPerson))]
        public object Item { get; set; }

        [XmlAttribute]
        public x_ParticipationAuthorPerformer typeCode { get; set; }
    }
}
