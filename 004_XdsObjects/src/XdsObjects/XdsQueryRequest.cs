using System;
using XdsObjects.XML_InnerObjects;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using XdsObjects.Enums;
using XdsObjects.Interaction;
using System.Runtime.CompilerServices;

namespace XdsObjects
    {
    /// <summary>
    /// A generic / Low-Level interface to the XDS Query Capabilities of the Xds Framework.  Mainly used for advance scenarios, it is recommended that existing (XDS Defined) bases are used for common activities (Like RetrieveDocuments, and Find DocumentsAnd Associations.
    /// </summary>
    public class XdsQueryRequest
        {
        /// <summary>
        /// Each instance gets a new Guid. It can be replaced through Id.
        /// </summary>
        Guid id = Guid.NewGuid();

        static XdsQueryRequest()
            {
            // This fills the static maps used to translate query types into registry ids. Static
            // field initializers run before this body, so the dictionaries already exist here. A
            // duplicate QueryType key makes Add throw, which fails type initialization for the
            // whole class.
            AddTransaction(QueryType.FindDocuments, "urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d");
            AddTransaction(QueryType.FindDocumentsByReferenceId, "urn:uuid:12941a89-e02e-4be5-967c-ce4bfc8fe492");
            AddTransaction(QueryType.FindSubmissionSets, "urn:uuid:f26abbcb-ac74-4422-8a30-edb644bbc1a9");
            AddTransaction(QueryType.FindFolders, "urn:uuid:958f3006-baad-4929-a4de-ff1114824431");
            AddTransaction(QueryType.GetAll, "urn:uuid:10b545ea-725c-446d-9b95-8aeb444eddf3");
            AddTransaction(QueryType.GetDocuments, "urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4");
            AddTransaction(QueryType.GetFolders, "urn:uuid:5737b14c-8a1a-4539-b659-e03a34a5e1e4");
            AddTransaction(QueryType.GetAssociations, "urn:uuid:a7ae438b-4bc2-4642-93e9-be891f7bb155");
            AddTransaction(QueryType.GetDocumentsAndAssociations, "urn:uuid:bab9529a-4a10-40b3-a01f-f68a615d247a");
            AddTransaction(QueryType.GetSubmissionSets, "urn:uuid:51224314-5390-4169-9b91-b1980040715a");
            AddTransaction(QueryType.GetSubmissionSetAndContents, "urn:uuid:e8e3cb2c-e39c-46b9-99e4-c12f57260b83");
            AddTransaction(QueryType.GetFolderAndContents, "urn:uuid:b909a503-523d-4517-8acf-8e5834dfc4c7");
            AddTransaction(QueryType.GetFoldersForDocument, "urn:uuid:10cae35a-c7f9-4cf5-b61e-fc3278ffb578");
            AddTransaction(QueryType.GetRelatedDocuments, "urn:uuid:d90e5407-b356-4d91-a89f-873917b4b0e6");
            // The full and minimal document subscriptions share this transaction id. They are told
            // apart only by the subscription query ids registered below.
            AddTransaction(QueryType.SubsriptionFullDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddTransaction(QueryType.SubscriptionMinimalDocument, "urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66");
            AddTransaction(QueryType.SubsriptionFolder, "urn:uuid:9376254e-da05-41f5-9af3-ac56d63d8ebd");
            AddTransaction(QueryType.SubscriptionSubmissionSet, "urn:uuid:fbede94e-dbdc-4f6b-bc1f-d730e677cece");

            AddSubscriptionQueryId(QueryType.SubsriptionFullDocument, "ihe:FullDocumentEntry");
            AddSubscriptionQueryId(QueryType.SubscriptionMinimalDocument, "ihe:MinimalDocumentEntry");

            AddSubscriptionQueryId(QueryType.SubsriptionFolder, "ihe:FolderMetadata");
            AddSubscriptionQueryId(QueryType.SubscriptionSubmissionSet, "ihe:SubmissionSetMetadata");
            }

        /// <summary>
        /// Creates a new Xds Query Request : by default, only the Approved AvailabilityStatus is queried.
        /// </summary>
        public XdsQueryRequest()
            {
            // All three statuses default to Approved. Set a status to None to omit it, which
            // throws for queries where that status is required.
            DocumentEntryStatus = AvailabilityStatusCode.Approved;
            SubmissionSetStatus = AvailabilityStatusCode.Approved;
            FolderStatus = AvailabilityStatusCode.Approved;

            // Lists are created non-null, because the id-pair checks in mapQueryFields call Count
            // on them without a null test.
            DocumentEntryClassCodes = new List<Codes.XdsCode>();
            DocumentEntryTypeCodes = new List<Codes.XdsCode>();
            DocumentEntryPracticeSettingCodes = new List<Codes.XdsCode>();
            DocumentEntryHealthcareFacilityTypeCodes = new List<Codes.XdsCode>();
            DocumentEntryEventCodeSet = new List<List<Codes.XdsCode>>();
            DocumentEntryConfidentialityCodeSet = new List<List<Codes.XdsCode>>();
            DocumentEntryFormatCodes = new List<Codes.XdsCode>();
            SubmissionSetContentTypeCodes = new List<Codes.XdsCode>();
            FolderCodeSet = new List<List<Codes.XdsCode>>();
            AssociationTypes = new List<AssociationType>();

            AssociationUUID = new XdsObjectRefList();
            DocumentEntryEntryUUID = new XdsObjectRefList();
            FolderEntryUUID = new XdsObjectRefList();
            DocumentEntryUniqueId = new XdsObjectRefList();
            FolderUniqueId = new XdsObjectRefList();
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry ClassCodes Used for this query. If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<Codes.XdsCode> DocumentEntryClassCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry TypeCodes Used for this query. If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<Codes.XdsCode> DocumentEntryTypeCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry PracticeSettingCodes Used for this query. If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<Codes.XdsCode> DocumentEntryPracticeSettingCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a DocumentEntry StartTime (From) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryCreationTimeFrom
            {
            get; set;
            }


        /// <summary>
        /// Gets or Sets a DocumentEntry StartTime (To) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryCreationTimeTo
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a DocumentEntry Service Start Time (From) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryServiceStartTimeFrom
            {
            get; set;
            }


        /// <summary>
        /// Gets or Sets a DocumentEntry Service Start Time (To) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryServiceStartTimeTo
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a DocumentEntry Service Stop Time (From) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryServiceStopTimeFrom
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a DocumentEntry Service Stop Time (To) (Local Time)
        /// </summary>
        public DateTime? DocumentEntryServiceStopTimeTo
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry HealthCareFacilityType Codes Used for this query. If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<Codes.XdsCode> DocumentEntryHealthcareFacilityTypeCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry Event Code Sets Used for this query (Criteria). If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<List<Codes.XdsCode>> DocumentEntryEventCodeSet
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry Confidentiality Code Sets Used for this query (Criteria). If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<List<Codes.XdsCode>> DocumentEntryConfidentialityCodeSet
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry Primary Format Codes Used for this query. If a primary format code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<Codes.XdsCode> DocumentEntryFormatCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry ID's Using this query.  A query can have both DocumentEntryEntryUUID, and DocumentEntryUniqueID represented.
        /// </summary>
        public XdsObjectRefList DocumentEntryEntryUUID
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry Author Person (objects) that created the document.
        /// </summary>
        public XdsMultiString DocumentEntryAuthorPerson
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of DocumentEntry Unique ID's Using this query. A query can have both DocumentEntryEntryUUID, and DocumentEntryUniqueId represented.
        /// </summary>
        public XdsObjectRefList DocumentEntryUniqueId
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet Entry ID's Using this query.  
        /// </summary>
        public XdsObjectRef SubmissionSetEntryUUID
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet Unique ID's Using this query.
        /// </summary>
        public XdsObjectRef SubmissionSetUniqueId
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a Submission Set Status. This is specified only for Find/GetSubmissionSets queries.
        /// </summary>
        public AvailabilityStatusCode SubmissionSetStatus
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet SourceIds Used in this query
        /// </summary>
        public XdsMultiString SubmissionSetSourceId
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet SubmissionTimeFrom (Start) (in local time)
        /// </summary>
        public DateTime? SubmissionSetSubmissionTimeFrom
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet SubmissionTimeTo (End) (in local time)
        /// </summary>
        public DateTime? SubmissionSetSubmissionTimeTo
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the SubmissionSet Author Person (ID or Name)
        /// </summary>
        public String SubmissionSetAuthorPerson
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of SubmissionSet ContentTypeCodes Used in this query. If a ContentTypeCode is not applicable to the query,
        /// then the list can either be Null, or empty; 
        /// </summary>
        public List<Codes.XdsCode> SubmissionSetContentTypeCodes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of Folder (Entry) UUIDs used in this query.
        /// </summary>
        public XdsObjectRefList FolderEntryUUID
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of Folder Unique Id's used in this query.
        /// </summary>
        public XdsObjectRefList FolderUniqueId
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a last update start time on a folder (From) (In Local Time)
        /// </summary>
        public DateTime? FolderLastUpdateTimeFrom
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a last update start time on a folder (To) (In Local Time)
        /// </summary>
        public DateTime? FolderLastUpdateTimeTo
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of reference ids used in this query.
        /// </summary>
        public XdsMultiString DocumentEntryReferenceIdList
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets a list of Folder CodeSets Used for this query (Criteria). If a Folder code is not applicable to the query, then the list can be
        /// null, or contain 0 elements.
        /// </summary>
        public List<List<Codes.XdsCode>> FolderCodeSet
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Folder Status to use for this query. (Approved Only by default).
        /// </summary>
        public AvailabilityStatusCode FolderStatus
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Document Entry Status to use for this query. (Approved Only by default)
        /// </summary>
        public AvailabilityStatusCode DocumentEntryStatus
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Query Return Type to use for this query. (Object Ref by default)
        /// </summary>
        public QueryReturnType QueryReturnType
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Query Type to use in this query.
        /// </summary>
        public QueryType QueryType
            {
            get; set;
            }

        /// <summary>
        /// Indicates whether to return Composed XDS Objects or Simple Objects
        /// </summary>
        internal bool ReturnComposedObjects
            {
            get; set;
            }
        /// <summary>
        /// Gets or Sets the Home Community ID this query is sent to. If the HomeCommunityID is set to null, or not set at all, it will not be specified (and the local community will be queried).
        /// </summary>
        public string HomeCommunityID
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Patient ID to use in this query. Note : in addition to PatientID on documents, patientId is also used to find folders, and submissionsetsm, and 
        /// is also used as a basis for the lowerLevelCriteria in Subscription Queries.
        /// </summary>
        public string PatientId
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the Association Types used in this query (GetRelatedDocuments).
        /// </summary>
        public List<AssociationType> AssociationTypes
            {
            get; set;
            }

        /// <summary>
        /// Gets or Sets the list of UUIDs used by association based queries (GetAssociations, GetSubmissionSets).
        /// </summary>
        public XdsObjectRefList AssociationUUID
            {
            get; set;
            }

        static Dictionary<QueryType, string> transactions = new Dictionary<XdsObjects.Enums.QueryType, string>();
        static Dictionary<string, QueryType> transactionReverse = new Dictionary<string, XdsObjects.Enums.QueryType>();

        static Dictionary<QueryType, string> subscriptionIds = new Dictionary<XdsObjects.Enums.QueryType, string>();
        static Dictionary<string, QueryType> subscriptionIdsReverse = new Dictionary<string, XdsObjects.Enums.QueryType>();

        static void AddTransaction(QueryType QueryType, string TransactionId)
            {
            transactions.Add(QueryType, TransactionId);
            // The reverse map uses the indexer, not Add, because both subscription document types
            // share one transaction id. Looking that id up again returns the type registered last,
            // SubscriptionMinimalDocument.
            transactionReverse[TransactionId] = QueryType;
            }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id. The shared subscription document id maps
        /// back to SubscriptionMinimalDocument.
        /// </summary>
        internal static QueryType ReverseTransaction(string Transaction)
            {
            return transactionReverse[Transaction];
            }

        internal static string GetTransactionId(QueryType QueryType)
            {
            return transactions[QueryType];
            }

        /* subscription ids */

        static void AddSubscriptionQueryId(QueryType QueryType, string QueryId)
            {
            subscriptionIds.Add(QueryType, QueryId);
            // Both directions use Add, so each subscription query id must be unique and each type
            // registered once. Otherwise the static constructor throws.
            subscriptionIdsReverse.Add(QueryId, QueryType);
            }

        /// <summary>
        /// Throws KeyNotFoundException for a query id that was not registered in the static
        /// constructor.
        /// </summary>
        internal static QueryType ReverseSubscriptionId(string QueryId)
            {
            return subscriptionIdsReverse[QueryId];
            }

        /// <summary>
        /// Only the four subscription types have entries. Any other type throws
        /// KeyNotFoundException.
        /// </summary>
        internal static string GetSubscriptionQueryId(QueryType QueryType)
            {
            return subscriptionIds[QueryType];
            }







        /// <summary>
        /// Executes this query.
        /// </summary>
        internal XdsQueryResponse Execute(XdsDomain Domain)
            {
            // This relies on enum order: every subscription type must be declared after every
            // standard query type. Inserting a new standard type after SubsriptionFullDocument
            // would make it rejected here and treated as a subscription elsewhere.
            if (QueryType >= QueryType.SubsriptionFullDocument)
                {
                throw new Exception("Invalid Query type for standard query : " + QueryType.ToString() + " (only valid for Subscription");
                }



            XdsQueryResponse retVal = null;

            AdhocQueryRequest request = createRequest(Domain);
            // createRequest throws before anything is sent if a required field is missing or an id
            // pair is ambiguous.
            AdhocQueryResponse response = Domain.Registry.ExecuteQuery(request);


            /* now map it to a response */
            retVal = new XdsQueryResponse(response, Domain.StructureIncomingSubmissionSet, Domain);


            return retVal;
            }

        /// <summary>
        /// Executes this query directly against the registry endpoint.
        /// </summary>
        internal XdsQueryResponse ExecuteDirect(XdsDomain Domain)
            {
            XdsQueryResponse retVal = null;

            AdhocQueryResponse response = null;
            AdhocQueryRequest request = null;

            request = createRequest(Domain);

            XdsProxy proxy = new XdsProxy(Domain.RegistryEndpoint, false, Domain);
            response = proxy.ExecuteQuery(request);

            // map it to a an XDS response object
            retVal = new XdsQueryResponse(response, Domain.StructureIncomingSubmissionSet, Domain);

            return retVal;
            }

        internal AdhocQueryRequest createRequest(XdsDomain Domain)
            {
            AdhocQueryRequest retVal = new AdhocQueryRequest();

            // set the type
            retVal.AdhocQuery.ID = GetTransactionId(QueryType);

            QueryFieldEntry[] fieldset = queryFields();
            mapQueryFields(retVal, fieldset, Domain);

            // is this NOT a subscription ?
            if (this.QueryType < XdsObjects.Enums.QueryType.SubsriptionFullDocument)
                {
                // verify responseOption machinery
                retVal.ResponseOption.returnType = this.QueryReturnType;
                retVal.ResponseOption.returnComposedObjects = this.ReturnComposedObjects;
                }
            else
                {
                // destroy responseOption machinery
                retVal.ResponseOption = null;
                }

            // A null or empty HomeCommunityID leaves the home attribute unset.
            if (!string.IsNullOrEmpty(HomeCommunityID))
                retVal.AdhocQuery.home = HomeCommunityID;

            return retVal;
            }



        /// <summary>
        /// Sets up a basic Slot (For all Queries)
        /// </summary>
        internal Slot setupSlot(string SlotName, bool isSubscriptionSlot, bool Require, XdsObjects.Enums.QueryField QueryFieldEnum)
            {
            // Callers pass their own "value is empty" flag as isSubscriptionSlot. So this throws
            // exactly when the value is empty and the field is required. In every other case it
            // returns a fresh slot with the given name, which the caller adds only if the value is
            // non-empty.
            if (isSubscriptionSlot)
                {
                if (!Require)
                    return new Slot(SlotName);
                else
                    {
                    throw new Exception("Required parameter : " + QueryFieldEnum.ToString() + " is missing for QueryType : " + QueryType.ToString());
                    }
                }

            return new Slot(SlotName);
            }





        /// <summary>
        /// maps (Basic - String) field to Slot
        /// </summary>
        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, string Value, bool Require)
            {
            // A null value on an optional field is skipped entirely. An empty string is treated
            // the same as null here, so it is never sent. On a required field either one throws
            // via setupSlot.
            if (Value != null || Require)
                {
                /* create a requested slot for this issue */
                bool emptyList = string.IsNullOrEmpty(Value);

                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    workingSlot.Add(Value);
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }

                }
            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, IEnumerable<XdsObjects.Codes.XdsCode> Value, bool Require)
            {
            if (Value != null || Require)
                {
                // Count() enumerates the sequence, so a lazily built IEnumerable is evaluated here
                // and again when the values are added.
                bool emptyList = Value == null || Value.Count() == 0;

                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);
                /* create a requested slot for this issue */


                if (!emptyList)
                    {
                    workingSlot.Add(Value);

                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }

            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, IEnumerable<List<Codes.XdsCode>> Value, bool Require)
            {
            // Require is ignored for code sets. Each inner list becomes its own slot with the same
            // slot name, and each is mapped as optional. So a null or empty inner list is dropped
            // without error, and a null outer list adds nothing.
            if (Value != null)
                {
                foreach (List<XdsObjects.Codes.XdsCode> buffer in Value)
                    {
                    mapQueryFields(Request, Field, XdsSlotName, buffer, false);
                    }
                }
            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, DateTime? Value, bool Require)
            {
            if (Value != null || Require)
                {
                // A missing date on an optional field never gets here. A missing date on a
                // required field throws in setupSlot.
                bool emptyList = !(Value != null);

                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    // xds consumes only 1 valuelist
                    if (Common.XdsGlobal.UseQuotesForDateTimeInQueries)
                        {
                        // at some point, the oasis registry is going to start parsing these things
                        // properly, instead of consuming 2 split points. for now to insure compatibility
                        // with the oasis registry, we submit them with quotes.
                        workingSlot.Add(Value.Value.ToUniversalTime().ToString("yyyyMMddHHmmss"));
                        }
                    else
                        {
                        workingSlot.ValueList.Add(Value.Value.ToUniversalTime().ToString("yyyyMMddHHmmss"));
                        }
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }
            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, XdsObjectRef Value, bool Require)
            {
            if (Value != null || Require)
                {
                // Both entry UUIDs and unique ids travel in the UUID property. So a unique id must
                // be stored there, and an empty UUID counts as absent.
                bool emptyList = Value == null || string.IsNullOrEmpty(Value.UUID);
                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    workingSlot.Add(Value.UUID);
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }
            }


        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, XdsObjectRefList Value, bool Require)
            {
            if (Value != null || Require)
                {
                // An empty list on an optional field adds no slot. An empty list on a required
                // field throws.
                bool emptyList = Value == null || Value.Count == 0;


                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    workingSlot.Add(Value.ToList());
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }
            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, XdsMultiString Value, bool Require)
            {
            if (Value != null || Require)
                {
                bool emptyList = Value == null || Value.Strings.Count == 0;

                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    workingSlot.Add(Value.Strings);
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }
            }

        internal void mapQueryFields(AdhocQueryRequest Request, XdsObjects.Enums.QueryField Field, string XdsSlotName, XdsObjects.Enums.AvailabilityStatusCode Value, bool Require)
            {
            // None is the all-clear value. It skips an optional status and makes a required status
            // throw.
            if (Value != XdsObjects.Enums.AvailabilityStatusCode.None || Require)
                {
                bool emptyList = Value == XdsObjects.Enums.AvailabilityStatusCode.None;

                Slot workingSlot = setupSlot(XdsSlotName, emptyList, Require, Field);

                if (!emptyList)
                    {
                    // compute out the right availability status set (I don't like the standard.
                    AvailabilityStatusCode workingSet = AvailabilityStatusCode.None;
                    // Each set bit of the flags value becomes one value in the same slot. The
                    // value is the ebRS status prefix followed by the enum member name for that
                    // bit. For example, a value with bits 0 and 2 set yields two entries, named
                    // after the members for 1 and 4. Member names must therefore match the
                    // registry's status names exactly. A set bit with no named member would be
                    // rendered as its number.
                    for (int x = 0; x < 32; x++)
                        {
                        workingSet = (AvailabilityStatusCode)(1 << x); // 2^x value : this will give us our "Hot Bit" to compute against

                        // Only bits 0 to 15 are examined. Higher bits are ignored even though the
                        // loop bound is 32.
                        if (x >= 16) break; // invalid set

                        if ((Value & workingSet) > AvailabilityStatusCode.None)
                            workingSlot.Add("urn:oasis:names:tc:ebxml-regrep:StatusType:" + workingSet.ToString());
                        }
                    Request.AdhocQuery.Slots.Add(workingSlot);
                    }
                }
            }

        /* xds query fields are below : they make submitting each  field pretty easy */

        /// <summary>
        /// Maps the Query Fields (for the XdsQueryRequest) to the query XML Request object, so it can be submitted to its endpoint
        /// </summary>
        void mapQueryFields(AdhocQueryRequest Request, QueryFieldEntry[] Fields, XdsDomain Domain)
            {
            // Slots are added in the order the field entries appear, so the arrays in queryFields
            // set the slot order of the request. Each field maps to a fixed slot name. Whether it
            // is required comes from its entry.
            foreach (QueryFieldEntry entry in Fields)
                {
                QueryField field = entry.Field;
                switch (field)
                    {
                    case QueryField.DocumentEntryAuthorPerson:
                        this.mapQueryFields(Request, field, "$XDSDocumentEntryAuthorPerson", DocumentEntryAuthorPerson, entry.Required);
                        break;

                    case QueryField.DocumentEntryEntryUuidOrUniqueId:
                        // Count is called directly, so both lists must be non-null. The
                        // constructor creates them, but the setters accept null. Exactly one of
                        // the two lists must hold entries; having both or neither throws.
                        bool hasEntry = DocumentEntryEntryUUID.Count > 0;
                        bool hasUnique = DocumentEntryUniqueId.Count > 0;
                        if (hasEntry == hasUnique) throw new Exception("Must have one and only 1 from DocumentEntryEntryUUID & DocumentEntryUniqueId in a " + QueryType.ToString() + " query");

                        // Only the first element of the chosen list is sent for these two query
                        // types. Any further ids are dropped.
                        if (QueryType == QueryType.GetFoldersForDocument || QueryType == QueryType.GetRelatedDocuments)
                            {
                            // these queries accept a single value only
                            if (hasEntry)
                                mapQueryFields(Request, field, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID[0], entry.Required);
                            if (hasUnique)
                                mapQueryFields(Request, field, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId[0], entry.Required);
                            }
                        else
                            {
                            if (hasEntry)
                                mapQueryFields(Request, field, "$XDSDocumentEntryEntryUUID", DocumentEntryEntryUUID, entry.Required);
                            if (hasUnique)
                                mapQueryFields(Request, field, "$XDSDocumentEntryUniqueId", DocumentEntryUniqueId, entry.Required);
                            }
                        break;

                    case QueryField.DocumentEntryPatientId:
                        string patientId = PatientId;

                        // The patient id is passed through PixQuery only for this slot, and only
                        // when the domain has a PixManager. The folder, submission set and
                        // $patientId slots below send PatientId unchanged.
                        if (Domain.PixManager != null) // resolve the patient id to its affinity domain id
                            patientId = PixQuery.GetID(Domain, Domain.XdsDomainRoot, PatientId);

                        mapQueryFields(Request, field, "$XDSDocumentEntryPatientId", patientId, entry.Required);
                        break;
                    case QueryField.DocumentEntryStatus:
                        mapQueryFields(Request, field, "$XDSDocumentEntryStatus", DocumentEntryStatus, entry.Required);
                        break;
                    case QueryField.DocumentEntryCreationTimeFrom:
                        mapQueryFields(Request, field, "$XDSDocumentEntryCreationTimeFrom", DocumentEntryCreationTimeFrom, entry.Required);
                        break;
                    case QueryField.DocumentEntryCreationTimeTo:
                        mapQueryFields(Request, field, "$XDSDocumentEntryCreationTimeTo", DocumentEntryCreationTimeTo, entry.Required);
                        break;
                    case QueryField.DocumentEntryServiceStartTimeFrom:
                        mapQueryFields(Request, field, "$XDSDocumentEntryServiceStartTimeFrom", DocumentEntryServiceStartTimeFrom, entry.Required);
                        break;
                    case QueryField.DocumentEntryServiceStartTimeTo:
                        mapQueryFields(Request, field, "$XDSDocumentEntryServiceStartTimeTo", DocumentEntryServiceStartTimeTo, entry.Required);
                        break;
                    case QueryField.DocumentEntryServiceStopTimeFrom:
                        mapQueryFields(Request, field, "$XDSDocumentEntryServiceStopTimeFrom", DocumentEntryServiceStopTimeFrom, entry.Required);
                        break;
                    case QueryField.DocumentEntryServiceStopTimeTo:
                        mapQueryFields(Request, field, "$XDSDocumentEntryServiceStopTimeTo", DocumentEntryServiceStopTimeTo, entry.Required);
                        break;
                    case QueryField.DocumentEntryClassCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryClassCode", DocumentEntryClassCodes, entry.Required);
                        break;
                    case QueryField.DocumentEntryTypeCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryTypeCode", DocumentEntryTypeCodes, entry.Required);
                        break;
                    case QueryField.DocumentEntryPracticeSettingCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryPracticeSettingCode", DocumentEntryPracticeSettingCodes, entry.Required);
                        break;
                    case QueryField.DocumentEntryHealthcareFacilityTypeCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryHealthcareFacilityTypeCode", DocumentEntryHealthcareFacilityTypeCodes, entry.Required);
                        break;
                    case QueryField.DocumentEntryEventCodeList:
                        mapQueryFields(Request, field, "$XDSDocumentEntryEventCodeList", DocumentEntryEventCodeSet, entry.Required);
                        break;
                    case QueryField.DocumentEntryConfidentialityCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryConfidentialityCode", DocumentEntryConfidentialityCodeSet, entry.Required);
                        break;
                    case QueryField.DocumentEntryFormatCodes:
                        mapQueryFields(Request, field, "$XDSDocumentEntryFormatCode", DocumentEntryFormatCodes, entry.Required);
                        break;
                    case QueryField.DocumentEntryReferenceIdList:
                        mapQueryFields(Request, field, "$XDSDocumentEntryReferenceIdList", DocumentEntryReferenceIdList, entry.Required);
                        break;
                    case QueryField.FolderUuidOrUniqueId:
                        // This follows the same rule as the document entry case: both lists must
                        // be non-null, and exactly one may have entries.
                        bool hasFolderEntry = FolderEntryUUID.Count > 0;
                        bool hasFolderUnique = FolderUniqueId.Count > 0;
                        if (hasFolderEntry == hasFolderUnique) throw new Exception("Must have one and only 1 from FolderEntryUUID & FolderUniqueId in a " + QueryType.ToString() + " query");

                        // GetFolderAndContents sends only the first folder id. The rest of the
                        // list is dropped.
                        if (QueryType == QueryType.GetFolderAndContents)
                            {
                            // this query accepts a single value only
                            if (hasFolderEntry)
                                mapQueryFields(Request, field, "$XDSFolderEntryUUID", FolderEntryUUID[0], entry.Required);
                            if (hasFolderUnique)
                                mapQueryFields(Request, field, "$XDSFolderUniqueId", FolderUniqueId[0], entry.Required);
                            }
                        else
                            {
                            if (hasFolderEntry)
                                mapQueryFields(Request, field, "$XDSFolderEntryUUID", FolderEntryUUID, entry.Required);
                            if (hasFolderUnique)
                                mapQueryFields(Request, field, "$XDSFolderUniqueId", FolderUniqueId, entry.Required);
                            }
                        break;
                    case QueryField.FolderPatientId:
                        mapQueryFields(Request, field, "$XDSFolderPatientId", PatientId, entry.Required);
                        break;
                    case QueryField.FolderStatus:
                        mapQueryFields(Request, field, "$XDSFolderStatus", FolderStatus, entry.Required);
                        break;
                    case QueryField.FolderLastUpdateTimeFrom:
                        mapQueryFields(Request, field, "$XDSFolderLastUpdateTimeFrom", FolderLastUpdateTimeFrom, entry.Required);
                        break;
                    case QueryField.FolderLastUpdateTimeTo:
                        mapQueryFields(Request, field, "$XDSFolderLastUpdateTimeTo", FolderLastUpdateTimeTo, entry.Required);
                        break;
                    case QueryField.FolderCodeList:
                        mapQueryFields(Request, field, "$XDSFolderCodeList", FolderCodeSet, entry.Required);
                        break;
                    case QueryField.SubmissionSetEntryUuidOrUniqueId:
                        // Here a null reference and an empty UUID both count as absent. Exactly
                        // one of the two submission set references must be present.
                        bool hasEntrySubmissionSet = SubmissionSetEntryUUID != null && !string.IsNullOrEmpty(SubmissionSetEntryUUID.UUID);
                        bool hasUniqueSubmissionSet = SubmissionSetUniqueId != null && !string.IsNullOrEmpty(SubmissionSetUniqueId.UUID);
                        if (hasEntrySubmissionSet == hasUniqueSubmissionSet) throw new Exception("Must have one and only 1 from SubmissionSetEntryUUID & SubmissionSetUniqueId in a " + QueryType.ToString() + " query");

                        if (hasEntrySubmissionSet)
                            mapQueryFields(Request, field, "$XDSSubmissionSetEntryUUID", SubmissionSetEntryUUID, entry.Required);
                        if (hasUniqueSubmissionSet)
                            mapQueryFields(Request, field, "$XDSSubmissionSetUniqueId", SubmissionSetUniqueId, entry.Required);
                        break;
                    case QueryField.SubmissionSetPatientId:
                        mapQueryFields(Request, field, "$XDSSubmissionSetPatientId", PatientId, entry.Required);
                        break;

                    case QueryField.SubmissionSetStatus:
                        mapQueryFields(Request, field, "$XDSSubmissionSetStatus", SubmissionSetStatus, entry.Required);
                        break;
                    case QueryField.SubmissionSetSourceId:
                        mapQueryFields(Request, field, "$XDSSubmissionSetSourceId", SubmissionSetSourceId, entry.Required);
                        break;
                    case QueryField.SubmissionSetSubmissionTimeFrom:
                        mapQueryFields(Request, field, "$XDSSubmissionSetSubmissionTimeFrom", SubmissionSetSubmissionTimeFrom, entry.Required);
                        break;
                    case QueryField.SubmissionSetSubmissionTimeTo:
                        mapQueryFields(Request, field, "$XDSSubmissionSetSubmissionTimeTo", SubmissionSetSubmissionTimeTo, entry.Required);
                        break;
                    case QueryField.SubmissionSetAuthorPerson:
                        mapQueryFields(Request, field, "$XDSSubmissionSetAuthorPerson", SubmissionSetAuthorPerson, entry.Required);
                        break;
                    case QueryField.SubmissionSetContentType:
                        mapQueryFields(Request, field, "$XDSSubmissionSetContentType", SubmissionSetContentTypeCodes, entry.Required);
                        break;
                    case QueryField.AssociationUUID:
                        {
                        // Require is forced to false. An empty or null AssociationUUID therefore
                        // adds no $uuid slot instead of throwing, even though the query lists the
                        // field as required.
                        mapQueryFields(Request, field, "$uuid", AssociationUUID, false);
                        break;
                        }
                    case QueryField.AssociationTypes:
                        {
                        List<string> mapped = new List<string>();
                        // AssociationTypes must be non-null, because foreach throws on null. Each
                        // type is written as its XML string form before being sent as a
                        // multi-value slot.
                        foreach (AssociationType type in AssociationTypes)
                            mapped.Add(EnumHelper.ToXmlString<AssociationType>(type));

                        this.mapQueryFields(Request, field, "$AssociationTypes", (XdsMultiString)mapped, entry.Required);
                        break;
                        }

                    case QueryField.patientId: // for findSubmissionSetsAndContents
                        {
                        mapQueryFields(Request, field, "$patientId", PatientId, entry.Required);
                        break;
                        }

                    // Any field without a case here is ignored without error. A field added to
                    // queryFields must also get a case, or it never reaches the request.
                    default:
                        break;
                    }
                }
            }



        /// <summary>
        /// Defines required queryFields, as well as whether or not the field is required
        /// </summary>
        internal QueryFieldEntry[] queryFields()
            {
            // reference is made to ITI-Tech Framework Guide (8.3 ITI-18) (4.1.12.2, 4.1.13.2, 4.1.17.2, 4.1.18.2, 4.1.19.2, 4.1.20.2)
            switch (QueryType)
                {
                case QueryType.FindDocuments:
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.DocumentEntryPatientId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryStatus, true),
                    new QueryFieldEntry(QueryField.DocumentEntryClassCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryPracticeSettingCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryCreationTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryCreationTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStartTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStartTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStopTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStopTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryEventCodeList, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryAuthorPerson, false),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false)
                };

                case QueryType.FindSubmissionSets:
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.SubmissionSetPatientId, true),
                    new QueryFieldEntry(QueryField.SubmissionSetStatus, true),
                    new QueryFieldEntry(QueryField.SubmissionSetSourceId, false),
                    new QueryFieldEntry(QueryField.SubmissionSetSubmissionTimeFrom, false),
                    new QueryFieldEntry(QueryField.SubmissionSetSubmissionTimeTo, false),
                    new QueryFieldEntry(QueryField.SubmissionSetAuthorPerson, false),
                    new QueryFieldEntry(QueryField.SubmissionSetContentType, false)
                };

                case QueryType.FindFolders:
                    return new QueryFieldEntry[]{
                    new QueryFieldEntry(QueryField.FolderPatientId, true),
                    new QueryFieldEntry(QueryField.FolderStatus, true),
                    new QueryFieldEntry(QueryField.FolderLastUpdateTimeFrom, false),
                    new QueryFieldEntry(QueryField.FolderLastUpdateTimeTo, false),
                    new QueryFieldEntry(QueryField.FolderCodeList, false)
                };


                case QueryType.GetAll :
                    return new QueryFieldEntry[]{
                    new QueryFieldEntry(QueryField.patientId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryStatus, true),
                    new QueryFieldEntry(QueryField.SubmissionSetStatus, true),
                    new QueryFieldEntry(QueryField.FolderStatus, true),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false)
                };
                                        /* document queries below */
                case QueryType.GetDocuments:
                // These three document queries take only the entry UUID or unique id. Other
                // document criteria set on the request are not sent.
                case QueryType.GetDocumentsAndAssociations:
                case QueryType.GetFoldersForDocument:
                    return new QueryFieldEntry[]{
                    new QueryFieldEntry(QueryField.DocumentEntryEntryUuidOrUniqueId, true)
                };

                case QueryType.GetRelatedDocuments:
                    return new QueryFieldEntry[]  {
                    new QueryFieldEntry(QueryField.DocumentEntryEntryUuidOrUniqueId, true),
                    new QueryFieldEntry(QueryField.AssociationTypes, true),
                    };

                    /* legacy Xds queryfield */
                case QueryType.FindDocumentsByReferenceId:
                    return new QueryFieldEntry[]
                    {
                    new QueryFieldEntry(QueryField.DocumentEntryPatientId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryStatus, true),
                    new QueryFieldEntry(QueryField.DocumentEntryReferenceIdList, true),
                    new QueryFieldEntry(QueryField.DocumentEntryClassCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryPracticeSettingCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryCreationTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryCreationTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStartTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStartTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStopTimeFrom, false),
                    new QueryFieldEntry(QueryField.DocumentEntryServiceStopTimeTo, false),
                    new QueryFieldEntry(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryEventCodeList, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryAuthorPerson, false),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false)
                        };

                case QueryType.GetFolders:
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.FolderUuidOrUniqueId, true)
                        };
                // Folder Contents
                case QueryType.GetFolderAndContents:
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.FolderUuidOrUniqueId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false)
                };


                /* ssubmission set queries */
                
                // Submission Set and Contents
                case QueryType.GetSubmissionSetAndContents:
                    return new QueryFieldEntry[]{
                    new QueryFieldEntry(QueryField.SubmissionSetEntryUuidOrUniqueId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false),
                };

                    /* association Type querires */
                case QueryType.GetAssociations:
                // Both queries identify their targets through AssociationUUID, which is mapped to
                // the "$uuid" slot.
                case QueryType.GetSubmissionSets:  // Categorized as association TYPE Because the query is chosen AS an associated object type.
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.AssociationUUID, true)
                };



                case QueryType.SubsriptionFullDocument:
                case QueryType.SubscriptionMinimalDocument: // fall throughs
                case QueryType.SubsriptionFolder:
                case QueryType.SubscriptionSubmissionSet:
                    // All four subscription types share one criteria list. Only the patient id is
                    // required. Of the status fields, only these document entry criteria are sent,
                    // with no time ranges.
                    return new QueryFieldEntry[] {
                    new QueryFieldEntry(QueryField.DocumentEntryPatientId, true),
                    new QueryFieldEntry(QueryField.DocumentEntryReferenceIdList, false),
                    new QueryFieldEntry(QueryField.DocumentEntryClassCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryPracticeSettingCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryHealthcareFacilityTypeCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryEventCodeList, false),
                    new QueryFieldEntry(QueryField.DocumentEntryConfidentialityCodes, false),
                    new QueryFieldEntry(QueryField.DocumentEntryAuthorPerson, false),
                    new QueryFieldEntry(QueryField.DocumentEntryFormatCodes, false)
                };

                default:
                    throw new System.NotImplementedException("Invalid QueryType");
                }
            }

        internal bool isSubscription()
            {
            // The same enum-order rule as in Execute and createRequest applies. Subscription types
            // must sort at or above SubsriptionFullDocument.
            return (QueryType >= QueryType.SubsriptionFullDocument);
            }

        /// <summary>
        /// Gets requestID for this query.
        /// </summary>
        public Guid Id
            {
            get
                {
                return id;
                }
            set
                {
                id = value;
                }
            }

        /// <summary>
        /// A query field, and whether it is required for the query.
        /// </summary>
        internal class QueryFieldEntry
            {
            internal QueryField Field;
            internal bool Required;

            /// <summary>
            /// This pairs a query field with whether a missing value must throw during mapping.
            /// </summary>
            internal QueryFieldEntry(QueryField Field, bool Required)
                {
                this.Field = Field;
                this.Required = Required;
                }
            }
        }
    }
