/*
 * Links a product to what was made and to who made it. XmlSerializer maps it to
 * COCT_MT530000UV.ManufacturedProduct, and COCT_MT530000UVDevice reaches it through its
 * manufacturedProduct element. The single Item slot holds either a COCT_MT530000UVLabeledDrug or a
 * COCT_MT530000UVMaterial, and the element name in the XML tells which one it is; the manufacturer
 * organization and the identifiers sit beside it.
 */
namespace XdsObjects.XML_InnerObjects
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [DesignerCategory("code")]
    [Serializable, GeneratedCode("xsd", "2.0.50727.3038"), XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT530000UV.ManufacturedProduct"), DebuggerStepThrough]
    public class COCT_MT530000UVManufacturedProduct
    {
        /// <summary>
        /// Typed as object because it holds either of two unrelated classes; see Item for how the
        /// choice is made.
        /// </summary>
        private object itemField;
        private COCT_MT530000UVOrganization manufacturerOrganizationField;
        private string nullFlavorField;
        private RoleClassManufacturedProduct classCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private CS[] realmCodeField;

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

        /// <summary>
        /// Every id element found is gathered into this array, and when none are present it stays
        /// null rather than empty.
        /// </summary>
        [XmlElement("id")]
        public II[] id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// The serializer picks the element name from the value's runtime type: a
        /// COCT_MT530000UVLabeledDrug is written as manufacturedLabeledDrug and a
        /// COCT_MT530000UVMaterial as manufacturedMaterial, and reading maps each name back to its
        /// type. Assigning an object of any other type makes serialization throw.
        /// </summary>
        [XmlElement("manufacturedLabeledDrug", typeof(COCT_MT530000UVLabeledDrug), IsNullable=true), XmlElement("manufacturedMaterial", typeof(COCT_MT530000UVMaterial), IsNullable=true)]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [XmlElement(IsNullable=true)]
        public COCT_MT530000UVOrganization manufacturerOrganization
        {
            get
            {
                return this.manufacturerOrganizationField;
            }
            set
            {
                this.manufacturerOrganizationField = value;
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

        /// <summary>
        /// An enum attribute is always emitted, even if never assigned, using the enum's zero
        /// value.
        /// </summary>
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
