namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MFMI_MT700701UV01.Definition", Namespace="urn:hl7-org:v3")]
    public class MFMI_MT700701UV01Definition {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private MFMI_MT700701UV01ActDefinition actDefinitionField;
        private string nullFlavorField;
        private string typeCodeField;
        public MFMI_MT700701UV01Definition() {
            typeCodeField = "INST";
        }
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
        public CS[] realmCode {
            get {
                return realmCodeField;
            }
            set {
                realmCodeField = value;
            }
        }
        public II typeId {
            get {
                return typeIdField;
            }
            set {
                typeIdField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
        public II[] templateId {
            get {
                return templateIdField;
            }
            set {
                templateIdField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public MFMI_MT700701UV01ActDefinition actDefinition {
            get {
                return actDefinitionField;
            }
            set {
                actDefinitionField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor {
            get {
                return nullFlavorField;
            }
            set {
                nullFlavorField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string typeCode {
            get {
                return typeCodeField;
            }
            set {
                typeCodeField = value;
            }
        }
    }
}
