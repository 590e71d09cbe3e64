using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "PRPA_IN201302UV02.MCCI_MT000100UV01.Message", Namespace = "urn:hl7-org:v3")]
	public class PRPA_IN201302UV02MCCI_MT000100UV01Message
	{
		private CS[] realmCodeField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("realmCode")]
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

		/// <remarks/>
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

		private II typeIdField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("templateId")]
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

		private II[] templateIdField;

		/// <remarks/>
		public II id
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

		private II idField;

		/// <remarks/>
		public TS creationTime
		{
			get
			{
				return this.creationTimeField;
			}
			set
			{
				this.creationTimeField = value;
			}
		}

		private TS creationTimeField;

		/// <remarks/>
		public ST securityText
		{
			get
			{
				return this.securityTextField;
			}
			set
			{
				this.securityTextField = value;
			}
		}

		private ST securityTextField;

		/// <remarks/>
		public CS versionCode
		{
			get
			{
				return this.versionCodeField;
			}
			set
			{
				this.versionCodeField = value;
			}
		}

		private CS versionCodeField;

		/// <remarks/>
		public II interactionId
		{
			get
			{
				return this.interactionIdField;
			}
			set
			{
				this.interactionIdField = value;
			}
		}

		private II interactionIdField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("profileId")]
		public II[] profileId
		{
			get
			{
				return this.profileIdField;
			}
			set
			{
				this.profileIdField = value;
			}
		}

		private II[] profileIdField;

		/// <remarks/>
		public CS processingCode
		{
			get
			{
				return this.processingCodeField;
			}
			set
			{
				this.processingCodeField = value;
			}
		}

		private CS processingCodeField;

		/// <remarks/>
		public CS processingModeCode
		{
			get
			{
				return this.processingModeCodeField;
			}
			set
			{
				this.processingModeCodeField = value;
			}
		}

		private CS processingModeCodeField;

		/// <remarks/>
		public CS acceptAckCode
		{
			get
			{
				return this.acceptAckCodeField;
			}
			set
			{
				this.acceptAckCodeField = value;
			}
		}

		private CS acceptAckCodeField;

		/// <remarks/>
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

		private INT sequenceNumberField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("attachmentText")]
		public ED[] attachmentText
		{
			get
			{
				return this.attachmentTextField;
			}
			set
			{
				this.attachmentTextField = value;
			}
		}

		private ED[] attachmentTextField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("receiver")]
		public MCCI_MT000100UV01Receiver[] receiver
		{
			get
			{
				return this.receiverField;
			}
			set
			{
				this.receiverField = value;
			}
		}

		private MCCI_MT000100UV01Receiver[] receiverField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("respondTo", IsNullable = true)]
		public MCCI_MT000100UV01RespondTo[] respondTo
		{
			get
			{
				return this.respondToField;
			}
			set
			{
				this.respondToField = value;
			}
		}

		private MCCI_MT000100UV01RespondTo[] respondToField;

		/// <remarks/>
		public MCCI_MT000100UV01Sender sender
		{
			get
			{
				return this.senderField;
			}
			set
			{
				this.senderField = value;
			}
		}

		private MCCI_MT000100UV01Sender senderField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("attentionLine", IsNullable = true)]
		public MCCI_MT000100UV01AttentionLine[] attentionLine
		{
			get
			{
				return this.attentionLineField;
			}
			set
			{
				this.attentionLineField = value;
			}
		}

		private MCCI_MT000100UV01AttentionLine[] attentionLineField;

		/// <remarks/>
		public PRPA_IN201302UV02MFMI_MT700701UV01ControlActProcess controlActProcess
		{
			get
			{
				return this.controlActProcessField;
			}
			set
			{
				this.controlActProcessField = value;
			}
		}

		private PRPA_IN201302UV02MFMI_MT700701UV01ControlActProcess controlActProcessField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		private string nullFlavorField;
	}
}
