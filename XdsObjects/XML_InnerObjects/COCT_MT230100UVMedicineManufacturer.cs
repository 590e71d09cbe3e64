using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;

namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT230100UV.MedicineManufacturer", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVMedicineManufacturer
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private COCT_MT230100UVManufacturer manufacturerField;
        private string nullFlavorField;
        private RoleClassManufacturedProduct classCodeField;

        [XmlElement("realmCode")]
        public CS[] realmCode
        {
            get
            {
                return this.realmCodeField;
            }
            set
            {
                this.realmCodeField = value;
            }
        }

        public II typeId
        {
            get
            {
                return this.typeIdField;
            }
            set
            {
                this.typeIdField = value;
            }
        }

        [XmlElement("templateId")]
        public II[] templateId
        {
            get
            {
                return this.templateIdField;
            }
            set
            {
                this.templateIdField = value;
            }
        }

        [XmlElement(IsNullable = true)]
        public COCT_MT230100UVManufacturer manufacturer
        {
            get
            {
                return this.manufacturerField;
            }
            set
            {
                this.manufacturerField = value;
            }
        }

        [XmlAttribute]
        public string nullFlavor
        {
            get
            {
                return this.nullFlavorField;
            }
            set
            {
                this.nullFlavorField = value;
            }
        }

        [XmlAttribute]
        public RoleClassManufacturedProduct classCode
        {
            get
            {
                return this.classCodeField;
            }
            set
            {
                this.classCodeField = value;
            }
        }
    }
}
