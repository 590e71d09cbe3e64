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
    [XmlType(TypeName = "COCT_MT230100UV.Content", Namespace = "urn:hl7-org:v3")]
    public class COCT_MT230100UVContent
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private RTO_QTY_QTY quantityField;
        private COCT_MT230100UVPackagedMedicine containerPackagedMedicineField;
        private COCT_MT230100UVSubject14[] subjectOf1Field;
        private COCT_MT230100UVSubject11[] subjectOf2Field;
        private string nullFlavorField;
        private string classCodeField;

        public COCT_MT230100UVContent() =>
            this.classCodeField = "CONT";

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

        public RTO_QTY_QTY quantity
        {
            get
            {
                return this.quantityField;
            }
            set
            {
                this.quantityField = value;
            }
        }

        public COCT_MT230100UVPackagedMedicine containerPackagedMedicine
        {
            get
            {
                return this.containerPackagedMedicineField;
            }
            set
            {
                this.containerPackagedMedicineField = value;
            }
        }

        [XmlElement("subjectOf1", IsNullable = true)]
        public COCT_MT230100UVSubject14[] subjectOf1
        {
            get
            {
                return this.subjectOf1Field;
            }
            set
            {
                this.subjectOf1Field = value;
            }
        }

        [XmlElement("subjectOf2", IsNullable = true)]
        public COCT_MT230100UVSubject11[] subjectOf2
        {
            get
            {
                return this.subjectOf2Field;
            }
            set
            {
                this.subjectOf2Field = value;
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
        public string classCode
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
