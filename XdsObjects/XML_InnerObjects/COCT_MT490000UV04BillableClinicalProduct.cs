using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects
{
	[XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT490000UV04.BillableClinicalProduct")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	public class COCT_MT490000UV04BillableClinicalProduct
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II idField;

		private CS codeField;

		private IVL_TS effectiveTimeField;

		private COCT_MT490000UV04Product productField;

		private COCT_MT490000UV04Referrer referrerField;

		private COCT_MT490000UV04Consultant consultantField;

		private COCT_MT490000UV04Origin originField;

		private COCT_MT490000UV04Destination destinationField;

		private COCT_MT490000UV04Location locationField;

		private COCT_MT490000UV04PertinentInformation[] pertinentInformationField;

		private string nullFlavorField;

		private ActClassSupply classCodeField;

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

        public II id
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

        public CS code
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

        public IVL_TS effectiveTime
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

        public COCT_MT490000UV04Product product
        {
			get
			{
				return this.productField;
			}
			set
			{
				this.productField = value;
			}
		}

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04Referrer referrer
		{
			get
			{
				return this.referrerField;
			}
			set
			{
				this.referrerField = value;
			}
		}

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04Consultant consultant
		{
			get
			{
				return this.consultantField;
			}
			set
			{
				this.consultantField = value;
			}
		}

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04Origin origin
		{
			get
			{
				return this.originField;
			}
			set
			{
				this.originField = value;
			}
		}

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04Destination destination
		{
			get
			{
				return this.destinationField;
			}
			set
			{
				this.destinationField = value;
			}
		}

        public COCT_MT490000UV04Location location
        {
			get
			{
				return this.locationField;
			}
			set
			{
				this.locationField = value;
			}
		}

		[XmlElement("pertinentInformation", IsNullable=true)]
		public COCT_MT490000UV04PertinentInformation[] pertinentInformation
		{
			get
			{
				return this.pertinentInformationField;
			}
			set
			{
				this.pertinentInformationField = value;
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
		public ActClassSupply classCode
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

	[XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT490000UV04.Product")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	public class COCT_MT490000UV04Product
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private COCT_MT490000UV04ManufacturedProduct manufacturedProductField;

		private string nullFlavorField;

		private string typeCodeField;

        public COCT_MT490000UV04Product()
		{
            this.typeCodeField = "PRD";
        }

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

        public COCT_MT490000UV04ManufacturedProduct manufacturedProduct
        {
			get
			{
				return this.manufacturedProductField;
			}
			set
			{
				this.manufacturedProductField = value;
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
		public string typeCode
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
	}

	[XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT490000UV04.ManufacturedProduct")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	public class COCT_MT490000UV04ManufacturedProduct
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private II idField;

		private CE codeField;

		private COCT_MT490000UV04ManufacturedMaterial manufacturedMaterialField;

		private COCT_MT490000UV04ManufacturedProductOrganization manufacturerManufacturedProductOrganizationField;

		private string nullFlavorField;

		private RoleClassManufacturedProduct classCodeField;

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

        public II id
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

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04ManufacturedMaterial manufacturedMaterial
		{
			get
			{
				return this.manufacturedMaterialField;
			}
			set
			{
				this.manufacturedMaterialField = value;
			}
		}

		[XmlElement(IsNullable=true)]
		public COCT_MT490000UV04ManufacturedProductOrganization manufacturerManufacturedProductOrganization
		{
			get
			{
				return this.manufacturerManufacturedProductOrganizationField;
			}
			set
			{
				this.manufacturerManufacturedProductOrganizationField = value;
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
		public RoleClassManufacturedProduct classCode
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
	}

	[XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT490000UV04.ManufacturedMaterial")]
	[Serializable]
	[GeneratedCode("xsd", "2.0.50727.3038")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	public class COCT_MT490000UV04ManufacturedMaterial
	{
		private CS[] realmCodeField;

		private II typeIdField;

		private II[] templateIdField;

		private CE codeField;

		private ST descField;

		private COCT_MT490000UV04Warrantor[] asWarrantorField;

		private COCT_MT490000UV04ContentPackagedProduct[] contentPackagedProductField;

		private string nullFlavorField;

		private string classCodeField;

		private string determinerCodeField;

        public COCT_MT490000UV04ManufacturedMaterial()
		{
            this.classCodeField = "MMAT ";
        }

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

        public ST desc
        {
			get
			{
				return this.descField;
			}
			set
			{
				this.descField = value;
			}
		}

		[XmlElement("asWarrantor", IsNullable=true)]
		public COCT_MT490000UV04Warrantor[] asWarrantor
		{
			get
			{
				return this.asWarrantorField;
			}
			set
			{
				this.asWarrantorField = value;
			}
		}

		[XmlElement("contentPackagedProduct", IsNullable=true)]
		public COCT_MT490000UV04ContentPackagedProduct[] contentPackagedProduct
		{
			get
			{
				return this.contentPackagedProductField;
			}
			set
			{
				this.contentPackagedProductField = value;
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
		public string classCode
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

		[XmlAttribute(DataType="token")]
		public string determinerCode
		{
			get
			{
				return this.determinerCodeField;
			}
			set
			{
				this.determinerCodeField = value;
			}
		}
	}
}
