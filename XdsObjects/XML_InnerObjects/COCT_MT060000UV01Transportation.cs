namespace XdsObjects.XML_InnerObjects
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT060000UV01.Transportation", Namespace = "urn:hl7-org:v3")]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT060000UV01Transportation
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private CD codeField;
        private ED textField;
        private CS statusCodeField;
        private SXCM_TS[] effectiveTimeField;
        private CE[] priorityCodeField;
        private CE[] confidentialityCodeField;
        private COCT_MT060000UV01Subject[] subjectField;
        private COCT_MT060000UV01Performer[] performerField;
        private COCT_MT060000UV01Escort[] escortField;
        private COCT_MT060000UV01Location[] locationField;
        private string nullFlavorField;
        private string classCodeField;
        private x_ActMoodIntentEvent moodCodeField;

        public COCT_MT060000UV01Transportation()
        {
            classCodeField = "TRNS";
        }

        [System.Xml.Serialization.XmlElement("realmCode")]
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

        [System.Xml.Serialization.XmlElement("templateId")]
        public II[] templateId
        {
            get { return templateIdField; }
            set { templateIdField = value; }
        }

        [System.Xml.Serialization.XmlElement("id")]
        public II[] id
        {
            get { return idField; }
            set { idField = value; }
        }

        public CD code
        {
            get { return codeField; }
            set { codeField = value; }
        }

        public ED text
        {
            get { return textField; }
            set { textField = value; }
        }

        public CS statusCode
        {
            get { return statusCodeField; }
            set { statusCodeField = value; }
        }

        [System.Xml.Serialization.XmlElement("effectiveTime")]
        public SXCM_TS[] effectiveTime
        {
            get { return effectiveTimeField; }
            set { effectiveTimeField = value; }
        }

        [System.Xml.Serialization.XmlElement("priorityCode")]
        public CE[] priorityCode
        {
            get { return priorityCodeField; }
            set { priorityCodeField = value; }
        }

        [System.Xml.Serialization.XmlElement("confidentialityCode")]
        public CE[] confidentialityCode
        {
            get { return confidentialityCodeField; }
            set { confidentialityCodeField = value; }
        }

        [System.Xml.Serialization.XmlElement("subject", IsNullable = true)]
        public COCT_MT060000UV01Subject[] subject
        {
            get { return subjectField; }
            set { subjectField = value; }
        }

        [System.Xml.Serialization.XmlElement("performer", IsNullable = true)]
        public COCT_MT060000UV01Performer[] performer
        {
            get { return performerField; }
            set { performerField = value; }
        }

        [System.Xml.Serialization.XmlElement("escort", IsNullable = true)]
        public COCT_MT060000UV01Escort[] escort
        {
            get { return escortField; }
            set { escortField = value; }
        }

        [System.Xml.Serialization.XmlElement("location", IsNullable = true)]
        public COCT_MT060000UV01Location[] location
        {
            get { return locationField; }
            set { locationField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string nullFlavor
        {
            get { return nullFlavorField; }
            set { nullFlavorField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string classCode
        {
            get { return classCodeField; }
            set { classCodeField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public x_ActMoodIntentEvent moodCode
        {
            get { return moodCodeField; }
            set { moodCodeField = value; }
        }
    }
}
