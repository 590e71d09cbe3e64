using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// HL7 v3 data types (datatypes-base.xsd, XML ITS R1) as the generated message classes and the
// PIX code use them. Derivation as in HL7: ANY -> BL, II, CD -> CE -> CV -> CS, ED -> ST -> (SC,
// ENXP -> en.*, ADXP -> adxp.*), EN -> (PN, ON), AD, URL -> TEL, QTY -> (TS -> SXCM_TS -> IVL_TS,
// INT, RTO_QTY_QTY).
namespace XdsObjects.XML_InnerObjects
{
    [XmlInclude(typeof(BL))]
    [XmlInclude(typeof(II))]
    [XmlInclude(typeof(CD))]
    [XmlInclude(typeof(ED))]
    [XmlInclude(typeof(EN))]
    [XmlInclude(typeof(AD))]
    [XmlInclude(typeof(URL))]
    [XmlInclude(typeof(QTY))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public abstract class ANY
    {
        [XmlAttribute]
        public string nullFlavor { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class BL : ANY
    {
        [XmlAttribute]
        public bool value { get; set; }

        [XmlIgnore]
        public bool valueSpecified { get; set; }
    }

    /// <summary>Instance identifier: an OID or UUID root with an optional extension.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class II : ANY
    {
        [XmlAttribute]
        public string root { get; set; }

        [XmlAttribute]
        public string extension { get; set; }

        [XmlAttribute]
        public string assigningAuthorityName { get; set; }
    }

    /// <summary>Concept descriptor.</summary>
    [XmlInclude(typeof(CE))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CD : ANY
    {
        [XmlAttribute]
        public string code { get; set; }

        [XmlAttribute]
        public string codeSystem { get; set; }

        [XmlAttribute]
        public string codeSystemName { get; set; }

        [XmlAttribute]
        public string displayName { get; set; }
    }

    /// <summary>Coded with equivalents.</summary>
    [XmlInclude(typeof(CV))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CE : CD
    {
    }

    /// <summary>Coded value.</summary>
    [XmlInclude(typeof(CS))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CV : CE
    {
    }

    /// <summary>Coded simple value (the code system is fixed by the attribute it fills).</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class CS : CV
    {
    }

    /// <summary>Encapsulated data; the text is the mixed content of the element.</summary>
    [XmlInclude(typeof(ST))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ED : ANY
    {
        [XmlText]
        public string[] Text { get; set; }
    }

    /// <summary>Character string.</summary>
    [XmlInclude(typeof(SC))]
    [XmlInclude(typeof(ENXP))]
    [XmlInclude(typeof(ADXP))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ST : ED
    {
    }

    /// <summary>Character string with code.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class SC : ST
    {
        [XmlAttribute]
        public string code { get; set; }

        [XmlAttribute]
        public string codeSystem { get; set; }

        [XmlAttribute]
        public string codeSystemName { get; set; }

        [XmlAttribute]
        public string displayName { get; set; }
    }

    /// <summary>Entity name part; the part type is given by the element (family, given ...).</summary>
    [XmlInclude(typeof(enfamily))]
    [XmlInclude(typeof(engiven))]
    [XmlInclude(typeof(enprefix))]
    [XmlInclude(typeof(ensuffix))]
    [XmlInclude(typeof(endelimiter))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ENXP : ST
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "en.family", Namespace = "urn:hl7-org:v3")]
    public class enfamily : ENXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "en.given", Namespace = "urn:hl7-org:v3")]
    public class engiven : ENXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "en.prefix", Namespace = "urn:hl7-org:v3")]
    public class enprefix : ENXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "en.suffix", Namespace = "urn:hl7-org:v3")]
    public class ensuffix : ENXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "en.delimiter", Namespace = "urn:hl7-org:v3")]
    public class endelimiter : ENXP
    {
    }

    /// <summary>Entity name: a sequence of name parts, or plain text.</summary>
    [XmlInclude(typeof(PN))]
    [XmlInclude(typeof(ON))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class EN : ANY
    {
        [XmlElement("delimiter", typeof(endelimiter))]
        [XmlElement("family", typeof(enfamily))]
        [XmlElement("given", typeof(engiven))]
        [XmlElement("prefix", typeof(enprefix))]
        [XmlElement("suffix", typeof(ensuffix))]
        public ENXP[] Items { get; set; }

        [XmlText]
        public string[] Text { get; set; }

        [XmlAttribute]
        public string use { get; set; }
    }

    /// <summary>Person name.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class PN : EN
    {
    }

    /// <summary>Organization name.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ON : EN
    {
    }

    /// <summary>Address part; the part type is given by the element (streetAddressLine, city ...).</summary>
    [XmlInclude(typeof(adxpstreetAddressLine))]
    [XmlInclude(typeof(adxpcity))]
    [XmlInclude(typeof(adxpstate))]
    [XmlInclude(typeof(adxppostalCode))]
    [XmlInclude(typeof(adxpcountry))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class ADXP : ST
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "adxp.streetAddressLine", Namespace = "urn:hl7-org:v3")]
    public class adxpstreetAddressLine : ADXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "adxp.city", Namespace = "urn:hl7-org:v3")]
    public class adxpcity : ADXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "adxp.state", Namespace = "urn:hl7-org:v3")]
    public class adxpstate : ADXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "adxp.postalCode", Namespace = "urn:hl7-org:v3")]
    public class adxppostalCode : ADXP
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(TypeName = "adxp.country", Namespace = "urn:hl7-org:v3")]
    public class adxpcountry : ADXP
    {
    }

    /// <summary>Postal address: a sequence of address parts, or plain text.</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class AD : ANY
    {
        [XmlElement("city", typeof(adxpcity))]
        [XmlElement("country", typeof(adxpcountry))]
        [XmlElement("postalCode", typeof(adxppostalCode))]
        [XmlElement("state", typeof(adxpstate))]
        [XmlElement("streetAddressLine", typeof(adxpstreetAddressLine))]
        public ADXP[] Items { get; set; }

        [XmlText]
        public string[] Text { get; set; }

        [XmlAttribute]
        public string use { get; set; }
    }

    [XmlInclude(typeof(TEL))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class URL : ANY
    {
        [XmlAttribute]
        public string value { get; set; }
    }

    /// <summary>Telecommunication address (tel:, mailto:, http: ... URL).</summary>
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class TEL : URL
    {
        [XmlAttribute]
        public string use { get; set; }
    }

    [XmlInclude(typeof(TS))]
    [XmlInclude(typeof(INT))]
    [XmlInclude(typeof(RTO_QTY_QTY))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public abstract class QTY : ANY
    {
    }

    /// <summary>Point in time, as yyyyMMddHHmmss (any precision).</summary>
    [XmlInclude(typeof(SXCM_TS))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class TS : QTY
    {
        [XmlAttribute]
        public string value { get; set; }
    }

    [XmlInclude(typeof(IVL_TS))]
    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class SXCM_TS : TS
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class IVL_TS : SXCM_TS
    {
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class INT : QTY
    {
        [XmlAttribute(DataType = "integer")]
        public string value { get; set; }
    }

    [GeneratedCode("xsd", "2.0.50727.3038"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
    [XmlType(Namespace = "urn:hl7-org:v3")]
    public class RTO_QTY_QTY : QTY
    {
    }
}
