using System;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "COCT_MT030203UV02.LanguageCommunication", Namespace = "urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class COCT_MT030203UV02LanguageCommunication
    {

        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private CE languageCodeField;

        private CE modeCodeField;

        private CE proficiencyLevelCodeField;

        private BL preferenceIndField;

        private string nullFlavorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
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

        /// <remarks/>
        public CE languageCode
        {
            get
            {
                return languageCodeField;
            }
            set
            {
                languageCodeField = value;
            }
        }

        /// <remarks/>
        public CE modeCode
        {
            get
            {
                return modeCodeField;
            }
            set
            {
                modeCodeField = value;
            }
        }

        /// <remarks/>
        public CE proficiencyLevelCode
        {
            get
            {
                return proficiencyLevelCodeField;
            }
            set
            {
                proficiencyLevelCodeField = value;
            }
        }

        /// <remarks/>
        public BL preferenceInd
        {
            get
            {
                return preferenceIndField;
            }
            set
            {
                preferenceIndField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
    }
}
