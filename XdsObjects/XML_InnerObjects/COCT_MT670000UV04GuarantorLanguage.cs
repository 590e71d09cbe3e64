using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:hl7-org:v3", TypeName = "COCT_MT670000UV04.GuarantorLanguage")]
    public class COCT_MT670000UV04GuarantorLanguage
    {

        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private CS languageCodeField;

        private CS modeCodeField;

        private CS preferenceIndField;

        private string nullFlavorField;

        [XmlElement("realmCode")]
        public CS[] realmCode { get => realmCodeField; set => realmCodeField = value; }

        public II typeId { get => typeIdField; set => typeIdField = value; }

        [XmlElement("templateId")]
        public II[] templateId { get => templateIdField; set => templateIdField = value; }

        public CS languageCode { get => languageCodeField; set => languageCodeField = value; }

        public CS modeCode { get => modeCodeField; set => modeCodeField = value; }

        public CS preferenceInd { get => preferenceIndField; set => preferenceIndField = value; }

        [XmlAttribute]
        public string nullFlavor { get => nullFlavorField; set => nullFlavorField = value; }
    }
}
