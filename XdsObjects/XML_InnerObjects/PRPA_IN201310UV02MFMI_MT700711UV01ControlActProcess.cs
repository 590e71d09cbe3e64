using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System;
namespace XdsObjects.XML_InnerObjects
{
    [Serializable()]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(TypeName = "PRPA_IN201310UV02.MFMI_MT700711UV01.ControlActProcess", Namespace = "urn:hl7-org:v3")]
    public class PRPA_IN201310UV02MFMI_MT700711UV01ControlActProcess
    {
        CS[] realmCodeField;

        II typeIdField;

        II[] templateIdField;

        II[] idField;

        CD codeField;

        ED textField;

        IVL_TS effectiveTimeField;

        CE[] priorityCodeField;

        CE[] reasonCodeField;

        CE languageCodeField;

        MFMI_MT700711UV01Overseer[] overseerField;

        MFMI_MT700711UV01AuthorOrPerformer[] authorOrPerformerField;

        MFMI_MT700711UV01DataEnterer[] dataEntererField;

        MFMI_MT700711UV01InformationRecipient[] informationRecipientField;

        PRPA_IN201310UV02MFMI_MT700711UV01Subject1[] subjectField;

        MFMI_MT700711UV01Reason[] reasonOfField;

        MFMI_MT700711UV01QueryAck queryAckField;

        PRPA_MT201307UV02QueryByParameter queryByParameterField;

        string nullFlavorField;

        ActClassControlAct classCodeField;

        x_ActMoodIntentEvent moodCodeField;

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

        public CD code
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

        public ED text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        public IVL_TS effectiveTime
        {
            get
            {
                return this.effectiveTimeField;
            }
            set
            {
                this.effectiveTimeField = value;
            }
        }

        [XmlElement("priorityCode")]
        public CE[] priorityCode
        {
            get
            {
                return this.priorityCodeField;
            }
            set
            {
                this.priorityCodeField = value;
            }
        }

        [XmlElement("reasonCode")]
        public CE[] reasonCode
        {
            get
            {
                return this.reasonCodeField;
            }
            set
            {
                this.reasonCodeField = value;
            }
        }

        public CE languageCode
        {
            get
            {
                return this.languageCodeField;
            }
            set
            {
                this.languageCodeField = value;
            }
        }

        [XmlElement("overseer", IsNullable = true)]
        public MFMI_MT700711UV01Overseer[] overseer
        {
            get
            {
                return this.overseerField;
            }
            set
            {
                this.overseerField = value;
            }
        }

        [XmlElement("authorOrPerformer", IsNullable = true)]
        public MFMI_MT700711UV01AuthorOrPerformer[] authorOrPerformer
        {
            get
            {
                return this.authorOrPerformerField;
            }
            set
            {
                this.authorOrPerformerField = value;
            }
        }

        [XmlElement("dataEnterer", IsNullable = true)]
        public MFMI_MT700711UV01DataEnterer[] dataEnterer
        {
            get
            {
                return this.dataEntererField;
            }
            set
            {
                this.dataEntererField = value;
            }
        }

        [XmlElement("informationRecipient", IsNullable = true)]
        public MFMI_MT700711UV01InformationRecipient[] informationRecipient
        {
            get
            {
                return this.informationRecipientField;
            }
            set
            {
                this.informationRecipientField = value;
            }
        }

        [XmlElement("subject", IsNullable = true)]
        public PRPA_IN201310UV02MFMI_MT700711UV01Subject1[] subject
        {
            get
            {
                return this.subjectField;
            }
            set
            {
                this.subjectField = value;
            }
        }

        [XmlElement("reasonOf", IsNullable = true)]
        public MFMI_MT700711UV01Reason[] reasonOf
        {
            get
            {
                return this.reasonOfField;
            }
            set
            {
                this.reasonOfField = value;
            }
        }

        public MFMI_MT700711UV01QueryAck queryAck
        {
            get
            {
                return this.queryAckField;
            }
            set
            {
                this.queryAckField = value;
            }
        }

        [XmlElement(IsNullable = true)]
        public PRPA_MT201307UV02QueryByParameter queryByParameter
        {
            get
            {
                return this.queryByParameterField;
            }
            set
            {
                this.queryByParameterField = value;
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
        public ActClassControlAct classCode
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
        public x_ActMoodIntentEvent moodCode
        {
            get
            {
                return this.moodCodeField;
            }
            set
            {
                this.moodCodeField = value;
            }
        }
    }
}
