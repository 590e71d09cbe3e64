using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT090000UV01.Member", Namespace = "urn:hl7-org:v3")]
    public partial class COCT_MT090000UV01Member
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private CE codeField;
        private AD[] addrField;
        private TEL[] telecomField;
        private CS statusCodeField;
        private IVL_TS effectiveTimeField;
        private COCT_MT090000UV01Group groupField;
        private string nullFlavorField;
        private string classCodeField;

        public COCT_MT090000UV01Member()
        {
            classCodeField = "MBR";
        }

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

        [XmlElement("addr")]
        public AD[] addr
        {
            get { return addrField; }
            set { addrField = value; }
        }

        [XmlElement("telecom")]
        public TEL[] telecom
        {
            get { return telecomField; }
            set { telecomField = value; }
        }

        public CS statusCode
        {
            get { return statusCodeField; }
            set { statusCodeField = value; }
        }

        public IVL_TS effectiveTime
        {
            get { return effectiveTimeField; }
            set { effectiveTimeField = value; }
        }

        [XmlElement(IsNullable = true)]
        public COCT_MT090000UV01Group group
        {
            get { return groupField; }
            set { groupField = value; }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get { return nullFlavorField; }
            set { nullFlavorField = value; }
        }

        [XmlAttribute]
        public string classCode
        {
            get { return classCodeField; }
            set { classCodeField = value; }
        }
    }
}
