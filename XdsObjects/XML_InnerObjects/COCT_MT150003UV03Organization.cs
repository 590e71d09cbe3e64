/*
 * Maps an organization element in the urn:hl7-org:v3 namespace for XmlSerializer, so whole
 * messages can be read and written as objects. Each array property becomes repeated child
 * elements, and each string property marked XmlAttribute becomes an attribute. Only determinerCode
 * gets a default value.
 */
using System;

namespace XdsObjects.XML_InnerObjects
{
    [System.Xml.Serialization.XmlType(TypeName = "COCT_MT150003UV03.Organization", Namespace = "urn:hl7-org:v3")]
    [System.ComponentModel.DesignerCategory("code"), System.Diagnostics.DebuggerStepThrough,
     System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038"), Serializable]
    public class COCT_MT150003UV03Organization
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
        
        [System.Xml.Serialization.XmlElement("name")]
        public ON[] name { get; set; }
        
        /// <summary>
        /// With IsNullable set, a null entry in this array is written as an empty element marked
        /// xsi:nil="true" instead of being left out.
        /// </summary>
        [System.Xml.Serialization.XmlElement("contactParty", IsNullable = true)]
        public COCT_MT150003UV03ContactParty[] contactParty { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string nullFlavor { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string classCode { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string determinerCode { get; set; }
        #endregion

        #region Constructor
        public COCT_MT150003UV03Organization()
        {
            // Deserialization keeps this value when the input has no determinerCode attribute and
            // replaces it when the attribute is present.
            determinerCode = "INSTANCE";
        }
        #endregion
    }
}
