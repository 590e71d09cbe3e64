using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "urn:hl7-org:v3", TypeName = "COCT_MT030007UV.Employment")]
    public class COCT_MT030007UVEmployment
    {
        private CS[] realmCodeField;

        private II typeIdField;

        private II[] templateIdField;

        private II[] idField;

        private AD[] addrField;

        private TEL[] telecomField;

        private CS statusCodeField;

        private IVL_TS effectiveTimeField;

        private CE jobCodeField;

        private SC jobTitleNameField;

        private CE jobClassCodeField;

        private COCT_MT150000UV02Organization employerOrganizationField;

        private string nullFlavorField;

        private RoleClassEmployee classCodeField;

        private bool negationIndField;

        private bool negationIndFieldSpecified;

        [XmlElementAttribute("realmCode")]
        public CS[] realmCode
        {
            get
            {
                return realmCodeField;
            }
            set
            {
                realmCodeField = value;
            }
        }

        public II typeId
        {
            get
            {
                return typeIdField;
            }
            set
            {
                typeIdField = value;
            }
        }

        [XmlElementAttribute("templateId")]
        public II[] templateId
        {
            get
            {
                return templateIdField;
            }
            set
            {
                templateIdField = value;
            }
        }

        [XmlElementAttribute("id")]
        public II[] id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
            }
        }

        [XmlElementAttribute("addr")]
        public AD[] addr
        {
            get
            {
                return addrField;
            }
            set
            {
                addrField = value;
            }
        }

        [XmlElementAttribute("telecom")]
        public TEL[] telecom
        {
            get
            {
                return telecomField;
            }
            set
            {
                telecomField = value;
            }
        }

        public CS statusCode
        {
            get
            {
                return statusCodeField;
            }
            set
            {
                statusCodeField = value;
            }
        }

        public IVL_TS effectiveTime
        {
            get
            {
                return effectiveTimeField;
            }
            set
            {
                effectiveTimeField = value;
            }
        }

        public CE jobCode
        {
            get
            {
                return jobCodeField;
            }
            set
            {
                jobCodeField = value;
            }
        }

        public SC jobTitleName
        {
            get
            {
                return jobTitleNameField;
            }
            set
            {
                jobTitleNameField = value;
            }
        }

        public CE jobClassCode
        {
            get
            {
                return jobClassCodeField;
            }
            set
            {
                jobClassCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public COCT_MT150000UV02Organization employerOrganization
        {
            get
            {
                return employerOrganizationField;
            }
            set
            {
                employerOrganizationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor
        {
            get
            {
                return nullFlavorField;
            }
            set
            {
                nullFlavorField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RoleClassEmployee classCode
        {
            get
            {
                return classCodeField;
            }
            set
            {
                classCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool negationInd
        {
            get
            {
                return negationIndField;
            }
            set
            {
                negationIndField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool negationIndSpecified
        {
            get
            {
                return negationIndFieldSpecified;
            }
            set
            {
                negationIndFieldSpecified = value;
            }
        }
    }
}
