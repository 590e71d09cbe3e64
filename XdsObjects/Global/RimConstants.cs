using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// A classification or identification scheme: its ebRIM name (e.g. "XDSDocumentEntry.patientId") and its urn:uuid: value
    /// </summary>
    internal class WsTarget
    {
        private readonly string name;
        private readonly string scheme;

        internal WsTarget(XdsUuid uuid)
        {
            name = uuid.Name;
            scheme = uuid.Uuid;
        }

        /// <summary>
        /// The ebRIM name of the scheme
        /// </summary>
        internal string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The urn:uuid: value of the scheme
        /// </summary>
        internal string Scheme
        {
            get { return scheme; }
        }

        public override string ToString()
        {
            return scheme;
        }
    }

    /// <summary>
    /// The schemes the RIM objects classify and identify with, and the new-id helper
    /// </summary>
    internal static class XdsInternal
    {
        // Document entry
        internal static readonly WsTarget wsDocumentEntryObjectType = new WsTarget(XdsUuids.DocumentEntry);
        internal static readonly WsTarget wsXDSDocumentEntryPatientId = new WsTarget(XdsUuids.DocumentEntryPatientId);
        internal static readonly WsTarget wsXDSDocumentEntryUniqueId = new WsTarget(XdsUuids.DocumentEntryUniqueId);
        internal static readonly WsTarget wsAuthor = new WsTarget(XdsUuids.DocumentEntryAuthor);
        internal static readonly WsTarget wsClassCode = new WsTarget(XdsUuids.DocumentEntryClassCode);
        internal static readonly WsTarget wsConfidentialityCode = new WsTarget(XdsUuids.DocumentEntryConfidentialityCode);
        internal static readonly WsTarget wsEventCode = new WsTarget(XdsUuids.DocumentEntryEventCodeList);
        internal static readonly WsTarget wsFormatCode = new WsTarget(XdsUuids.DocumentEntryFormatCode);
        internal static readonly WsTarget wsHealthCareFacilityTypeCode = new WsTarget(XdsUuids.DocumentEntryHealthCareFacilityTypeCode);
        internal static readonly WsTarget wsPracticeSettingCode = new WsTarget(XdsUuids.DocumentEntryPracticeSettingCode);
        internal static readonly WsTarget wsDocumentEntryTypeCode = new WsTarget(XdsUuids.DocumentEntryTypeCode);

        // Association
        internal static readonly WsTarget wsAssociationDocument = new WsTarget(XdsUuids.AssociationDocumentation);

        // Submission set
        internal static readonly WsTarget wsSubmissionSetPatientId = new WsTarget(XdsUuids.SubmissionSetPatientId);
        internal static readonly WsTarget wsSubmissionSetUniqueId = new WsTarget(XdsUuids.SubmissionSetUniqueId);
        internal static readonly WsTarget wsSubmissionSetSourceId = new WsTarget(XdsUuids.SubmissionSetSourceId);
        internal static readonly WsTarget wsSubmissionSetContentTypeCode = new WsTarget(XdsUuids.SubmissionSetContentTypeCode);
        internal static readonly WsTarget wsSubmissionSetAuthor = new WsTarget(XdsUuids.SubmissionSetAuthor);

        // Folder
        internal static readonly WsTarget wsFolderPatientId = new WsTarget(XdsUuids.FolderPatientId);
        internal static readonly WsTarget wsFolderUniqueId = new WsTarget(XdsUuids.FolderUniqueId);

        /// <summary>
        /// A new id of the form urn:uuid:...
        /// </summary>
        internal static string newUUID()
        {
            return XdsUuids.NewUuid();
        }
    }

    /// <summary>
    /// The folder schemes (urn:uuid: strings)
    /// </summary>
    internal static class XdsEnvironment
    {
        internal static readonly string FolderClassification = UuidHelper.ToUrn(Uuid.FolderClassificationNode);
        internal static readonly string FolderCodeScheme = UuidHelper.ToUrn(Uuid.FolderCodeList);
        internal static readonly string FolderPatientId = UuidHelper.ToUrn(Uuid.FolderPatientId);
        internal static readonly string FolderUniqueId = UuidHelper.ToUrn(Uuid.FolderUniqueId);
    }

    /// <summary>
    /// What a RegistryPackage stands for: a submission set or a folder
    /// </summary>
    internal enum ProvideObjectType
    {
        SubmitResponse,
        Folder
    }
}
