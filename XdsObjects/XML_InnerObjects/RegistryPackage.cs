using System.Xml.Serialization;
using System.ServiceModel;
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
                return xIdent(XdsInternal.wsSubmissionSetPatientId, PatientID);
            return xIdent(XdsInternal.wsFolderPatientId, PatientID);
        }
        /// <summary>
        /// Convenience function to add a unique ID classification to a provide and register request or a submit response
        /// </summary>
        /// <param name="UniqueUD">the Unique Id as a string</param>
        /// <returns></returns>
        public ExternalIdentifier AddUniqueID(string UniqueUD)
        {
            if (this.pot == ProvideObjectType.SubmitResponse)
                return xIdent(XdsInternal.wsSubmissionSetUniqueId, UniqueUD);
            return xIdent(XdsInternal.wsFolderUniqueId, UniqueUD);
        }

        public ExternalIdentifier AddSourceID(string SourceUD)
        {
            return xIdent(XdsInternal.wsSubmissionSetSourceId, SourceUD);
        }

        public Classification AddContentTypeCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsSubmissionSetContentTypeCode, Code);
        }

        public Classification AddAuthor(XdsAuthor a)
        {
            return Cls(XdsInternal.wsSubmissionSetAuthor, a);
        }

        /// <summary>
        /// Adds a coded classification (e.g. a folder code) under the given classification scheme
        /// </summary>
        /// <param name="ClassificationScheme">the classification scheme (urn:uuid:...)</param>
        /// <param name="Code">the code to add</param>
        /// <returns></returns>
        internal Classification AddXdsCode(string ClassificationScheme, XdsCode Code)
        {
            Classification classification = new Classification(ClassificationScheme, id, Code.CodeValue, null);
            classification.Slots.Add(new Slot("codingScheme", Code.CodingScheme));
            classification.Name = XdsInternationalString.ToXml(Code.CodeMeaning);
            Classifications.Add(classification);
            return classification;
        }

        /// <summary>
        /// Checks that no slot value of the package (or of its classifications) is longer than the 256 characters ebRIM allows
        /// </summary>
        internal void CheckLength()
        {
            foreach (Slot slot in Slots)
                slot.checkValueLengths();
            foreach (Classification classification in Classifications)
            {
                foreach (Slot slot in classification.Slots)
                    slot.checkValueLengths();
            }
        }
    }
}
