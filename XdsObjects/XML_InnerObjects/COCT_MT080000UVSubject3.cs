using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(TypeName = "COCT_MT080000UV.Subject3", Namespace = "urn:hl7-org:v3")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT080000UVSubject3
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private INT sequenceNumberField;

		private IVL_TS timeField;

		private COCT_MT080000UVProcessStep processStepField;

		private string nullFlavorField;

		private ParticipationTargetSubject typeCodeField;

		private string contextControlCodeField;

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

		public INT sequenceNumber
		{
			get
			{
				return sequenceNumberField;
			}
			set
			{
				sequenceNumberField = value;
			}
		}

		public IVL_TS time
		{
			get
			{
				return timeField;
			}
			set
			{
				timeField = value;
			}
		}

		[XmlElement(IsNullable = true)]
		public COCT_MT080000UVProcessStep processStep
		{
			get
			{
				return processStepField;
			}
			set
			{
				processStepField = value;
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

		[DefaultValue("ON")]
		[XmlAttribute]
		public string contextControlCode
		{
			get
			{
				return contextControlCodeField;
			}
			set
			{
				contextControlCodeField = value;
			}
		}

		public COCT_MT080000UVSubject3()
		{
			contextControlCodeField = "ON";
		}
	}
}
