using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT500000UV04.AccommodationCoverage", Namespace = "urn:hl7-org:v3")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT500000UV04AccommodationCoverage
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private CS codeField;
        private string nullFlavorField;
        private string classCodeField;
        private string moodCodeField;

        public COCT_MT500000UV04AccommodationCoverage()
        {
            classCodeField = "ACCM";
            moodCodeField = "DEF";
        }

        [XmlElement("realmCode")]
        public CS[] realmCode
        {
            get
            {
                return realmCodeField;
            }
            set
            {
                realmCodeField = value;
            }
        }

        public II typeId
        {
            get
            {
                return typeIdField;
            }
            set
            {
                typeIdField = value;
            }
        }

        [XmlElement("templateId")]
        public II[] templateId
        {
            get
            {
                return templateIdField;
            }
            set
            {
                templateIdField = value;
            }
        }

        public CS code
        {
            get
            {
                return codeField;
            }
            set
            {
                codeField = value;
            }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get
            {
                return nullFlavorField;
            }
            set
            {
                nullFlavorField = value;
            }
        }

        [XmlAttribute]
        public string classCode
        {
            get
            {
                return classCodeField;
            }
            set
            {
                classCodeField = value;
            }
        }

        [XmlAttribute]
        public string moodCode
        {
            get
            {
                return moodCodeField;
            }
            set
            {
                moodCodeField = value;
            }
        }
    }
}
