/*
 * Builds and sends an XDS registry stored query, or "ad hoc query", from a flat set of search
 * criteria, and maps query types to and from the URNs and return-type strings the protocol uses.
 * The static constructor fills the lookup tables before any instance is used. Execute and
 * ExecuteDirect call Build_AdhocQuery, which takes the query URN for QueryType and then asks
 * GetQueryParameters which fields that type uses and which are required. AddQuerySlots then turns
 * each field into a named slot through the AddSlot overloads. Any exception raised along the way,
 * including one for a missing required field, is logged and the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using System.ServiceModel;

namespace XdsObjects
{
    /// <summary>
    /// A stored query request sent to an XDS registry
    /// </summary>
    public class XdsQueryRequest
    {

        /// <summary>
        /// Set to a new random Guid when the instance is created, so each request gets its own
        /// value unless a caller overwrites it through Id.
        /// </summary>
        private Guid m_uniqueId = Guid.NewGuid();

        /// <summary>
        /// A unique identifier of this request
        /// </summary>
        public Guid Id
        {
            get { return m_uniqueId; }
            set { m_uniqueId = value; }
        }

        private string m_queryID;
        public string QueryID
        {
            get { return m_queryID; }
            set { m_queryID = value; }
        }

        /// <summary>
        /// Creates a new query request with approved status filters and empty criteria lists
        /// </summary>
        public XdsQueryRequest()
        {
            // Each of the three status filters starts as Approved, so the required status slots of
            // the Find and GetAll queries are filled without the caller setting them; a caller
            // must set one to None for it to count as empty.
            DocumentEntryStatus = XdsObjects.Enums.AvailabilityStatusCode.Approved;
            SubmissionSetStatus = XdsObjects.Enums.AvailabilityStatusCode.Approved;
            FolderStatus = XdsObjects.Enums.AvailabilityStatusCode.Approved;
            // Starts true and is internal, so outside callers cannot change it; Build_AdhocQuery
            // copies it into ResponseOption for every non-subscription query.
            ReturnComposedObjects = true;
            // These collections start empty rather than null because AddQuerySlots reads Count on
            // the UUID and unique ID lists and enumerates AssociationTypes and the code-set lists
            // directly, with no null checks.
            DocumentEntryClassCodes = new List<XdsCode>();
            DocumentEntryTypeCodes = new List<XdsCode>();
            DocumentEntryPracticeSettingCodes = new List<XdsCode>();
            DocumentEntryHealthcareFacilityTypeCodes = new List<XdsCode>();
            DocumentEntryEventCodeSet = new List<List<XdsCode>>();
            DocumentEntryConfidentialityCodeSet = new List<List<XdsCode>>();
            DocumentEntryFormatCodes = new List<XdsCode>();
            SubmissionSetContentTypeCodes = new List<XdsCode>();
            FolderCodeSet = new List<List<XdsCode>>();
            AssociationTypes = new List<XdsObjects.Enums.AssociationType>();
            AssociationUUID = new XdsObjectRefList();
            UUIDList = new XdsObjectRefList();
            DocumentEntryEntryUUID = new XdsObjectRefList();
            FolderEntryUUID = new XdsObjectRefList();
            DocumentEntryUniqueId = new XdsObjectRefList();
            FolderUniqueId = new XdsObjectRefList();
            // RequestedDocumentEntryTypes, DocumentEntryAuthorPerson,
            // SubmissionSetIntendedRecipients, DocumentEntryReferenceIdList,
            // MultiPatientQueryPatientId and the two submission set references stay null. The
            // AddSlot overloads treat null as empty, so these are simply omitted when optional.
            SubmissionSetSourceId = new XdsMultiString();
            ExtraSlots = new List<XdsSlot>();
        }

        #region Enum Translations
        /// <summary>
        /// Forward and reverse lookups between the QueryType enum and the query URN sent as the
        /// AdhocQuery ID. They are static and filled once by the static constructor, so every
        /// instance shares them.
        /// </summary>
        private static Dictionary<XdsObjects.Enums.QueryType, string> m_translate_queryType = new Dictionary<XdsObjects.Enums.QueryType, string>();
        private static Dictionary<string, XdsObjects.Enums.QueryType> m_translate_queryTypeString = new Dictionary<string, XdsObjects.Enums.QueryType>();

        /// <summary>
        /// All static field initializers, including the two return-type dictionaries declared
        /// further down, run before this body. That is why AddReturnType can use them even though
        /// they appear later in the file. An exception here would make the whole type unusable.
        /// </summary>
        static XdsQueryRequest()
        {
            #region Standard Queries
            // Each standard query type gets its own URN, so for these the forward and reverse
            // lookups are exact inverses.
            AddQueryType(XdsObjects.Enums.QueryType.FindDocuments, "urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d");
            AddQueryType(XdsObjects.Enums.QueryType.FindDocumentsForMultiplePatients, "urn:uuid:3d1bdb10-39a2-11de-89c2-2f44d94eaa9f");
            AddQueryType(XdsObjects.Enums.QueryType.FindDocumentsByReferenceId, "urn:uuid:12941a89-e02e-4be5-967c-ce4bfc8fe492");
            AddQueryType(XdsObjects.Enums.QueryType.FindSubmissionSets, "urn:uuid:f26abbcb-ac74-4422-8a30-edb644bbc1a9");
            AddQueryType(XdsObjects.Enums.QueryType.FindFolders, "urn:uuid:958f3006-baad-4929-a4de-ff1114824431");
            AddQueryType(XdsObjects.Enums.QueryType.FindFoldersForMultiplePatients, "urn:uuid:50d3f5ac-39a2-11de-a1ca-b366239e58df");
            AddQueryType(XdsObjects.Enums.QueryType.GetAll, "urn:uuid:10b545ea-725c-446d-9b95-8aeb444eddf3");
            AddQueryType(XdsObjects.Enums.QueryType.GetDocuments, "urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4");
            AddQueryType(XdsObjects.Enums.QueryType.GetFolders, "urn:uuid:5737b14c-8a1a-4539-b659-e03a34a5e1e4");
            AddQueryType(XdsObjects.Enums.QueryType.GetAssociations, "urn:uuid:a7ae438b-4bc2-4642-93e9-be891f7bb155");
            AddQueryType(XdsObjects.Enums.QueryType.GetDocumentsAndAssociations, "urn:uuid:bab9529a-4a10-40b3-a01f-f68a615d247a");
            AddQueryType(XdsObjects.Enums.QueryType.GetSubmissionSets, "urn:uuid:51224314-5390-4169-9b91-b1980040715a");
            AddQueryType(XdsObjects.Enums.QueryType.GetSubmissionSetAndContents, "urn:uuid:e8e3cb2c-e39c-46b9-99e4-c12f57260b83");
            AddQueryType(XdsObjects.Enums.QueryType.GetFolderAndContents, "urn:uuid:b909a503-523d-4517-8acf-8e5834dfc4c7");
            AddQueryType(XdsObjects.Enums.QueryType.GetFoldersForDocument, "urn:uuid:10cae35a-c7f9-4cf5-b61e-fc3278ffb578");
            AddQueryType(XdsObjects.Enums.QueryType.GetRelatedDocuments, "urn:uuid:d90e5407-b356-4d91-a89f-873917b4b0e6");
            #endregion

            #region Subscriptions
            // Full and minimal subscriptions share one URN, as do the two patient-independent
            // document subscriptions. The reverse map therefore keeps only the type registered
            // last for each shared URN, for example SubscriptionMinimalDocument. The return-type
            // string is what tells the two apart.
            AddQueryType(XdsObjects.Enums.QueryType.SubsriptionFullDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddQueryType(XdsObjects.Enums.QueryType.SubscriptionMinimalDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddQueryType(XdsObjects.Enums.QueryType.SubsriptionFolder, "urn:uuid:9376254e-da05-41f5-9af3-ac56d63d8ebd");
            AddQueryType(XdsObjects.Enums.QueryType.SubscriptionSubmissionSet, "urn:uuid:fbede94e-dbdc-4f6b-bc1f-d730e677cece");
            // Patient Independant (no patient ID in the query)
            AddQueryType(XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionFullDocument, "urn:uuid:742790e0-aba6-43d6-9f1f-e43ed9790b79");
            AddQueryType(XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionMinimalDocument, "urn:uuid:742790e0-aba6-43d6-9f1f-e43ed9790b79");
            AddQueryType(XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionSubmissionSet, "urn:uuid:868cad3d-ec09-4565-b66c-1be10d034399");
            #endregion

            #region Subscription Query Types
            // Only the four patient-bound subscription types are registered here. The
            // patient-independent ones are handled by the switch in
            // Translate_ReturnType_to_String, so their strings map back to the patient-bound
            // types.
            AddReturnType(XdsObjects.Enums.QueryType.SubsriptionFullDocument, "ihe:FullDocumentEntry");
            AddReturnType(XdsObjects.Enums.QueryType.SubscriptionMinimalDocument, "ihe:MinimalDocumentEntry");
            AddReturnType(XdsObjects.Enums.QueryType.SubsriptionFolder, "ihe:FolderMetadata");
            AddReturnType(XdsObjects.Enums.QueryType.SubscriptionSubmissionSet, "ihe:SubmissionSetMetadata");
            #endregion
        }

        /// <summary>
        /// Translates a QueryType (enum) to String for URN (slot part)
        /// </summary>
        /// <param name="queryType">A QueryType Enum</param>
        /// <returns>A string representation</returns>
        internal static string Translate_to_String(XdsObjects.Enums.QueryType queryType)
        {
            // Uses the dictionary indexer, so a QueryType with no AddQueryType registration raises
            // KeyNotFoundException. Build_AdhocQuery calls this first, so an unregistered type
            // fails before any slot is built.
            return m_translate_queryType[queryType];
        }
        /// <summary>
        /// Translates a String to a QueryType (enum) for URN (slot part)
        /// </summary>
        /// <param name="queryType">A String representation of QueryType</param>
        /// <returns>A QueryType Enum</returns>
        internal static XdsObjects.Enums.QueryType Translate_to_QueryType(string queryType)
        {
            // Throws KeyNotFoundException for an unknown URN. For a URN shared by two types, it
            // returns whichever type AddQueryType registered last.
            return m_translate_queryTypeString[queryType];
        }

        /// <summary>
        /// Hold only the pairs added by AddReturnType, so each return-type string maps back to
        /// exactly one patient-bound subscription type.
        /// </summary>
        private static Dictionary<XdsObjects.Enums.QueryType, string> m_translate_queryReturnType = new Dictionary<XdsObjects.Enums.QueryType, string>();
        private static Dictionary<string, XdsObjects.Enums.QueryType> m_translate_queryReturnTypeString = new Dictionary<string, XdsObjects.Enums.QueryType>();


        /// <summary>
        /// Translates a subscription return type string to a QueryType (enum)
        /// </summary>
        /// <param name="queryType">A String representation of the return type</param>
        /// <returns>A QueryType Enum</returns>
        internal static XdsObjects.Enums.QueryType Translate_ReturnType_to_QueryType(string queryType)
        {
            // Because patient-independent types are never registered here, "ihe:FullDocumentEntry"
            // maps back to SubsriptionFullDocument even if the query was patient-independent. An
            // unregistered string throws KeyNotFoundException.
            return m_translate_queryReturnTypeString[queryType];
        }


        /// <summary>
        /// Translates a QueryType (enum) to the subscription return type string
        /// </summary>
        /// <param name="queryType">A QueryType Enum</param>
        /// <returns>A string representation</returns>
        internal static string Translate_ReturnType_to_String(XdsObjects.Enums.QueryType queryType)
        {
            // The three patient-independent types are answered here because they have no entry in
            // m_translate_queryReturnType. They reuse the strings of their patient-bound
            // counterparts.
            switch (queryType)
            {
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionMinimalDocument: return "ihe:MinimalDocumentEntry";
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionFullDocument: return "ihe:FullDocumentEntry";
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionSubmissionSet: return "ihe:SubmissionSetMetadata";
                // Any other type goes to the dictionary, so a standard query type, or a
                // subscription type with no return type registered, raises KeyNotFoundException.
                default: return m_translate_queryReturnType[queryType];
            }
        }

        /// <summary>
        /// Adds a translation between the internal query type (enum) and the query URN
        /// </summary>
        /// <param name="queryType">A query type enum</param>
        /// <param name="urn">A string representation of the query type</param>
        private static void AddQueryType(XdsObjects.Enums.QueryType queryType, string urn)
        {
            // Add throws on a duplicate enum value, so each query type can be registered only
            // once.
            m_translate_queryType.Add(queryType, urn);
            // The indexer is used instead of Add because several subscription types share a URN.
            // Add would throw on the second registration, while the indexer silently keeps the
            // later type.
            m_translate_queryTypeString[urn] = queryType;
        }

        /// <summary>
        /// Adds a translation between the internal query type (enum) and the subscription return type string
        /// </summary>
        /// <param name="queryType">A query type enum</param>
        /// <param name="returnType">A string representation of the return type</param>
        private static void AddReturnType(XdsObjects.Enums.QueryType queryType, string returnType)
        {
            // Both directions use Add, so every query type and every return-type string must be
            // unique; a duplicate of either throws during static initialization.
            m_translate_queryReturnType.Add(queryType, returnType);
            m_translate_queryReturnTypeString.Add(returnType, queryType);
        }
        #endregion

        /// <summary>
        /// Like the other criteria below, this is a plain field behind a property with no
        /// validation; its value is read only when AddQuerySlots builds the query.
        /// </summary>
        private List<XdsCode> m_documentEntryClassCodes;
        /// <summary>
        /// A List of class codes to match
        /// </summary>
        public List<XdsCode> DocumentEntryClassCodes
        {
            get { return m_documentEntryClassCodes; }
            set { m_documentEntryClassCodes = value; }
        }

        private List<XdsCode> m_documentEntryTypeCodes;
        /// <summary>
        /// A list of type codes to match
        /// </summary>
        public List<XdsCode> DocumentEntryTypeCodes
        {
            get { return m_documentEntryTypeCodes; }
            set { m_documentEntryTypeCodes = value; }
        }

        private List<XdsCode> m_documentEntryPracticeSettingCodes;
        /// <summary>
        /// A list of practice setting codes to match
        /// </summary>
        public List<XdsCode> DocumentEntryPracticeSettingCodes
        {
            get { return m_documentEntryPracticeSettingCodes; }
            set { m_documentEntryPracticeSettingCodes = value; }
        }

        /// <summary>
        /// Despite its field name, this holds RequestedDocumentEntryTypes and is sent as the
        /// $XDSDocumentEntryType slot. It starts null, so it is left out unless set.
        /// </summary>
        private XdsMultiString m_messageType;
        /// <summary>
        /// The document entry types to match
        /// </summary>
        public XdsMultiString RequestedDocumentEntryTypes
        {
            get { return m_messageType; }
            set { m_messageType = value; }
        }

        /// <summary>
        /// Each nullable time bound is left out of the query when null. When set, it is converted
        /// to UTC and formatted to 14 digits by the DateTime AddSlot overload.
        /// </summary>
        private DateTime? m_documentEntryCreationTimeFrom;
        /// <summary>
        /// The lower bound of the document entry creation time to match
        /// </summary>
        public DateTime? DocumentEntryCreationTimeFrom
        {
            get { return m_documentEntryCreationTimeFrom; }
            set { m_documentEntryCreationTimeFrom = value; }
        }

        private DateTime? m_documentEntryCreationTimeTo;
        /// <summary>
        /// The upper bound of the document entry creation time to match
        /// </summary>
        public DateTime? DocumentEntryCreationTimeTo
        {
            get { return m_documentEntryCreationTimeTo; }
            set { m_documentEntryCreationTimeTo = value; }
        }

        private DateTime? m_documentEntryServiceStartTimeFrom;
        /// <summary>
        /// The lower bound of the document entry service start time to match
        /// </summary>
        public DateTime? DocumentEntryServiceStartTimeFrom
        {
            get { return m_documentEntryServiceStartTimeFrom; }
            set { m_documentEntryServiceStartTimeFrom = value; }
        }

        private DateTime? m_documentEntryServiceStartTimeTo;
        /// <summary>
        /// The upper bound of the document entry service start time to match
        /// </summary>
        public DateTime? DocumentEntryServiceStartTimeTo
        {
            get { return m_documentEntryServiceStartTimeTo; }
            set { m_documentEntryServiceStartTimeTo = value; }
        }

        private DateTime? m_documentEntryServiceStopTimeFrom;
        /// <summary>
        /// The lower bound of the document entry service stop time to match
        /// </summary>
        public DateTime? DocumentEntryServiceStopTimeFrom
        {
            get { return m_documentEntryServiceStopTimeFrom; }
            set { m_documentEntryServiceStopTimeFrom = value; }
        }

        private DateTime? m_documentEntryServiceStopTimeTo;
        /// <summary>
        /// The upper bound of the document entry service stop time to match
        /// </summary>
        public DateTime? DocumentEntryServiceStopTimeTo
        {
            get { return m_documentEntryServiceStopTimeTo; }
            set { m_documentEntryServiceStopTimeTo = value; }
        }

        private List<XdsCode> m_documentEntryHealtcareFacilityTypeCodes;
        /// <summary>
        /// A list of healthcare facility type codes to match
        /// </summary>
        public List<XdsCode> DocumentEntryHealthcareFacilityTypeCodes
        {
            get { return m_documentEntryHealtcareFacilityTypeCodes; }
            set { m_documentEntryHealtcareFacilityTypeCodes = value; }
        }

        /// <summary>
        /// Each inner list becomes a separate $XDSDocumentEntryEventCodeList slot with the same
        /// name, so an outer list of two inner lists produces two slots.
        /// </summary>
        private List<List<XdsCode>> m_documentEntryEventCodes;
        /// <summary>
        /// A list of lists of event codes.  eg: (X and Y) or (z)
        /// </summary>
        public List<List<XdsCode>> DocumentEntryEventCodeSet
        {
            get { return m_documentEntryEventCodes; }
            set { m_documentEntryEventCodes = value; }
        }

        private List<List<XdsCode>> m_documentEntryConfidentialityCodeSet;
        /// <summary>
        /// A list of lists of confidentiality codes.  eg: (X and Y) or (z)
        /// </summary>
        public List<List<XdsCode>> DocumentEntryConfidentialityCodeSet
        {
            get { return m_documentEntryConfidentialityCodeSet; }
            set { m_documentEntryConfidentialityCodeSet = value; }
        }

        private List<XdsCode> m_documentEntryFormatCodes;
        /// <summary>
        /// A list of format codes to match
        /// </summary>
        public List<XdsCode> DocumentEntryFormatCodes
        {
            get { return m_documentEntryFormatCodes; }
            set { m_documentEntryFormatCodes = value; }
        }

        /// <summary>
        /// Used together with DocumentEntryUniqueId. For the queries that use them, exactly one of
        /// the two lists must have entries, or AddQuerySlots throws.
        /// </summary>
        private XdsObjectRefList m_documentEntryEntryUuid;
        /// <summary>
        /// A list of document entry IDs to match
        /// </summary>
        public XdsObjectRefList DocumentEntryEntryUUID
        {
            get { return m_documentEntryEntryUuid; }
            set { m_documentEntryEntryUuid = value; }
        }

        /// <summary>
        /// Starts null and is only sent when it has at least one string; it is never required by
        /// any query type in GetQueryParameters.
        /// </summary>
        private XdsMultiString m_documentEntryAuthorPerson;
        /// <summary>
        /// A list of document entry author persons to match
        /// </summary>
        public XdsMultiString DocumentEntryAuthorPerson
        {
            get { return m_documentEntryAuthorPerson; }
            set { m_documentEntryAuthorPerson = value; }
        }

        private XdsObjectRefList m_documentEntryUniqueID;
        /// <summary>
        /// A list of document entry uniqueIDs to match
        /// </summary>
        public XdsObjectRefList DocumentEntryUniqueId
        {
            get { return m_documentEntryUniqueID; }
            set { m_documentEntryUniqueID = value; }
        }

        /// <summary>
        /// A single reference rather than a list. For GetSubmissionSetAndContents, exactly one of
        /// this and SubmissionSetUniqueId must have a non-empty UUID.
        /// </summary>
        private XdsObjectRef m_submissionSetEntryUuid;
        /// <summary>
        /// The UUID (entry) of the submission set to match
        /// </summary>
        public XdsObjectRef SubmissionSetEntryUUID
        {
            get { return m_submissionSetEntryUuid; }
            set { m_submissionSetEntryUuid = value; }
        }

        private XdsObjectRef m_submissionSetUniqueId;
        /// <summary>
        /// The uniqueID (entry) of the submission set to match
        /// </summary>
        public XdsObjectRef SubmissionSetUniqueId
        {
            get { return m_submissionSetUniqueId; }
            set { m_submissionSetUniqueId = value; }
        }

        /// <summary>
        /// Treated as a set of flags: the status AddSlot overload emits one status value for each
        /// set bit, so several statuses can be matched in one slot.
        /// </summary>
        private XdsObjects.Enums.AvailabilityStatusCode m_submissionSetStatus;
        /// <summary>
        /// The status of the submission set(s) to match (eg. Approved, Deprecated)
        /// </summary>
        public XdsObjects.Enums.AvailabilityStatusCode SubmissionSetStatus
        {
            get { return m_submissionSetStatus; }
            set { m_submissionSetStatus = value; }
        }

        private XdsMultiString m_submissionSetSourceId;
        /// <summary>
        /// A list of submission sets source IDs to match
        /// </summary>
        public XdsMultiString SubmissionSetSourceId
        {
            get { return m_submissionSetSourceId; }
            set { m_submissionSetSourceId = value; }
        }

        private DateTime? m_submissionSetSubmissionTimeFrom;
        /// <summary>
        /// The submission set submission from time to match 
        /// </summary>
        public DateTime? SubmissionSetSubmissionTimeFrom
        {
            get { return m_submissionSetSubmissionTimeFrom; }
            set { m_submissionSetSubmissionTimeFrom = value; }
        }

        private DateTime? m_submissionSetSubmissionTimeTo;
        /// <summary>
        /// The submission set submission to time to match 
        /// </summary>
        public DateTime? SubmissionSetSubmissionTimeTo
        {
            get { return m_submissionSetSubmissionTimeTo; }
            set { m_submissionSetSubmissionTimeTo = value; }
        }

        /// <summary>
        /// A single string rather than a multi-string, sent as a one-value slot through the string
        /// AddSlot overload when not empty.
        /// </summary>
        private string m_submissionSetAuthorPerson;
        /// <summary>
        /// The submission set author person to match 
        /// </summary>
        public string SubmissionSetAuthorPerson
        {
            get { return m_submissionSetAuthorPerson; }
            set { m_submissionSetAuthorPerson = value; }
        }

        private List<XdsCode> m_submissionSetContentTypeCodes;
        /// <summary>
        /// A list of content type codes which are to match
        /// </summary>
        public List<XdsCode> SubmissionSetContentTypeCodes
        {
            get { return m_submissionSetContentTypeCodes; }
            set { m_submissionSetContentTypeCodes = value; }
        }

        private XdsMultiString m_submissionSetIntendedRecipients;
        /// <summary>
        /// The submission set intended recipients to match 
        /// </summary>
        public XdsMultiString SubmissionSetIntendedRecipients
        {
            get { return m_submissionSetIntendedRecipients; }
            set { m_submissionSetIntendedRecipients = value; }
        }

        /// <summary>
        /// Works as a pair with FolderUniqueId. GetFolders and GetFolderAndContents require exactly
        /// one of the two lists to be non-empty, and GetFolderAndContents sends only its first
        /// entry.
        /// </summary>
        private XdsObjectRefList m_folderEntryUuid;
        /// <summary>
        /// A list of folder entry UUIDs to match
        /// </summary>
        public XdsObjectRefList FolderEntryUUID
        {
            get { return m_folderEntryUuid; }
            set { m_folderEntryUuid = value; }
        }

        private XdsObjectRefList m_folderUniqueId;
        /// <summary>
        /// A list of folder uniqueIDs to match
        /// </summary>
        public XdsObjectRefList FolderUniqueId
        {
            get { return m_folderUniqueId; }
            set { m_folderUniqueId = value; }
        }

        private DateTime? m_folderLastUdateTimeFrom;
        /// <summary>
        /// The folder update time from value to match 
        /// </summary>
        public DateTime? FolderLastUpdateTimeFrom
        {
            get { return m_folderLastUdateTimeFrom; }
            set { m_folderLastUdateTimeFrom = value; }
        }

        private DateTime? m_folderLastUpdateTimeTo;
        /// <summary>
        /// The folder update time to value to match 
        /// </summary>
        public DateTime? FolderLastUpdateTimeTo
        {
            get { return m_folderLastUpdateTimeTo; }
            set { m_folderLastUpdateTimeTo = value; }
        }

        /// <summary>
        /// Required for FindDocumentsByReferenceId, so leaving it null or empty there makes the
        /// build throw; it is optional for patient-bound subscriptions.
        /// </summary>
        private XdsMultiString m_documentEntryReferenceIdList;
        /// <summary>
        /// The document entry reference IDs to match (eg. OID^Extension)
        /// </summary>
        public XdsMultiString DocumentEntryReferenceIdList
        {
            get { return m_documentEntryReferenceIdList; }
            set { m_documentEntryReferenceIdList = value; }
        }

        /// <summary>
        /// Each inner list is sent as its own $XDSFolderCodeList slot, in the same way as the
        /// document entry code sets.
        /// </summary>
        private List<List<XdsCode>> m_folderCodeSet;
        /// <summary>
        /// The folder codes to match
        /// </summary>
        public List<List<XdsCode>> FolderCodeSet
        {
            get { return m_folderCodeSet; }
            set { m_folderCodeSet = value; }
        }

        private XdsObjects.Enums.AvailabilityStatusCode m_folderStatus;
        /// <summary>
        /// The folder status to match (eg. Approved, Deprecated)
        /// </summary>
        public XdsObjects.Enums.AvailabilityStatusCode FolderStatus
        {
            get { return m_folderStatus; }
            set { m_folderStatus = value; }
        }

        private XdsObjects.Enums.AvailabilityStatusCode m_documentEntryStatus;
        /// <summary>
        /// The document entry status to match (enum)
        /// </summary>
        public XdsObjects.Enums.AvailabilityStatusCode DocumentEntryStatus
        {
            get { return m_documentEntryStatus; }
            set { m_documentEntryStatus = value; }
        }

        /// <summary>
        /// Copied into ResponseOption.returnType only for non-subscription queries. It is not set
        /// in the constructor, so it holds the enum's zero value until assigned.
        /// </summary>
        private XdsObjects.Enums.QueryReturnType m_queryReturnType;
        /// <summary>
        /// The type of data to return (eg. Leaf, ObjectRef)
        /// </summary>
        public XdsObjects.Enums.QueryReturnType QueryReturnType
        {
            get { return m_queryReturnType; }
            set { m_queryReturnType = value; }
        }

        /// <summary>
        /// This single value selects the URN, the field list in GetQueryParameters and whether
        /// IsSubscriptionQuery is true. Changing it changes which of the other properties are sent
        /// at all.
        /// </summary>
        private XdsObjects.Enums.QueryType m_queryType;
        /// <summary>
        /// The query type (eg. FindDocuments, GetFolders)
        /// </summary>
        public XdsObjects.Enums.QueryType QueryType
        {
            get { return m_queryType; }
            set { m_queryType = value; }
        }

        /// <summary>
        /// Internal only; Build_AdhocQuery sends it as ResponseOption.returnComposedObjects unless
        /// the query is a subscription.
        /// </summary>
        private bool m_returnComposedObjects;
        /// <summary>
        /// A flag indicating whether the query should return composed objects
        /// </summary>
        internal bool ReturnComposedObjects
        {
            get { return m_returnComposedObjects; }
            set { m_returnComposedObjects = value; }
        }

        /// <summary>
        /// Never sent as a slot. Build_AdhocQuery copies it to AdhocQuery.home, and only when it is
        /// not null or empty.
        /// </summary>
        private string m_homeCommunityID;
        /// <summary>
        /// The Home Community ID (eg. urn:oid:1.2.3.4)
        /// </summary>
        public string HomeCommunityID
        {
            get { return m_homeCommunityID; }
            set { m_homeCommunityID = value; }
        }

        /// <summary>
        /// Sent under different slot names depending on the field being built:
        /// $XDSDocumentEntryPatientId, $XDSSubmissionSetPatientId, $XDSFolderPatientId or
        /// $patientId. Only the document entry field passes it through PixQuery when the domain has
        /// a PixManager.
        /// </summary>
        private string m_patientId;
        /// <summary>
        /// The patient identifier to query for (eg. ID^^^&amp;1.2.3.4)
        /// </summary>
        public string PatientId
        {
            get { return m_patientId; }
            set { m_patientId = value; }
        }

        /// <summary>
        /// Used instead of PatientId only for FindDocumentsForMultiplePatients and
        /// FindFoldersForMultiplePatients. For the folder query it is required, so a null or empty
        /// value throws.
        /// </summary>
        private XdsMultiString m_multiPatientQueryPatientId;
        /// <summary>
        /// A list of patients to query for in a multiple patient query
        /// </summary>
        public XdsMultiString MultiPatientQueryPatientId
        {
            get { return m_multiPatientQueryPatientId; }
            set { m_multiPatientQueryPatientId = value; }
        }

        /// <summary>
        /// Each enum value is turned into its XML string by EnumHelper.ToXmlString when the
        /// $AssociationTypes slot is built; GetRelatedDocuments requires at least one.
        /// </summary>
        private List<XdsObjects.Enums.AssociationType> m_associationTypes;
        public List<XdsObjects.Enums.AssociationType> AssociationTypes
        {
            get { return m_associationTypes; }
            set { m_associationTypes = value; }
        }

        /// <summary>
        /// Sent as a $uuid slot with required forced to false, so an empty list never throws.
        /// </summary>
        private XdsObjectRefList m_associationUuid;
        /// <summary>
        /// The Association UUID (if known)
        /// </summary>
        public XdsObjectRefList AssociationUUID
        {
            get { return m_associationUuid; }
            set { m_associationUuid = value; }
        }

        private List<XdsSlot> m_extraSlots;
        /// <summary>
        /// Extra slots are included in the query, use with caution.  No error checking is performed
        /// </summary>
        public List<XdsSlot> ExtraSlots
        {
            get { return m_extraSlots; }
            set { m_extraSlots = value; }
        }

        /// <summary>
        /// Used for GetAssociations and GetSubmissionSets, where GetQueryParameters marks it as
        /// required, so an empty list makes the build throw.
        /// </summary>
        private XdsObjectRefList m_uuidList;
        /// <summary>
        /// The generic UUIDs to match (for GetAssociations and GetSubmissionSets queries).
        /// </summary>
        public XdsObjectRefList UUIDList
        {
            get { return m_uuidList; }
            set { m_uuidList = value; }
        }

        #region Static Builder

        /// <summary>
        /// Builds the query and sends it to the registry of the domain
        /// </summary>
        /// <param name="domain">The XdsDomain on which to base the query</param>
        /// <param name="validate">If true the query is sent for validation</param>
        /// <returns>The query response, or null if the query failed</returns>
        internal XdsQueryResponse Execute(XdsDomain domain, bool validate)
        {
            // Stays null unless both the build and the registry call succeed, so null is how every
            // failure reaches the caller.
            XdsQueryResponse myResponse = null;
            AdhocQueryResponse ao = null;
            AdhocQueryRequest aq = null;

            try
            {
                // Subscription types are rejected here; the message goes to the catch below, so
                // the caller sees only a null result and a log entry.
                if (IsSubscriptionQuery() == true)
                    throw new Exception("Invalid Query type for standard query : " + QueryType.ToString() + " (only valid for Subscription");

                // Can throw for a missing required field, a broken exactly-one rule or an
                // unregistered type, before any registry call is made.
                aq = this.Build_AdhocQuery(domain);

                // Both branches send the same built request to the domain's Registry; validate
                // only chooses Validate instead of ExecuteAdhocQuery.
                if (validate == true)
                {
                    ao = domain.Registry.Validate(aq);
                }
                else
                {
                    ao = domain.Registry.ExecuteAdhocQuery(aq);
                }
                // The raw response is wrapped together with the domain and its
                // StructureIncomingSubmissionSet setting, so the domain's configuration also
                // shapes the result.
                myResponse = new XdsQueryResponse(ao, domain.StructureIncomingSubmissionSet, domain);
            }
            catch (System.Exception e)
            {
                // Only the exception message is logged and the exception is not rethrown, so the
                // stack trace and exception type are lost to the caller.
                XdsGlobal.Log(e.Message);
            }
            return myResponse;
        }

        /// <summary>
        /// Builds the query and sends it directly to the registry endpoint of the domain
        /// </summary>
        /// <param name="domain">The XdsDomain on which to base the query</param>
        /// <returns>The query response, or null if the query failed</returns>
        internal XdsQueryResponse ExecuteDirect(XdsDomain domain)
        {
            // Unlike Execute, there is no IsSubscriptionQuery check; any type registered in the
            // URN table is built and sent.
            XdsQueryResponse myResponse = null;
            AdhocQueryRequest aq;

            try
            {
                // set it up as a structured request (to convert to protocol)
                aq = Build_AdhocQuery(domain);

                // make the call (direct)
                XdsDirectRegistry direct_registry = new XdsDirectRegistry(domain.RegistryEndpoint, false, domain);

                // A new XdsDirectRegistry is created for each call from domain.RegistryEndpoint
                // instead of using domain.Registry. Any failure in it is caught below and yields
                // null.
                myResponse = new XdsQueryResponse(direct_registry.ExecuteAdhocQuery(aq), domain.StructureIncomingSubmissionSet, domain);
            }
            catch (System.Exception e)
            {
                XdsGlobal.Log(e.Message);
            }
            return myResponse;
        }

        /// <summary>
        /// Returns an AdhocQuery which represents the query request
        /// </summary>
        /// <param name="domain">The XdsDomain to build the AdhocQuery for</param>
        /// <returns>An AdhocQuery which represents the query request</returns>
        internal AdhocQueryRequest Build_AdhocQuery(XdsDomain domain)
        {

            // The order below matters: the ID is set first, so an unregistered type fails at once,
            // and query slots come before extra slots.
            AdhocQueryRequest myQuery = new AdhocQueryRequest();

            // The AdhocQuery ID is the URN for QueryType; the separate QueryID string is not
            // consulted here.
            myQuery.AdhocQuery.ID = Translate_to_String(QueryType);

            // GetQueryParameters throws NotImplementedException for a type it does not list, and
            // the AddSlot overloads throw for empty required fields, so this call is where most
            // build failures arise.
            AddQuerySlots(myQuery, this.GetQueryParameters(), domain);

            // Extra slots are appended after the generated ones, so a name that is already present
            // ends up in the query twice.
            AddExtraSlots(myQuery);

            // For subscription types ResponseOption is set to null instead of filled, so
            // QueryReturnType and ReturnComposedObjects have no effect on subscriptions.
            if (this.IsSubscriptionQuery() == false)
            {
                myQuery.ResponseOption.returnType = QueryReturnType;
                myQuery.ResponseOption.returnComposedObjects = ReturnComposedObjects;
            }
            else
            {
                myQuery.ResponseOption = null;
            }

            // Set only when non-empty, so an empty string leaves the home attribute as the request
            // object created it.
            if (string.IsNullOrEmpty(HomeCommunityID) == false)
                myQuery.AdhocQuery.home = HomeCommunityID;

            return myQuery;
        }

        /// <summary>
        /// Creates a new Slot; throws if a required parameter has no value
        /// </summary>
        /// <param name="name">The slot name</param>
        /// <param name="isEmpty">True if the parameter has no value</param>
        /// <param name="required">True if the parameter is required</param>
        /// <param name="field">The query field the slot is created for</param>
        /// <returns>A new empty slot</returns>
        internal Slot CreateSlot(string name, bool isEmpty, bool required, XdsObjects.Enums.QueryField field)
        {
            // Throws only for the empty-and-required combination. Empty optional fields get a slot
            // object that the caller then discards. The message names the field and the query
            // type, for example DocumentEntryPatientId and FindDocuments.
            if (isEmpty == true && required == true)
                throw new Exception("Required parameter : " + field.ToString() + " is missing for QueryType : " + QueryType.ToString());

            // The slot holds no values yet; each AddSlot overload fills it and adds it to the
            // query only after this check passes.
            return new Slot(name);
        }

        internal void AddExtraSlots(AdhocQueryRequest query)
        {
            // A null or empty ExtraSlots adds nothing. Otherwise each XdsSlot is copied into a
            // protocol Slot from its Name and AllValues, in list order.
            if (ExtraSlots != null && ExtraSlots.Any() == true)
            {
                foreach (XdsSlot mySlot in ExtraSlots)
                {
                    query.AdhocQuery.Slots.Add(new Slot(mySlot.Name, mySlot.AllValues));
                }
                return;
            }

            return;
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, string value, bool required)
        {
            // Null and the empty string both count as empty.
            bool isEmpty = string.IsNullOrEmpty(value);

            // CreateSlot runs before the empty check so that the required-field check is enforced
            // first; an empty optional value returns without touching the query.
            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            mySlot.AddValues(value);
            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, IEnumerable<XdsCode> value, bool required)
        {
            // Count() from LINQ enumerates the sequence, so any IEnumerable works; a null or
            // zero-length sequence counts as empty.
            bool isEmpty = value == null || value.Count() == 0;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            mySlot.AddValues(value);
            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, IEnumerable<List<XdsCode>> value, bool required)
        {
            // The required flag is ignored and each inner list is added as optional. An empty
            // outer list therefore adds nothing and never throws, while a null outer list throws
            // NullReferenceException when enumerated.
            foreach (List<XdsCode> myList in value)
            {
                // Calls the XdsCode-list overload once per inner list, so the slots share one name
                // and appear in the same order as the inner lists; an empty inner list is skipped.
                AddSlot(query, field, name, myList, false);
            }
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, DateTime? value, bool required)
        {
            string timeString = null;
            // A null DateTime? counts as empty, so optional time bounds are omitted and required
            // ones throw.
            bool isEmpty = !value.HasValue;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            // ToUniversalTime treats a value of unspecified kind as local time. The format yields
            // 14 digits: a four-digit year, then two digits each for month, day, hour, minute and
            // second, so 09:05:03 UTC ends in "090503".
            timeString = value.Value.ToUniversalTime().ToString("yyyyMMddHHmmss");

            // When the global flag is true the string goes through AddValues, the same path as
            // other slot types; when it is false it is put straight into ValueList, bypassing
            // AddValues.
            if (XdsGlobal.UseQuotesForDateTimeInQueries == true)
            {
                mySlot.AddValues(timeString);
            }
            else
            {
                mySlot.ValueList.Add(timeString);
            }

            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, XdsObjectRef value, bool required)
        {
            // A reference with a null or empty UUID counts as empty, just like a null reference.
            bool isEmpty = value == null || string.IsNullOrEmpty(value.UUID) == true;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            // Only the reference's UUID is sent, as a single value.
            mySlot.AddValues(value.UUID);
            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, XdsObjectRefList value, bool required)
        {
            // Empty means null or no entries, judged by Count.
            bool isEmpty = value == null || value.Count == 0;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            // The whole list is sent through StringList, so every entry becomes a value of this
            // one slot.
            mySlot.AddValues(value.StringList());
            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, XdsMultiString value, bool required)
        {
            // A multi-string counts as empty when it is null or its Strings collection has no
            // items.
            bool isEmpty = value == null || value.Strings.Count == 0;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            mySlot.AddValues(value.Strings);
            query.AdhocQuery.Slots.Add(mySlot);
        }

        internal void AddSlot(AdhocQueryRequest query, XdsObjects.Enums.QueryField field, string name, XdsObjects.Enums.AvailabilityStatusCode value, bool required)
        {
            // Only the None value counts as empty; any other value, even one with no known flags,
            // goes on to the bit loop.
            bool isEmpty = value == XdsObjects.Enums.AvailabilityStatusCode.None;

            Slot mySlot = CreateSlot(name, isEmpty, required, field);
            if (isEmpty == true)
                return;

            // Tests the lowest 16 bits one at a time, so flags above bit 15 never produce values;
            // a value with only such bits yields a slot with no values.
            for (int bit = 0; bit < 16; bit++)
            {
                // Builds the single-flag value for this bit position, for example 1 << 2 gives 4.
                XdsObjects.Enums.AvailabilityStatusCode status = (XdsObjects.Enums.AvailabilityStatusCode)(1 << bit);

                // With value set to 5, bits 0 and 2 pass this test and two status values are
                // added, in order of bit position.
                if (((int)value & (int)status) > 0)
                {
                    // The value is the ebXML status prefix followed by the enum name of the single
                    // flag, so the enum member names must match the status names the registry
                    // expects.
                    mySlot.AddValues(new string[] { "urn:oasis:names:tc:ebxml-regrep:StatusType:" + status.ToString() });
                }
            }

            // Added once, after all set flags have been appended as values of the same slot.
            query.AdhocQuery.Slots.Add(mySlot);
        }

        /// <summary>
        /// Adds the slots for the query fields of the query type to the query request
        /// </summary>
        /// <param name="query">The Adhoc Query to add to</param>
        /// <param name="parameters">The query fields of the query type</param>
        /// <param name="domain">The XdsDomain issuing the query</param>
        private void AddQuerySlots(AdhocQueryRequest query, QueryParameter[] parameters, XdsDomain domain)
        {
            // Iterates the parameters in array order and appends slots in that order. Any throw
            // stops the build partway, but the half-built request is discarded by the caller.
            foreach (QueryParameter parameter in parameters)
            {
                switch (parameter.Field)
                {
                    case XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryAuthorPerson", DocumentEntryAuthorPerson, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryPatientId:
                        // For this multi-patient query the list of patient IDs is used and
                        // required is forced to false, so the query may go out with no patient
                        // slot.
                        if (QueryType == XdsObjects.Enums.QueryType.FindDocumentsForMultiplePatients)
                        {
                            AddSlot(query, parameter.Field, "$XDSDocumentEntryPatientId", MultiPatientQueryPatientId, false);
                        }
                        else
                        {
                            string patientId;

                            // When the domain has a PixManager, the ID sent is whatever
                            // PixQuery.GetID returns for PatientId and domain.XdsDomainRoot;
                            // otherwise PatientId is sent as is.
                            if (domain.PixManager != null)
                            {
                                patientId = PixQuery.GetID(domain, domain.XdsDomainRoot, PatientId);
                            }
                            else
                            {
                                patientId = PatientId;
                            }

                            // For FindDocuments, FindDocumentsByReferenceId and the patient-bound
                            // subscriptions this field is required, so a null or empty result
                            // throws.
                            AddSlot(query, parameter.Field, "$XDSDocumentEntryPatientId", patientId, parameter.Required);
                        }
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryStatus:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryStatus", DocumentEntryStatus, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryClassCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryClassCode", DocumentEntryClassCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryTypeCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryTypeCode", DocumentEntryTypeCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryPracticeSettingCode", DocumentEntryPracticeSettingCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryCreationTimeFrom:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryCreationTimeFrom", DocumentEntryCreationTimeFrom, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryCreationTimeTo:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryCreationTimeTo", DocumentEntryCreationTimeTo, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeFrom:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryServiceStartTimeFrom", DocumentEntryServiceStartTimeFrom, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeTo:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryServiceStartTimeTo", DocumentEntryServiceStartTimeTo, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeFrom:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryServiceStopTimeFrom", DocumentEntryServiceStopTimeFrom, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeTo:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryServiceStopTimeTo", DocumentEntryServiceStopTimeTo, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryHealthcareFacilityTypeCode", DocumentEntryHealthcareFacilityTypeCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryEventCodeList:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryEventCodeList", DocumentEntryEventCodeSet, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryConfidentialityCode", DocumentEntryConfidentialityCodeSet, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryFormatCodes:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryFormatCode", DocumentEntryFormatCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryReferenceIdList:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryReferenceIdList", DocumentEntryReferenceIdList, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryType:
                        AddSlot(query, parameter.Field, "$XDSDocumentEntryType", RequestedDocumentEntryTypes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetPatientId:
                        // Unlike the document entry field, the raw PatientId is sent here with no
                        // PixQuery lookup.
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetPatientId", PatientId, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetStatus:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetStatus", SubmissionSetStatus, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetSourceId:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetSourceId", SubmissionSetSourceId, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetSubmissionTimeFrom:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetSubmissionTimeFrom", SubmissionSetSubmissionTimeFrom, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetSubmissionTimeTo:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetSubmissionTimeTo", SubmissionSetSubmissionTimeTo, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetAuthorPerson:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetAuthorPerson", SubmissionSetAuthorPerson, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetContentType:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetContentType", SubmissionSetContentTypeCodes, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetIntendedRecipient:
                        AddSlot(query, parameter.Field, "$XDSSubmissionSetIntendedRecipient", SubmissionSetIntendedRecipients, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.FolderPatientId:
                        // FindFoldersForMultiplePatients marks this field as required, so an empty
                        // MultiPatientQueryPatientId throws, unlike the optional multi-patient
                        // document query.
                        if (QueryType == XdsObjects.Enums.QueryType.FindFoldersForMultiplePatients)
                        {
                            AddSlot(query, parameter.Field, "$XDSFolderPatientId", MultiPatientQueryPatientId, parameter.Required);
                        }
                        else
                        {
                            AddSlot(query, parameter.Field, "$XDSFolderPatientId", PatientId, parameter.Required);
                        }
                        break;

                    case XdsObjects.Enums.QueryField.FolderStatus:
                        AddSlot(query, parameter.Field, "$XDSFolderStatus", FolderStatus, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.FolderLastUpdateTimeFrom:
                        AddSlot(query, parameter.Field, "$XDSFolderLastUpdateTimeFrom", FolderLastUpdateTimeFrom, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.FolderLastUpdateTimeTo:
                        AddSlot(query, parameter.Field, "$XDSFolderLastUpdateTimeTo", FolderLastUpdateTimeTo, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.FolderCodeList:
                        AddSlot(query, parameter.Field, "$XDSFolderCodeList", FolderCodeSet, parameter.Required);
                        break;

                    // GetAll uses the plain $patientId slot name and the raw PatientId, again with
                    // no PixQuery lookup.
                    case XdsObjects.Enums.QueryField.patientId:
                        AddSlot(query, parameter.Field, "$patientId", PatientId, parameter.Required);
                        break;

                    case XdsObjects.Enums.QueryField.DocumentEntryEntryUuidOrUniqueId:
                        {
                            // Count is read directly, so these two lists must not be null; the
                            // constructor ensures they start empty.
                            bool hasEntryUuid = DocumentEntryEntryUUID.Count > 0;
                            bool hasUniqueId = DocumentEntryUniqueId.Count > 0;

                            // Exactly one list must be non-empty. Entry UUIDs 2 and unique IDs 0
                            // pass; 0 and 0, or 1 and 1, throw with a message naming the query
                            // type.
                            if ((hasEntryUuid == false && hasUniqueId == false) || (hasEntryUuid == true && hasUniqueId == true))
                                throw new Exception("Must have one and only 1 from DocumentEntryEntryUUID & DocumentEntryUniqueId in a " + QueryType.ToString() + " query");

                            // These two query types send a single value, so only the first entry
                            // of the chosen list goes out and any further entries are ignored.
                            if (QueryType == XdsObjects.Enums.QueryType.GetFoldersForDocument || QueryType == XdsObjects.Enums.QueryType.GetRelatedDocuments)
                            {
                                if (hasEntryUuid == true)
                                    AddSlot(query, parameter.Field, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID[0], parameter.Required);
                                if (hasUniqueId == true)
                                    AddSlot(query, parameter.Field, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId[0], parameter.Required);
                            }
                            else
                            {
                                // The other types that use this field, GetDocuments and
                                // GetDocumentsAndAssociations, send the whole chosen list in one
                                // slot.
                                if (hasEntryUuid == true)
                                    AddSlot(query, parameter.Field, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID, parameter.Required);
                                if (hasUniqueId == true)
                                    AddSlot(query, parameter.Field, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId, parameter.Required);
                            }
                        }
                        break;

                    case XdsObjects.Enums.QueryField.FolderUuidOrUniqueId:
                        {
                            // Same exactly-one rule as for document entries, applied to the two
                            // folder lists; these lists must not be null either.
                            bool hasEntryUuid = FolderEntryUUID.Count > 0;
                            bool hasUniqueId = FolderUniqueId.Count > 0;

                            if ((hasEntryUuid == false && hasUniqueId == false) || (hasEntryUuid == true && hasUniqueId == true))
                                throw new Exception("Must have one and only 1 from FolderEntryUUID & FolderUniqueId in a " + QueryType.ToString() + " query");

                            // GetFolderAndContents sends only the first entry of the chosen list,
                            // while GetFolders sends the whole list.
                            if (QueryType == XdsObjects.Enums.QueryType.GetFolderAndContents)
                            {
                                if (hasEntryUuid == true)
                                    AddSlot(query, parameter.Field, "$XDSFolderEntryUUID", FolderEntryUUID[0], parameter.Required);
                                if (hasUniqueId == true)
                                    AddSlot(query, parameter.Field, "$XDSFolderUniqueId", FolderUniqueId[0], parameter.Required);
                            }
                            else
                            {
                                if (hasEntryUuid == true)
                                    AddSlot(query, parameter.Field, "$XDSFolderEntryUUID", FolderEntryUUID, parameter.Required);
                                if (hasUniqueId == true)
                                    AddSlot(query, parameter.Field, "$XDSFolderUniqueId", FolderUniqueId, parameter.Required);
                            }
                        }
                        break;

                    case XdsObjects.Enums.QueryField.SubmissionSetEntryUuidOrUniqueId:
                        {
                            // A reference counts as present only when it is non-null with a
                            // non-empty UUID, matching the emptiness test of the XdsObjectRef
                            // AddSlot overload.
                            bool hasEntryUuid = SubmissionSetEntryUUID != null && string.IsNullOrEmpty(SubmissionSetEntryUUID.UUID) == false;
                            bool hasUniqueId = SubmissionSetUniqueId != null && string.IsNullOrEmpty(SubmissionSetUniqueId.UUID) == false;

                            if ((hasEntryUuid == false && hasUniqueId == false) || (hasEntryUuid == true && hasUniqueId == true))
                                throw new Exception("Must have one and only 1 from SubmissionSetEntryUUID & SubmissionSetUniqueId in a " + QueryType.ToString() + " query");

                            // Only the one reference that passed the check above is sent, as a
                            // single-value slot.
                            if (hasEntryUuid == true)
                                AddSlot(query, parameter.Field, "$XDSSubmissionSetEntryUUID", SubmissionSetEntryUUID, parameter.Required);
                            if (hasUniqueId == true)
                                AddSlot(query, parameter.Field, "$XDSSubmissionSetUniqueId", SubmissionSetUniqueId, parameter.Required);
                        }
                        break;

                    case XdsObjects.Enums.QueryField.AssociationUUID:
                        // None of the field lists in GetQueryParameters include this field, so it
                        // is reached only if a parameter list names it.
                        AddSlot(query, parameter.Field, "$uuid", AssociationUUID, false);
                        break;

                    case XdsObjects.Enums.QueryField.AssociationTypes:
                        {
                            // Converts the enum values to their XML strings one by one;
                            // AssociationTypes must not be null because it is enumerated directly.
                            List<string> types = new List<string>();
                            foreach (XdsObjects.Enums.AssociationType t in AssociationTypes)
                                types.Add(EnumHelper.ToXmlString<XdsObjects.Enums.AssociationType>(t));

                            // The string list is cast to XdsMultiString so that the multi-string
                            // overload applies; an empty AssociationTypes list gives no strings
                            // and throws when required.
                            AddSlot(query, parameter.Field, "$AssociationTypes", (XdsMultiString)types, parameter.Required);
                        }
                        break;

                    // No slot is produced; the home community is carried by AdhocQuery.home, which
                    // Build_AdhocQuery sets.
                    case XdsObjects.Enums.QueryField.HomeCommunityID:
                        break;

                    case XdsObjects.Enums.QueryField.GenericUUIDs:
                        // Shares the $uuid slot name with AssociationUUID but reads UUIDList and
                        // respects the required flag.
                        AddSlot(query, parameter.Field, "$uuid", UUIDList, parameter.Required);
                        break;

                    // A field with no case here adds nothing to the query, even if it is marked
                    // required.
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Returns the query fields (and whether they are required) for the query type
        /// </summary>
        /// <returns>The query fields of the query type</returns>
        internal QueryParameter[] GetQueryParameters()
        {
            // Each array lists a type's fields in the order their slots are appended. A field's
            // Required flag decides whether an empty value throws or is skipped.
            switch (m_queryType)
            {
                // Both types take only the generic UUID list, which is required.
                case XdsObjects.Enums.QueryType.GetAssociations:
                case XdsObjects.Enums.QueryType.GetSubmissionSets:
                    return
                        new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.GenericUUIDs, true) };

                case XdsObjects.Enums.QueryType.GetFolders:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.FolderUuidOrUniqueId, true) };

                // Only the patient ID and the status are required; every criterion after them is
                // sent only when set.
                case XdsObjects.Enums.QueryType.FindDocuments:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPatientId, true),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryStatus, true),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryClassCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryTypeCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEventCodeList, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                    };

                // The same fields as FindDocuments, plus a required reference ID list, so an empty
                // DocumentEntryReferenceIdList throws here.
                case XdsObjects.Enums.QueryType.FindDocumentsByReferenceId:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPatientId, true),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryStatus, true),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryReferenceIdList, true),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryClassCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryTypeCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeFrom, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeTo, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEventCodeList, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                        new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                    };

                // Status comes first and is the only required field; the patient ID is optional,
                // and the document entry type and reference ID fields are not sent for this type.
                case XdsObjects.Enums.QueryType.FindDocumentsForMultiplePatients:

                    return new QueryParameter[]
                                {
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryStatus, true),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPatientId, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryClassCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryTypeCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeFrom, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryCreationTimeTo, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeFrom, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStartTimeTo, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeFrom, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryServiceStopTimeTo, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEventCodeList, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false)
                                };

                case XdsObjects.Enums.QueryType.FindSubmissionSets:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetPatientId, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetSourceId, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetSubmissionTimeFrom, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetSubmissionTimeTo, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetAuthorPerson, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetContentType, false)
                };

                case XdsObjects.Enums.QueryType.FindFolders:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.FolderPatientId, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderLastUpdateTimeFrom, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderLastUpdateTimeTo, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderCodeList, false)
                };

                // Same fields as FindFolders in a different order, which also changes the slot
                // order; the patient ID list is required.
                case XdsObjects.Enums.QueryType.FindFoldersForMultiplePatients:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.FolderCodeList, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderPatientId, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderLastUpdateTimeFrom, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderLastUpdateTimeTo, false)
                };

                // Every status filter is required, but each starts as Approved, so this type fails
                // only when PatientId is empty or a status is set to None.
                case XdsObjects.Enums.QueryType.GetAll:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.patientId, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.FolderStatus, true),
                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                };

                // All three types need exactly one of the document entry UUID list or unique ID
                // list; GetFoldersForDocument sends only the first entry.
                case XdsObjects.Enums.QueryType.GetDocuments:
                case XdsObjects.Enums.QueryType.GetDocumentsAndAssociations:
                case XdsObjects.Enums.QueryType.GetFoldersForDocument:
                    return new QueryParameter[] { new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEntryUuidOrUniqueId, true) };

                case XdsObjects.Enums.QueryType.GetFolderAndContents:
                    return new QueryParameter[]
                            {
                                new QueryParameter(XdsObjects.Enums.QueryField.FolderUuidOrUniqueId, true),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                            };

                case XdsObjects.Enums.QueryType.GetRelatedDocuments:

                    return new QueryParameter[]
                            {
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEntryUuidOrUniqueId,true),
                                new QueryParameter(XdsObjects.Enums.QueryField.AssociationTypes,true),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                            };

                case XdsObjects.Enums.QueryType.GetSubmissionSetAndContents:

                    return new QueryParameter[]
                            {
                                new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetEntryUuidOrUniqueId,true),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes, false),
                                new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryType, false)
                            };

                // The four patient-bound subscription types share one list with a required patient
                // ID. Build_AdhocQuery uses it, though Execute rejects these types before
                // building.
                case XdsObjects.Enums.QueryType.SubsriptionFullDocument:
                case XdsObjects.Enums.QueryType.SubscriptionMinimalDocument:
                case XdsObjects.Enums.QueryType.SubsriptionFolder:
                case XdsObjects.Enums.QueryType.SubscriptionSubmissionSet:

                    return new QueryParameter[]
                                {
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPatientId,true),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryReferenceIdList,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryClassCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryTypeCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEventCodeList,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false)
                                };

                // The patient-independent document subscriptions have no patient field and nothing
                // required, so the query can be built with no criteria at all.
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionFullDocument:
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionMinimalDocument:

                    return new QueryParameter[]
                                {
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryClassCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryTypeCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryPracticeSettingCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryHealthcareFacilityTypeCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryEventCodeList,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryConfidentialityCodes,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryFormatCodes, false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.DocumentEntryAuthorPerson,false)
                                };

                // Only optional submission set fields, so every slot may be omitted.
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionSubmissionSet:

                    return new QueryParameter[]
                                {
                                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetSourceId,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetAuthorPerson,false),
                                    new QueryParameter(XdsObjects.Enums.QueryField.SubmissionSetIntendedRecipient,false)
                                };
            }
            // Reached for any QueryType without a case above, including any value not registered
            // in the URN table.
            throw new NotImplementedException("Invalid QueryType");
        }

        /// <summary>
        /// A query field and whether it is required
        /// </summary>
        internal class QueryParameter
        {
            /// <summary>
            /// Field chooses the case in AddQuerySlots; Required is passed to the AddSlot
            /// overloads, except where a case overrides it.
            /// </summary>
            internal XdsObjects.Enums.QueryField Field;
            internal bool Required;

            internal QueryParameter(XdsObjects.Enums.QueryField field, bool required)
            {
                Field = field;
                Required = required;
            }
        }

        /// <summary>
        /// Determines if the query is a subscription query
        /// </summary>
        /// <returns>True if the query is a subscription query</returns>
        internal bool IsSubscriptionQuery()
        {
            // Any QueryType whose underlying integer value is 256 or more counts as a
            // subscription, so where a new enum member is numbered decides whether it is treated
            // as one.
            if ((int)QueryType >= 256)
                return true;
            else
                return false;
        }

        #endregion

    }
}
