using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(TypeName = "COCT_MT080000UV.SpecimenObservationEvent", Namespace = "urn:hl7-org:v3")]
	public class COCT_MT080000UVSpecimenObservationEvent
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private CE codeField;

		private ST textField;

		private CS statusCodeField;

		private TS effectiveTimeField;

		private ANY valueField;

		private string nullFlavorField;

		private string classCodeField;

		private string moodCodeField;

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

		public ST text
		{
			get
			{
				return textField;
			}
			set
			{
				textField = value;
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

		public TS effectiveTime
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

		public ANY value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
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

		[XmlAttribute]
		public string moodCode
		{
			get
			{
				return moodCodeField;
			}
			set
			{
				moodCodeField = value;
			}
		}

		public COCT_MT080000UVSpecimenObservationEvent()
		{
			classCodeField = "OBS";
			moodCodeField = "EVN";
		}
	}
}
