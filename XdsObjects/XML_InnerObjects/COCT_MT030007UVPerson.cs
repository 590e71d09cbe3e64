namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    
    
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(TypeName="COCT_MT030007UV.Person", Namespace="urn:hl7-org:v3")]
    public class COCT_MT030007UVPerson {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private EN[] nameField;
        
        private ED descField;
        
        private CS statusCodeField;
        
        private CE administrativeGenderCodeField;
        
        private TS birthTimeField;
        
        private BL deceasedIndField;
        
        private TS deceasedTimeField;
        
        private BL multipleBirthIndField;
        
        private INT multipleBirthOrderNumberField;
        
        private BL organDonorIndField;
        
        private CE maritalStatusCodeField;
        
        private CE educationLevelCodeField;
        
        private CE[] disabilityCodeField;
        
        private CE livingArrangementCodeField;
        
        private CE religiousAffiliationCodeField;
        
        private CE[] raceCodeField;
        
        private CE[] ethnicGroupCodeField;
        
        private COCT_MT030007UVEmployment[] asEmploymentField;
        
        private COCT_MT030007UVCitizen[] asCitizenField;
        
        private COCT_MT030007UVStudent[] asStudentField;
        
        private COCT_MT030007UVMember[] asMemberField;
        
        private COCT_MT030007UVOtherIDs[] asOtherIDsField;
        
        private COCT_MT030007UVContactParty[] contactPartyField;
        
        private COCT_MT030007UVGuardian[] guardianField;
        
        private COCT_MT030007UVGuarantor[] guarantorField;
        
        private COCT_MT030007UVBirthPlace birthPlaceField;
        
        private COCT_MT030007UVLanguageCommunication[] languageCommunicationField;
        
        private string nullFlavorField;
        
        private string classCodeField;
        
        private x_DeterminerInstanceKind determinerCodeField;
        
        public COCT_MT030007UVPerson() {
            this.classCodeField = "PSN";
        }
        
        [XmlElementAttribute("realmCode")]
        public CS[] realmCode {
            get {
                return this.realmCodeField;
            }
            set {
                this.realmCodeField = value;
            }
        }
        
        public II typeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        
        [XmlElementAttribute("templateId")]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
            }
        }
        
        [XmlElementAttribute("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlElementAttribute("name")]
        public EN[] name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public ED desc {
            get {
                return this.descField;
            }
            set {
                this.descField = value;
            }
        }
        
        public CS statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        public CE administrativeGenderCode {
            get {
                return this.administrativeGenderCodeField;
            }
            set {
                this.administrativeGenderCodeField = value;
            }
        }
        
        public TS birthTime {
            get {
                return this.birthTimeField;
            }
            set {
                this.birthTimeField = value;
            }
        }
        
        public BL deceasedInd {
            get {
                return this.deceasedIndField;
            }
            set {
                this.deceasedIndField = value;
            }
        }
        
        public TS deceasedTime {
            get {
                return this.deceasedTimeField;
            }
            set {
                this.deceasedTimeField = value;
            }
        }
        
        public BL multipleBirthInd {
            get {
                return this.multipleBirthIndField;
            }
            set {
                this.multipleBirthIndField = value;
            }
        }
        
        public INT multipleBirthOrderNumber {
            get {
                return this.multipleBirthOrderNumberField;
            }
            set {
                this.multipleBirthOrderNumberField = value;
            }
        }
        
        public BL organDonorInd {
            get {
                return this.organDonorIndField;
            }
            set {
                this.organDonorIndField = value;
            }
        }
        
        public CE maritalStatusCode {
            get {
                return this.maritalStatusCodeField;
            }
            set {
                this.maritalStatusCodeField = value;
            }
        }
        
        public CE educationLevelCode {
            get {
                return this.educationLevelCodeField;
            }
            set {
                this.educationLevelCodeField = value;
            }
        }
        
        [XmlElementAttribute("disabilityCode")]
        public CE[] disabilityCode {
            get {
                return this.disabilityCodeField;
            }
            set {
                this.disabilityCodeField = value;
            }
        }
        
        public CE livingArrangementCode {
            get {
                return this.livingArrangementCodeField;
            }
            set {
                this.livingArrangementCodeField = value;
            }
        }
        
        public CE religiousAffiliationCode {
            get {
                return this.religiousAffiliationCodeField;
            }
            set {
                this.religiousAffiliationCodeField = value;
            }
        }
        
        [XmlElementAttribute("raceCode")]
        public CE[] raceCode {
            get {
                return this.raceCodeField;
            }
            set {
                this.raceCodeField = value;
            }
        }
        
        [XmlElementAttribute("ethnicGroupCode")]
        public CE[] ethnicGroupCode {
            get {
                return this.ethnicGroupCodeField;
            }
            set {
                this.ethnicGroupCodeField = value;
            }
        }
        
        [XmlElementAttribute("asEmployment", IsNullable=true)]
        public COCT_MT030007UVEmployment[] asEmployment {
            get {
                return this.asEmploymentField;
            }
            set {
                this.asEmploymentField = value;
            }
        }
        
        [XmlElementAttribute("asCitizen", IsNullable=true)]
        public COCT_MT030007UVCitizen[] asCitizen {
            get {
                return this.asCitizenField;
            }
            set {
                this.asCitizenField = value;
            }
        }
        
        [XmlElementAttribute("asStudent", IsNullable=true)]
        public COCT_MT030007UVStudent[] asStudent {
            get {
                return this.asStudentField;
            }
            set {
                this.asStudentField = value;
            }
        }
        
        [XmlElementAttribute("asMember", IsNullable=true)]
        public COCT_MT030007UVMember[] asMember {
            get {
                return this.asMemberField;
            }
            set {
                this.asMemberField = value;
            }
        }
        
        [XmlElementAttribute("asOtherIDs", IsNullable=true)]
        public COCT_MT030007UVOtherIDs[] asOtherIDs {
            get {
                return this.asOtherIDsField;
            }
            set {
                this.asOtherIDsField = value;
            }
        }
        
        [XmlElementAttribute("contactParty", IsNullable=true)]
        public COCT_MT030007UVContactParty[] contactParty {
            get {
                return this.contactPartyField;
            }
            set {
                this.contactPartyField = value;
            }
        }
        
        [XmlElementAttribute("guardian", IsNullable=true)]
        public COCT_MT030007UVGuardian[] guardian {
            get {
                return this.guardianField;
            }
            set {
                this.guardianField = value;
            }
        }
        
        [XmlElementAttribute("guarantor", IsNullable=true)]
        public COCT_MT030007UVGuarantor[] guarantor {
            get {
                return this.guarantorField;
            }
            set {
                this.guarantorField = value;
            }
        }
        
        [XmlElementAttribute(IsNullable=true)]
        public COCT_MT030007UVBirthPlace birthPlace {
            get {
                return this.birthPlaceField;
            }
            set {
                this.birthPlaceField = value;
            }
        }
        
        [XmlElementAttribute("languageCommunication", IsNullable=true)]
        public COCT_MT030007UVLanguageCommunication[] languageCommunication {
            get {
                return this.languageCommunicationField;
            }
            set {
                this.languageCommunicationField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string nullFlavor {
            get {
                return this.nullFlavorField;
            }
            set {
                this.nullFlavorField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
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
