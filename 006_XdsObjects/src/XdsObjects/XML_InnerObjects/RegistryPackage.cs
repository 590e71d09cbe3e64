using System.Xml.Serialization;
using XdsObjects.Dsub;

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    public class RegistryPackage : RegistryObject
    {
        internal ProvideObjectType pot;
        internal RegistryPackage(ProvideObjectType pot)
        {
            this.pot = pot;
        }

        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public RegistryPackage() { }

        /// <summary>
        /// Convenience function to add a patient ID classification to a provide and register request or a submit response
        /// </summary>
        /// <param name="PatientID">the Patient Id as a string</param>
        /// <returns></returns>
        public ExternalIdentifier AddPatientID(string PatientID)
        {
            if (this.pot == ProvideObjectType.SubmitResponse)
                return AddExternalIdentifier(AssigningAuthority.siteID, PatientID);
            return AddExternalIdentifier(AssigningAuthority.PatientID, PatientID);
        }
        /// <summary>
        /// Convenience function to add a unique ID classification to a provide and register request or a submit response
        /// </summary>
        /// <param name="UniqueUD">the Unique Id as a string</param>
        /// <returns></returns>
        public ExternalIdentifier AddUniqueID(string UniqueUD)
        {
            if (this.pot == ProvideObjectType.SubmitResponse)
                return AddExternalIdentifier(AssigningAuthority.submissionID, UniqueUD);
            return AddExternalIdentifier(AssigningAuthority.uniqueID, UniqueUD);
        }

        public ExternalIdentifier AddSourceID(string SourceUD)
        {
            return AddExternalIdentifier(AssigningAuthority.SourceID, SourceUD);
        }

        public Classification AddContentTypeCode(XdsCode Code)
        {
            return AddClassification(AssigningAuthority.contentCode, Code);
        }

        public Classification AddAuthor(XdsAuthor a)
        {
            return AddClassification(AssigningAuthority.author, a);
        }
    }
}
