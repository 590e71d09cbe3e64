namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MFMI_MT700701UV01.Custodian", Namespace="urn:hl7-org:v3")]
    public class MFMI_MT700701UV01Custodian {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private COCT_MT090003UV01AssignedEntity assignedEntityField;
        private string nullFlavorField;
        private string typeCodeField;
        private string contextControlCodeField;
        public MFMI_MT700701UV01Custodian() {
            typeCodeField = "CST";
            contextControlCodeField = "AP";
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
        public COCT_MT090003UV01AssignedEntity assignedEntity {
            get {
                return assignedEntityField;
            }
            set {
                assignedEntityField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("AP")]
        public string contextControlCode {
            get {
                return contextControlCodeField;
            }
            set {
                contextControlCodeField = value;
            }
        }
    }
}
