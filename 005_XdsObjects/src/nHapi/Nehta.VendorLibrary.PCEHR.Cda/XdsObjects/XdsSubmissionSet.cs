/*
 * Models one XDS submission set and converts it to and from the ebXML request objects used to
 * register, submit or store it. Incoming requests are unpacked by SubmissionRequestIterator and
 * the internal RegistryObject constructor, and outgoing ones are built by GetMetaDataRequest,
 * which adds the package, document entries, folders and associations in that order. Document
 * entries and associations are deduplicated by id while the request is assembled, so a document
 * listed both at top level and inside a folder yields one entry. WriteXDM writes the files before
 * building the metadata because WriteDocument sets each document's Uri and PrimaryPart, which the
 * metadata then uses.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using System.Linq;

namespace XdsObjects
{
    /// <summary>
    /// Represents a submission set on an XDS registry
    /// </summary>
    public class XdsSubmissionSet
    {
        /// <summary>
        /// When true, AddDocumentEntry and BuildFolderEntries generate associations themselves;
        /// when false, GetMetaDataRequest replaces them with the Associations list as given.
        /// </summary>
        private bool fieldStructured;
        private XdsMultiString fieldIntendedRecipients;
        private string fieldUniqueID;
        private string fieldUUID;
        private string fieldSourceID;
        /// <summary>
        /// Backs HomeCommunityID.
        /// </summary>
        private string fieldDocumentType;
        private XdsPatient fieldPatientInfo;
        private DateTime fieldSubmissionTime;
        private AvailabilityStatusCode fieldAvailibilityStatus;
        private XdsInternationalString fieldComments;
        private XdsInternationalString fieldTitle;
        private List<XdsAuthor> fieldAuthors;
        private List<XdsDocument> fieldDocuments;
        private List<XdsFolder> fieldFolders;
        private XdsCode fieldContentType;
        private List<XdsAssociation> fieldAssociations;
        private List<XdsSlot> fieldExtraSlots;
        private string fieldLogicalId;
        private string fieldVersionInfo;
        private bool fieldLimitedMetadata;
        private List<Classification> fieldClassifications;
        private const string URN_UUID = "urn:uuid:";
        private const string HAS_MEMBER = "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember";

        /// <summary>
        /// Determines whether membership associations are generated for the entries of this submission set
        /// </summary>
        public bool Structured
        {
            get { return fieldStructured; }
            set { fieldStructured = value; }
        }

        /// <summary>
        /// List of intended recipients
        /// </summary>
        public XdsMultiString IntendedRecipients
        {
            get { return fieldIntendedRecipients; }
            set { fieldIntendedRecipients = value; }
        }

        /// <summary>
        /// Unique ID for this entry, will be used to search for this submission set on the registry
        /// </summary>
        public string UniqueID
        {
            get { return this.fieldUniqueID; }
            set { this.fieldUniqueID = value; }
        }

        /// <summary>
        /// UUID of this submission set, needed for retrieval
        /// </summary>
        public string UUID
        {
            get { return this.fieldUUID; }
            set { this.fieldUUID = value; }
        }

        /// <summary>
        /// ID of the source of this document, mostly used for identification purposes
        /// </summary>
        public string SourceID
        {
            get { return this.fieldSourceID; }
            set { this.fieldSourceID = value; }
        }

        /// <summary>
        /// ID of the Home community containing this document
        /// </summary>
        public string HomeCommunityID
        {
            get { return this.fieldDocumentType; }
            set { this.fieldDocumentType = value; }
        }

        /// <summary>
        /// The patient ID of the corresponding patient for this entry
        /// </summary>
        public string PatientID
        {
            // Reads through PatientInfo, so it throws if PatientInfo has been set to null; the
            // constructor always assigns one.
            get { return PatientInfo.CompositeId; }
            set { PatientInfo.CompositeId = value; }
        }

        /// <summary>
        /// The patient for this submission set as it exists on the registry
        /// </summary>
        public XdsPatient PatientInfo
        {
            get { return this.fieldPatientInfo; }
            set { this.fieldPatientInfo = value; }
        }

        /// <summary>
        /// Time of when this submission set as submitted
        /// </summary>
        public DateTime SubmissionTime
        {
            get { return this.fieldSubmissionTime; }
            set { this.fieldSubmissionTime = value; }
        }

        /// <summary>
        /// This status applies to all entries of this submission set
        /// </summary>
        public AvailabilityStatusCode AvailabilityStatus
        {
            get { return this.fieldAvailibilityStatus; }
            set { this.fieldAvailibilityStatus = value; }
        }

        /// <summary>
        /// This status can be retrieved numerically
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            // The cast has no range check: setting any int stores it, even one that matches no
            // named AvailabilityStatusCode member.
            get { return (int)this.AvailabilityStatus; }
            set { this.AvailabilityStatus = (AvailabilityStatusCode)value; }
        }

        /// <summary>
        /// Submission comments written by the submitter
        /// </summary>
        public XdsInternationalString Comments
        {
            get { return this.fieldComments; }
            set { this.fieldComments = value; }
        }

        /// <summary>
        /// Title of the document being submitted
        /// </summary>
        public XdsInternationalString Title
        {
            get { return this.fieldTitle; }
            set { this.fieldTitle = value; }
        }

        /// <summary>
        /// List of authors of the metadata entry
        /// </summary>
        public List<XdsAuthor> Authors
        {
            get { return this.fieldAuthors; }
            set { this.fieldAuthors = value; }
        }

        /// <summary>
        /// List of documents contained in this submission, this does not indicate documents in folders (use <see cref="Folders"/> for that)
        /// </summary>
        public List<XdsDocument> Documents
        {
            get { return this.fieldDocuments; }
            set { this.fieldDocuments = value; }
        }

        /// <summary>
        /// List of folders contained in this submission set
        /// </summary>
        public List<XdsFolder> Folders
        {
            get { return this.fieldFolders; }
            set { this.fieldFolders = value; }
        }

        /// <summary>
        /// Content type of this document
        /// </summary>
        public XdsCode ContentType
        {
            get { return this.fieldContentType; }
            set { this.fieldContentType = value; }
        }

        /// <summary>
        /// List of associations for this submission set
        /// </summary>
        public List<XdsAssociation> Associations
        {
            get { return this.fieldAssociations; }
            set { this.fieldAssociations = value; }
        }


        /// <summary>
        /// List of Slots that don't correspond to a specific element
        /// </summary>
        public List<XdsSlot> ExtraSlots
        {
            get { return fieldExtraSlots; }
            // Only the setter is private; the list itself is still mutable, and GetSubmissionSet
            // appends all of it to the outgoing package's slots.
            private set { fieldExtraSlots = value; }
        }

        /// <summary>
        /// The logicalId of this submission set as it exists in the registry
        /// </summary>
        public string LogicalId
        {
            get { return this.fieldLogicalId; }
            set { this.fieldLogicalId = value; }
        }

        /// <summary>
        /// Version info for the metadata entry
        /// </summary>
        public string VersionInfo
        {
            get { return this.fieldVersionInfo; }
            set { this.fieldVersionInfo = value; }
        }

        /// <summary>
        /// Determines whether the limited metadata view is activated
        /// </summary>
        public bool LimitedMetadata
        {
            get { return this.fieldLimitedMetadata; }
            set { this.fieldLimitedMetadata = value; }
        }

        /// <summary>
        /// Internal only; the constructor starts it as an empty list.
        /// </summary>
        internal List<Classification> Classifications
        {
            get { return this.fieldClassifications; }
            set { this.fieldClassifications = value; }
        }

        /// <summary>
        /// SubmissionTime uses local time here and is converted to UTC only in GetSubmissionSet.
        /// AvailabilityStatus None means no status attribute is written, and UniqueID gets a fresh
        /// OID that a registry response or caller can overwrite.
        /// </summary>
        public XdsSubmissionSet()
        {
            Authors = new List<XdsAuthor>();
            Documents = new List<XdsDocument>();
            Folders = new List<XdsFolder>();
            Classifications = new List<Classification>();
            Associations = new List<XdsAssociation>();
            AvailabilityStatus = AvailabilityStatusCode.None;
            UniqueID = XdsGlobal.NewOID();
            PatientInfo = new XdsPatient();
            SubmissionTime = DateTime.Now;
            Structured = true;
            ExtraSlots = new List<XdsSlot>();
        }

        /// <summary>
        /// Builds a set from a register request without document bytes. Exactly one submission set
        /// must be present: zero or several throw. The documents, folders and associations
        /// collected across the whole request are attached to that single set.
        /// </summary>
        internal static XdsSubmissionSet FromQueryRequest(SubmitObjectsRequest request, bool structured)
        {
            List<XdsSubmissionSet> submissions = new List<XdsSubmissionSet>();
            List<XdsDocument> documents = new List<XdsDocument>();
            List<XdsFolder> folders = new List<XdsFolder>();
            List<XdsAssociation> associations = new List<XdsAssociation>();
            List<XdsObjectRef> references = new List<XdsObjectRef>();
            SubmissionRequestIterator.FromSubmitRequest(request.RegistryObjectList, structured, submissions, new List<XdsDocument>(), documents, folders, associations, references);
            // The message says "Only 1", but a request with no submission set also fails here.
            if (submissions.Count != 1)
                throw new Exception("Only 1 submissionset allowed in register");
            XdsSubmissionSet set = submissions[0];
            set.Structured = structured;
            set.Folders = folders;
            set.Documents = documents;
            set.Associations = associations;
            return set;
        }
        /// <summary>
        /// Builds a set from a provide-and-register request and joins document bytes to their
        /// entries by matching UUID against each Document id. When structured is true, a document
        /// entry with no matching bytes throws.
        /// </summary>
        internal static XdsSubmissionSet FromDocumentRequest(SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest documentRequest, bool structured, bool freeSubmission)
        {
            List<XdsSubmissionSet> submissions = new List<XdsSubmissionSet>();
            List<XdsDocument> submissionDocuments = new List<XdsDocument>();
            List<XdsDocument> documents = new List<XdsDocument>();
            List<XdsFolder> folders = new List<XdsFolder>();
            List<XdsAssociation> associations = new List<XdsAssociation>();
            SubmissionRequestIterator.FromSubmitRequest(request.RegistryObjectList, freeSubmission, submissions, submissionDocuments, documents, folders, associations, null);
            if (documentRequest != null)
                foreach (XdsDocument document in submissionDocuments)
                {
                    // Every document is compared against every entry, so for a duplicated id the
                    // last match wins.
                    foreach (Document doxml in documentRequest.Documents)
                        if (document.UUID == doxml.id)
                            document.Data = doxml.data;
                    if (structured && document.Data == null)
                        throw new Exception("Missing document");
                }
            if (submissions.Count != 1)
                throw new Exception("Only 1 submissionset allowed in provide and register");
            XdsSubmissionSet set = submissions[0];
            set.Folders = folders;
            set.Documents = documents;
            set.Associations = associations;
            // The resulting Structured flag comes from freeSubmission, not from the structured
            // argument, which only controls the missing-data check above.
            set.Structured = freeSubmission;
            return set;
        }

        /// <summary>
        /// Given a filename this method will attempt to read it's content as an XDSMD metadata file.
        /// </summary>
        /// <param name="Filename">Filename of the XDSMD metadata file on the hard drive</param>
        /// <returns>The submission set described by the file</returns>
        public static XdsSubmissionSet ReadFromFile(string Filename)
        {
            // Deserializes a SubmitObjectsRequest and goes through FromDocumentRequest with no
            // document request, so no bytes are attached and no missing-document check runs.
            TextReader reader = new StreamReader(Filename);
            XmlSerializer ser = new XmlSerializer(typeof(SubmitObjectsRequest));
            return FromDocumentRequest(ser.Deserialize(reader) as SubmitObjectsRequest, null, false, true);
        }

        /// <summary>
        /// Chained to the default constructor, so lists and defaults exist before slots and
        /// identifiers overwrite them.
        /// </summary>
        internal XdsSubmissionSet(RegistryObject ro, List<Classification> classifications)
            : this()
        {
            Slot s;
            // GetAndRemove takes the named slots out of ro.Slots, so only unrecognised slots
            // remain for the ExtraSlots loop at the end; reversing that order would duplicate
            // them.
            if ((s = ro.Slots.GetAndRemove("submissionTime")) != null)
                SubmissionTime = XdsGlobal.FormatXDSDate(s.ValueList[0]);
            if ((s = ro.Slots.GetAndRemove("intendedRecipient")) != null)
                IntendedRecipients = new XdsMultiString(s.ValueList);
            if (string.IsNullOrEmpty(ro.lid) == false)
                LogicalId = ro.lid;
            if (ro.VersionInfo != null)
                if (!string.IsNullOrEmpty(ro.VersionInfo.versionName))
                    VersionInfo = ro.VersionInfo.versionName;
            // Identifiers are matched by scheme constant; for a repeated scheme the last one wins,
            // and unknown schemes are ignored.
            foreach (ExternalIdentifier index in ro.ExternalIdentifiers)
                if (index.identificationScheme == RequestConstants.SUBMISSIONSET_UNIQUEID_SCHEMA.Value())
                    UniqueID = index.value;
                else if (index.identificationScheme == RequestConstants.SUBMISSIONSET_PATIENTID_SCHEMA.Value())
                {
                    // Both lines write the same CompositeId, since PatientID is a pass-through to
                    // PatientInfo.
                    PatientID = index.value;
                    PatientInfo.CompositeId = index.value;
                }
                else if (index.identificationScheme == RequestConstants.SUBMISSIONSET_SOURCEID_SCHEMA.Value())
                    SourceID = index.value;
            AvailabilityStatus = ro.status.AsAvailabilityStatusCode();
            HomeCommunityID = ro.home;
            UUID = ro.id;
            Comments = new XdsInternationalString(ro.Description);
            Title = new XdsInternationalString(ro.Name);
            // The checks are independent ifs, so one classification could match more than one
            // scheme. ContentType keeps the last class-code match, while each author
            // classification adds another author.
            foreach (Classification c in classifications)
            {
                if (c.classificationScheme == RequestConstants.DOCUMENT_CLASSCODE_SCHEMA.Value())
                    ContentType = new XdsCode(c);
                if (c.classificationScheme == RequestConstants.DOCUMENT_AUTHOR_CLASSCODE_SCHEMA.Value())
                    Authors.Add(new XdsAuthor(c));
                if (c.classificationScheme == RequestConstants.SUBMISSIONSET_LIMITEDMETADATA_CLASSIFICATION_SCHEMA.Value())
                    LimitedMetadata = true;
            }
            // Whatever was not removed above, including slots with unfamiliar names, is kept so
            // GetSubmissionSet can write it back out.
            foreach (Slot extraSlot in ro.Slots)
                ExtraSlots.Add(new XdsSlot(extraSlot));
        }

        /// <summary>
        /// This functions replaces all internal symbolic names with UUID symbolic names (urn:uuid:...), to be used before sending this entry to a registry
        /// </summary>
        public void ReplaceSymbolicNames()
        {
            // One dictionary for the whole call keeps renaming consistent: if a document is
            // renamed from "Doc1" to urn:uuid:X, an association whose TargetUUID is "Doc1" also
            // becomes urn:uuid:X.
            Dictionary<string, string> replaceDictionary = new Dictionary<string, string>();
            UUID = ReplaceSymbolicNamesHelper(UUID, replaceDictionary);
            foreach (XdsDocument doc in Documents)
                doc.UUID = ReplaceSymbolicNamesHelper(doc.UUID, replaceDictionary);
            foreach (XdsFolder doc in Folders)
                doc.UUID = ReplaceSymbolicNamesHelper(doc.UUID, replaceDictionary);
            foreach (XdsAssociation assoc in Associations)
            {
                // Association ends that name objects not in this set still get a new UUID, and
                // they get the same one wherever that name appears again in this call.
                assoc.UUID = ReplaceSymbolicNamesHelper(assoc.UUID, replaceDictionary);
                assoc.SourceUUID = ReplaceSymbolicNamesHelper(assoc.SourceUUID, replaceDictionary);
                assoc.TargetUUID = ReplaceSymbolicNamesHelper(assoc.TargetUUID, replaceDictionary);
            }
        }
        // Helper that replaces a symbolic name with a new one if one doesn't already exist; UUID names are kept
        private static string ReplaceSymbolicNamesHelper(string symbolicName, Dictionary<string, string> replaceDictionary)
        {
            // Names already in urn:uuid: form pass through unchanged. A null name throws here,
            // because StartsWith is called on it.
            if (symbolicName.StartsWith(URN_UUID))
                return symbolicName;
            if (replaceDictionary.ContainsKey(symbolicName))
                return replaceDictionary[symbolicName];
            // For example, "Folder01" becomes "urn:uuid:" followed by a new GUID in its
            // 36-character hyphenated form, recorded so later occurrences reuse it.
            string newname = URN_UUID + Guid.NewGuid().ToString();
            replaceDictionary[symbolicName] = newname;
            return newname;
        }

        /// <summary>
        /// Use this function to create the whole document directory structure and auxiliary XDSMD file.
        /// </summary>
        /// <param name="Directory">Directory the documents and the metadata file are written to</param>
        /// <param name="MetaDataStyleSheet">Stylesheet referenced by the metadata file</param>
        /// <param name="CDAStyleSheet">Stylesheet referenced by XML documents</param>
        public void WriteXDM(string Directory, string MetaDataStyleSheet, string CDAStyleSheet)
        {
            // One counter is shared across top-level and folder documents, so file names run DOC0,
            // DOC1, ... across the whole set without collisions.
            int Count = 0;
            foreach (XdsDocument document in Documents)
                WriteDocument(document, document.MimeType, Directory, "", CDAStyleSheet, ref Count);
            foreach (XdsFolder folder in Folders)
                foreach (XdsDocument document in folder.Documents)
                    WriteDocument(document, document.MimeType, Directory, "", CDAStyleSheet, ref Count);
            // Built after the files are written, so document Uris and multipart PrimaryParts are
            // already set. Passing no document request keeps the bytes out of the metadata, and
            // createFake is true.
            SubmitObjectsRequest request = this.GetMetaDataRequest(PatientInfo.CompositeId, null, true, null);
            XmlSerializer ser = new XmlSerializer(typeof(SubmitObjectsRequest));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // The file name is joined with a literal backslash rather than Path.Combine.
            XmlWriter writer = XmlWriter.Create(Directory + @"\METADATA.XML", settings);
            // The stylesheet instruction has to be written before Serialize emits the root
            // element, or it would not precede the document element.
            writer.WriteProcessingInstruction("xml-stylesheet", @"type='text/xsl' href='" + MetaDataStyleSheet + "'");
            ser.Serialize(writer, request);
            writer.Close();
        }

        /// <summary>
        /// This methods outputs the entire submission to the specified outputstream
        /// </summary>
        /// <param name="outputStream">Stream the submission is written to</param>
        public void Serialize(Stream outputStream)
        {
            // A null domain means patient-id resolution, and the ValidateOnSending check in
            // GetMetaDataRequest, get no domain settings.
            ProvideAndRegisterDocumentSetRequest request = this.GetDocumentRequest(null);
            XmlSerializer ser = new XmlSerializer(typeof(ProvideAndRegisterDocumentSetRequest));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(outputStream, settings);
            ser.Serialize(writer, request);
            writer.Close();
        }

        internal ProvideAndRegisterDocumentSetRequest GetDocumentRequest(XdsDomain domain)
        {
            // document request section
            ProvideAndRegisterDocumentSetRequest request = new ProvideAndRegisterDocumentSetRequest();
            // The same request object is passed down so AddDocumentData can add each document's
            // bytes to it while the metadata is built.
            request.SubmitObjectsRequest = GetMetaDataRequest(XdsDomain.GetPatientId(domain, PatientInfo), request, false, domain);
            return request;
        }

        internal SubmitObjectsRequest GetMetaDataRequest(string patientId, ProvideAndRegisterDocumentSetRequest documentRequest, bool createFake, XdsDomain domain)
        {
            // The result is stored back into UUID before anything reads it, so the package id, the
            // classification below and every association use the same value. It also changes the
            // object's own UUID.
            UUID = XdsGlobal.AddRandomSuffix(UUID, "SubmissionSet_");
            // metadata submission section

            SubmitObjectsRequest request = new SubmitObjectsRequest();
            // validate is false here because the submission-set classification node is added as a
            // separate Classification object below.
            RegistryPackage submissionSet = GetSubmissionSet(patientId, domain, false);
            request.RegistryObjectList.RegistryPackages.Add(submissionSet);
            // Document entries are built before folders so that, when a folder holds a document
            // already added at top level, AddDocumentEntry finds the existing entry and adds only
            // the folder associations.
            BuildDocEntries(PatientInfo, request, documentRequest, submissionSet, createFake, domain);
            BuildFolderEntries(request, documentRequest, submissionSet, createFake, domain);
            Classification c = new Classification();
            c.classifiedObject = submissionSet.id;
            c.classificationNode = RequestConstants.SUBMISSIONSET_CLASSIFICATIONNODE.Value();
            request.RegistryObjectList.Classifications.Add(c);
            if (!Structured)
            {
                // In unstructured mode this also discards relationship associations that
                // AddDocument added for DocumentRelationship. The set's Associations list becomes
                // the only source.
                request.RegistryObjectList.Associations.Clear();
                foreach (XdsAssociation assoc in this.Associations)
                    request.RegistryObjectList.Associations.Add(new Association(assoc));
            }
            if (domain != null && domain.ValidateOnSending)
                request.Validate();

            return request;
        }

        internal RegistryPackage GetSubmissionSet(string patientId, XdsDomain domain, bool validate)
        {
            // The patient, unique and source ids are added as the package's identifiers, mirroring
            // the schemes the RegistryObject constructor reads back.
            RegistryPackage ret = new RegistryPackage(RequestConstants.RegistryPackage_NameSpace);
            ret.id = UUID;
            ret.AddPatientID(patientId);
            ret.AddUniqueID(UniqueID);
            ret.AddSourceID(SourceID);
            //Status
            if (AvailabilityStatus != AvailabilityStatusCode.None)
                ret.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + AvailabilityStatus;
            // Logical ID
            if (string.IsNullOrEmpty(LogicalId))
                ret.lid = UUID;
            if (!string.IsNullOrEmpty(LogicalId))
                ret.lid = LogicalId;
            // Version info
            if (VersionInfo != null)
                if (!string.IsNullOrEmpty(VersionInfo))
                    ret.VersionInfo = new VersionInfo() { versionName = VersionInfo };
            ret.Name = XdsInternationalString.FromXdsString(Title);
            ret.Description = XdsInternationalString.FromXdsString(Comments);
            // Author information
            foreach (XdsAuthor author in Authors)
                ret.AddAuthor(author);
            // Submission time
            ret.Slots.AddIfNotNull("submissionTime", SubmissionTime.ToUniversalTime());
            // Intended recipients
            if (IntendedRecipients != null && IntendedRecipients.Strings.Count > 0)
                ret.Slots.AddIfNotNull("intendedRecipient", IntendedRecipients);
            // Content information
            if (ContentType != null)
                ret.AddContentTypeCode(ContentType);
            if (LimitedMetadata)
                ret.AddClassification(RequestConstants.SUBMISSIONSET_LIMITEDMETADATA_CLASSIFICATION_SCHEMA.Value());
            // Only callers that pass validate true get the classification node added on the
            // package itself.
            if (validate)
                ret.AddClassification(RequestConstants.SUBMISSIONSET_CLASSIFICATIONNODE.Value());
            // Extra slots go in last, after the named slots, and are not checked for names that
            // repeat them.
            ret.Slots.AddRange(ExtraSlots);
            return ret;
        }

        /// <summary>
        /// Existing folders are sent as ObjectRefs instead of new packages, but their documents and
        /// associations are still added when Structured is true. When Structured is false, folder
        /// documents are not added to the request at all.
        /// </summary>
        private void BuildFolderEntries(SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest documentRequest, RegistryPackage submissionSet, bool createFake, XdsDomain domain)
        {
            foreach (XdsFolder folder in Folders)
            {
                RegistryPackage folderRef = folder.GetFolder(domain);
                if (Structured)
                {
                    folder.IterateAssociations(request, submissionSet, folderRef);
                    foreach (XdsDocument document in folder.Documents)
                        AddDocument(request, documentRequest, submissionSet, folderRef, document, createFake, domain);
                }
                if (folder.AlreadyExists == false)
                    request.RegistryObjectList.RegistryPackages.Add(folderRef);
                else
                    request.RegistryObjectList.ObjectRefs.Add(new ObjectRef(folder.UUID));
            }
        }

        private void AddDocument(SubmitObjectsRequest outputobjects, ProvideAndRegisterDocumentSetRequest documentObjectRequest, RegistryPackage submissionSetRef, RegistryPackage folderRef, XdsDocument doc, bool createFake, XdsDomain domain)
        {
            // A multipart document written by WriteDocument has PrimaryPart set to its first part,
            // so that part's metadata and bytes stand in for the whole.
            XdsDocument source = doc.PrimaryPart ?? doc;
            if (doc.AlreadyExists)
            {
                // Existing documents get only a reference: passing a null entry gives a
                // "Reference" status association and adds no ExtrinsicObject.
                AddDocumentEntry(outputobjects, submissionSetRef, source.UUID, null, folderRef);
                return;
            }
            DocumentEntry docEntry = source.GetDocumentEntry(createFake, domain);
            AddDocumentData(outputobjects, documentObjectRequest, source);
            AddDocumentEntry(outputobjects, submissionSetRef, docEntry.id, docEntry, folderRef);
            // Only on the metadata-only path (no document request, as in WriteXDM) is
            // PreviousVersion written, as a slot on the first HasMember association from the set
            // to this entry, if one exists.
            if (documentObjectRequest == null && !string.IsNullOrEmpty(doc.PreviousVersion))
            {
                IEnumerable<Association> members = outputobjects.RegistryObjectList.Associations.Where(assoc => assoc.sourceObject == submissionSetRef.id && assoc.targetObject == docEntry.id && assoc.associationType == HAS_MEMBER);
                if (members.Any())
                    members.First().Slots.Add(new Slot("PreviousVersion", doc.PreviousVersion));
            }
            if (doc.DocumentRelationship != null)
            {
                // Uses doc.UUID rather than source.UUID, so for a multipart document the
                // relationship starts from the outer document.
                Association newAssoc = new Association(doc.UUID, doc.DocumentRelationship.ParentUuid);
                newAssoc.associationType = doc.DocumentRelationship.DocumentRelation.AsStringValue();
                newAssoc.AddClassification(doc.DocumentRelationship.Reason);

                // Skips an association with the same source, target and type, so a document
                // reached twice, for example top level and in a folder, adds its relationship
                // once.
                if (!outputobjects.RegistryObjectList.Associations.Any(assoc => assoc.sourceObject == newAssoc.sourceObject && assoc.targetObject == newAssoc.targetObject && assoc.associationType == newAssoc.associationType))
                    outputobjects.RegistryObjectList.Associations.Add(newAssoc);
            }
        }

        private void BuildDocEntries(XdsPatient info, SubmitObjectsRequest outputobjects, ProvideAndRegisterDocumentSetRequest documentObjectRequest, RegistryPackage submissionSet, bool createFake, XdsDomain domain)
        {
            foreach (XdsDocument doc in Documents)
                AddDocument(outputobjects, documentObjectRequest, submissionSet, null, doc, createFake, domain);
        }

        /// <summary>
        /// Does nothing without a document request. Otherwise it adds the bytes once per UUID, so a
        /// document in several places is transported only once.
        /// </summary>
        private void AddDocumentData(SubmitObjectsRequest outputobjects, ProvideAndRegisterDocumentSetRequest documentObjectRequest, XdsDocument docEntry)
        {
            // document request section
            if (documentObjectRequest != null)
            {
                Document document = new Document();
                document.id = docEntry.UUID;
                document.data = docEntry.Data;
                bool exists = false;
                foreach (Document doc in documentObjectRequest.Documents)
                    if (document.id == doc.id)
                        exists = true;
                if (!exists)
                    documentObjectRequest.Documents.Add(document);
            }
        }

        /// <summary>
        /// The entry and its submission-set association are added only the first time an id appears
        /// in ExtrinsicObjects. Folder associations are added on every call, since each folder
        /// needs its own link.
        /// </summary>
        private void AddDocumentEntry(SubmitObjectsRequest outputobjects, RegistryPackage submissionSetRef, string id, DocumentEntry ext, RegistryPackage folderRef)
        {
            bool exists = false;
            foreach (DocumentEntry entry in outputobjects.RegistryObjectList.ExtrinsicObjects)
                if (entry.id == id)
                    exists = true;
            if (!exists)
            {
                if (ext != null)
                    outputobjects.RegistryObjectList.ExtrinsicObjects.Add(ext);
                if (Structured)
                {
                    Association asso = new Association(submissionSetRef, id);
                    // "Original" marks entries submitted in this request; "Reference" marks
                    // documents that already exist in the registry.
                    asso.Slots.Add(new Slot("SubmissionSetStatus", ext == null ? "Reference" : "Original"));
                    outputobjects.RegistryObjectList.Associations.Add(asso);
                }
            }
            if (folderRef != null && Structured)
            {
                Association folderAssoc = new Association(folderRef, id);
                outputobjects.RegistryObjectList.Associations.Add(folderAssoc);
                // The folder-to-document association itself becomes a member of the submission
                // set, so both are registered in the same submission.
                outputobjects.RegistryObjectList.Associations.Add(new Association(submissionSetRef, folderAssoc));
            }
        }

        /// <summary>
        /// count is by reference so the caller's sequence continues across calls, while multipart
        /// parts use their own counter starting at 0. The result lands in document.Uri as a path
        /// relative to directory.
        /// </summary>
        private static void WriteDocument(XdsDocument document, string mimeType, string directory, string subDirectory, string styleSheet, ref int count)
        {
            // For example, with count at 2 the file is "DOC2" plus the extension GetFileExtension
            // gives for the MIME type, and count becomes 3.
            string filename = string.Format("DOC{0}", count++) + SubmissionRequestIterator.GetFileExtension(mimeType);
            if (subDirectory != "")
                filename = Path.Combine(subDirectory, filename);
            document.Uri = filename;
            // Only "application/xml" is rewritten with a stylesheet; any other type, or an empty
            // stylesheet, is written byte for byte below.
            if (mimeType == "application/xml" && !string.IsNullOrEmpty(styleSheet))
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the document.
                xml.XmlResolver = null;
                xml.Load(new MemoryStream(document.Data));
                XmlProcessingInstruction instruction = xml.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + styleSheet + "\"");
                // Inserted before the root element so the instruction sits in the prolog where
                // browsers look for it.
                xml.InsertBefore(instruction, xml.DocumentElement);
                Directory.CreateDirectory(directory);
                xml.Save(Path.Combine(directory, filename));
                return;
            }
            if (mimeType.StartsWith("multipart"))
            {
                // The multipart file name becomes a directory holding its parts, for example DOC2
                // plus extension containing DOC0, DOC1 and so on, each with its own extension.
                string partDirectory = Path.Combine(directory, filename);
                List<MimePart> parts = SubmissionRequestIterator.SplitMultipart(document.Data);
                Directory.CreateDirectory(partDirectory);
                int partCount = 0;
                foreach (MimePart part in parts)
                {
                    XdsDocument partDocument = document.CreateCopy();
                    partDocument.Data = part.Data;
                    partDocument.MimeType = part.ContentType;
                    partDocument.SetSizeAndHash();
                    // Parts sit one level below directory, so the stylesheet path gets "../" and
                    // the part Uri includes the subdirectory. A nested multipart would add a
                    // further level.
                    WriteDocument(partDocument, part.ContentType, directory, filename, "../" + styleSheet, ref partCount);
                    // Only the first part becomes PrimaryPart; AddDocument later uses it in place
                    // of the outer document.
                    if (document.PrimaryPart == null)
                        document.PrimaryPart = partDocument;
                }
                return;
            }
            Directory.CreateDirectory(directory);
            File.WriteAllBytes(Path.Combine(directory, filename), document.Data);
        }
    }
}
