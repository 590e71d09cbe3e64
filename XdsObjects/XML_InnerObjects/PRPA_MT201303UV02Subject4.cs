using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects {
    /// <remarks/>
    [XmlType(TypeName="PRPA_MT201303UV02.Subject4", Namespace="urn:hl7-org:v3")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class PRPA_MT201303UV02Subject4 {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private PRPA_MT201303UV02AdministrativeObservation administrativeObservationField;
        
        private string nullFlavorField;
        
        private ParticipationTargetSubject typeCodeField;
        
        public PRPA_MT201303UV02Subject4() {
            this.typeCodeField = ParticipationTargetSubject.SBJ;
        }
        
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
        [XmlElement(IsNullable=true)]
        public PRPA_MT201303UV02AdministrativeObservation administrativeObservation {
            get {
                return this.administrativeObservationField;
            }
            set {
                this.administrativeObservationField = value;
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
        
        /// <remarks/>
        [XmlAttribute()]
        [DefaultValue(ParticipationTargetSubject.SBJ)]
        public ParticipationTargetSubject typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }
}
