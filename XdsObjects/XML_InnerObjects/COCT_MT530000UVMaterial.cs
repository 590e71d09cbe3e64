/*
 * Describes a material, with its code, name, lot number text and expiration time, for
 * XmlSerializer as schema type COCT_MT530000UV.Material. It is the other choice for
 * COCT_MT530000UVManufacturedProduct.Item, where it is written as manufacturedMaterial. Its
 * members mirror COCT_MT530000UVLabeledDrug plus lotNumberText, so code that handles both kinds
 * through Item must test the runtime type before reading that member.
 */
namespace XdsObjects.XML_InnerObjects
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [DebuggerStepThrough, GeneratedCode("xsd", "2.0.50727.3038"), XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT530000UV.Material"), Serializable, DesignerCategory("code")]
    public class COCT_MT530000UVMaterial
    {
        /// <summary>
        /// Field declaration order has no effect on the XML; only property order does, which places
        /// lotNumberText after name and before expirationTime.
        /// </summary>
        private ST lotNumberTextField;
        private IVL_TS expirationTimeField;
        private string nullFlavorField;
        private string classCodeField;
        private string determinerCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private CE codeField;
        private EN nameField;
        private CS[] realmCodeField;

        /// <summary>
        /// There is no wrapper element: the array's entries appear directly as repeated realmCode
        /// children of the material element.
        /// </summary>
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

        public CE code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        public EN name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public ST lotNumberText
        {
            get
            {
                return this.lotNumberTextField;
            }
            set
            {
                this.lotNumberTextField = value;
            }
        }

        /// <summary>
        /// Has the same type as COCT_MT530000UVLabeledDrug.expirationTime, so a value can be
        /// assigned from one class to the other directly.
        /// </summary>
        public IVL_TS expirationTime
        {
            get
            {
                return this.expirationTimeField;
            }
            set
            {
                this.expirationTimeField = value;
            }
        }

        /// <summary>
        /// A null string omits this attribute. Whether a null material is written as a nil element
        /// is decided by the IsNullable setting on COCT_MT530000UVManufacturedProduct.Item, not
        /// here.
        /// </summary>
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

        [XmlAttribute]
        public string determinerCode
        {
            get
            {
                return this.determinerCodeField;
            }
            set
            {
                this.determinerCodeField = value;
            }
        }
    }
}
