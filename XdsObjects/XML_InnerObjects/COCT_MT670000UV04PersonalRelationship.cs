using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:hl7-org:v3", TypeName = "COCT_MT670000UV04.PersonalRelationship")]
    public class COCT_MT670000UV04PersonalRelationship
    {

        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private CS codeField;

        private string nullFlavorField;

        private string classCodeField;

        public COCT_MT670000UV04PersonalRelationship()
        {
            this.classCodeField = "PRS";
        }

        [XmlElement("realmCode")]
        public CS[] realmCode { get => this.realmCodeField; set => this.realmCodeField = value; }

        public II typeId { get => this.typeIdField; set => this.typeIdField = value; }

        [XmlElement("templateId")]
        public II[] templateId { get => this.templateIdField; set => this.templateIdField = value; }

        public CS code { get => this.codeField; set => this.codeField = value; }

        [XmlAttribute]
        public string nullFlavor { get => this.nullFlavorField; set => this.nullFlavorField = value; }

        [XmlAttribute]
        public string classCode { get => this.classCodeField; set => this.classCodeField = value; }
    }
}
