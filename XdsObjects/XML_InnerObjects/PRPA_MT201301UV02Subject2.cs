using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "PRPA_MT201301UV02.Subject2", Namespace = "urn:hl7-org:v3")]
	public class PRPA_MT201301UV02Subject2
	{

		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private COCT_MT960000UV05Position positionField;

		private string nullFlavorField;

		private ParticipationTargetSubject typeCodeField;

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

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
		public COCT_MT960000UV05Position position
		{
			get
			{
				return positionField;
			}
			set
			{
				positionField = value;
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
		public ParticipationTargetSubject typeCode
		{
			get
			{
				return typeCodeField;
			}
			set
			{
				typeCodeField = value;
			}
		}
	}
}
