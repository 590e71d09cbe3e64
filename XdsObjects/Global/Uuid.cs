using System;

namespace XdsObjects.Enums
{
    /// <summary>
    /// The XDS classification nodes, classification schemes and identification schemes (IHE ITI TF-3, 4.2.5) under readable names.
    /// The urn:uuid: value of each is taken from the XdsUuids table (see UuidHelper.ToUrn / XdsGlobal.Stringify).
    /// </summary>
    internal enum Uuid
    {
        // Submission set
        SubmissionSetClassificationNode,
        SubmissionSetAuthor,
        SubmissionSetContentTypeCode,
        SubmissionSetPatientId,
        SubmissionSetSourceId,
        SubmissionSetUniqueId,

        // Document entry (object types)
        StableDocumentEntry,
        OnDemandDocumentEntry,

        // Document entry (classification and identification schemes)
        authorClassificationScheme,
        classCodeClassificationScheme,
        codeClassificationScheme,
        eventCodeClassificationScheme,
        formatCodeClassificationScheme,
        healthCareFacilityTypeCodeClassificationScheme,
        practiceSettingCodeClassificationScheme,
        typeCodeClassificationScheme,
        PatientIdxdsDocumentEntry,
        UniqueIdxdsDocumentEntry,

        // Folder
        FolderClassificationNode,
        FolderCodeList,
        FolderPatientId,
        FolderUniqueId,

        // Association
        AssociationDocumentation,

        // Other names
        extrinsicObject = StableDocumentEntry
    }
}

namespace XdsObjects
{
    using XdsObjects.Enums;

    /// <summary>
    /// Turns the readable Uuid names into their urn:uuid: strings
    /// </summary>
    internal static class UuidHelper
    {
        /// <summary>
        /// The XdsUuids entry of a Uuid name
        /// </summary>
        internal static XdsUuid Lookup(Uuid id)
        {
            switch (id)
            {
                case Uuid.SubmissionSetClassificationNode: return XdsUuids.SubmissionSet;
                case Uuid.SubmissionSetAuthor: return XdsUuids.SubmissionSetAuthor;
                case Uuid.SubmissionSetContentTypeCode: return XdsUuids.SubmissionSetContentTypeCode;
                case Uuid.SubmissionSetPatientId: return XdsUuids.SubmissionSetPatientId;
                case Uuid.SubmissionSetSourceId: return XdsUuids.SubmissionSetSourceId;
                case Uuid.SubmissionSetUniqueId: return XdsUuids.SubmissionSetUniqueId;
                case Uuid.StableDocumentEntry: return XdsUuids.DocumentEntry;
                case Uuid.OnDemandDocumentEntry: return XdsUuids.OnDemandDocumentEntry;
                case Uuid.authorClassificationScheme: return XdsUuids.DocumentEntryAuthor;
                case Uuid.classCodeClassificationScheme: return XdsUuids.DocumentEntryClassCode;
                case Uuid.codeClassificationScheme: return XdsUuids.DocumentEntryConfidentialityCode;
                case Uuid.eventCodeClassificationScheme: return XdsUuids.DocumentEntryEventCodeList;
                case Uuid.formatCodeClassificationScheme: return XdsUuids.DocumentEntryFormatCode;
                case Uuid.healthCareFacilityTypeCodeClassificationScheme: return XdsUuids.DocumentEntryHealthCareFacilityTypeCode;
                case Uuid.practiceSettingCodeClassificationScheme: return XdsUuids.DocumentEntryPracticeSettingCode;
                case Uuid.typeCodeClassificationScheme: return XdsUuids.DocumentEntryTypeCode;
                case Uuid.PatientIdxdsDocumentEntry: return XdsUuids.DocumentEntryPatientId;
                case Uuid.UniqueIdxdsDocumentEntry: return XdsUuids.DocumentEntryUniqueId;
                case Uuid.FolderClassificationNode: return XdsUuids.Folder;
                case Uuid.FolderCodeList: return XdsUuids.FolderCodeList;
                case Uuid.FolderPatientId: return XdsUuids.FolderPatientId;
                case Uuid.FolderUniqueId: return XdsUuids.FolderUniqueId;
                case Uuid.AssociationDocumentation: return XdsUuids.AssociationDocumentation;
                default: throw new ArgumentOutOfRangeException("id", id, "Unknown XDS UUID");
            }
        }

        /// <summary>
        /// The urn:uuid:... string of a Uuid name
        /// </summary>
        internal static string ToUrn(Uuid id)
        {
            return Lookup(id).Uuid;
        }
    }
}
