/*
 * Holds a device record for the XmlSerializer, mapped to the schema type COCT_MT530000UV.Device in
 * the urn:hl7-org:v3 namespace. Each property only stores and returns its field, so all of the
 * behavior comes from the serialization attributes: arrays become repeated sibling elements, and
 * unmarked properties become child elements named after the property. The three attribute
 * properties land on the device element itself, and manufacturedProduct nests a
 * COCT_MT530000UVManufacturedProduct, which carries a labeled drug or a material.
 */
namespace XdsObjects.XML_InnerObjects
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT530000UV.Device")]
    [Serializable, DebuggerStepThrough, GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT530000UVDevice
    {
        private string contextControlCodeField;
        private string nullFlavorField;
        private COCT_MT530000UVManufacturedProduct manufacturedProductField;
        private II[] templateIdField;
        private II typeIdField;
        private CS[] realmCodeField;
        private ParticipationTargetDevice typeCodeField;

        /// <summary>
        /// Each array entry is written as its own realmCode element with no wrapper, and a null
        /// array writes none; on reading, every realmCode element found is collected here.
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

        /// <summary>
        /// With IsNullable set, a null product is still written as an empty manufacturedProduct
        /// element marked xsi:nil rather than being left out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public COCT_MT530000UVManufacturedProduct manufacturedProduct
        {
            get
            {
                return this.manufacturedProductField;
            }
            set
            {
                this.manufacturedProductField = value;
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
        /// Because this is an enum rather than a string, the attribute is always written, even when
        /// never set, and then it carries the enum's zero value.
        /// </summary>
        [XmlAttribute]
        public ParticipationTargetDevice typeCode
        {
            get
            {
                return this.typeCodeField;
            }
            set
            {
                this.typeCodeField = value;
            }
        }

        [XmlAttribute]
        public string contextControlCode
        {
            get
            {
                return this.contextControlCodeField;
            }
            set
            {
                this.contextControlCodeField = value;
            }
        }
    }
}
