using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [XmlType(TypeName = "COCT_MT090000UV01.LicensedEntity", Namespace = "urn:hl7-org:v3")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public partial class COCT_MT090000UV01LicensedEntity
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private CE codeField;
        private IVL_TS effectiveTimeField;
        private COCT_MT150003UV03Organization issuingOrganizationField;
        private string nullFlavorField;
        private RoleClassLicensedEntity classCodeField;

        [XmlElement("realmCode")]
        public CS[] realmCode
        {
            get { return realmCodeField; }
            set { realmCodeField = value; }
        }

        public II typeId
        {
            get { return typeIdField; }
            set { typeIdField = value; }
        }

        [XmlElement("templateId")]
        public II[] templateId
        {
            get { return templateIdField; }
            set { templateIdField = value; }
        }

        [XmlElement("id")]
        public II[] id
        {
            get { return idField; }
            set { idField = value; }
        }

        public CE code
        {
            get { return codeField; }
            set { codeField = value; }
        }

        public IVL_TS effectiveTime
        {
            get { return effectiveTimeField; }
            set { effectiveTimeField = value; }
        }

        [XmlElement(IsNullable = true)]
        public COCT_MT150003UV03Organization issuingOrganization
        {
            get { return issuingOrganizationField; }
            set { issuingOrganizationField = value; }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get { return nullFlavorField; }
            set { nullFlavorField = value; }
        }

        [XmlAttribute]
        public RoleClassLicensedEntity classCode
        {
            get { return classCodeField; }
            set { classCodeField = value; }
        }
    }
}
