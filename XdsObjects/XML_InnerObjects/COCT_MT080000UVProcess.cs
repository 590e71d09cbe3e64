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
	[XmlType(TypeName = "COCT_MT080000UV.Process", Namespace = "urn:hl7-org:v3")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT080000UVProcess
	{
		private CS[] realmCodeField;
		private II typeIdField;
		private II[] templateIdField;
		private II[] idField;
		private CE codeField;
		private ST textField;
		private CS statusCodeField;
		private SXCM_TS[] effectiveTimeField;
		private CD approachSiteCodeField;
		private CD targetSiteCodeField;
		private COCT_MT080000UVPerformer[] performerField;
		private COCT_MT080000UVPrecondition[] preconditionField;
		private string nullFlavorField;
		private ActClassProcedure classCodeField;
		private x_ActMoodIntentEvent moodCodeField;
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
		public CE code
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
		public ST text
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
		public CS statusCode
		{
			get
			{
				return this.statusCodeField;
			}
			set
			{
				this.statusCodeField = value;
			}
		}
		[XmlElement("effectiveTime")]
		public SXCM_TS[] effectiveTime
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
		public CD approachSiteCode
		{
			get
			{
				return this.approachSiteCodeField;
			}
			set
			{
				this.approachSiteCodeField = value;
			}
		}
		public CD targetSiteCode
		{
			get
			{
				return this.targetSiteCodeField;
			}
			set
			{
				this.targetSiteCodeField = value;
			}
		}
		[XmlElement("performer", IsNullable = true)]
		public COCT_MT080000UVPerformer[] performer
		{
			get
			{
				return this.performerField;
			}
			set
			{
				this.performerField = value;
			}
		}
		[XmlElement("precondition", IsNullable = true)]
		public COCT_MT080000UVPrecondition[] precondition
		{
			get
			{
				return this.preconditionField;
			}
			set
			{
				this.preconditionField = value;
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
		public ActClassProcedure classCode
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
