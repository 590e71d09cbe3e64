using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(TypeName = "COCT_MT080000UV.Performer", Namespace = "urn:hl7-org:v3")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	public class COCT_MT080000UVPerformer
	{
		private CS[] realmCodeField;
		private II typeIdField;
		private II[] templateIdField;
		private INT sequenceNumberField;
		private ST noteTextField;
		private IVL_TS timeField;
		private COCT_MT090000UV01AssignedEntity assignedEntityField;
		private string nullFlavorField;
		private ParticipationPhysicalPerformer typeCodeField;
		private string contextControlCodeField;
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
		public ST noteText
		{
			get
			{
				return this.noteTextField;
			}
			set
			{
				this.noteTextField = value;
			}
		}
		public IVL_TS time
		{
			get
			{
				return this.timeField;
			}
			set
			{
				this.timeField = value;
			}
		}
		[XmlElement(IsNullable = true)]
		public COCT_MT090000UV01AssignedEntity assignedEntity
		{
			get
			{
				return this.assignedEntityField;
			}
			set
			{
				this.assignedEntityField = value;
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
		[DefaultValue(ParticipationPhysicalPerformer.PRF)]
		public ParticipationPhysicalPerformer typeCode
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
		[XmlAttribute]
		[DefaultValue("OP")]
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
		public COCT_MT080000UVPerformer()
		{
			this.typeCodeField = ParticipationPhysicalPerformer.PRF;
			this.contextControlCodeField = "OP";
		}
	}
}
