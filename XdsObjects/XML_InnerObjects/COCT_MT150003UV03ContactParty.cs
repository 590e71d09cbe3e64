using System;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT150003UV03.ContactParty", Namespace = "urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT150003UV03ContactParty
    {
        #region Properties
        [System.Xml.Serialization.XmlElement("realmCode")]
        public CS[] realmCode { get; set; }
        
        public II typeId { get; set; }
        
        [System.Xml.Serialization.XmlElement("templateId")]
        public II[] templateId { get; set; }
        
        [System.Xml.Serialization.XmlElement("id")]
        public II[] id { get; set; }
        
        public CE code { get; set; }
        
        [System.Xml.Serialization.XmlElement("addr")]
        public AD[] addr { get; set; }
        
        [System.Xml.Serialization.XmlElement("telecom")]
        public TEL[] telecom { get; set; }
        
        public COCT_MT150003UV03Person contactPerson { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string nullFlavor { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public RoleClassContact classCode { get; set; }
        #endregion
    }
}
