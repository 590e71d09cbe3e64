/*
 * Wraps a specimen together with a sequence number for XmlSerializer as schema type
 * COCT_MT530000UV.Product2. It is the only class among these with a constructor, which presets
 * typeCode so that the attribute appears without the caller setting it. The other members only
 * store and return their fields.
 */
namespace XdsObjects.XML_InnerObjects
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("xsd", "2.0.50727.3038"), XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT530000UV.Product2"), Serializable]
    public class COCT_MT530000UVProduct2
    {
        private INT sequenceNumberField;
        private COCT_MT080000UVSpecimen specimenField;
        private string nullFlavorField;
        private string typeCodeField;
        private string contextControlCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private CS[] realmCodeField;

        /// <summary>
        /// XmlSerializer also runs this constructor before reading, so an incoming element without
        /// a typeCode attribute still comes back with PRD; setting typeCode to null afterwards
        /// drops the attribute from the output.
        /// </summary>
        public COCT_MT530000UVProduct2()
        {
            this.typeCodeField = "PRD";
        }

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
        /// Written as a sequenceNumber child element after the template ids and before specimen,
        /// following property order.
        /// </summary>
        public INT sequenceNumber
        {
            get
            {
                return this.sequenceNumberField;
            }
            set
            {
                this.sequenceNumberField = value;
            }
        }

        /// <summary>
        /// Because of IsNullable, a null specimen still produces an empty specimen element flagged
        /// xsi:nil, so the element is always present in the output.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public COCT_MT080000UVSpecimen specimen
        {
            get
            {
                return this.specimenField;
            }
            set
            {
                this.specimenField = value;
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
        public string typeCode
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

        /// <summary>
        /// Unlike typeCode, this attribute has no default and is omitted until it is given a value.
        /// </summary>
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
