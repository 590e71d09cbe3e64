using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects {
    /// <remarks/>
    [XmlType(TypeName="PRPA_MT201303UV02.LanguageCommunication", Namespace="urn:hl7-org:v3")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class PRPA_MT201303UV02LanguageCommunication {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private CE languageCodeField;
        
        private CE modeCodeField;
        
        private CE proficiencyLevelCodeField;
        
        private BL preferenceIndField;
        
        private string nullFlavorField;
        
        /// <remarks/>
        [XmlElement("realmCode")]
        public CS[] realmCode {
            get {
                return this.realmCodeField;
            }
            set {
                this.realmCodeField = value;
            }
        }
        
        /// <remarks/>
        public II typeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("templateId")]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
            }
        }
        
        /// <remarks/>
        public CE languageCode {
            get {
                return this.languageCodeField;
            }
            set {
                this.languageCodeField = value;
            }
        }
        
        /// <remarks/>
        public CE modeCode {
            get {
                return this.modeCodeField;
            }
            set {
                this.modeCodeField = value;
            }
        }
        
        /// <remarks/>
        public CE proficiencyLevelCode {
            get {
                return this.proficiencyLevelCodeField;
            }
            set {
                this.proficiencyLevelCodeField = value;
            }
        }
        
        /// <remarks/>
        public BL preferenceInd {
            get {
                return this.preferenceIndField;
            }
            set {
                this.preferenceIndField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string nullFlavor {
            get {
                return this.nullFlavorField;
            }
            set {
                this.nullFlavorField = value;
            }
        }
    }
}
