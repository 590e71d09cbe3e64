using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "COCT_MT030000UV04.ContactParty", Namespace = "urn:hl7-org:v3")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    public class COCT_MT030000UV04ContactParty
    {
        private CS[] realmCodeField;
        private II typeIdField;
        private II[] templateIdField;
        private II[] idField;
        private CE codeField;
        private AD[] addrField;
        private TEL[] telecomField;
        private CS statusCodeField;
        private IVL_TS effectiveTimeField;
        private object itemField;
        private string nullFlavorField;
        private RoleClassContact classCodeField;

        [XmlElement("realmCode")]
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

        [XmlElement("templateId")]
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

        [XmlElement("id")]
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

        public CE code
        {
            get
            {
                return codeField;
            }
            set
            {
                codeField = value;
            }
        }

        [XmlElement("addr")]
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

        [XmlElement("telecom")]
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

        [XmlElement("contactOrganization", typeof(COCT_MT150002UV01Organization), IsNullable = true)]
        [XmlElement("contactPerson", typeof(COCT_MT030202UV01Person), IsNullable = true)]
        public object Item
        {
            get
            {
                return itemField;
            }
            set
            {
                itemField = value;
            }
        }

        [XmlAttribute]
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

        [XmlAttribute]
        public RoleClassContact classCode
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
    }
}
