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
	[XmlType(TypeName = "COCT_MT090000UV01.Group", Namespace = "urn:hl7-org:v3")]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT090000UV01Group
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private CE codeField;

		private EN[] nameField;

		private ED descField;

		private string nullFlavorField;

		private string classCodeField;

		private string determinerCodeField;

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

		[XmlElement("name")]
		public EN[] name
		{
			get
			{
				return nameField;
			}
			set
			{
				nameField = value;
			}
		}

		public ED desc
		{
			get
			{
				return descField;
			}
			set
			{
				descField = value;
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
		public string determinerCode
		{
			get
			{
				return determinerCodeField;
			}
			set
			{
				determinerCodeField = value;
			}
		}

		public COCT_MT090000UV01Group()
		{
			classCodeField = "RGRP";
			determinerCodeField = "INSTANCE";
		}
	}
}
