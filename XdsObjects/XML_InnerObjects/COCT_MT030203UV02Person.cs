using System;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "COCT_MT030203UV02.Person", Namespace = "urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class COCT_MT030203UV02Person
    {

        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private II[] idField;

        private EN[] nameField;

        private CE administrativeGenderCodeField;

        private TS birthTimeField;

        private COCT_MT030203UV02LanguageCommunication[] languageCommunicationField;

        private string nullFlavorField;

        private string classCodeField;

        private string determinerCodeField;

        /// <remarks/>
        public COCT_MT030203UV02Person()
        {
            classCodeField = "PSN";
            determinerCodeField = "INSTANCE";
        }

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
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public II[] id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public EN[] name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        /// <remarks/>
        public CE administrativeGenderCode
        {
            get
            {
                return administrativeGenderCodeField;
            }
            set
            {
                administrativeGenderCodeField = value;
            }
        }

        /// <remarks/>
        public TS birthTime
        {
            get
            {
                return birthTimeField;
            }
            set
            {
                birthTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("languageCommunication", IsNullable = true)]
        public COCT_MT030203UV02LanguageCommunication[] languageCommunication
        {
            get
            {
                return languageCommunicationField;
            }
            set
            {
                languageCommunicationField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string determinerCode
        {
            get
            {
                return determinerCodeField;
            }
            set
            {
                determinerCodeField = value;
            }
        }
    }
}
