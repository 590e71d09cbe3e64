using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using DicomObjects;

#pragma warning disable CS1591

namespace XdsObjects.XML_InnerObjects
{
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "COCT_MT230100UV.Author", Namespace = "urn:hl7-org:v3")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT230100UVAuthor
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private TS timeField;

		private COCT_MT230100UVTerritorialAuthority territorialAuthorityField;

		private string nullFlavorField;

		private string typeCodeField;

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

		public TS time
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

		public COCT_MT230100UVTerritorialAuthority territorialAuthority
		{
			get
			{
				return territorialAuthorityField;
			}
			set
			{
				territorialAuthorityField = value;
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
		public string typeCode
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

		public COCT_MT230100UVAuthor()
		{
			this.typeCodeField = "AUT";
		}
	}

	[XmlTypeAttribute(TypeName = "COCT_MT230100UV.TerritorialAuthority", Namespace = "urn:hl7-org:v3")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT230100UVTerritorialAuthority
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private COCT_MT230100UVAgency territoryField;

		private COCT_MT230100UVCountry governingCountryField;

		private string nullFlavorField;

		private string classCodeField;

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

		[XmlElement(IsNullable = true)]
		public COCT_MT230100UVAgency territory
		{
			get
			{
				return territoryField;
			}
			set
			{
				territoryField = value;
			}
		}

		[XmlElement(IsNullable = true)]
		public COCT_MT230100UVCountry governingCountry
		{
			get
			{
				return governingCountryField;
			}
			set
			{
				governingCountryField = value;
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

		public COCT_MT230100UVTerritorialAuthority()
		{
			this.classCodeField = "TERR";
		}
	}

	[XmlTypeAttribute(TypeName = "COCT_MT230100UV.Agency", Namespace = "urn:hl7-org:v3")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT230100UVAgency
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II idField;

		private ON nameField;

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

		public II id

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

		public ON name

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

		public COCT_MT230100UVAgency()
		{
			this.classCodeField = "PUB";
			this.determinerCodeField = "INSTANCE";
		}
	}
}

#pragma warning restore CS1591
