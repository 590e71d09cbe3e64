using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [XmlType(TypeName = "COCT_MT030202UV01.Place", Namespace = "urn:hl7-org:v3")]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [DesignerCategory("code")]
    public class COCT_MT030202UV01Place
    {
        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private EN[] nameField;

        private AD addrField;

        private ED directionsTextField;

        private ED positionTextField;

        private ST gpsTextField;

        private string nullFlavorField;

        private EntityClassPlace classCodeField;

        private string determinerCodeField;

        public COCT_MT030202UV01Place()
        {
            determinerCodeField = "INSTANCE";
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

        [XmlElement("name")]
        public EN[] name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        public AD addr
        {
            get { return addrField; }
            set { addrField = value; }
        }

        public ED directionsText
        {
            get { return directionsTextField; }
            set { directionsTextField = value; }
        }

        public ED positionText
        {
            get { return positionTextField; }
            set { positionTextField = value; }
        }

        public ST gpsText
        {
            get { return gpsTextField; }
            set { gpsTextField = value; }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get { return nullFlavorField; }
            set { nullFlavorField = value; }
        }

        [XmlAttribute]
        public EntityClassPlace classCode
        {
            get { return classCodeField; }
            set { classCodeField = value; }
        }

        [XmlAttribute]
        public string determinerCode
        {
            get { return determinerCodeField; }
            set { determinerCodeField = value; }
        }
    }

#if XDS_MERGE_DUP // COCT_MT030007UVGuardian is built from XdsObjects/XML_InnerObjects/COCT_MT030007UVGuardian.cs
    [Serializable]
    [XmlType(TypeName = "COCT_MT030007UV.Guardian", Namespace = "urn:hl7-org:v3")]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [DebuggerStepThrough]
    public class COCT_MT030007UVGuardian
    {
        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private II[] idField;

        private AD[] addrField;

        private TEL[] telecomField;

        private CS statusCodeField;

        private IVL_TS effectiveTimeField;

        private ED certificateTextField;

        private object itemField;

        private string nullFlavorField;

        private string classCodeField;

        public COCT_MT030007UVGuardian()
        {
            classCodeField = "GUARD";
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

        public ED certificateText
        {
            get { return certificateTextField; }
            set { certificateTextField = value; }
        }

        [XmlElement("guardianOrganization", typeof(COCT_MT150002UV01Organization), IsNullable = true)]
        [XmlElement("guardianPerson", typeof(COCT_MT030202UV01Person), IsNullable = true)]
        public object Item
        {
            get { return itemField; }
            set { itemField = value; }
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
#endif
}
