using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace XdsObjects.XML_InnerObjects
{
	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(TypeName = "COCT_MT090000UV01.LanguageCommunication", Namespace = "urn:hl7-org:v3")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT090000UV01LanguageCommunication
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private CE languageCodeField;

		private CE modeCodeField;

		private CE proficiencyLevelCodeField;

		private BL preferenceIndField;

		private string nullFlavorField;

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

		public CE languageCode
		{
			get
			{
				return languageCodeField;
			}
			set
			{
				languageCodeField = value;
			}
		}

		public CE modeCode
		{
			get
			{
				return modeCodeField;
			}
			set
			{
				modeCodeField = value;
			}
		}

		public CE proficiencyLevelCode
		{
			get
			{
				return proficiencyLevelCodeField;
			}
			set
			{
				proficiencyLevelCodeField = value;
			}
		}

		public BL preferenceInd
		{
			get
			{
				return preferenceIndField;
			}
			set
			{
				preferenceIndField = value;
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
	}
}
