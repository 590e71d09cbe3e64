namespace XdsObjects.XML_InnerObjects
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT060000UV01.Subject", Namespace = "urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThrough]
    public class COCT_MT060000UV01Subject
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private COCT_MT060000UV01RoleTransport roleTransportField;
        private string nullFlavorField;
        private ParticipationTargetSubject typeCodeField;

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

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public COCT_MT060000UV01RoleTransport roleTransport
        {
            get { return roleTransportField; }
            set { roleTransportField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string nullFlavor
        {
            get { return nullFlavorField; }
            set { nullFlavorField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public ParticipationTargetSubject typeCode
        {
            get { return typeCodeField; }
            set { typeCodeField = value; }
        }
    }
}
