namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MFMI_MT700701UV01.Author1", Namespace="urn:hl7-org:v3")]
    public class MFMI_MT700701UV01Author1 {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private IVL_TS timeField;
        private COCT_MT090003UV01AssignedEntity assignedEntityField;
        private string nullFlavorField;
        private string typeCodeField;
        public MFMI_MT700701UV01Author1() {
            typeCodeField = "AUT";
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
        
        public IVL_TS time {
            get {
                return timeField;
            }
            set {
                timeField = value;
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
    }
}
