/*
 * Models one XDS submission set and converts it in both directions between these objects and ebXML
 * SubmitObjectsRequest metadata. On the way in, the static factories call
 * Utilities.LoadXdsDocuments to sort registry objects into lists, require exactly one submission
 * set, and attach the documents, folders and associations to it. The internal constructor fills
 * the set from a RegistryPackage's slots, external identifiers and classifications. On the way
 * out, ToSubmitObjectsRequest builds the set's package, then its documents, then its folders, and
 * copies document bytes into a ProvideAndRegister request when one is given. WriteXDM writes each
 * document to disk first and then serializes the metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
  public class XdsSubmissionSet
  {
    /// <summary>
    /// ReplaceSymbolicName leaves any identifier that starts with this prefix unchanged and treats
    /// every other non-empty identifier as a symbolic name.
    /// </summary>
    private const string UuidPrefix = "urn:uuid:";
    /// <summary>
    /// When true, outbound metadata links documents and folders to the set through generated
    /// associations. When false, the Associations list is copied into the request as it is.
    /// </summary>
    private bool structured;
    private XdsMultiString intendedRecipients;
    private string uniqueId;
    /// <summary>
    /// Registry object id, which may be a symbolic name until ReplaceSymbolicNames runs.
    /// ToSubmitObjectsRequest rewrites it through XdsGlobal.AddPrefixToUUID.
    /// </summary>
    private string uuid;
    private string sourceId;
    private string homeCommunityId;
    private XdsPatient patientInfo;
    private DateTime submissionTime;
    private AvailabilityStatusCode availabilityStatus;
    private XdsInternationalString comments;
    private XdsInternationalString title;
    private List<XdsAuthor> authors;
    private List<XdsDocument> documents;
    private List<XdsFolder> folders;
    private XdsCode contentType;
    private List<XdsAssociation> associations;
    /// <summary>
    /// Holds the slots left on an incoming package after the known ones are removed.
    /// ToRegistryPackage appends them after the slots it writes itself.
    /// </summary>
    private List<XdsSlot> extraSlots;
    /// <summary>
    /// When this is empty, ToRegistryPackage uses UUID as the package lid.
    /// </summary>
    private string logicalId;
    private string versionInfo;
    private List<Classification> classifications;

    public bool Structured
    {
      get
      {
        return this.structured;
      }
      set
      {
        this.structured = value;
      }
    }

    public XdsMultiString IntendedRecipients
    {
      get
      {
        return this.intendedRecipients;
      }
      set
      {
        this.intendedRecipients = value;
      }
    }

    public string UniqueID
    {
      get
      {
        return this.uniqueId;
      }
      set
      {
        this.uniqueId = value;
      }
    }

    public string UUID
    {
      get
      {
        return this.uuid;
      }
      set
      {
        this.uuid = value;
      }
    }

    public string SourceID
    {
      get
      {
        return this.sourceId;
      }
      set
      {
        this.sourceId = value;
      }
    }

    public string HomeCommunityID
    {
      get
      {
        return this.homeCommunityId;
      }
      set
      {
        this.homeCommunityId = value;
      }
    }

    /// <summary>
    /// Reads and writes through PatientInfo, so PatientInfo must be non-null or this property
    /// throws NullReferenceException.
    /// </summary>
    public string PatientID
    {
      get
      {
        return this.PatientInfo.CompositeId;
      }
      set
      {
        this.PatientInfo.CompositeId = value;
      }
    }

    public XdsPatient PatientInfo
    {
      get
      {
        return this.patientInfo;
      }
      set
      {
        this.patientInfo = value;
      }
    }

    public DateTime SubmissionTime
    {
      get
      {
        return this.submissionTime;
      }
      set
      {
        this.submissionTime = value;
      }
    }

    public AvailabilityStatusCode AvailabilityStatus
    {
      get
      {
        return this.availabilityStatus;
      }
      set
      {
        this.availabilityStatus = value;
      }
    }

    /// <summary>
    /// Casts in both directions without checking that the int names a defined enum member, so any
    /// integer is accepted.
    /// </summary>
    public int AvailabilityStatusAsInt
    {
      get
      {
        return (int) this.AvailabilityStatus;
      }
      set
      {
        this.AvailabilityStatus = (AvailabilityStatusCode) value;
      }
    }

    public XdsInternationalString Comments
    {
      get
      {
        return this.comments;
      }
      set
      {
        this.comments = value;
      }
    }

    public XdsInternationalString Title
    {
      get
      {
        return this.title;
      }
      set
      {
        this.title = value;
      }
    }

    public List<XdsAuthor> Authors
    {
      get
      {
        return this.authors;
      }
      set
      {
        this.authors = value;
      }
    }

    public List<XdsDocument> Documents
    {
      get
      {
        return this.documents;
      }
      set
      {
        this.documents = value;
      }
    }

    public List<XdsFolder> Folders
    {
      get
      {
        return this.folders;
      }
      set
      {
        this.folders = value;
      }
    }

    public XdsCode ContentType
    {
      get
      {
        return this.contentType;
      }
      set
      {
        this.contentType = value;
      }
    }

    public List<XdsAssociation> Associations
    {
      get
      {
        return this.associations;
      }
      set
      {
        this.associations = value;
      }
    }

    /// <summary>
    /// The setter is private, so callers can add to this list but cannot replace it.
    /// </summary>
    public List<XdsSlot> ExtraSlots
    {
      get
      {
        return this.extraSlots;
      }
      private set
      {
        this.extraSlots = value;
      }
    }

    public string LogicalId
    {
      get
      {
        return this.logicalId;
      }
      set
      {
        this.logicalId = value;
      }
    }

    public string VersionInfo
    {
      get
      {
        return this.versionInfo;
      }
      set
      {
        this.versionInfo = value;
      }
    }

    internal List<Classification> Classifications
    {
      get
      {
        return this.classifications;
      }
      set
      {
        this.classifications = value;
      }
    }

    /// <summary>
    /// Gives the set a fresh OID as UniqueID and the local current time as SubmissionTime. Every
    /// list starts empty rather than null, so the Add calls elsewhere can run straight away.
    /// </summary>
    public XdsSubmissionSet()
    {
      this.Authors = new List<XdsAuthor>();
      this.Documents = new List<XdsDocument>();
      this.Folders = new List<XdsFolder>();
      this.Classifications = new List<Classification>();
      this.AvailabilityStatus = AvailabilityStatusCode.None;
      this.UniqueID = XdsGlobal.NewOID();
      this.PatientInfo = new XdsPatient();
      this.SubmissionTime = DateTime.Now;
      this.Structured = true;
      this.IntendedRecipients = new XdsMultiString("");
      this.ExtraSlots = new List<XdsSlot>();
      this.Associations = new List<XdsAssociation>();
    }

    /// <summary>
    /// Builds a set from a register request that carries metadata only. Document data goes into a
    /// throwaway list, and the object references collected here are not attached to the set.
    /// </summary>
    internal static XdsSubmissionSet FromRegisterRequest(SubmitObjectsRequest request, bool structured)
    {
      List<XdsSubmissionSet> submissionSetList = new List<XdsSubmissionSet>();
      List<XdsDocument> documentList = new List<XdsDocument>();
      List<XdsFolder> folderList = new List<XdsFolder>();
      List<XdsAssociation> associationList = new List<XdsAssociation>();
      List<XdsObjectRef> objectRefList = new List<XdsObjectRef>();
      Utilities.LoadXdsDocuments(request.RegistryObjectList, structured, submissionSetList, new List<XdsDocument>(), documentList, folderList, associationList, objectRefList);
      // Throws both when no submission set is found and when more than one is found.
      if (submissionSetList.Count != 1)
        throw new Exception("Only 1 submissionset allowed in register");
      XdsSubmissionSet xdsSubmissionSet = submissionSetList[0];
      xdsSubmissionSet.Structured = structured;
      xdsSubmissionSet.Folders = folderList;
      xdsSubmissionSet.Documents = documentList;
      xdsSubmissionSet.Associations = associationList;
      return xdsSubmissionSet;
    }

    /// <summary>
    /// Documents that LoadXdsDocuments puts in the data list get their bytes from
    /// provideRequest.Documents, matched on id. With requireData set, a document that has no match
    /// throws.
    /// </summary>
    internal static XdsSubmissionSet FromProvideAndRegisterRequest(SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, bool requireData, bool structured)
    {
      List<XdsSubmissionSet> submissionSetList = new List<XdsSubmissionSet>();
      List<XdsDocument> documentList = new List<XdsDocument>();
      List<XdsDocument> dataDocumentList = new List<XdsDocument>();
      List<XdsFolder> folderList = new List<XdsFolder>();
      List<XdsAssociation> associationList = new List<XdsAssociation>();
      // Passes null for the object-reference list.
      Utilities.LoadXdsDocuments(request.RegistryObjectList, structured, submissionSetList, dataDocumentList, documentList, folderList, associationList, null);
      if (provideRequest != null)
      {
        foreach (XdsDocument xdsDocument in dataDocumentList)
        {
          foreach (Document document in provideRequest.Documents)
          {
            // Compares ids as plain strings and keeps scanning after a match, so if ids repeat,
            // the last match's bytes win.
            if (xdsDocument.UUID == document.id)
              xdsDocument.Data = document.data;
          }
          // This check runs only when provideRequest is non-null, so ReadFromFile never raises it.
          if (requireData && xdsDocument.Data == null)
            throw new Exception("Missing document");
        }
      }
      // Runs after data is attached, so a missing-document error is thrown before a wrong count of
      // submission sets is reported.
      if (submissionSetList.Count != 1)
        throw new Exception("Only 1 submissionset allowed in provide and register");
      XdsSubmissionSet xdsSubmissionSet = submissionSetList[0];
      xdsSubmissionSet.Folders = folderList;
      xdsSubmissionSet.Documents = documentList;
      xdsSubmissionSet.Associations = associationList;
      xdsSubmissionSet.Structured = structured;
      return xdsSubmissionSet;
    }

    /// <summary>
    /// Deserializes a bare SubmitObjectsRequest XML file as structured metadata with no document
    /// bytes. The reader is disposed when the using block exits.
    /// </summary>
    public static XdsSubmissionSet ReadFromFile(string Filename)
    {
      using (TextReader textReader = new StreamReader(Filename))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (SubmitObjectsRequest));
        SubmitObjectsRequest request = xmlSerializer.Deserialize(textReader) as SubmitObjectsRequest;
        return XdsSubmissionSet.FromProvideAndRegisterRequest(request, null, false, true);
      }
    }

    /// <summary>
    /// Chains to the default constructor and then overrides its defaults. Known slots are taken out
    /// with GetAndRemove so that only the unrecognized ones are left for ExtraSlots at the end.
    /// </summary>
    internal XdsSubmissionSet(RegistryObject registryObject, List<Classification> registryClassifications)
      : this()
    {
      Slot slot;
      if ((slot = registryObject.Slots.GetAndRemove("submissionTime")) != null)
        this.SubmissionTime = XdsGlobal.StringToDateTime(slot.ValueList[0]);
      if ((slot = registryObject.Slots.GetAndRemove("intendedRecipient")) != null)
        this.IntendedRecipients = new XdsMultiString(slot.ValueList);
      this.AvailabilityStatus = Utilities.BuildAvailabilityStatusCodeEnum(registryObject.status);
      foreach (ExternalIdentifier externalIdentifier in registryObject.ExternalIdentifiers)
      {
        // Each identifier is tested against all three schemes. If a scheme appears more than once,
        // the last value wins.
        if (externalIdentifier.identificationScheme == XdsGlobal.Stringify(Enums.Uuid.SubmissionSetPatientId))
        {
          this.PatientID = externalIdentifier.value;
          this.PatientInfo.CompositeId = externalIdentifier.value;
        }
        if (externalIdentifier.identificationScheme == XdsGlobal.Stringify(Enums.Uuid.SubmissionSetUniqueId))
          this.UniqueID = externalIdentifier.value;
        if (externalIdentifier.identificationScheme == XdsGlobal.Stringify(Enums.Uuid.SubmissionSetSourceId))
          this.SourceID = externalIdentifier.value;
      }
      foreach (Classification classification in registryClassifications)
      {
        // A later content-type classification replaces an earlier one, while author
        // classifications accumulate.
        if (classification.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.SubmissionSetContentTypeCode))
          this.ContentType = new XdsCode(classification);
        if (classification.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.SubmissionSetAuthor))
          this.Authors.Add(new XdsAuthor(classification));
      }
      this.HomeCommunityID = registryObject.home;
      this.UUID = registryObject.id;
      this.Comments = new XdsInternationalString(registryObject.Description);
      this.Title = new XdsInternationalString(registryObject.Name);
      // Must run after every GetAndRemove above, or known slots would be duplicated into
      // ExtraSlots.
      foreach (Slot extraSlot in registryObject.Slots)
        this.ExtraSlots.Add(new XdsSlot(extraSlot));
    }

    /// <summary>
    /// Uses one dictionary for the whole pass, so a symbolic name maps to the same new UUID
    /// wherever it appears. An association whose source is "Doc1" therefore points at the UUID that
    /// document "Doc1" received. Only the set, its top-level Documents, its Folders and its
    /// Associations are visited.
    /// </summary>
    public void ReplaceSymbolicNames()
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      this.UUID = XdsSubmissionSet.ReplaceSymbolicName(this.UUID, dictionary);
      foreach (XdsDocument document in this.Documents)
        document.UUID = XdsSubmissionSet.ReplaceSymbolicName(document.UUID, dictionary);
      foreach (XdsFolder folder in this.Folders)
        folder.UUID = XdsSubmissionSet.ReplaceSymbolicName(folder.UUID, dictionary);
      foreach (XdsAssociation association in this.Associations)
      {
        association.UUID = XdsSubmissionSet.ReplaceSymbolicName(association.UUID, dictionary);
        association.SourceUUID = XdsSubmissionSet.ReplaceSymbolicName(association.SourceUUID, dictionary);
        association.TargetUUID = XdsSubmissionSet.ReplaceSymbolicName(association.TargetUUID, dictionary);
      }
    }

    /// <summary>
    /// Null, empty and already-prefixed values come back unchanged. A first sight of "Doc1" returns
    /// "urn:uuid:" followed by a new Guid and records the pair, and every later "Doc1" gets that
    /// same string back.
    /// </summary>
    private static string ReplaceSymbolicName(string name, Dictionary<string, string> names)
    {
      if (string.IsNullOrEmpty(name) || name.StartsWith(UuidPrefix))
        return name;
      if (names.ContainsKey(name))
        return names[name];
      string str = UuidPrefix + Guid.NewGuid().ToString();
      names[name] = str;
      return str;
    }

    /// <summary>
    /// Creates the directory before writing anything. Top-level documents and then folder documents
    /// share one counter, so files are numbered DOC0, DOC1 and on across both groups. Writing the
    /// files first means each document's Uri is already set when the metadata is built.
    /// </summary>
    public void WriteXDM(string Directory, string MetaDataStyleSheet, string CDAStyleSheet)
    {
      int documentCount = 0;
      System.IO.Directory.CreateDirectory(Directory);
      foreach (XdsDocument xdsDocument in this.Documents)
        XdsSubmissionSet.WriteDocument(xdsDocument, xdsDocument.MimeType, Directory, "", CDAStyleSheet, ref documentCount);
      foreach (XdsFolder folder in this.Folders)
      {
        foreach (XdsDocument xdsDocument in folder.Documents)
          XdsSubmissionSet.WriteDocument(xdsDocument, xdsDocument.MimeType, Directory, "", CDAStyleSheet, ref documentCount);
      }
      // Builds the request for media, with no provide request and no domain, so no length
      // validation runs. The call also rewrites this set's UUID.
      SubmitObjectsRequest objectsRequest = this.ToSubmitObjectsRequest(this.PatientInfo.CompositeId, null, true, null);
      XmlSerializer xmlSerializer = new XmlSerializer(typeof (SubmitObjectsRequest));
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      XmlWriter writer = XmlWriter.Create(Path.Combine(Directory, "METADATA.XML"), settings);
      // The stylesheet processing instruction is written before serialization, so it comes before
      // the root element.
      writer.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='" + MetaDataStyleSheet + "'");
      xmlSerializer.Serialize(writer, objectsRequest);
      writer.Close();
    }

    /// <summary>
    /// Passes the new request down so that AddDocumentData can fill its Documents while the
    /// metadata is being built. The patient id comes from XdsDomain.AssigningAuthority.
    /// </summary>
    internal ProvideAndRegisterDocumentSetRequest ToProvideAndRegisterRequest(XdsDomain domain)
    {
      ProvideAndRegisterDocumentSetRequest request = new ProvideAndRegisterDocumentSetRequest();
      request.SubmitObjectsRequest = this.ToSubmitObjectsRequest(XdsDomain.AssigningAuthority(domain, this.PatientInfo), request, false, domain);
      return request;
    }

    internal SubmitObjectsRequest ToSubmitObjectsRequest(string patientId, ProvideAndRegisterDocumentSetRequest provideRequest, bool forMedia, XdsDomain domain)
    {
      // Changes this object's UUID in place, and ToRegistryPackage takes the package id from it on
      // the next line.
      this.UUID = XdsGlobal.AddPrefixToUUID(this.UUID, "SubmissionSet_");
      SubmitObjectsRequest submitObjectsRequest = new SubmitObjectsRequest();
      // Passes false for addClassification because the set's classification is added to the
      // request's top-level list below instead.
      RegistryPackage registryPackage = this.ToRegistryPackage(patientId, domain, false);
      submitObjectsRequest.RegistryObjectList.RegistryPackages.Add(registryPackage);
      // Documents are added before folders, so AddDocumentEntry's duplicate check stops a document
      // that appears in both places from getting a second entry.
      this.AddDocuments(this.PatientInfo, submitObjectsRequest, provideRequest, registryPackage, forMedia, domain);
      this.AddFolders(this.PatientInfo, submitObjectsRequest, provideRequest, registryPackage, forMedia, domain);
      Classification classification = new Classification();
      classification.classifiedObject = registryPackage.id;
      classification.classificationNode = XdsGlobal.Stringify(Enums.Uuid.SubmissionSetClassificationNode);
      submitObjectsRequest.RegistryObjectList.Classifications.Add(classification);
      // In structured mode the associations are generated in AddDocumentEntry and AddFolders, so
      // the stored list is used only in unstructured mode.
      if (!this.Structured)
      {
        foreach (XdsAssociation association in this.Associations)
          submitObjectsRequest.RegistryObjectList.Associations.Add(new Association(association));
      }
      // CheckLength runs only when a domain is given and that domain has ValidateOnSending set.
      if (domain != null && domain.ValidateOnSending)
        submitObjectsRequest.CheckLength();
      return submitObjectsRequest;
    }

    internal RegistryPackage ToRegistryPackage(string patientId, XdsDomain domain, bool addClassification)
    {
      RegistryPackage registryPackage = new RegistryPackage(ProvideObjectType.SubmitResponse);
      registryPackage.id = this.UUID;
      registryPackage.AddPatientID(patientId);
      registryPackage.AddUniqueID(this.UniqueID);
      registryPackage.AddSourceID(this.SourceID);
      // None leaves status unset. Otherwise the enum member's name is appended to the ebXML status
      // prefix, so a member named Approved would give
      // "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved".
      if (this.AvailabilityStatus != AvailabilityStatusCode.None)
        registryPackage.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + this.AvailabilityStatus.ToString();
      if (string.IsNullOrEmpty(this.LogicalId))
        registryPackage.lid = this.UUID;
      else
        registryPackage.lid = this.LogicalId;
      if (!string.IsNullOrEmpty(this.VersionInfo))
        registryPackage.VersionInfo = this.VersionInfo;
      // Converts through XdsInternationalString's string cast, and skips Name when that yields
      // null or empty. Description is handled the same way.
      if (!string.IsNullOrEmpty((string) this.Title))
        registryPackage.Name = XdsInternationalString.ToXml(this.Title);
      if (!string.IsNullOrEmpty((string) this.Comments))
        registryPackage.Description = XdsInternationalString.ToXml(this.Comments);
      foreach (XdsAuthor author in this.Authors)
        registryPackage.AddAuthor(author);
      // SubmissionTime defaults to local time, so it is converted to UTC before it is written.
      registryPackage.Slots.Add(new Slot("submissionTime", this.SubmissionTime.ToUniversalTime()));
      if (this.IntendedRecipients != null && this.IntendedRecipients.Strings.Count > 0)
        registryPackage.Slots.Add(new Slot("intendedRecipient", this.IntendedRecipients));
      if (this.ContentType != null)
        registryPackage.AddContentTypeCode(this.ContentType);
      // Adds the classification to the package itself only when asked. ToSubmitObjectsRequest asks
      // not to.
      if (addClassification)
      {
        Classification classification = new Classification();
        classification.classifiedObject = registryPackage.id;
        classification.classificationNode = XdsGlobal.Stringify(Enums.Uuid.SubmissionSetClassificationNode);
        registryPackage.Classifications.Add(classification);
      }
      // Extra slots go after the known slots written above.
      registryPackage.Slots.Add(this.ExtraSlots);
      return registryPackage;
    }

    /// <summary>
    /// A folder with AlreadyExists set is written as an ObjectRef instead of a full package. In
    /// structured mode, the folder's associations and its documents are added first. In
    /// unstructured mode, a folder's documents are not added through this path.
    /// </summary>
    private void AddFolders(XdsPatient patient, SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, RegistryPackage submissionPackage, bool forMedia, XdsDomain domain)
    {
      foreach (XdsFolder folder in this.Folders)
      {
        RegistryPackage folderPackage = folder.ToRegistryPackageObject(patient, domain);
        if (this.Structured)
        {
          folder.CreateAssociations(request, submissionPackage, folderPackage);
          foreach (XdsDocument document in folder.Documents)
            this.AddDocument(patient, request, provideRequest, submissionPackage, folderPackage, document, forMedia, domain);
        }
        if (folder.AlreadyExists)
          request.RegistryObjectList.ObjectRefs.Add(new ObjectRef(folder.UUID));
        else
          request.RegistryObjectList.RegistryPackages.Add(folderPackage);
      }
    }

    /// <summary>
    /// Registers XdsDocumentObject in place of the document when it is set, which WriteDocument
    /// does for multipart content. An existing document gets only associations. A new one gets its
    /// entry, its data and an optional relationship association.
    /// </summary>
    private void AddDocument(XdsPatient patient, SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, RegistryPackage submissionPackage, RegistryPackage folderPackage, XdsDocument document, bool forMedia, XdsDomain domain)
    {
      XdsDocument documentToRegister;
      if (document.XdsDocumentObject != null)
        documentToRegister = document.XdsDocumentObject;
      else
        documentToRegister = document;
      if (document.AlreadyExists)
      {
        this.AddDocumentEntry(request, submissionPackage, documentToRegister.UUID, null, folderPackage);
        return;
      }
      DocumentEntry documentEntry = documentToRegister.documentEntryFor(patient, forMedia, domain);
      this.AddDocumentData(request, provideRequest, documentToRegister);
      this.AddDocumentEntry(request, submissionPackage, documentEntry.id, documentEntry, folderPackage);
      if (document.DocumentRelationship == null)
        return;
      // The relationship association is built from the outer document's UUID, not from
      // documentToRegister's.
      Association association = new Association(document.UUID, document.DocumentRelationship.ParentUuid);
      association.associationType = EnumDescriptionExtensions.GetDescription(document.DocumentRelationship.DocumentRelation);
      association.AddClassification(document.DocumentRelationship.Description, document.DocumentRelationship.Reason);
      request.RegistryObjectList.Associations.Add(association);
    }

    private void AddDocuments(XdsPatient patient, SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, RegistryPackage submissionPackage, bool forMedia, XdsDomain domain)
    {
      foreach (XdsDocument document in this.Documents)
        this.AddDocument(patient, request, provideRequest, submissionPackage, null, document, forMedia, domain);
    }

    /// <summary>
    /// Does nothing without a provide request. If a Document with the same id is already present,
    /// the first one added is kept.
    /// </summary>
    private void AddDocumentData(SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, XdsDocument xdsDocument)
    {
      if (provideRequest == null)
        return;
      Document document = new Document();
      document.id = xdsDocument.UUID;
      document.data = xdsDocument.Data;
      bool exists = false;
      foreach (Document existing in provideRequest.Documents)
      {
        if (document.id == existing.id)
          exists = true;
      }
      if (exists)
        return;
      provideRequest.Documents.Add(document);
    }

    /// <summary>
    /// If an entry with this id is already in the request, neither the entry nor its submission-set
    /// association is added again. The folder associations are still added, so a document that is
    /// both top-level and in a folder is linked to the folder.
    /// </summary>
    private void AddDocumentEntry(SubmitObjectsRequest request, RegistryPackage submissionPackage, string entryId, DocumentEntry documentEntry, RegistryPackage folderPackage)
    {
      bool exists = false;
      foreach (DocumentEntry existing in request.RegistryObjectList.ExtrinsicObjects)
      {
        if (existing.id == entryId)
          exists = true;
      }
      if (!exists)
      {
        if (documentEntry != null)
          request.RegistryObjectList.ExtrinsicObjects.Add(documentEntry);
        if (this.Structured)
        {
          Association association = new Association(submissionPackage, entryId);
          // A null documentEntry means only a reference to an existing document is being added, so
          // the association is marked "Reference" rather than "Original".
          string status = documentEntry == null ? "Reference" : "Original";
          association.Slots.Add(new Slot("SubmissionSetStatus", status));
          request.RegistryObjectList.Associations.Add(association);
        }
      }
      if (folderPackage == null || !this.Structured)
        return;
      Association folderAssociation = new Association(folderPackage, entryId);
      request.RegistryObjectList.Associations.Add(folderAssociation);
      // This second association links the submission set to the folder-to-document association
      // itself, not to the document.
      Association submissionAssociation = new Association(submissionPackage, folderAssociation);
      request.RegistryObjectList.Associations.Add(submissionAssociation);
    }

    /// <summary>
    /// Names the file "DOC" plus the counter plus whatever Utilities.ExtensionToMime returns for
    /// the mime type. The counter is post-incremented, so a call with documentCount 0 writes DOC0
    /// and leaves the count at 1.
    /// </summary>
    private static void WriteDocument(XdsDocument document, string mimeType, string directory, string subDirectory, string styleSheet, ref int documentCount)
    {
      string fileName = string.Format("DOC{0}", documentCount++) + Utilities.ExtensionToMime(mimeType);
      if (subDirectory != "")
        fileName = Path.Combine(subDirectory, fileName);
      // The Uri is relative to the output directory and includes the subdirectory when one is
      // given.
      document.Uri = fileName;
      // XML files get a stylesheet processing instruction inserted before the root element.
      // XmlResolver is set to null, so no external resources are fetched while loading.
      if (mimeType == "application/xml" && !string.IsNullOrEmpty(styleSheet))
      {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(new MemoryStream(document.Data));
        XmlProcessingInstruction newChild = xmlDocument.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + styleSheet + "\"");
        xmlDocument.InsertBefore(newChild, xmlDocument.DocumentElement);
        xmlDocument.Save(Path.Combine(directory, fileName));
        return;
      }
      // For multipart content, the generated file name becomes a folder holding one file per
      // decoded part. Each part has its own counter starting at 0, so a multipart DOC2 gives
      // DOC2<ext>/DOC0..., DOC2<ext>/DOC1.... The stylesheet path gets "../" because the parts sit
      // one level deeper.
      if (mimeType.StartsWith("multipart"))
      {
        string path = Path.Combine(directory, fileName);
        List<BodyPart> parts = Utilities.DecodeMessage(document.Data);
        Directory.CreateDirectory(path);
        int partCount = 0;
        foreach (BodyPart part in parts)
        {
          XdsDocument partDocument = document.clone();
          partDocument.Data = part.Bytes;
          partDocument.MimeType = part.Type;
          partDocument.SetSizeAndHash();
          XdsSubmissionSet.WriteDocument(partDocument, part.Type, directory, fileName, "../" + styleSheet, ref partCount);
          // Only the first part is recorded as XdsDocumentObject, and AddDocument later registers
          // that part instead of the multipart document.
          if (document.XdsDocumentObject == null)
            document.XdsDocumentObject = partDocument;
        }
        return;
      }
      // Any other type is written as raw bytes. The directory is created here as well, since this
      // path can be reached directly.
      Directory.CreateDirectory(directory);
      File.WriteAllBytes(Path.Combine(directory, fileName), document.Data);
    }
  }
}
