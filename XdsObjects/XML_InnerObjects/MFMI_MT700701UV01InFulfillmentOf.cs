namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MFMI_MT700701UV01.InFulfillmentOf", Namespace="urn:hl7-org:v3")]
    public class MFMI_MT700701UV01InFulfillmentOf {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private MFMI_MT700701UV01RegistrationRequest registrationRequestField;
        
        private string nullFlavorField;
        
        private ActRelationshipFulfills typeCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
        public CS[] realmCode {
            get {
                return this.realmCodeField;
            }
            set {
                this.realmCodeField = value;
            }
        }
        
        public II typeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public MFMI_MT700701UV01RegistrationRequest registrationRequest {
            get {
                return this.registrationRequestField;
            }
            set {
                this.registrationRequestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor {
            get {
                return this.nullFlavorField;
            }
            set {
                this.nullFlavorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ActRelationshipFulfills typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }
}
