using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
	[XmlType(TypeName = "PRPA_MT201304UV02.Person", Namespace = "urn:hl7-org:v3")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[Serializable]
	public class PRPA_MT201304UV02Person
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private PN[] nameField;

		private PRPA_MT201304UV02PatientOfOtherProvider[] asPatientOfOtherProviderField;

		private PRPA_MT201304UV02Employee[] asEmployeeField;

		private PRPA_MT201304UV02Citizen[] asCitizenField;

		private PRPA_MT201304UV02Student[] asStudentField;

		private PRPA_MT201304UV02Member[] asMemberField;

		private PRPA_MT201304UV02OtherIDs[] asOtherIDsField;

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

		[XmlElement("name")]
		public PN[] name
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

		[XmlElement("asPatientOfOtherProvider", IsNullable = true)]
		public PRPA_MT201304UV02PatientOfOtherProvider[] asPatientOfOtherProvider
		{
			get
			{
				return asPatientOfOtherProviderField;
			}
			set
			{
				asPatientOfOtherProviderField = value;
			}
		}

		[XmlElement("asEmployee", IsNullable = true)]
		public PRPA_MT201304UV02Employee[] asEmployee
		{
			get
			{
				return asEmployeeField;
			}
			set
			{
				asEmployeeField = value;
			}
		}

		[XmlElement("asCitizen", IsNullable = true)]
		public PRPA_MT201304UV02Citizen[] asCitizen
		{
			get
			{
				return asCitizenField;
			}
			set
			{
				asCitizenField = value;
			}
		}

		[XmlElement("asStudent", IsNullable = true)]
		public PRPA_MT201304UV02Student[] asStudent
		{
			get
			{
				return asStudentField;
			}
			set
			{
				asStudentField = value;
			}
		}

		[XmlElement("asMember", IsNullable = true)]
		public PRPA_MT201304UV02Member[] asMember
		{
			get
			{
				return asMemberField;
			}
			set
			{
				asMemberField = value;
			}
		}

		[XmlElement("asOtherIDs", IsNullable = true)]
		public PRPA_MT201304UV02OtherIDs[] asOtherIDs
		{
			get
			{
				return asOtherIDsField;
			}
			set
			{
				asOtherIDsField = value;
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

		public PRPA_MT201304UV02Person()
		{
			classCodeField = "PSN";
			determinerCodeField = "INSTANCE";
		}
	}
}
