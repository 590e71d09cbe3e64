namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MFMI_MT700701UV01.RegistrationRequest", Namespace="urn:hl7-org:v3")]
    public class MFMI_MT700701UV01RegistrationRequest {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private MFMI_MT700701UV01Author1[] authorField;
        private string nullFlavorField;
        private string classCodeField;
        private string moodCodeField;
        public MFMI_MT700701UV01RegistrationRequest() {
            classCodeField = "REG";
            moodCodeField = "RQO";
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
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public II[] id {
            get {
                return idField;
            }
            set {
                idField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("author", IsNullable=true)]
        public MFMI_MT700701UV01Author1[] author {
            get {
                return authorField;
            }
            set {
                authorField = value;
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
        public string classCode {
            get {
                return classCodeField;
            }
            set {
                classCodeField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moodCode {
            get {
                return moodCodeField;
            }
            set {
                moodCodeField = value;
            }
        }
    }
}
