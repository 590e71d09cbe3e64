using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace XdsObjects.XML_InnerObjects {
	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="urn:hl7-org:v3", TypeName="COCT_MT030000UV04.NonPersonLivingSubject")]
	public class COCT_MT030000UV04NonPersonLivingSubject {
		
		private CS[] realmCodeField;
		
		private II typeIdField;
		
		private II[] templateIdField;
		
		private II[] idField;
		
		private INT quantityField;
		
		private EN[] nameField;
		
		private ED descField;
		
		private CS statusCodeField;
		
		private IVL_TS existenceTimeField;
		
		private CE riskCodeField;
		
		private CE handlingCodeField;
		
		private CE administrativeGenderCodeField;
		
		private TS birthTimeField;
		
		private BL deceasedIndField;
		
		private BL multipleBirthIndField;
		
		private INT multipleBirthOrderNumberField;
		
		private BL organDonorIndField;
		
		private ED strainTextField;
		
		private CE genderStatusCodeField;
		
		private COCT_MT030000UV04Member[] asMemberField;
		
		private COCT_MT030000UV04OtherIDs[] asOtherIDsField;
		
		private COCT_MT500000UV04CoveredParty asCoveredPartyField;
		
		private COCT_MT030000UV04ContactParty[] contactPartyField;
		
		private COCT_MT030000UV04Guardian[] guardianField;
		
		private COCT_MT030000UV04Guarantor[] guarantorField;
		
		private COCT_MT030000UV04BirthPlace birthPlaceField;
		
		private string nullFlavorField;
		
		private EntityClassNonPersonLivingSubject classCodeField;
		
		private x_DeterminerInstanceKind determinerCodeField;
		
		/// <remarks/>
		[XmlElementAttribute("realmCode")]
		public CS[] realmCode {
			get {
				return this.realmCodeField;
			}
			set {
				this.realmCodeField = value;
			}
		}
		
		/// <remarks/>
		public II typeId {
			get {
				return this.typeIdField;
			}
			set {
				this.typeIdField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("templateId")]
		public II[] templateId {
			get {
				return this.templateIdField;
			}
			set {
				this.templateIdField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("id")]
		public II[] id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		/// <remarks/>
		public INT quantity {
			get {
				return this.quantityField;
			}
			set {
				this.quantityField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("name")]
		public EN[] name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		public ED desc {
			get {
				return this.descField;
			}
			set {
				this.descField = value;
			}
		}
		
		/// <remarks/>
		public CS statusCode {
			get {
				return this.statusCodeField;
			}
			set {
				this.statusCodeField = value;
			}
		}
		
		/// <remarks/>
		public IVL_TS existenceTime {
			get {
				return this.existenceTimeField;
			}
			set {
				this.existenceTimeField = value;
			}
		}
		
		/// <remarks/>
		public CE riskCode {
			get {
				return this.riskCodeField;
			}
			set {
				this.riskCodeField = value;
			}
		}
		
		/// <remarks/>
		public CE handlingCode {
			get {
				return this.handlingCodeField;
			}
			set {
				this.handlingCodeField = value;
			}
		}
		
		/// <remarks/>
		public CE administrativeGenderCode {
			get {
				return this.administrativeGenderCodeField;
			}
			set {
				this.administrativeGenderCodeField = value;
			}
		}
		
		/// <remarks/>
		public TS birthTime {
			get {
				return this.birthTimeField;
			}
			set {
				this.birthTimeField = value;
			}
		}
		
		/// <remarks/>
		public BL deceasedInd {
			get {
				return this.deceasedIndField;
			}
			set {
				this.deceasedIndField = value;
			}
		}
		
		/// <remarks/>
		public BL multipleBirthInd {
			get {
				return this.multipleBirthIndField;
			}
			set {
				this.multipleBirthIndField = value;
			}
		}
		
		/// <remarks/>
		public INT multipleBirthOrderNumber {
			get {
				return this.multipleBirthOrderNumberField;
			}
			set {
				this.multipleBirthOrderNumberField = value;
			}
		}
		
		/// <remarks/>
		public BL organDonorInd {
			get {
				return this.organDonorIndField;
			}
			set {
				this.organDonorIndField = value;
			}
		}
		
		/// <remarks/>
		public ED strainText {
			get {
				return this.strainTextField;
			}
			set {
				this.strainTextField = value;
			}
		}
		
		/// <remarks/>
		public CE genderStatusCode {
			get {
				return this.genderStatusCodeField;
			}
			set {
				this.genderStatusCodeField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("asMember", IsNullable=true)]
		public COCT_MT030000UV04Member[] asMember {
			get {
				return this.asMemberField;
			}
			set {
				this.asMemberField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("asOtherIDs", IsNullable=true)]
		public COCT_MT030000UV04OtherIDs[] asOtherIDs {
			get {
				return this.asOtherIDsField;
			}
			set {
				this.asOtherIDsField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute(IsNullable=true)]
		public COCT_MT500000UV04CoveredParty asCoveredParty {
			get {
				return this.asCoveredPartyField;
			}
			set {
				this.asCoveredPartyField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("contactParty", IsNullable=true)]
		public COCT_MT030000UV04ContactParty[] contactParty {
			get {
				return this.contactPartyField;
			}
			set {
				this.contactPartyField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("guardian", IsNullable=true)]
		public COCT_MT030000UV04Guardian[] guardian {
			get {
				return this.guardianField;
			}
			set {
				this.guardianField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute("guarantor", IsNullable=true)]
		public COCT_MT030000UV04Guarantor[] guarantor {
			get {
				return this.guarantorField;
			}
			set {
				this.guarantorField = value;
			}
		}
		
		/// <remarks/>
		[XmlElementAttribute(IsNullable=true)]
		public COCT_MT030000UV04BirthPlace birthPlace {
			get {
				return this.birthPlaceField;
			}
			set {
				this.birthPlaceField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public string nullFlavor {
			get {
				return this.nullFlavorField;
			}
			set {
				this.nullFlavorField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public EntityClassNonPersonLivingSubject classCode {
			get {
				return this.classCodeField;
			}
			set {
				this.classCodeField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttributeAttribute()]
		public x_DeterminerInstanceKind determinerCode {
			get {
				return this.determinerCodeField;
			}
			set {
				this.determinerCodeField = value;
			}
		}
	}
}
