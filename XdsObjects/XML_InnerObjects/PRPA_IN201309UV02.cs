namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:hl7-org:v3")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:hl7-org:v3", IsNullable=false)]
    public partial class PRPA_IN201309UV02 : PRPA_IN201309UV02MCCI_MT000100UV01Message {
        
        private string iTSVersionField;
        
        public PRPA_IN201309UV02() {
            this.iTSVersionField = "XML_1.0";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ITSVersion {
            get {
                return this.iTSVersionField;
            }
            set {
                this.iTSVersionField = value;
            }
        }
    }
}
