using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "COCT_MT670000UV04.GuarantorRole", Namespace = "urn:hl7-org:v3")]
	public class COCT_MT670000UV04GuarantorRole
	{

		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private AD addrField;

		private TEL telecomField;

		private CS statusCodeField;

		private IVL_TS effectiveTimeField;

		private object itemField;

		private COCT_MT670000UV04Holder[] contractHeldField;

		private string nullFlavorField;

		private string classCodeField;

		private bool negationIndField;

		private bool negationIndFieldSpecified;

		public COCT_MT670000UV04GuarantorRole()
		{
			classCodeField = "GUAR";
		}

		[System.Xml.Serialization.XmlElementAttribute("realmCode")]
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

		[System.Xml.Serialization.XmlElementAttribute("templateId")]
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

		[System.Xml.Serialization.XmlElementAttribute("id")]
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

		public AD addr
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

		public TEL telecom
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

		[System.Xml.Serialization.XmlElementAttribute("guarantorOrganization", typeof(COCT_MT670000UV04GuarantorOrganization), IsNullable = true)]
		[System.Xml.Serialization.XmlElementAttribute("guarantorPerson", typeof(COCT_MT670000UV04GuarantorPerson), IsNullable = true)]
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

		[System.Xml.Serialization.XmlElementAttribute("contractHeld", IsNullable = true)]
		public COCT_MT670000UV04Holder[] contractHeld
		{
			get
			{
				return contractHeldField;
			}
			set
			{
				contractHeldField = value;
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
		public string classCode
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
