/*
 * Named codes shared across the XDS object model: document association kinds, audit transport and
 * audit record codes, availability status, error severity and error codes, licensing, logging
 * detail, stored-query kinds and parameters, and registry response status. Enums marked Flags use
 * power-of-two members so that several options can be combined in one value. Some enums attach
 * wire text to members: Description attributes hold URN strings, and XmlEnum attributes make
 * XmlSerializer write the numeric text instead of the member name.
 */
namespace XdsObjects.Enums
{
    using System;

    /// <summary>
    /// Numbering starts at 1, so default(AssociationType), which is 0, matches no named member; the
    /// URN for each member is only in its Description attribute.
    /// </summary>
    public enum AssociationType
    {
        [System.ComponentModel.Description("urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember")]
        HasMember = 1,
        [System.ComponentModel.Description("urn:ihe:iti:2007:AssociationType:RPLC")]
        Replace = 2,
        [System.ComponentModel.Description("urn:ihe:iti:2007:AssociationType:XFRM")]
        Transform = 3,
        [System.ComponentModel.Description("urn:ihe:iti:2007:AssociationType:APND")]
        Append = 4,
        [System.ComponentModel.Description("urn:ihe:iti:2007:AssociationType:XFRM_RPLC")]
        TransformAndReplace = 5,
        [System.ComponentModel.Description("urn:ihe:iti:2007:AssociationType:signs")]
        Signs = 6,
        [System.ComponentModel.Description("urn:ihe:iti:2010:AssociationType:IsSnapshotOf")]
        IsSnapshotOf = 7,
        [System.ComponentModel.Description("urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus")]
        UpdateAvailabilityStatus = 8,
        [System.ComponentModel.Description("urn:ihe:iti:2010:AssociationType:SubmitAssociation")]
        SubmitAssociation = 9
    }

    /// <summary>
    /// The four single-bit members are hidden from IntelliSense by EditorBrowsable(Never) and act
    /// as building blocks; callers are meant to pick one of the combined members below.
    /// </summary>
    [Flags()]
    public enum AuditProtocol
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Udp = 1,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        OldSyntax = 2,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Bom = 4,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Tls = 8,

        /// <summary>
        /// Udp | OldSyntax | Bom = 1 | 2 | 4 = 7.
        /// </summary>
        Bsd = Udp | OldSyntax | Bom,
        /// <summary>
        /// Bom | Tls = 4 | 8 = 12.
        /// </summary>
        Rfc5425Tls = Bom | Tls,
        /// <summary>
        /// Bom | Udp = 4 | 1 = 5.
        /// </summary>
        Rfc5426Udp = Bom | Udp,
        /// <summary>
        /// Tcp is the Bom bit alone, so it equals 4 and compares equal to Bom.
        /// </summary>
        Tcp = Bom
    }

    public enum AuditSourceTypeCode
    {
        /// <summary>
        /// Undefined has no XmlEnum attribute, so XmlSerializer writes the member name "Undefined"
        /// rather than a digit.
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// XmlEnum makes the serialized value the digit text, for example "1", not the member name.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("1")]
        End_User_Interface = 1,
        [System.Xml.Serialization.XmlEnum("2")]
        Data_Acquisition_Device_Or_Instrument = 2,
        [System.Xml.Serialization.XmlEnum("3")]
        Web_Server_Process_Tier = 3,
        [System.Xml.Serialization.XmlEnum("4")]
        Application_Server_Process_Tier = 4,
        [System.Xml.Serialization.XmlEnum("5")]
        Database_Server_Process_Tier = 5,
        [System.Xml.Serialization.XmlEnum("6")]
        Security_Server = 6,
        [System.Xml.Serialization.XmlEnum("7")]
        ISO_Level_1To3_Network_Component = 7,
        [System.Xml.Serialization.XmlEnum("8")]
        ISO_Level_4To6_Operating_Software = 8,
        [System.Xml.Serialization.XmlEnum("9")]
        External_Source_Or_Unknown_Type = 9
    }

    [Flags()]
    public enum AvailabilityStatusCode
    {
        /// <summary>
        /// None is 0, the default value, meaning no status bit is set.
        /// </summary>
        None = 0,
        Approved = 1,
        Deprecated = 2,
        /// <summary>
        /// Approved | Deprecated = 1 | 2 = 3, so All does not include Submitted (4).
        /// </summary>
        All = Approved | Deprecated,
        Submitted = 4
    }

    /// <summary>
    /// Only -1, 0 and 2 are named; a cast of 1 yields an unnamed value.
    /// </summary>
    public enum ErrorSeverityType
    {
        Unknown = -1,
        Warning = 0,
        Error = 2
    }

    /// <summary>
    /// Each member serializes to its numeric text, so 12 is written as "12".
    /// </summary>
    public enum EventOutcomeIndicator
    {
        /// <summary>
        /// success
        /// </summary>
        [System.Xml.Serialization.XmlEnum("0")]
        Success = 0,
        /// <summary>
        /// minor failure
        /// </summary>
        [System.Xml.Serialization.XmlEnum("4")]
        MinorFailure = 4,
        /// <summary>
        /// serious failure
        /// </summary>
        [System.Xml.Serialization.XmlEnum("8")]
        SeriousFailure = 8,
        /// <summary>
        /// major failure
        /// </summary>
        [System.Xml.Serialization.XmlEnum("12")]
        MajorFailure = 12
    }

    /// <summary>
    /// Members take implicit values 0 to 3, so Full (0) is the default.
    /// </summary>
    public enum LicenseTypes
    {
        Full,
        Developer,
        Trial,
        Demo
    }

    /// <summary>
    /// Each member is a distinct power of two from 1 to 4096, so any set of functions fits in one
    /// value and is tested with &amp; or HasFlag.
    /// </summary>
    [Flags()]
    public enum LicensedFunctions
    {
        Viewer = 1,
        Reader = 2,
        Writer = 4,
        Source = 8,
        Consumer = 16,
        Registry = 32,
        Repository = 64,
        ImageSource = 128,
        ImageConsumer = 256,
        PixConsumer = 512,
        Gateway = 1024,
        XDR = 2048,
        Console = 4096
    }

    [Flags()]
    public enum LogLevel
    {
        /// <summary>
        /// 2 &lt;&lt; 14 = 32768, bit 15, well above the detail bits 0 to 7 below.
        /// </summary>
        User = 2 << 14,
        Errors = 1 << 0,
        Warnings = 1 << 1,
        Information = 1 << 2,
        ContentSummary = 1 << 3,
        FullXmlIn = 1 << 4,
        FullXmlOut = 1 << 5,
        TlsSummary = 1 << 6,
        TlsAllBytes = 1 << 7,


        /// <summary>
        /// 65535 sets bits 0 to 15, covering User (32768) and every other member.
        /// </summary>
        All = 65535
    }

    /// <summary>
    /// With no access modifier this enum is internal; members take implicit values 0 upward in
    /// declaration order, so inserting one shifts every later value.
    /// </summary>
    enum QueryField
    {
        DocumentEntryAuthorPerson,
        DocumentEntryPatientId,
        DocumentEntryStatus,
        DocumentEntryClassCodes,
        DocumentEntryTypeCodes,
        DocumentEntryPracticeSettingCodes,
        DocumentEntryCreationTimeFrom,
        DocumentEntryCreationTimeTo,
        DocumentEntryServiceStartTimeFrom,
        DocumentEntryServiceStartTimeTo,
        DocumentEntryServiceStopTimeFrom,
        DocumentEntryServiceStopTimeTo,
        DocumentEntryHealthcareFacilityTypeCodes,
        DocumentEntryEventCodeList,
        DocumentEntryConfidentialityCodes,
        DocumentEntryFormatCodes,
        DocumentEntryReferenceIdList,
        DocumentEntryType,
        SubmissionSetPatientId,
        SubmissionSetStatus,
        SubmissionSetSourceId,
        SubmissionSetSubmissionTimeFrom,
        SubmissionSetSubmissionTimeTo,
        SubmissionSetAuthorPerson,
        SubmissionSetContentType,
        SubmissionSetIntendedRecipient,
        FolderPatientId,
        FolderStatus,
        FolderLastUpdateTimeFrom,
        FolderLastUpdateTimeTo,
        FolderCodeList,
        patientId,
        DocumentEntryEntryUuidOrUniqueId,
        FolderUuidOrUniqueId,
        SubmissionSetEntryUuidOrUniqueId,
        AssociationUUID,
        AssociationTypes,
        HomeCommunityID,
        GenericUUIDs
    }

    /// <summary>
    /// None is -1, so ObjectRef becomes 0 and LeafClass 1.
    /// </summary>
    public enum QueryReturnType
    {
        None = -1,
        ObjectRef,
        LeafClass
    }

    /// <summary>
    /// Query kinds carry explicit values 0 to 15, and None is -1.
    /// </summary>
    public enum QueryType
    {
        None = -1,
        FindDocuments = 0,
        FindSubmissionSets = 1,
        FindFolders = 2,
        GetAll = 3,
        GetDocuments = 4,
        GetFolders = 5,
        GetAssociations = 6,
        GetDocumentsAndAssociations = 7,
        GetSubmissionSets = 8,
        GetSubmissionSetAndContents = 9,
        GetFolderAndContents = 10,
        GetFoldersForDocument = 11,
        GetRelatedDocuments = 12,
        FindDocumentsByReferenceId = 13,
        FindDocumentsForMultiplePatients = 14,
        FindFoldersForMultiplePatients = 15,


        /// <summary>
        /// Subscription kinds start at 256; each later member counts up by one, ending at 262.
        /// </summary>
        SubsriptionFullDocument = 256,
        SubscriptionMinimalDocument,
        SubsriptionFolder,
        SubscriptionSubmissionSet,
        Patient_Independent_SubscriptionFullDocument,
        Patient_Independent_SubscriptionMinimalDocument,
        Patient_Independent_SubscriptionSubmissionSet
    }

    /// <summary>
    /// Unknown is -1, so Success is 0, PartialSuccess 1, Failure 2 and Fault 3.
    /// </summary>
    public enum RegistryResponseStatus
    {
        Unknown = -1,
        Success,
        PartialSuccess,
        Failure,
        Fault
    }

    /// <summary>
    /// Values are implicit from 0, so BadErrorCode is the default and reordering members changes
    /// every stored number.
    /// </summary>
    public enum XdsErrorCode
    {
        BadErrorCode,
        GeneralException,
        XDSMissingDocument,
        XDSMissingDocumentMetadata,
        XDSRegistryNotAvailable,
        XDSRegistryError,
        XDSRepositoryMetadataError,
        XDSRepositoryError,
        XDSRegistryDuplicateUniqueIdInMessage,
        XDSDuplicateUniqueIdInRegistry,
        XDSNonIdenticalHash,
        XDSNonIdenticalSize,
        XDSRegistryBusy,
        XDSRegistryOutOfResources,
        XDSRegistryMetadataError,
        XDSTooManyResults,
        XDSExtraMetadataNotSaved,
        XDSUnknownPatientId,
        XDSPatientIdDoesNotMatch,
        XDSUnknownStoredQuery,
        XDSStoredQueryMissingParam,
        XDSStoredQueryParamNumber,
        XDSSqlError,
        XDSRegistryDeprecatedDocumentError,
        XDSUnknownRepositoryId,
        XDSDocumentUniqueIdError,
        XDSUnknownCommunity,
        XDSResultNotSinglePatient
    }
}
