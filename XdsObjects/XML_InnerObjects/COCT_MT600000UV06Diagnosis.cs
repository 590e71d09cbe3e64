namespace XdsObjects.XML_InnerObjects
{
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT600000UV06.Diagnosis", Namespace = "urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT600000UV06Diagnosis
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private CD codeField;
        private ST textField;
        private IVL_TS effectiveTimeField;
        private CD valueField;
        private string nullFlavorField;
        private string classCodeField;
        private string moodCodeField;

        public COCT_MT600000UV06Diagnosis()
        {
            moodCodeField = "EVN";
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

        public CD code
        {
            get { return codeField; }
            set { codeField = value; }
        }

        public ST text
        {
            get { return textField; }
            set { textField = value; }
        }

        public IVL_TS effectiveTime
        {
            get { return effectiveTimeField; }
            set { effectiveTimeField = value; }
        }

        public CD value
        {
            get { return valueField; }
            set { valueField = value; }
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
        public string moodCode
        {
            get { return moodCodeField; }
            set { moodCodeField = value; }
        }
    }
}
