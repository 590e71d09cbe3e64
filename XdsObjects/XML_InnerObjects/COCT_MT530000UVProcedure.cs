namespace XdsObjects.XML_InnerObjects {
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="COCT_MT530000UV.Procedure", Namespace="urn:hl7-org:v3")]
    public class COCT_MT530000UVProcedure {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private CD codeField;
        
        private ED textField;
        
        private CS statusCodeField;
        
        private SXCM_TS[] effectiveTimeField;
        
        private TS availabilityTimeField;
        
        private CE priorityCodeField;
        
        private CE[] confidentialityCodeField;
        
        private BL interruptibleIndField;
        
        private CE uncertaintyCodeField;
        
        private CE languageCodeField;
        
        private CE[] methodCodeField;
        
        private CD[] approachSiteCodeField;
        
        private CD[] targetSiteCodeField;
        
        private COCT_MT530000UVSubject2[] subjectField;
        
        private COCT_MT530000UVDevice[] deviceField;
        
        private COCT_MT530000UVProduct2[] productField;
        
        private COCT_MT530000UVRecordTarget recordTargetField;
        
        private COCT_MT530000UVResponsibleParty2[] responsiblePartyField;
        
        private COCT_MT530000UVPerformer[] performerField;
        
        private COCT_MT530000UVAuthor[] authorField;
        
        private COCT_MT530000UVDataEnterer dataEntererField;
        
        private COCT_MT530000UVInformant[] informantField;
        
        private COCT_MT530000UVVerifier[] verifierField;
        
        private COCT_MT530000UVLocation[] locationField;
        
        private COCT_MT530000UVDefinition definitionField;
        
        private COCT_MT530000UVConditions[] conditionsField;
        
        private COCT_MT530000UVSourceOf1[] sourceOf1Field;
        
        private COCT_MT530000UVSourceOf3[] sourceOf2Field;
        
        private COCT_MT530000UVSubject1 subjectOfField;
        
        private COCT_MT530000UVSourceOf2[] targetOfField;
        
        private string nullFlavorField;
        
        private ActClassProcedure classCodeField;
        
        private x_ClinicalStatementProcedureMood moodCodeField;
        
        private bool negationIndField;

        private bool negationIndFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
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
        
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
        public II[] templateId {
        			get {
            			return templateIdField;
        			}
        			set {
            			templateIdField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public II[] id {
        			get {
            			return idField;
        			}
        			set {
            			idField = value;
        			}
    			}
        
        public CD code {
        			get {
            			return codeField;
        			}
        			set {
            			codeField = value;
        			}
    			}
        
        public ED text {
        			get {
            			return textField;
        			}
        			set {
            			textField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("effectiveTime")]
        public SXCM_TS[] effectiveTime {
        			get {
            			return effectiveTimeField;
        			}
        			set {
            			effectiveTimeField = value;
        			}
    			}
        
        public TS availabilityTime {
        			get {
            			return availabilityTimeField;
        			}
        			set {
            			availabilityTimeField = value;
        			}
    			}
        
        public CE priorityCode {
        			get {
            			return priorityCodeField;
        			}
        			set {
            			priorityCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("confidentialityCode")]
        public CE[] confidentialityCode {
        			get {
            			return confidentialityCodeField;
        			}
        			set {
            			confidentialityCodeField = value;
        			}
    			}
        
        public BL interruptibleInd {
        			get {
            			return interruptibleIndField;
        			}
        			set {
            			interruptibleIndField = value;
        			}
    			}
        
        public CE uncertaintyCode {
        			get {
            			return uncertaintyCodeField;
        			}
        			set {
            			uncertaintyCodeField = value;
        			}
    			}
        
        public CE languageCode {
        			get {
            			return languageCodeField;
        			}
        			set {
            			languageCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("methodCode")]
        public CE[] methodCode {
        			get {
            			return methodCodeField;
        			}
        			set {
            			methodCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("approachSiteCode")]
        public CD[] approachSiteCode {
        			get {
            			return approachSiteCodeField;
        			}
        			set {
            			approachSiteCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("targetSiteCode")]
        public CD[] targetSiteCode {
        			get {
            			return targetSiteCodeField;
        			}
        			set {
            			targetSiteCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("subject", IsNullable=true)]
        public COCT_MT530000UVSubject2[] subject {
        			get {
            			return subjectField;
        			}
        			set {
            			subjectField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("device", IsNullable=true)]
        public COCT_MT530000UVDevice[] device {
        			get {
            			return deviceField;
        			}
        			set {
            			deviceField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("product", IsNullable=true)]
        public COCT_MT530000UVProduct2[] product {
        			get {
            			return productField;
        			}
        			set {
            			productField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT530000UVRecordTarget recordTarget {
        			get {
            			return recordTargetField;
        			}
        			set {
            			recordTargetField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("responsibleParty", IsNullable=true)]
        public COCT_MT530000UVResponsibleParty2[] responsibleParty {
        			get {
            			return responsiblePartyField;
        			}
        			set {
            			responsiblePartyField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("performer", IsNullable=true)]
        public COCT_MT530000UVPerformer[] performer {
        			get {
            			return performerField;
        			}
        			set {
            			performerField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("author", IsNullable=true)]
        public COCT_MT530000UVAuthor[] author {
        			get {
            			return authorField;
        			}
        			set {
            			authorField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT530000UVDataEnterer dataEnterer {
        			get {
            			return dataEntererField;
        			}
        			set {
            			dataEntererField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("informant", IsNullable=true)]
        public COCT_MT530000UVInformant[] informant {
        			get {
            			return informantField;
        			}
        			set {
            			informantField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("verifier", IsNullable=true)]
        public COCT_MT530000UVVerifier[] verifier {
        			get {
            			return verifierField;
        			}
        			set {
            			verifierField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("location", IsNullable=true)]
        public COCT_MT530000UVLocation[] location {
        			get {
            			return locationField;
        			}
        			set {
            			locationField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT530000UVDefinition definition {
        			get {
            			return definitionField;
        			}
        			set {
            			definitionField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("conditions", IsNullable=true)]
        public COCT_MT530000UVConditions[] conditions {
        			get {
            			return conditionsField;
        			}
        			set {
            			conditionsField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("sourceOf1", IsNullable=true)]
        public COCT_MT530000UVSourceOf1[] sourceOf1 {
        			get {
            			return sourceOf1Field;
        			}
        			set {
            			sourceOf1Field = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("sourceOf2", IsNullable=true)]
        public COCT_MT530000UVSourceOf3[] sourceOf2 {
        			get {
            			return sourceOf2Field;
        			}
        			set {
            			sourceOf2Field = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT530000UVSubject1 subjectOf {
        			get {
            			return subjectOfField;
        			}
        			set {
            			subjectOfField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlElementAttribute("targetOf", IsNullable=true)]
        public COCT_MT530000UVSourceOf2[] targetOf {
        			get {
            			return targetOfField;
        			}
        			set {
            			targetOfField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nullFlavor {
        			get {
            			return nullFlavorField;
        			}
        			set {
            			nullFlavorField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ActClassProcedure classCode {
        			get {
            			return classCodeField;
        			}
        			set {
            			classCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public x_ClinicalStatementProcedureMood moodCode {
        			get {
            			return moodCodeField;
        			}
        			set {
            			moodCodeField = value;
        			}
    			}
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool negationInd {
        			get {
            			return negationIndField;
        			}
        			set {
            			negationIndField = value;
        			}
    			}

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool negationIndSpecified {
        			get {
            			return negationIndFieldSpecified;
        			}
        			set {
            			negationIndFieldSpecified = value;
        			}
    			}
    }
}
