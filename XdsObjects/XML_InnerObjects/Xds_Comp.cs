using System;
using System.Xml;

namespace XdsObjects.XML_InnerObjects
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "COCT_MT030007UV.ContactParty", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT030007UVContactParty
    {
        CS[] realmCodeField;

        II typeIdField;

        II[] templateIdField;

        II[] idField;

        CE codeField;

        AD[] addrField;

        TEL[] telecomField;

        CS statusCodeField;

        IVL_TS effectiveTimeField;

        object itemField;

        string nullFlavorField;

        RoleClassContact classCodeField;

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
        public CE code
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("addr")]
        public AD[] addr
        {
            get
            {
                return addrField;
            }
            set
            {
                addrField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("telecom")]
        public TEL[] telecom
        {
            get
            {
                return telecomField;
            }
            set
            {
                telecomField = value;
            }
        }

        /// <remarks/>
        public CS statusCode
        {
            get
            {
                return statusCodeField;
            }
            set
            {
                statusCodeField = value;
            }
        }

        /// <remarks/>
        public IVL_TS effectiveTime
        {
            get
            {
                return effectiveTimeField;
            }
            set
            {
                effectiveTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactPerson", typeof(COCT_MT030202UV01Person), IsNullable = true)]
        [System.Xml.Serialization.XmlElementAttribute("contactOrganization", typeof(COCT_MT150002UV01Organization), IsNullable = true)]
        public object Item
        {
            get
            {
                return itemField;
            }
            set
            {
                itemField = value;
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
        public RoleClassContact classCode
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="COCT_MT030202UV01.Person", Namespace="urn:hl7-org:v3")]
    public class COCT_MT030202UV01Person
    {
        CS[] realmCodeField;

        II typeIdField;

        II[] templateIdField;

        II[] idField;

        EN[] nameField;

        CE administrativeGenderCodeField;

        TS birthTimeField;

        COCT_MT030202UV01Birthplace birthplaceField;

        string nullFlavorField;

        string classCodeField;

        string determinerCodeField;
        
        public COCT_MT030202UV01Person() {
            classCodeField = "PSN";
            determinerCodeField = "INSTANCE";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
        public CS[] realmCode {
            get {
                return realmCodeField;
            }
            set {
                realmCodeField = value;
            }
        }
        
        /// <remarks/>
        public II typeId {
            get {
                return typeIdField;
            }
            set {
                typeIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
        public II[] templateId {
            get {
                return templateIdField;
            }
            set {
                templateIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public II[] id {
            get {
                return idField;
            }
            set {
                idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public EN[] name {
            get {
                return nameField;
            }
            set {
                nameField = value;
            }
        }
    
        /// <remarks/>
        public CE administrativeGenderCode {
            get {
                return administrativeGenderCodeField;
            }
            set {
                administrativeGenderCodeField = value;
            }
        }

        /// <remarks/>
        public TS birthTime {
            get {
                return birthTimeField;
            }
            set {
                birthTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT030202UV01Birthplace birthplace {
            get {
                return birthplaceField;
            }
            set {
                birthplaceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor {
            get {
                return nullFlavorField;
            }
            set {
                nullFlavorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string classCode {
            get {
                return classCodeField;
            }
            set {
                classCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string determinerCode {
            get {
                return determinerCodeField;
            }
            set {
                determinerCodeField = value;
            }
        }
    }
}
