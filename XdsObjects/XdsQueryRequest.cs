/*
 * Holds the search criteria for an XDS stored query or subscription and turns them into an
 * AdhocQueryRequest. A caller sets QueryType and the matching criteria properties.
 * StructureOutgoingXdsQuery then looks up the query's registered ID and asks
 * StructureArrayForQueryType which fields that type uses and which of them are required.
 * StructureParameters then emits one slot per filled field through the StructureParameter
 * overloads, followed by any ExtraSlots. ExecuteSourceQuery sends the request to the domain's
 * registry, and ManagePatientIdAndExecuteQuery sends it through a cross-gateway client; both wrap
 * the reply in an XdsQueryResponse. Static dictionaries, filled once by the static constructor,
 * map query types to their IDs and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// One instance describes one query. Its criteria are plain settable properties. Nothing is
    /// checked until the request is built, so a missing required value or a conflicting pair of
    /// identifiers only surfaces as an exception from StructureOutgoingXdsQuery.
    /// </summary>
    public class XdsQueryRequest
    {
        #region Constructors

        /// <summary>
        /// Prepares a request whose three status filters are Approved, whose composed-objects flag
        /// is on, and whose list and reference-list criteria exist but are empty. The identifier
        /// lists must not be null because StructureParameters reads their Count directly.
        /// </summary>
        public XdsQueryRequest()
        {
			// The three status filters repeat the field initializers, so every new request filters
			// on Approved until the caller changes them. Setting a status to None makes a required
			// status field throw during building.
			DocumentEntryStatus = AvailabilityStatusCode.Approved;
			SubmissionSetStatus = AvailabilityStatusCode.Approved;
			FolderStatus = AvailabilityStatusCode.Approved;
            // Copied into ResponseOption.returnComposedObjects for non-subscription queries. It is
            // internal, so outside callers keep this default.
            ReturnComposedObjects = true;
            // Each code list starts empty rather than null, so callers can Add to it directly. An
            // empty list produces no slot, which is the same as leaving the filter out.
            DocumentEntryClassCodes = new List<XdsCode>();
            DocumentEntryTypeCodes = new List<XdsCode>();
            DocumentEntryPracticeSettingCodes = new List<XdsCode>();
            DocumentEntryHealthcareFacilityTypeCodes = new List<XdsCode>();
            // Code sets are lists of lists. Each inner list becomes its own slot under the same
            // parameter name, so adding two inner lists sends the parameter twice.
            DocumentEntryEventCodeSet = new List<List<XdsCode>>();
            DocumentEntryConfidentialityCodeSet = new List<List<XdsCode>>();
            DocumentEntryFormatCodes = new List<XdsCode>();
            SubmissionSetContentTypeCodes = new List<XdsCode>();
            FolderCodeSet = new List<List<XdsCode>>();
            AssociationTypes = new List<AssociationType>();
            // The identifier lists are created here because the EntryUuidOrUniqueId and
            // FolderUuidOrUniqueId branches of StructureParameters call Count on them without a
            // null check.
            AssociationUUID = new XdsObjectRefList();
            UUIDList = new XdsObjectRefList();
            DocumentEntryEntryUUID = new XdsObjectRefList();
            FolderEntryUUID = new XdsObjectRefList();
            DocumentEntryUniqueId = new XdsObjectRefList();
            FolderUniqueId = new XdsObjectRefList();
            // SubmissionSetSourceId starts as an empty XdsMultiString. The XdsMultiString overload
            // counts Strings on it and finds zero, so no slot is added unless values are put in.
            SubmissionSetSourceId = new XdsMultiString();
            ExtraSlots = new List<XdsSlot>();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing fields for the criteria properties. The null initializers on the list fields are
        /// replaced by the constructor. The fields it does not touch stay null, which every
        /// StructureParameter overload treats as an empty value.
        /// </summary>
        private List<XdsCode> _documentEntryClassCodes = null;
        private List<XdsCode> _documentEntryTypeCodes = null;
        private List<XdsCode> _documentEntryPracticeSettingCodes = null;
        /// <summary>
        /// Left null by the constructor. A null XdsMultiString counts as empty, so the
        /// document-entry type filter is simply omitted unless the caller assigns one.
        /// </summary>
        private XdsMultiString _requestedDocumentEntryTypes = null;
        /// <summary>
        /// Each nullable time bound is sent only when it has a value. A From without a To, or the
        /// reverse, yields a single slot for the bound that is set.
        /// </summary>
        private DateTime? _documentEntryCreationTimeFrom = null;
        private DateTime? _documentEntryCreationTimeTo = null;
        private DateTime? _documentEntryServiceStartTimeFrom = null;
        private DateTime? _documentEntryServiceStartTimeTo = null;
        private DateTime? _documentEntryServiceStopTimeFrom = null;
        private DateTime? _documentEntryServiceStopTimeTo = null;
        private List<XdsCode> _documentEntryHealthcareFacilityTypeCodes = null;
        private List<List<XdsCode>> _documentEntryEventCodeSet = null;
        private List<List<XdsCode>> _documentEntryConfidentialityCodeSet = null;
        private List<XdsCode> _documentEntryFormatCodes = null;
        private XdsObjectRefList _documentEntryEntryUUID = null;
        private XdsMultiString _documentEntryAuthorPerson = null;
        private XdsObjectRefList _documentEntryUniqueId = null;
        /// <summary>
        /// Single references rather than lists. Only their UUID string is inspected, and a
        /// reference with an empty UUID counts as absent.
        /// </summary>
        private XdsObjectRef _submissionSetEntryUUID = null;
        private XdsObjectRef _submissionSetUniqueId = null;
        /// <summary>
        /// Status fields are treated as bit flags by the AvailabilityStatusCode overload, so
        /// several statuses can be combined into one value and sent as several entries of a single
        /// slot.
        /// </summary>
        private AvailabilityStatusCode _submissionSetStatus = AvailabilityStatusCode.Approved;
        private XdsMultiString _submissionSetSourceId = null;
        private DateTime? _submissionSetSubmissionTimeFrom = null;
        private DateTime? _submissionSetSubmissionTimeTo = null;
        /// <summary>
        /// A plain string, unlike the document-entry author, so only one submission-set author
        /// value can be sent.
        /// </summary>
        private string _submissionSetAuthorPerson = null;
        private List<XdsCode> _submissionSetContentTypeCodes = null;
        private XdsMultiString _submissionSetIntendedRecipients = null;
        private XdsObjectRefList _folderEntryUUID = null;
        private XdsObjectRefList _folderUniqueId = null;
        private DateTime? _folderLastUpdateTimeFrom = null;
        private DateTime? _folderLastUpdateTimeTo = null;
        private XdsMultiString _documentEntryReferenceIdList = null;
        private List<List<XdsCode>> _folderCodeSet = null;
        private AvailabilityStatusCode _folderStatus = AvailabilityStatusCode.Approved;
        private AvailabilityStatusCode _documentEntryStatus = AvailabilityStatusCode.Approved;
		/// <summary>
		/// Never set by the constructor, so it holds the enum's zero value until a caller assigns
		/// it.
		/// </summary>
		private QueryReturnType _queryReturnType;
        private QueryType _queryType;
        private bool _returnComposedObjects;
        /// <summary>
        /// Sent as the AdhocQuery home attribute only when it is neither null nor empty.
        /// </summary>
        private string _homeCommunityID;
        private string _patientId;
        /// <summary>
        /// Used instead of PatientId only for the two multiple-patient find queries.
        /// </summary>
        private XdsMultiString _multiPatientQueryPatientId;
        private List<AssociationType> _associationTypes = null;
        private XdsObjectRefList _associationUUID = null;
        private List<XdsSlot> _extraSlots = null;
        private XdsObjectRefList _uuidList = null;
        /// <summary>
        /// Stored only. Request building derives the outgoing query ID from QueryType, not from
        /// this field.
        /// </summary>
        private string _queryId = null;
        /// <summary>
        /// Every instance gets a fresh random Guid at construction. The setter lets a caller
        /// replace it, and request building never reads it.
        /// </summary>
        private Guid _guid = Guid.NewGuid();



        #endregion

        #region Properties

        /// <summary>
        /// All codes in this list go into one $XDSDocumentEntryClassCode slot, so they form a
        /// single list of alternatives rather than separate parameters.
        /// </summary>
        public List<XdsCode> DocumentEntryClassCodes
        {
            get { return _documentEntryClassCodes; }
            set { _documentEntryClassCodes = value; }
        }

        public List<XdsCode> DocumentEntryTypeCodes
        {
            get { return _documentEntryTypeCodes; }
            set { _documentEntryTypeCodes = value; }
        }

        public List<XdsCode> DocumentEntryPracticeSettingCodes
        {
            get { return _documentEntryPracticeSettingCodes; }
            set { _documentEntryPracticeSettingCodes = value; }
        }

        /// <summary>
        /// Sent as $XDSDocumentEntryType. It is null by default, and only the query types whose
        /// structure array lists DocumentEntryType ever read it.
        /// </summary>
        public XdsMultiString RequestedDocumentEntryTypes
        {
            get { return _requestedDocumentEntryTypes; }
            set { _requestedDocumentEntryTypes = value; }
        }

        /// <summary>
        /// Converted to UTC and written as a fourteen-digit year-month-day-hour-minute-second
        /// string by the DateTime? overload of StructureParameter.
        /// </summary>
        public DateTime? DocumentEntryCreationTimeFrom
        {
            get { return _documentEntryCreationTimeFrom; }
            set { _documentEntryCreationTimeFrom = value; }
        }
        
        public DateTime? DocumentEntryCreationTimeTo
        {
            get { return _documentEntryCreationTimeTo; }
            set { _documentEntryCreationTimeTo = value; }
        }

        public DateTime? DocumentEntryServiceStartTimeFrom
        {
            get { return _documentEntryServiceStartTimeFrom; }
            set { _documentEntryServiceStartTimeFrom = value; }
        }

        public DateTime? DocumentEntryServiceStartTimeTo
        {
            get { return _documentEntryServiceStartTimeTo; }
            set { _documentEntryServiceStartTimeTo = value; }
        }

        public DateTime? DocumentEntryServiceStopTimeFrom
        {
            get { return _documentEntryServiceStopTimeFrom; }
            set { _documentEntryServiceStopTimeFrom = value; }
        }

        public DateTime? DocumentEntryServiceStopTimeTo
        {
            get { return _documentEntryServiceStopTimeTo; }
            set { _documentEntryServiceStopTimeTo = value; }
        }

        public List<XdsCode> DocumentEntryHealthcareFacilityTypeCodes
        {
            get { return _documentEntryHealthcareFacilityTypeCodes; }
            set { _documentEntryHealthcareFacilityTypeCodes = value; }
        }

        /// <summary>
        /// Each inner list is sent as its own $XDSDocumentEntryEventCodeList slot. A null outer
        /// list is not checked before iteration, so keep at least an empty list here.
        /// </summary>
        public List<List<XdsCode>> DocumentEntryEventCodeSet
        {
            get { return _documentEntryEventCodeSet; }
            set { _documentEntryEventCodeSet = value; }
        }

        /// <summary>
        /// Same layout as the event code set: one slot per inner list, all sharing the
        /// $XDSDocumentEntryConfidentialityCode name.
        /// </summary>
        public List<List<XdsCode>> DocumentEntryConfidentialityCodeSet
        {
            get { return _documentEntryConfidentialityCodeSet; }
            set { _documentEntryConfidentialityCodeSet = value; }
        }

        public List<XdsCode> DocumentEntryFormatCodes
        {
            get { return _documentEntryFormatCodes; }
            set { _documentEntryFormatCodes = value; }
        }

		/// <summary>
		/// Mutually exclusive with DocumentEntryUniqueId. Exactly one of the two must be non-empty
		/// when the query uses DocumentEntryEntryUuidOrUniqueId. For GetFoldersForDocument and
		/// GetRelatedDocuments only element 0 is sent.
		/// </summary>
		public XdsObjectRefList DocumentEntryEntryUUID
		{
			get { return _documentEntryEntryUUID; }
			set { _documentEntryEntryUUID = value; }
		}

        /// <summary>
        /// Sent as a multi-value slot. A null value or one with no strings adds nothing.
        /// </summary>
        public XdsMultiString DocumentEntryAuthorPerson
        {
            get { return _documentEntryAuthorPerson; }
            set { _documentEntryAuthorPerson = value; }
        }

        /// <summary>
        /// The other half of the exclusive pair with DocumentEntryEntryUUID. The same
        /// first-element-only rule applies for GetFoldersForDocument and GetRelatedDocuments.
        /// </summary>
        public XdsObjectRefList DocumentEntryUniqueId
        {
            get { return _documentEntryUniqueId; }
            set { _documentEntryUniqueId = value; }
        }

        /// <summary>
        /// Exclusive with SubmissionSetUniqueId. It counts as present only when non-null and its
        /// UUID string is non-empty.
        /// </summary>
        public XdsObjectRef SubmissionSetEntryUUID
        {
            get { return _submissionSetEntryUUID; }
            set { _submissionSetEntryUUID = value; }
        }

        /// <summary>
        /// Its value is also read from the UUID property of the XdsObjectRef. That string is what
        /// is sent as $XDSSubmissionSetUniqueId.
        /// </summary>
        public XdsObjectRef SubmissionSetUniqueId
        {
            get { return _submissionSetUniqueId; }
            set { _submissionSetUniqueId = value; }
        }
        
        /// <summary>
        /// Required by FindSubmissionSets and GetAll. Setting it to None therefore makes those
        /// queries throw when built.
        /// </summary>
        public AvailabilityStatusCode SubmissionSetStatus
        {
            get { return _submissionSetStatus; }
            set { _submissionSetStatus = value; }
        }

        /// <summary>
        /// Multi-value filter, sent as $XDSSubmissionSetSourceId when it holds any strings.
        /// </summary>
        public XdsMultiString SubmissionSetSourceId
        {
            get { return _submissionSetSourceId; }
            set { _submissionSetSourceId = value; }
        }

        public DateTime? SubmissionSetSubmissionTimeFrom
        {
            get { return _submissionSetSubmissionTimeFrom; }
            set { _submissionSetSubmissionTimeFrom = value; }
        }

        public DateTime? SubmissionSetSubmissionTimeTo
        {
            get { return _submissionSetSubmissionTimeTo; }
            set { _submissionSetSubmissionTimeTo = value; }
        }

        /// <summary>
        /// A single string. A null or empty value adds no slot, or throws if a query type marks the
        /// field required.
        /// </summary>
        public string SubmissionSetAuthorPerson
        {
            get { return _submissionSetAuthorPerson; }
            set { _submissionSetAuthorPerson = value; }
        }

        /// <summary>
        /// All content-type codes go into one $XDSSubmissionSetContentType slot.
        /// </summary>
        public List<XdsCode> SubmissionSetContentTypeCodes
        {
            get { return _submissionSetContentTypeCodes; }
            set { _submissionSetContentTypeCodes = value; }
        }

        /// <summary>
        /// Only the patient-independent submission-set subscription lists this field.
        /// </summary>
        public XdsMultiString SubmissionSetIntendedRecipients
        {
            get { return _submissionSetIntendedRecipients; }
            set { _submissionSetIntendedRecipients = value; }
        }
        
		/// <summary>
		/// Exclusive with FolderUniqueId for the FolderUuidOrUniqueId field. GetFolderAndContents
		/// sends only the first entry, while GetFolders sends the whole list.
		/// </summary>
		public XdsObjectRefList FolderEntryUUID
		{
			get { return _folderEntryUUID; }
			set { _folderEntryUUID = value; }
		}

        /// <summary>
        /// The other half of the folder identifier pair, with the same first-entry rule for
        /// GetFolderAndContents.
        /// </summary>
        public XdsObjectRefList FolderUniqueId
        {
            get { return _folderUniqueId; }
            set { _folderUniqueId = value; }
        }

        /// <summary>
        /// Bounds for the folder last-update time. Each set bound becomes its own slot, formatted
        /// like the other time filters.
        /// </summary>
        public DateTime? FolderLastUpdateTimeFrom
        {
            get { return _folderLastUpdateTimeFrom; }
            set { _folderLastUpdateTimeFrom = value; }
        }

        public DateTime? FolderLastUpdateTimeTo
        {
            get { return _folderLastUpdateTimeTo; }
            set { _folderLastUpdateTimeTo = value; }
        }

        /// <summary>
        /// Required by FindDocumentsByReferenceId, so an empty or null list makes that query throw
        /// when built. The patient-dependent subscriptions also send it, as optional.
        /// </summary>
        public XdsMultiString DocumentEntryReferenceIdList
        {
            get { return _documentEntryReferenceIdList; }
            set { _documentEntryReferenceIdList = value; }
        }

        /// <summary>
        /// Each inner list becomes a separate $XDSFolderCodeList slot, as with the document-entry
        /// code sets.
        /// </summary>
        public List<List<XdsCode>> FolderCodeSet
        {
            get { return _folderCodeSet; }
            set { _folderCodeSet = value; }
        }

        /// <summary>
        /// Required by FindFolders, FindFoldersForMultiplePatients and GetAll.
        /// </summary>
        public AvailabilityStatusCode FolderStatus
        {
            get { return _folderStatus; }
            set { _folderStatus = value; }
        }

        /// <summary>
        /// Required by every find query over document entries and by GetAll. The constructor
        /// default is Approved.
        /// </summary>
        public AvailabilityStatusCode DocumentEntryStatus
        {
            get { return _documentEntryStatus; }
            set { _documentEntryStatus = value; }
        }

		/// <summary>
		/// Written into ResponseOption only for non-subscription queries. Subscription requests
		/// have their ResponseOption cleared.
		/// </summary>
		public QueryReturnType QueryReturnType
		{
			get { return _queryReturnType; }
			set { _queryReturnType = value; }
		}

        /// <summary>
        /// Selects the registered query ID, the set of fields sent, and whether the request counts
        /// as a subscription through its numeric value.
        /// </summary>
        public QueryType QueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
        }

        /// <summary>
        /// Internal, so outside callers cannot change it. It stays true unless code inside the
        /// assembly resets it.
        /// </summary>
        internal bool ReturnComposedObjects
        {
            get { return _returnComposedObjects; }
            set { _returnComposedObjects = value; }
        }

        /// <summary>
        /// Copied to the request's home attribute when non-empty. Otherwise no home is set at all.
        /// </summary>
        public string HomeCommunityID
        {
            get { return _homeCommunityID; }
            set { _homeCommunityID = value; }
        }

        /// <summary>
        /// Feeds $XDSDocumentEntryPatientId, $XDSFolderPatientId, $XDSSubmissionSetPatientId and
        /// $patientId. Only the document-entry form is passed through PIX translation when the
        /// domain has a PixManager.
        /// </summary>
        public string PatientId
        {
            get { return _patientId; }
            set { _patientId = value; }
        }

        /// <summary>
        /// Read only for FindDocumentsForMultiplePatients and FindFoldersForMultiplePatients. For
        /// the folder query it is required, while for the document query it is sent with the
        /// required flag forced off.
        /// </summary>
        public XdsMultiString MultiPatientQueryPatientId
        {
            get { return _multiPatientQueryPatientId; }
            set {_multiPatientQueryPatientId = value; }
        }

        /// <summary>
        /// Each entry is turned into its enum description string before sending.
        /// GetRelatedDocuments marks this field required, so it throws if no strings result.
        /// </summary>
        public List<AssociationType> AssociationTypes
        {
            get { return _associationTypes; }
            set { _associationTypes = value; }
        }

		/// <summary>
		/// Sent under the generic $uuid name with the required flag forced off.
		/// </summary>
		public XdsObjectRefList AssociationUUID
		{
			get { return _associationUUID; }
			set { _associationUUID = value; }
		}

        /// <summary>
        /// Appended verbatim after all standard parameters. Nothing stops an extra slot from
        /// repeating a name already emitted.
        /// </summary>
        public List<XdsSlot> ExtraSlots
        {
            get { return _extraSlots; }
            set { _extraSlots = value; }
        }

		/// <summary>
		/// Sent as $uuid and required for GetAssociations and GetSubmissionSets.
		/// </summary>
		public XdsObjectRefList UUIDList
		{
			get { return _uuidList; }
			set { _uuidList = value; }
		}

		/// <summary>
		/// A per-instance identifier. It is random by default and is not used when building the
		/// request.
		/// </summary>
		public Guid Id
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Independent of QueryType. The ID placed in the request always comes from
		/// QueryIdForQueryType.
		/// </summary>
		public string QueryID
		{
			get { return _queryId; }
			set { _queryId = value; }
		}

        #endregion

        #region Static Conversion Functions

        /// <summary>
        /// Forward and reverse lookups between query types and their registry query IDs, plus a
        /// second pair for the patient-independent subscription strings. They are filled once,
        /// before any instance or static member is used.
        /// </summary>
        static Dictionary<QueryType, string> C_DictionaryQueryToQueryID;
        static Dictionary<string, QueryType> C_DictionaryQueryIDToQuery;
        static Dictionary<QueryType, string> C_PatientIndependentStrings;
        static Dictionary<string, QueryType> C_PatientIndependentQueriesFromString;

        /// <summary>
        /// Populates all four lookup tables. Because the forward maps use Add, registering the same
        /// QueryType twice would throw during type initialisation and make the whole class
        /// unusable.
        /// </summary>
        static XdsQueryRequest()
        {
            C_DictionaryQueryToQueryID = new Dictionary<QueryType, string>();
            C_DictionaryQueryIDToQuery = new Dictionary<string, QueryType>();
            C_PatientIndependentStrings = new Dictionary<QueryType, string>();
            C_PatientIndependentQueriesFromString = new Dictionary<string, QueryType>();

            // Each stored-query type is paired with its registry query ID. The reverse map is
            // keyed by the ID string, so types that share an ID overwrite one another there.
            AddQueryID(QueryType.FindDocuments, "urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d");
            AddQueryID(QueryType.FindDocumentsForMultiplePatients, "urn:uuid:3d1bdb10-39a2-11de-89c2-2f44d94eaa9f");
            AddQueryID(QueryType.FindDocumentsByReferenceId, "urn:uuid:12941a89-e02e-4be5-967c-ce4bfc8fe492");
            AddQueryID(QueryType.FindSubmissionSets, "urn:uuid:f26abbcb-ac74-4422-8a30-edb644bbc1a9");
            AddQueryID(QueryType.FindFolders, "urn:uuid:958f3006-baad-4929-a4de-ff1114824431");
            AddQueryID(QueryType.FindFoldersForMultiplePatients, "urn:uuid:50d3f5ac-39a2-11de-a1ca-b366239e58df");
            AddQueryID(QueryType.GetAll, "urn:uuid:10b545ea-725c-446d-9b95-8aeb444eddf3");
            AddQueryID(QueryType.GetDocuments, "urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4");
            AddQueryID(QueryType.GetFolders, "urn:uuid:5737b14c-8a1a-4539-b659-e03a34a5e1e4");
            AddQueryID(QueryType.GetAssociations, "urn:uuid:a7ae438b-4bc2-4642-93e9-be891f7bb155");
            AddQueryID(QueryType.GetDocumentsAndAssociations, "urn:uuid:bab9529a-4a10-40b3-a01f-f68a615d247a");
            AddQueryID(QueryType.GetSubmissionSets, "urn:uuid:51224314-5390-4169-9b91-b1980040715a");
            AddQueryID(QueryType.GetSubmissionSetAndContents, "urn:uuid:e8e3cb2c-e39c-46b9-99e4-c12f57260b83");
            AddQueryID(QueryType.GetFolderAndContents, "urn:uuid:b909a503-523d-4517-8acf-8e5834dfc4c7");
            AddQueryID(QueryType.GetFoldersForDocument, "urn:uuid:10cae35a-c7f9-4cf5-b61e-fc3278ffb578");
            AddQueryID(QueryType.GetRelatedDocuments, "urn:uuid:d90e5407-b356-4d91-a89f-873917b4b0e6");
            // The full and minimal document subscriptions share one ID. QueryTypeForQueryID on
            // that ID therefore returns SubscriptionMinimalDocument, the later registration.
            AddQueryID(QueryType.SubsriptionFullDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddQueryID(QueryType.SubscriptionMinimalDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddQueryID(QueryType.SubsriptionFolder, "urn:uuid:9376254e-da05-41f5-9af3-ac56d63d8ebd");
            AddQueryID(QueryType.SubscriptionSubmissionSet, "urn:uuid:fbede94e-dbdc-4f6b-bc1f-d730e677cece");
            // These two patient-independent subscriptions also share an ID, so the reverse lookup
            // yields Patient_Independent_SubscriptionMinimalDocument.
            AddQueryID(QueryType.Patient_Independent_SubscriptionFullDocument, "urn:uuid:742790e0-aba6-43d6-9f1f-e43ed9790b79");
            AddQueryID(QueryType.Patient_Independent_SubscriptionMinimalDocument, "urn:uuid:742790e0-aba6-43d6-9f1f-e43ed9790b79");
            AddQueryID(QueryType.Patient_Independent_SubscriptionSubmissionSet, "urn:uuid:868cad3d-ec09-4565-b66c-1be10d034399");

            // These strings are registered under the patient-dependent subscription types. The
            // Patient_Independent_ types get theirs from the switch in
            // PatientIndependentQueryStringForQueryType.
            AddPatientIndependentQueryID(QueryType.SubsriptionFullDocument, "ihe:FullDocumentEntry");
            AddPatientIndependentQueryID(QueryType.SubscriptionMinimalDocument, "ihe:MinimalDocumentEntry");
            AddPatientIndependentQueryID(QueryType.SubsriptionFolder, "ihe:FolderMetadata");
            AddPatientIndependentQueryID(QueryType.SubscriptionSubmissionSet, "ihe:SubmissionSetMetadata");
        }

        /// <summary>
        /// The forward Add rejects a repeated type, while the reverse indexer assignment accepts a
        /// repeated ID and keeps the last type.
        /// </summary>
        static void AddQueryID(QueryType pQuery, string pQueryId)
        {
            C_DictionaryQueryToQueryID.Add(pQuery, pQueryId);
            C_DictionaryQueryIDToQuery[pQueryId] = pQuery;
        }

        /// <summary>
        /// Both directions use Add, so each type and each string may appear only once in this
        /// table.
        /// </summary>
        static void AddPatientIndependentQueryID(QueryType pQuery, string pQueryId)
        {
            C_PatientIndependentStrings.Add(pQuery, pQueryId);
            C_PatientIndependentQueriesFromString.Add(pQueryId, pQuery);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID that was never registered.
        /// </summary>
        static internal QueryType QueryTypeForQueryID(string pQueryId)
        {
            return C_DictionaryQueryIDToQuery[pQueryId];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered type. StructureOutgoingXdsQuery lets
        /// that exception propagate.
        /// </summary>
        static internal string QueryIdForQueryType(QueryType pQuery)
        {
            return C_DictionaryQueryToQueryID[pQuery];
        }

        /// <summary>
        /// Maps a string back to the patient-dependent subscription type registered with it. For
        /// example, "ihe:FullDocumentEntry" gives SubsriptionFullDocument rather than the
        /// Patient_Independent_ variant.
        /// </summary>
        static internal QueryType PatientIndependentQueryTypeForString(string pQueryID)
        {
            return C_PatientIndependentQueriesFromString[pQueryID];
        }

        /// <summary>
        /// Resolves the three Patient_Independent_ types by the switch. Every other type goes to
        /// the dictionary, which holds only the four patient-dependent subscription types and
        /// throws for anything else.
        /// </summary>
        static internal string PatientIndependentQueryStringForQueryType(QueryType pQueryType)
        {
            switch (pQueryType)
            {
                case QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    return "ihe:MinimalDocumentEntry";

                case QueryType.Patient_Independent_SubscriptionFullDocument:
                    return "ihe:FullDocumentEntry";

                case QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    return "ihe:SubmissionSetMetadata";

                default:
                    return C_PatientIndependentStrings[pQueryType];
            }
        }

        /// <summary>
        /// Treats any QueryType whose numeric value is 256 (0x100) or higher as a subscription
        /// query. Renumbering the enum would change this test.
        /// </summary>
        internal bool IsSubscriptionQuery()
        {
            return (int)QueryType >= 0x100;
        }

        #endregion

        #region Methods


        /// <summary>
        /// Builds the request, sends it and wraps the reply. Any exception, including a missing
        /// required parameter or an invalid type, is logged by message only and the method returns
        /// null, so callers must check for null.
        /// </summary>
        internal XdsQueryResponse ExecuteSourceQuery(XdsDomain pDomain, bool DoNotRepeat)
        {
            XdsQueryResponse responseObject = null;
            AdhocQueryResponse XdsResponse = null;
            AdhocQueryRequest XdsRequest = null;

            try
            {
                // Subscription types are rejected before building, because their requests carry no
                // ResponseOption. The throw is caught below, so the caller just receives null.
                if (IsSubscriptionQuery())
                {
                    throw new Exception("Invalid Query type for standard query : " + QueryType.ToString() + " (only valid for Subscription");
                }

                XdsRequest = StructureOutgoingXdsQuery(pDomain);

                // DoNotRepeat selects MultiPatientStoredQuery on the registry; otherwise
                // RegistryStoredQuery is used.
                if (DoNotRepeat)
                {
                    XdsResponse = pDomain.Registry.MultiPatientStoredQuery(XdsRequest);
                }
                else
                {
                    XdsResponse = pDomain.Registry.RegistryStoredQuery(XdsRequest);
                }

                // The domain's StructureIncomingSubmissionSet setting is handed on to the response
                // object together with the domain itself.
                responseObject = new XdsQueryResponse(XdsResponse, pDomain.StructureIncomingSubmissionSet, pDomain);
            }
            catch (Exception exc)
            {
                // Only the message is logged. The stack trace and exception type are lost, and the
                // null result is the sole signal of failure.
                XdsGlobal.Log(exc.Message);
            }

            return responseObject;
        }

        /// <summary>
        /// Builds the request, then sends it as a cross-gateway query to the domain's
        /// RegistryEndpoint. Failures are logged and turn into a null return, as in
        /// ExecuteSourceQuery.
        /// </summary>
        internal XdsQueryResponse ManagePatientIdAndExecuteQuery(XdsDomain pDomain)
        {
            XdsQueryResponse responseObject = null;
            AdhocQueryRequest XdsRequest = null;

            try
            {
                XdsRequest = StructureOutgoingXdsQuery(pDomain);
                // A new client is created for each call. Its second argument is passed as false.
                WebServicesClient sender = new WebServicesClient(pDomain.RegistryEndpoint, false, pDomain);
                responseObject = new XdsQueryResponse(sender.CrossGatewayQuery(XdsRequest), pDomain.StructureIncomingSubmissionSet, pDomain);
            }
            catch (Exception exc)
            {
                XdsGlobal.Log(exc.Message);
            }
            return responseObject;
        }

        /// <summary>
        /// Builds the wire request in a fixed order: response option, query ID, type-specific
        /// parameters, extra slots, then home community. Exceptions from the ID lookup, the
        /// structure array or a missing required value propagate to the caller.
        /// </summary>
        internal AdhocQueryRequest StructureOutgoingXdsQuery(XdsDomain domain)
        {
            AdhocQueryRequest requestObject = new AdhocQueryRequest();

            // Subscription requests drop the ResponseOption entirely, and QueryReturnType and
            // ReturnComposedObjects are ignored for them.
            if (IsSubscriptionQuery())
            {
                requestObject.ResponseOption = null;
            }
            else
            {
                // This branch expects the new AdhocQueryRequest to already hold a ResponseOption
                // instance, since its properties are set directly.
                requestObject.ResponseOption.returnType = QueryReturnType;
                requestObject.ResponseOption.returnComposedObjects = ReturnComposedObjects;
            }

            // The query ID always comes from the static map for the current QueryType, not from
            // the QueryID property.
            requestObject.AdhocQuery.ID = QueryIdForQueryType(QueryType);
			
            // The structure array decides which fields are read and in what order their slots are
            // added.
            StructureQueryRequestObject[] strucureArray = this.StructureArrayForQueryType();

            StructureParameters(requestObject, strucureArray, domain);

            // Extra slots come after the standard ones, so they never replace a standard
            // parameter.
            StructureExtraSlots(requestObject);

            // An empty or null home community leaves the request's home attribute untouched.
            if (!string.IsNullOrEmpty(HomeCommunityID))
            {
                requestObject.AdhocQuery.home = HomeCommunityID;
            }

            return requestObject;
        }

        /// <summary>
        /// Enforces the required-field rule shared by every StructureParameter overload. It throws
        /// when the value is empty and the field is required. Otherwise it returns a fresh, empty
        /// slot, which the caller adds to the request only if it has a value.
        /// </summary>
        internal Slot StructureSlot(string slotName, bool valueEmpty, bool neverEmpty, QueryField queryField)
        {
            if (valueEmpty && neverEmpty)
            {
                throw new Exception("Required parameter : " + queryField.ToString() + " is missing for QueryType : " + QueryType.ToString());
            }
            return new Slot(slotName);
        }

		/// <summary>
		/// Copies each XdsSlot's name and all of its values into a new request slot. A null or
		/// empty ExtraSlots list adds nothing.
		/// </summary>
		internal void StructureExtraSlots(AdhocQueryRequest requestObject)
		{
            if (ExtraSlots != null && ExtraSlots.Any())
            {
                foreach (XdsSlot slot in ExtraSlots)
                {
                    requestObject.AdhocQuery.Slots.Add(new Slot(slot.Name, slot.AllValues));
                }
            }
		}

        /// <summary>
        /// String overload. An empty or null value adds no slot, or throws through StructureSlot
        /// when the field is required.
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, string value, bool neverEmpty)
        {
            Slot valueSlot = this.StructureSlot(sqlName, string.IsNullOrEmpty(value), neverEmpty, queryField);
            if (!string.IsNullOrEmpty(value))
            {
                valueSlot.addToList(value);
                requestObject.AdhocQuery.Slots.Add(valueSlot);
            }
        }

        /// <summary>
        /// Code-list overload. It puts every code into one slot. The null-or-zero check walks the
        /// sequence once through Count().
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, IEnumerable<XdsCode> codes, bool neverEmpty)
        {
            bool empty = codes == null || codes.Count() == 0;

            Slot slot = this.StructureSlot(sqlName, empty, neverEmpty, queryField);
            if (!empty)
            {
                slot.addToList(codes);
                requestObject.AdhocQuery.Slots.Add(slot);
            }
        }

        /// <summary>
        /// Code-set overload. Each inner list is passed to the code-list overload with the required
        /// flag false, so this overload's neverEmpty argument is never enforced. An empty inner
        /// list adds nothing.
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, IEnumerable<List<XdsCode>> codes, bool neverEmpty)
        {
            foreach (List<XdsCode> code in codes)
            {
                StructureParameter(requestObject, queryField, sqlName, code, false);
            }
        }

        /// <summary>
        /// Nullable-time overload. A value is converted to UTC and formatted as yyyyMMddHHmmss, so
        /// 14 digits with no separators. A DateTime of unspecified kind is treated as local by
        /// ToUniversalTime.
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, DateTime? value, bool neverEmpty)
        {
            bool valueEmpty = !value.HasValue;
            Slot valueSlot = this.StructureSlot(sqlName, valueEmpty, neverEmpty, queryField);
            if (!valueEmpty)
            {
                String date = value.Value.ToUniversalTime().ToString("yyyyMMddHHmmss");

                // The global flag chooses between addToList, the path used for other strings, and
                // appending the raw date string straight to ValueList.
                if (XdsGlobal.UseQuotesForDateTimeInQueries)
                {
                    valueSlot.addToList(date);
                }
                else
                {
                    valueSlot.ValueList.Add(date);
                }
                
                requestObject.AdhocQuery.Slots.Add(valueSlot);
            }
        }

        /// <summary>
        /// Single-reference overload. Only the UUID string is sent, and a reference with an empty
        /// UUID counts as missing.
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, XdsObjectRef value, bool neverEmpty)
        {
            bool valueEmpty = value == null || string.IsNullOrEmpty(value.UUID);
            Slot valueSlot = this.StructureSlot(sqlName, valueEmpty, neverEmpty, queryField);
            if (!valueEmpty)
            {
                valueSlot.addToList(value.UUID);
                requestObject.AdhocQuery.Slots.Add(valueSlot);
            }
        }

		/// <summary>
		/// Reference-list overload. It sends the list's StringList form as the values of one slot.
		/// </summary>
		internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, XdsObjectRefList value, bool neverEmpty)
		{
            bool valueEmpty = value == null || value.Count == 0;
            Slot valueSlot = this.StructureSlot(sqlName, valueEmpty, neverEmpty, queryField);
			if (!valueEmpty)
			{
				valueSlot.addToList(value.StringList());
				requestObject.AdhocQuery.Slots.Add(valueSlot);
			}
		}

        /// <summary>
        /// Multi-string overload. A null value or one with zero strings counts as empty.
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, XdsMultiString value, bool neverEmpty)
        {
            bool valueEmpty = value == null || value.Strings.Count == 0;
            Slot valueSlot = this.StructureSlot(sqlName, valueEmpty, neverEmpty, queryField);
            if (!valueEmpty)
            {
                valueSlot.addToList(value.Strings);
                requestObject.AdhocQuery.Slots.Add(valueSlot);
            }
        }

        /// <summary>
        /// Status overload. It treats the value as bit flags and emits one status URN per set bit
        /// in the low 16 bits, all in one slot. A single-bit value named X yields just
        /// "urn:oasis:names:tc:ebxml-regrep:StatusType:X".
        /// </summary>
        internal void StructureParameter(AdhocQueryRequest requestObject, QueryField queryField, string sqlName, AvailabilityStatusCode value, bool neverEmpty)
        {
            int index = 0;
            AvailabilityStatusCode scanner = AvailabilityStatusCode.None;
            // The required check runs before the early return, so a required status of None
            // throws, while an optional one is skipped.
            bool valueEmpty = value == AvailabilityStatusCode.None;
            Slot valueSlot = this.StructureSlot(sqlName, valueEmpty, neverEmpty, queryField);
            if (valueEmpty)
            {
                return;
            }

            // Tests bits 0 to 15 in turn. A set bit outside that range would not be emitted.
            while (index < 16)
            {
                scanner = (AvailabilityStatusCode)(1 << index);
                if (((int)value & (int)scanner) > 0)
                {
                    // The bit's enum name is appended to the fixed prefix. Each matching bit adds
                    // one entry to the same slot.
                    valueSlot.addToList(new String[] { "urn:oasis:names:tc:ebxml-regrep:StatusType:" + scanner.ToString() });
                }
                
                index++;
            }

            // Added after the scan even if no scanned bit matched, in which case the slot has no
            // values.
            requestObject.AdhocQuery.Slots.Add(valueSlot);
        }

        /// <summary>
        /// Maps each requested field to its parameter name and the property that supplies the
        /// value, then delegates to the overload for that property's type. Fields without a case
        /// here are silently ignored.
        /// </summary>
        private void StructureParameters(AdhocQueryRequest requestObject, StructureQueryRequestObject[] queries, XdsDomain domain)
        {
            foreach (StructureQueryRequestObject structure in queries)
            {
                QueryField queryField = structure.QueryField;
                switch (queryField)
                {
                    case QueryField.DocumentEntryAuthorPerson:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryAuthorPerson", DocumentEntryAuthorPerson, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryClassCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryClassCode", DocumentEntryClassCodes, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryConfidentialityCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryConfidentialityCode", DocumentEntryConfidentialityCodeSet, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryCreationTimeFrom:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryCreationTimeFrom", DocumentEntryCreationTimeFrom, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryCreationTimeTo:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryCreationTimeTo", DocumentEntryCreationTimeTo, structure.NeverEmpty);
                        break;

                    // Used by GetDocuments, GetDocumentsAndAssociations, GetFoldersForDocument and
                    // GetRelatedDocuments. Having both lists filled or both empty is rejected
                    // before anything is sent.
                    case QueryField.DocumentEntryEntryUuidOrUniqueId:
                        bool notEmptyEntryUUID = DocumentEntryEntryUUID.Count > 0;
                        bool notEmptyUniqueId = DocumentEntryUniqueId.Count > 0;
                        // The XOR is false when the two flags match. Both empty and both filled
                        // therefore throw, while exactly one filled passes.
                        if (!(notEmptyEntryUUID ^ notEmptyUniqueId))
                        {
                            throw new Exception("Must have one and only 1 from DocumentEntryEntryUUID & DocumentEntryUniqueId in a " + QueryType.ToString() + " query");
                        }
                        // These two query types take a single document identifier, so the first
                        // list element is sent through the single-reference overload. The other
                        // types send the whole list.
                        if (QueryType == QueryType.GetFoldersForDocument || QueryType == QueryType.GetRelatedDocuments)
                        {
                            if (notEmptyEntryUUID)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID[0], structure.NeverEmpty);
                            }
                            if (notEmptyUniqueId)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId[0], structure.NeverEmpty);
                            }
                        }
                        else
                        {
                            if (notEmptyEntryUUID)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID, structure.NeverEmpty);
                            }
                            if (notEmptyUniqueId)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId, structure.NeverEmpty);
                            }
                        }
                        break;

                    case QueryField.DocumentEntryEventCodeList:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryEventCodeList", DocumentEntryEventCodeSet, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryFormatCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryFormatCode", DocumentEntryFormatCodes, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryHealthcareFacilityTypeCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryHealthcareFacilityTypeCode", DocumentEntryHealthcareFacilityTypeCodes, structure.NeverEmpty);
                        break;

                    // The multiple-patient find query sends the MultiPatientQueryPatientId list
                    // and never requires it. All other types send the single PatientId.
                    case QueryField.DocumentEntryPatientId:
                        if (QueryType == QueryType.FindDocumentsForMultiplePatients)
                        {
                            this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryPatientId", MultiPatientQueryPatientId, false);
                        }
                        else
                        {
                            string servicePatientId = PatientId;
                            // When the domain has a PIX manager, the patient ID is translated
                            // through PixQuery against the domain root before sending. Without
                            // one, PatientId is sent as given.
                            if (domain.PixManager != null)
                            {
                                servicePatientId = PixQuery.GetID(domain, domain.XdsDomainRoot, PatientId);
                            }
                            this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryPatientId", servicePatientId, structure.NeverEmpty);
                        }
                        break;

                    case QueryField.DocumentEntryPracticeSettingCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryPracticeSettingCode", DocumentEntryPracticeSettingCodes, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryReferenceIdList:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryReferenceIdList", DocumentEntryReferenceIdList, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryServiceStartTimeFrom:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryServiceStartTimeFrom", DocumentEntryServiceStartTimeFrom, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryServiceStartTimeTo:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryServiceStartTimeTo", DocumentEntryServiceStartTimeTo, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryServiceStopTimeFrom:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryServiceStopTimeFrom", DocumentEntryServiceStopTimeFrom, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryServiceStopTimeTo:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryServiceStopTimeTo", DocumentEntryServiceStopTimeTo, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryStatus:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryStatus", DocumentEntryStatus, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryType:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryType", RequestedDocumentEntryTypes, structure.NeverEmpty);
                        break;

                    case QueryField.DocumentEntryTypeCodes:
                        this.StructureParameter(requestObject, queryField, "$XDSDocumentEntryTypeCode", DocumentEntryTypeCodes, structure.NeverEmpty);
                        break;

                    case QueryField.FolderCodeList:
                        this.StructureParameter(requestObject, queryField, "$XDSFolderCodeList", FolderCodeSet, structure.NeverEmpty);
                        break;

                    case QueryField.FolderLastUpdateTimeFrom:
                        this.StructureParameter(requestObject, queryField, "$XDSFolderLastUpdateTimeFrom", FolderLastUpdateTimeFrom, structure.NeverEmpty);
                        break;

                    case QueryField.FolderLastUpdateTimeTo:
                        this.StructureParameter(requestObject, queryField, "$XDSFolderLastUpdateTimeTo", FolderLastUpdateTimeTo, structure.NeverEmpty);
                        break;

                    // The folder patient ID is never PIX-translated. The multiple-patient folder
                    // query reads MultiPatientQueryPatientId and keeps its required flag.
                    case QueryField.FolderPatientId:
                        if (QueryType == QueryType.FindFoldersForMultiplePatients)
                        {
                            this.StructureParameter(requestObject, queryField, "$XDSFolderPatientId", MultiPatientQueryPatientId, structure.NeverEmpty);
                        }
                        else
                        {
                            this.StructureParameter(requestObject, queryField, "$XDSFolderPatientId", PatientId, structure.NeverEmpty);
                        }
                        break;

                    case QueryField.FolderStatus:
                        this.StructureParameter(requestObject, queryField, "$XDSFolderStatus", FolderStatus, structure.NeverEmpty);
                        break;

                    // The same exclusive-pair rule as for document entries, applied to
                    // FolderEntryUUID and FolderUniqueId.
                    case QueryField.FolderUuidOrUniqueId:
                        bool notEmptyFolderId = FolderEntryUUID.Count > 0;
                        bool notEmptyFolderUniqueId = FolderUniqueId.Count > 0;
                        if (!(notEmptyFolderId ^ notEmptyFolderUniqueId))
                        {
                            throw new Exception("Must have one and only 1 from FolderEntryUUID & FolderUniqueId in a " + QueryType.ToString() + " query");
                        }
                        // GetFolderAndContents takes a single folder entry UUID, so only element 0
                        // is sent. Other types send every entry.
                        if (QueryType == QueryType.GetFolderAndContents)
                        {
                            if (notEmptyFolderId)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSFolderEntryUUID", FolderEntryUUID[0], structure.NeverEmpty);
                            }
                        }
                        else
                        {
                            if (notEmptyFolderId)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSFolderEntryUUID", FolderEntryUUID, structure.NeverEmpty);
                            }
                        }
                        // The unique-ID half follows the same first-entry rule for
                        // GetFolderAndContents.
                        if (notEmptyFolderUniqueId)
                        {
                            if (QueryType == QueryType.GetFolderAndContents)
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSFolderUniqueId", FolderUniqueId[0], structure.NeverEmpty);
                            }
                            else
                            {
                                this.StructureParameter(requestObject, queryField, "$XDSFolderUniqueId", FolderUniqueId, structure.NeverEmpty);
                            }
                        }
                        break;

                    // The generic $uuid parameter carries UUIDList for GetAssociations and
                    // GetSubmissionSets.
                    case QueryField.GenericUUIDs:
                        this.StructureParameter(requestObject, queryField, "$uuid", UUIDList, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetAuthorPerson:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetAuthorPerson", SubmissionSetAuthorPerson, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetContentType:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetContentType", SubmissionSetContentTypeCodes, structure.NeverEmpty);
                        break;

                    // Both identifiers are single references, checked by their UUID strings.
                    // Exactly one must be present or the build throws.
                    case QueryField.SubmissionSetEntryUuidOrUniqueId:
                        bool notEmptySubmissionUUID = SubmissionSetEntryUUID != null && !string.IsNullOrEmpty(SubmissionSetEntryUUID.UUID);
                        bool notEmptySubmissionUniqueId = SubmissionSetUniqueId != null && !string.IsNullOrEmpty(SubmissionSetUniqueId.UUID);
                        if (!(notEmptySubmissionUUID ^ notEmptySubmissionUniqueId))
                        {
                            throw new Exception("Must have one and only 1 from SubmissionSetEntryUUID & SubmissionSetUniqueId in a " + QueryType.ToString() + " query");
                        }
                        if (notEmptySubmissionUUID)
                        {
                            this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetEntryUUID", SubmissionSetEntryUUID, structure.NeverEmpty);
                        }
                        if (notEmptySubmissionUniqueId)
                        {
                            this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetUniqueId", SubmissionSetUniqueId, structure.NeverEmpty);
                        }
                        break;

                    case QueryField.SubmissionSetIntendedRecipient:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetIntendedRecipient", SubmissionSetIntendedRecipients, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetPatientId:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetPatientId", PatientId, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetSourceId:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetSourceId", SubmissionSetSourceId, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetStatus:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetStatus", SubmissionSetStatus, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetSubmissionTimeFrom:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetSubmissionTimeFrom", SubmissionSetSubmissionTimeFrom, structure.NeverEmpty);
                        break;

                    case QueryField.SubmissionSetSubmissionTimeTo:
                        this.StructureParameter(requestObject, queryField, "$XDSSubmissionSetSubmissionTimeTo", SubmissionSetSubmissionTimeTo, structure.NeverEmpty);
                        break;

                    // Each association type is converted to its enum description string, and the
                    // list is cast to XdsMultiString so that the multi-string overload sends it.
                    case QueryField.AssociationTypes:
                        List<string> strings = new List<string>();
                        foreach (AssociationType associationType in AssociationTypes)
                        {
                            strings.Add(EnumDescriptionExtensions.GetDescription(associationType));
                        }
                        this.StructureParameter(requestObject, queryField, "$AssociationTypes", (XdsMultiString)strings, structure.NeverEmpty);
                        break;

                    // Reuses the $uuid name with the required flag forced off, whatever the
                    // structure array says.
                    case QueryField.AssociationUUID:
                        this.StructureParameter(requestObject, queryField, "$uuid", AssociationUUID, false);
                        break;

                    // GetAll sends the patient under $patientId rather than a document-entry or
                    // folder patient name.
                    case QueryField.patientId:
                        this.StructureParameter(requestObject, queryField, "$patientId", PatientId, structure.NeverEmpty);
                        break;

                }
            }
        }

        /// <summary>
        /// Returns, for the current QueryType, the fields to send in order and whether each is
        /// required. Every type registered in the static constructor has a case. Any other value
        /// throws NotImplementedException.
        /// </summary>
        private StructureQueryRequestObject[] StructureArrayForQueryType()
        {

            switch (QueryType)
            {
                // PatientId and DocumentEntryStatus are required. Every other document-entry
                // filter is optional and sent only when filled.
                case QueryType.FindDocuments:
                    return new StructureQueryRequestObject[] 
                    {
                        new StructureQueryRequestObject(QueryField.DocumentEntryPatientId, true),
                        new StructureQueryRequestObject(QueryField.DocumentEntryStatus, true),
                        new StructureQueryRequestObject(QueryField.DocumentEntryClassCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryTypeCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryPracticeSettingCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryEventCodeList, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryAuthorPerson, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
                    };

                // The patient ID is optional here, because several or no patients may be given,
                // while the status stays required.
                case QueryType.FindDocumentsForMultiplePatients:
                    return new StructureQueryRequestObject[] 
                    {
                        new StructureQueryRequestObject(QueryField.DocumentEntryStatus, true),
                        new StructureQueryRequestObject(QueryField.DocumentEntryPatientId, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryClassCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryTypeCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryPracticeSettingCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeTo, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryEventCodeList, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryAuthorPerson, false),
                        new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false)
                    };

                // Submission-set search: patient and status required, source, time range, author
                // and content type optional.
                case QueryType.FindSubmissionSets:
                    return new StructureQueryRequestObject[] 
                    {
                        new StructureQueryRequestObject(QueryField.SubmissionSetPatientId, true),
                        new StructureQueryRequestObject(QueryField.SubmissionSetStatus, true),
                        new StructureQueryRequestObject(QueryField.SubmissionSetSourceId, false),
                        new StructureQueryRequestObject(QueryField.SubmissionSetSubmissionTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.SubmissionSetSubmissionTimeTo, false),
                        new StructureQueryRequestObject(QueryField.SubmissionSetAuthorPerson, false),
                        new StructureQueryRequestObject(QueryField.SubmissionSetContentType, false)
                    };

                // Folder search: patient and status required. The last-update bounds and code
                // lists are optional.
                case QueryType.FindFolders:
                    return new StructureQueryRequestObject[] 
                    {
                        new StructureQueryRequestObject(QueryField.FolderPatientId, true),
                        new StructureQueryRequestObject(QueryField.FolderStatus, true),
                        new StructureQueryRequestObject(QueryField.FolderLastUpdateTimeFrom, false),
                        new StructureQueryRequestObject(QueryField.FolderLastUpdateTimeTo, false),
                        new StructureQueryRequestObject(QueryField.FolderCodeList, false)
                    };

				// All three status filters are required, so none of them may be None for GetAll.
				case QueryType.GetAll:
                    return new StructureQueryRequestObject[] { 
                            new StructureQueryRequestObject(QueryField.patientId, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryStatus, true),
                            new StructureQueryRequestObject(QueryField.SubmissionSetStatus, true),
                            new StructureQueryRequestObject(QueryField.FolderStatus, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
                        };

                // Unlike the multiple-patient document query, the folder patient ID list is
                // required here.
                case QueryType.FindFoldersForMultiplePatients:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.FolderCodeList, false),
                            new StructureQueryRequestObject(QueryField.FolderStatus, true),
                            new StructureQueryRequestObject(QueryField.FolderPatientId, true),
                            new StructureQueryRequestObject(QueryField.FolderLastUpdateTimeFrom, false),
                            new StructureQueryRequestObject(QueryField.FolderLastUpdateTimeTo, false)
                        };

                // Requires exactly one folder identifier. The format, confidentiality and
                // entry-type filters then narrow the returned documents.
                case QueryType.GetFolderAndContents:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.FolderUuidOrUniqueId, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
                    };

                // A single required field. The list forms of both folder identifiers are sent for
                // this type.
                case QueryType.GetFolders:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.FolderUuidOrUniqueId, true)
                        };

                // Requires exactly one submission-set identifier, with optional document filters.
                case QueryType.GetSubmissionSetAndContents:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.SubmissionSetEntryUuidOrUniqueId, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
                        };

                // Requires one document identifier and at least one association type. The
                // entry-type filter is optional.
                case QueryType.GetRelatedDocuments:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.DocumentEntryEntryUuidOrUniqueId, true),
                            new StructureQueryRequestObject(QueryField.AssociationTypes, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
                        };

                // Only the generic UUID list is sent, and it is required.
                case QueryType.GetAssociations:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.GenericUUIDs, true)
                        };

                // These three types share one layout: a single required document identifier pair.
                // How many identifiers are sent is decided in StructureParameters.
                case QueryType.GetDocuments:
                case QueryType.GetDocumentsAndAssociations:
                case QueryType.GetFoldersForDocument:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.DocumentEntryEntryUuidOrUniqueId, true)
                        };

                // Same layout as GetAssociations: the required generic UUID list.
                case QueryType.GetSubmissionSets:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.GenericUUIDs, true)
                        };

				// Like FindDocuments but with a required reference ID list. The same optional
				// filters follow it.
				case QueryType.FindDocumentsByReferenceId:
					return new StructureQueryRequestObject[] {
							new StructureQueryRequestObject(QueryField.DocumentEntryPatientId, true),
							new StructureQueryRequestObject(QueryField.DocumentEntryStatus, true),
							new StructureQueryRequestObject(QueryField.DocumentEntryReferenceIdList, true),
							new StructureQueryRequestObject(QueryField.DocumentEntryClassCodes, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryTypeCodes, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryPracticeSettingCodes, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeFrom, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryCreationTimeTo, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeFrom, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryServiceStartTimeTo, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeFrom, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryServiceStopTimeTo, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryEventCodeList, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryAuthorPerson, false),
							new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryType, false)
						};

                // All four patient-dependent subscription types require the document-entry patient
                // ID, including the folder and submission-set ones. They carry no status or time
                // filters.
                case QueryType.SubsriptionFullDocument:
                case QueryType.SubscriptionMinimalDocument:
                case QueryType.SubsriptionFolder:
                case QueryType.SubscriptionSubmissionSet:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.DocumentEntryPatientId, true),
                            new StructureQueryRequestObject(QueryField.DocumentEntryReferenceIdList, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryClassCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryTypeCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryPracticeSettingCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryEventCodeList, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryAuthorPerson, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false)
                        };

                // Patient-independent document subscriptions carry only optional code and author
                // filters, so a request with none of them set has no parameter slots.
                case QueryType.Patient_Independent_SubscriptionFullDocument:
                case QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.DocumentEntryClassCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryTypeCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryPracticeSettingCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryEventCodeList, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryConfidentialityCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryFormatCodes, false),
                            new StructureQueryRequestObject(QueryField.DocumentEntryAuthorPerson, false)
                        };

                // The patient-independent submission-set subscription sends only source, author
                // and intended recipients, all optional.
                case QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    return new StructureQueryRequestObject[] {
                            new StructureQueryRequestObject(QueryField.SubmissionSetSourceId, false),
                            new StructureQueryRequestObject(QueryField.SubmissionSetAuthorPerson, false),
                            new StructureQueryRequestObject(QueryField.SubmissionSetIntendedRecipient, false)
                        };

                // Reached for any QueryType without a case above, before any slot is built.
                default:
                    throw new NotImplementedException("Invalid QueryType");
            }
        }

        #endregion
                        
        #region Subclasses

        /// <summary>
        /// Pairs a query field with its required flag. StructureArrayForQueryType fills it and
        /// StructureParameters reads it.
        /// </summary>
        internal class StructureQueryRequestObject
        {
            internal QueryField QueryField;
            internal bool NeverEmpty;

            /// <summary>
            /// The second argument is stored as NeverEmpty. Passing true makes the field required,
            /// so an empty value throws when the request is built.
            /// </summary>
            internal StructureQueryRequestObject(QueryField field, bool empty)
            {
                QueryField = field;
                NeverEmpty = empty;
            }
            
        }

        #endregion
    }
}
