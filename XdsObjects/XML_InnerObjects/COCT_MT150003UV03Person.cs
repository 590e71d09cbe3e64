using System;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT150003UV03.Person", Namespace = "urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT150003UV03Person
    {
        #region Properties
        [System.Xml.Serialization.XmlElement("realmCode")]
        public CS[] realmCode { get; set; }
        
        public II typeId { get; set; }
        
        [System.Xml.Serialization.XmlElement("templateId")]
        public II[] templateId { get; set; }
        
        [System.Xml.Serialization.XmlElement("name")]
        public EN[] name { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string nullFlavor { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string classCode { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string determinerCode { get; set; }
        #endregion

        #region Constructor
        public COCT_MT150003UV03Person()
        {
            classCode = "PSN";
            determinerCode = "INSTANCE";
        }
        #endregion
    }
}
