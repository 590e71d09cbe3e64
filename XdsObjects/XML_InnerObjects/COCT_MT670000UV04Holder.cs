using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:hl7-org:v3", TypeName = "COCT_MT670000UV04.Holder")]
    public class COCT_MT670000UV04Holder
    {

        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private IVL_TS timeField;

        private COCT_MT670000UV04Account accountField;

        private string nullFlavorField;

        private string typeCodeField;

        public COCT_MT670000UV04Holder()
        {
            this.typeCodeField = "HLD";
        }

        [XmlElement("realmCode")]
        public CS[] realmCode { get => this.realmCodeField; set => this.realmCodeField = value; }

        public II typeId { get => this.typeIdField; set => this.typeIdField = value; }

        [XmlElement("templateId")]
        public II[] templateId { get => this.templateIdField; set => this.templateIdField = value; }

        public IVL_TS time { get => this.timeField; set => this.timeField = value; }

        [XmlElement(IsNullable = true)]
        public COCT_MT670000UV04Account account { get => this.accountField; set => this.accountField = value; }

        [XmlAttribute]
        public string nullFlavor { get => this.nullFlavorField; set => this.nullFlavorField = value; }

        [XmlAttribute]
        public string typeCode { get => this.typeCodeField; set => this.typeCodeField = value; }
    }
}
