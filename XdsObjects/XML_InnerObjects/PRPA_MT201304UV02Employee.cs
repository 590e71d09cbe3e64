using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[XmlType(TypeName = "PRPA_MT201304UV02.Employee", Namespace = "urn:hl7-org:v3")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public class PRPA_MT201304UV02Employee
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private CS statusCodeField;

		private IVL_TS effectiveTimeField;

		private COCT_MT150007UVOrganization employerOrganizationField;

		private string nullFlavorField;

		private RoleClassEmployee classCodeField;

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

		[XmlElement(IsNullable = true)]
		public COCT_MT150007UVOrganization employerOrganization
		{
			get
			{
				return employerOrganizationField;
			}
			set
			{
				employerOrganizationField = value;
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
		public RoleClassEmployee classCode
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
