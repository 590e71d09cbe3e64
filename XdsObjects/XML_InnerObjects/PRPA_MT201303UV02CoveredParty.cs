using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects {
    /// <remarks/>
    [XmlType(TypeName="PRPA_MT201303UV02.CoveredParty", Namespace="urn:hl7-org:v3")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class PRPA_MT201303UV02CoveredParty {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private INT sequenceNumberField;
        
        private IVL_TS timeField;
        
        private COCT_MT510000UV06CoverageRecord coverageRecordField;
        
        private string nullFlavorField;
        
        private string typeCodeField;
        
        public PRPA_MT201303UV02CoveredParty() {
            this.typeCodeField = "COV";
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
        public INT sequenceNumber {
            get {
                return this.sequenceNumberField;
            }
            set {
                this.sequenceNumberField = value;
            }
        }
        
        /// <remarks/>
        public IVL_TS time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(IsNullable=true)]
        public COCT_MT510000UV06CoverageRecord coverageRecord {
            get {
                return this.coverageRecordField;
            }
            set {
                this.coverageRecordField = value;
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
        public string typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }
}
