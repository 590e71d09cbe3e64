using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
	[Serializable]
	[XmlType(TypeName = "COCT_MT030007UV.Guardian", Namespace = "urn:hl7-org:v3")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	public class COCT_MT030007UVGuardian {
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private AD[] addrField;

		private TEL[] telecomField;

		private CS statusCodeField;

		private IVL_TS effectiveTimeField;

		private ED certificateTextField;

		private object itemField;

		private string nullFlavorField;

		private string classCodeField;

		public COCT_MT030007UVGuardian() {
			classCodeField = "GUARD";
		}

		[XmlElement("realmCode")]
		public CS[] realmCode {
			get {
				return realmCodeField;
			}
			set {
				realmCodeField = value;
			}
		}

		public II typeId {
			get {
				return typeIdField;
			}
			set {
				typeIdField = value;
			}
		}

		[XmlElement("templateId")]
		public II[] templateId {
			get {
				return templateIdField;
			}
			set {
				templateIdField = value;
			}
		}

		[XmlElement("id")]
		public II[] id {
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}

		[XmlElement("addr")]
		public AD[] addr {
			get {
				return addrField;
			}
			set {
				addrField = value;
			}
		}

		[XmlElement("telecom")]
		public TEL[] telecom {
			get {
				return telecomField;
			}
			set {
				telecomField = value;
			}
		}

		public CS statusCode {
			get {
				return statusCodeField;
			}
			set {
				statusCodeField = value;
			}
		}

		public IVL_TS effectiveTime {
			get {
				return effectiveTimeField;
			}
			set {
				effectiveTimeField = value;
			}
		}

		public ED certificateText {
			get {
				return certificateTextField;
			}
			set {
				certificateTextField = value;
			}
		}

		[XmlElement("guardianPerson", typeof(COCT_MT030202UV01Person), IsNullable = true)]
		[XmlElement("guardianOrganization", typeof(COCT_MT150002UV01Organization), IsNullable = true)]
		public object Item {
			get {
				return itemField;
			}
			set {
				itemField = value;
			}
		}

		[XmlAttribute]
		public string nullFlavor {
			get {
				return nullFlavorField;
			}
			set {
				nullFlavorField = value;
			}
		}

		[XmlAttribute]
		public string classCode {
			get {
				return classCodeField;
			}
			set {
				classCodeField = value;
			}
		}
	}

	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[XmlType(TypeName = "COCT_MT030007UV.Guarantor", Namespace = "urn:hl7-org:v3")]
	public class COCT_MT030007UVGuarantor {

		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II[] idField;

		private AD[] addrField;

		private TEL[] telecomField;

		private CS statusCodeField;

		private IVL_TS effectiveTimeField;

		private object itemField;

		private string nullFlavorField;

		private string classCodeField;

		public COCT_MT030007UVGuarantor() {
			classCodeField = "GUAR";
		}

		[XmlElement("realmCode")]
		public CS[] realmCode {
			get {
				return realmCodeField;
			}
			set {
				realmCodeField = value;
			}
		}

		public II typeId {
			get {
				return typeIdField;
			}
			set {
				typeIdField = value;
			}
		}

		[XmlElement("templateId")]
		public II[] templateId {
			get {
				return templateIdField;
			}
			set {
				templateIdField = value;
			}
		}

		[XmlElement("id")]
		public II[] id {
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}

		[XmlElement("addr")]
		public AD[] addr {
			get {
				return addrField;
			}
			set {
				addrField = value;
			}
		}

		[XmlElement("telecom")]
		public TEL[] telecom {
			get {
				return telecomField;
			}
			set {
				telecomField = value;
			}
		}

		public CS statusCode {
			get {
				return statusCodeField;
			}
			set {
				statusCodeField = value;
			}
		}

		public IVL_TS effectiveTime {
			get {
				return effectiveTimeField;
			}
			set {
				effectiveTimeField = value;
			}
		}

		[XmlElement("guarantorPerson", typeof(COCT_MT030202UV01Person), IsNullable = true)]
		[XmlElement("guarantorOrganization", typeof(COCT_MT150002UV01Organization), IsNullable = true)]
		public object Item {
			get {
				return itemField;
			}
			set {
				itemField = value;
			}
		}

		[XmlAttribute]
		public string nullFlavor {
			get {
				return nullFlavorField;
			}
			set {
				nullFlavorField = value;
			}
		}

		[XmlAttribute]
		public string classCode {
			get {
				return classCodeField;
			}
			set {
				classCodeField = value;
			}
		}
	}
}
