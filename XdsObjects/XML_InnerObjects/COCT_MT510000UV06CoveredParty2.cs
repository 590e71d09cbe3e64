using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT510000UV06.CoveredParty2", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT510000UV06CoveredParty2 {
        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private COCT_MT510000UV06CoveredParty coveredPartyField;

        private string nullFlavorField;

        private string typeCodeField;

        private bool negationIndField;

        public COCT_MT510000UV06CoveredParty2() {
            typeCodeField = "COV";
            negationIndField = true;
        }

        [XmlElement("realmCode")]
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

        [XmlElement("templateId")]
        public II[] templateId {
            get {
                return templateIdField;
            }
            set {
                templateIdField = value;
            }
        }

        [XmlElement(IsNullable = true)]
        public COCT_MT510000UV06CoveredParty coveredParty {
            get {
                return coveredPartyField;
            }
            set {
                coveredPartyField = value;
            }
        }

        [XmlAttribute]
        public string nullFlavor {
            get {
                return nullFlavorField;
            }
            set {
                nullFlavorField = value;
            }
        }

        [DefaultValue("COV")]
        [XmlAttribute]
        public string typeCode {
            get {
                return typeCodeField;
            }
            set {
                typeCodeField = value;
            }
        }

        [DefaultValue(true)]
        [XmlAttribute]
        public bool negationInd {
            get {
                return negationIndField;
            }
            set {
                negationIndField = value;
            }
        }
    }
}
