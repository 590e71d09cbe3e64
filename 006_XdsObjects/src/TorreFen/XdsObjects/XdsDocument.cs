/*
 * XdsDocument holds the content bytes of one XDS document entry together with its metadata, and
 * converts between this in-memory form and the registry's ExtrinsicObject/DocumentEntry objects.
 * Content comes in through the Load overloads, or from a DicomDataSet written to bytes. Metadata
 * comes either from property setters or from the internal constructor, which reads an
 * ExtrinsicObject's external identifiers, slots and classifications. Generate goes the other way
 * and builds a DocumentEntry from the properties; Serialize and Deserialize wrap those two paths
 * in an XmlSerializer. Init must run before anything else, because it creates the lists and
 * patient objects that later steps add to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using DicomObjects;
using XdsObjects.XML_InnerObjects;
using ExternalIdentifier = XdsObjects.XML_InnerObjects.ExternalIdentifier;

namespace XdsObjects
{
    /// <summary>
    ///     Wrapper around the XDS DocumentEntry class of objects
    /// </summary>
    public class XdsDocument
    {
        internal XdsDocument IsOnDemandAlternate;
        private XdsRelationship relationship;

        #region Properties

        /// <summary>
        /// Public access to the private relationship field; nothing else in this class reads or
        /// writes it.
        /// </summary>
        public XdsRelationship DocumentRelationship { get => relationship; set => relationship = value; }

        #endregion

        #region Constructors
        /// <summary>
        /// Runs Init only, so the instance starts with a freshly generated OID as UniqueID, the
        /// default language and empty lists.
        /// </summary>
        public XdsDocument()
        {
            Init();
        }

        /// <summary>
        /// Init runs first so the collections exist. Load(path) reads the whole file and also sets
        /// MimeType from the file extension.
        /// </summary>
        public XdsDocument(string path) {Init(); Load(path);}

        public XdsDocument(byte[] data) { Init(); Load(data); }

        /// <summary>
        /// Reads the stream from its current position, not from its start.
        /// </summary>
        public XdsDocument(Stream stream) { Init(); Load(stream); }

        /// <summary>
        /// Only a DicomDataSet is handled. It is written to bytes using the given UID, and its
        /// InstanceUID replaces the OID that Init generated. For any other object type the body
        /// does nothing, not even Init.
        /// </summary>
        private XdsDocument(object obj, string UID)
        {
            if (obj is DicomDataSet)
            {
                Init();
                byte[] data;
                (obj as DicomDataSet).Write(out data, UID);
                Load(data);
                MimeType = "application/dicom";
                UniqueID = (obj as DicomDataSet).InstanceUID;
            }
        }
        #endregion

        /// <summary>
        /// Named slots are taken with GetAndRemove, so each one is consumed. Whatever is still in
        /// doc.Slots at the end becomes ExtraSlots, so the leftover loop must stay after all the
        /// named lookups.
        /// </summary>
        internal XdsDocument(ExtrinsicObject doc)
        {
            Init();
            foreach (ExternalIdentifier id in doc.ExternalIdentifiers)
            {
                // Goes through the PatientID setter into PatientInfo.CompositeId, which exists
                // only because Init ran first.
                if (id.identificationScheme == XdsOids.PatientId)
                    PatientID = id.value;
                if (id.identificationScheme == XdsOids.UniqueId)
                    UniqueID = id.value;
                // The identifier's presence alone sets the flag; its value is ignored.
                if (id.identificationScheme == XdsOids.LimitedMetadata)
                    LimitedMetadata = true;
            }
            MimeType = doc.mimeType;
            if (doc.Name != null)
                Title = new XdsInternationalString(doc.Name);
            UUID = doc.id;
            if (!string.IsNullOrEmpty(doc.lid))
                LogicalId = doc.lid;
            // VersionInfo is copied only when a non-empty versionName is present.
            if (doc.VersionInfo != null && !string.IsNullOrEmpty(doc.VersionInfo.versionName)) VersionInfo = doc.VersionInfo.versionName; 
            HomeCommunityID = doc.home;
            if (doc.Description != null && doc.Description.LocalizedStrings != null)
                Comments = new XdsInternationalString(doc.Description);
            // referenceIdList keeps all its values; most of the slots below use only ValueList[0].
            var value = doc.Slots.GetAndRemove("urn:ihe:iti:xds:2013:referenceIdList");
            if (value != null) ReferenceIdList = new XdsMultiString(value.ValueList);

            if ((value = doc.Slots.GetAndRemove("serviceStartTime")) != null)
                ServiceStartTime = XdsGlobal.ParseTimestamp(value.ValueList[0]);
            if ((value = doc.Slots.GetAndRemove("serviceStopTime")) != null)
                ServiceStopTime = XdsGlobal.ParseTimestamp(value.ValueList[0]);
            if ((value = doc.Slots.GetAndRemove("creationTime")) != null)
                CreationTime = XdsGlobal.ParseTimestamp(value.ValueList[0]);
            if ((value = doc.Slots.GetAndRemove("languageCode")) != null)
                LanguageCode = value.ValueList[0];
            if ((value = doc.Slots.GetAndRemove("hash")) != null)
                Hash = value.ValueList[0];
            // int.Parse throws a FormatException if the size slot is not a plain integer.
            if ((value = doc.Slots.GetAndRemove("size")) != null)
                Size = int.Parse(value.ValueList[0]);
            // A long URI may arrive as numbered pieces (see SplitUri); CombineUri rebuilds a
            // single string from the values.
            if ((value = doc.Slots.GetAndRemove("URI")) != null)
                Uri = Utility.CombineUri(new XdsMultiString(value.ValueList));
            if ((value = doc.Slots.GetAndRemove("legalAuthenticator")) != null)
                LegalAuthenticator = value.ValueList[0];
            // A PID-3 entry in sourcePatientInfo, processed next, overwrites this CompositeId.
            if ((value = doc.Slots.GetAndRemove("sourcePatientId")) != null)
                SourcePatientDetails.CompositeId = value.ValueList[0];

            if ((value = doc.Slots.GetAndRemove("sourcePatientInfo")) != null)
                foreach (string id in value.ValueList)
                {
                    // Each entry has the form "TAG|value". Because index must be greater than 0,
                    // entries with no '|' or an empty tag are skipped, and so are tags not listed
                    // in the switch.
                    int index = id.IndexOf('|');
                    if (index > 0)
                    {
                        string vTag = id.Substring(0, index), value1 = id.Substring(index + 1);
                        switch (vTag)
                        {
                            case "PID-3": SourcePatientDetails.CompositeId = value1;
                                break;
                            // SingleName keeps the raw value; the name parts are filled only when
                            // it contains a caret.
                            case "PID-5": SourcePatientDetails.SingleName = value1;
                                if (value1.Contains("^"))
                                {
                                    // Appending four carets guarantees at least five sections, so
                                    // indexes 0 to 4 exist. For example, "Smith^John" becomes
                                    // ["Smith","John","","","",""]. Index 3 maps to Suffix and
                                    // index 4 to Prefix.
                                    string[] sections = (value1 + "^^^^").Split('^');
                                    SourcePatientDetails.FamilyName = sections[0];
                                    SourcePatientDetails.GivenName = sections[1];
                                    SourcePatientDetails.MiddleName = sections[2];
                                    SourcePatientDetails.Prefix = sections[4];
                                    SourcePatientDetails.Suffix = sections[3];
                                }
                                break;
                            case "PID-7": SourcePatientDetails.DOB = XdsGlobal.ParseDate(value1);
                                break;
                            case "PID-8": SourcePatientDetails.Sex = value1;
                                break;
                            case "PID-11": SourcePatientDetails.Address = value1;
                                break;
                            case "PID-13": SourcePatientDetails.PhoneNumber = value1;
                                break;
                        }
                    }
                }

            if ((value = doc.Slots.GetAndRemove("repositoryUniqueId")) != null)
                RepositoryUniqueId = value.ValueList[0];

            // Utility.AvailabilityStatus converts the status URN string into the enum.
            AvailabilityStatus = Utility.AvailabilityStatus(doc.status);

            // Single-valued codes are overwritten if the same scheme appears twice, so the last
            // one wins. Authors, confidentiality codes and event codes accumulate instead.
            // Classifications with unrecognised schemes are dropped.
            foreach (var cls in doc.Classifications)
            {
                if (cls.classificationScheme == XdsOids.AuthorPerson)
                    Authors.Add(new XdsAuthor(cls));
                else if (cls.classificationScheme == XdsOids.ClassCode)
                    ClassCode =new XdsCode(cls);
                else if (cls.classificationScheme == XdsOids.FormatCode)
                    FormatCode =new XdsCode(cls);
                else if (cls.classificationScheme == XdsOids.PracticeSettingCode)
                    PracticeSettingCode =new XdsCode(cls);
                else if (cls.classificationScheme == XdsOids.TypeCode)
                    TypeCode = new XdsCode(cls);
                else if (cls.classificationScheme == XdsOids.HealthCareFacilityTypeCode)
                    HealthCareFacilityTypeCode =new XdsCode(cls);
                else if (cls.classificationScheme == XdsOids.ConfidentialityCode)
                    ConfidentialityCodes.Add(new XdsCode(cls));
                else if (cls.classificationScheme == XdsOids.EventCodeList)
                    EventCodeList.Add(new XdsCode(cls));
            }

            // Only slots not consumed by the GetAndRemove calls above remain here; they are
            // wrapped and later written back by Generate.
            foreach (Slot s in doc.Slots)
                ExtraSlots.Add(new XdsSlot(s));
        }



        #region Properties
        public string LegalAuthenticator {
            get;
            set;
        }

        public string PatientID
        {
            // Delegates to PatientInfo, so it throws a NullReferenceException if a caller has set
            // PatientInfo to null.
            get => PatientInfo.CompositeId;
            set => PatientInfo.CompositeId = value;
        }


        public string PreviousVersion
        {
            get;
            set;
        }




        public bool LimitedMetadata
        {
            get;
            set;
        }

        public XdsPatient PatientInfo
        {
            get;
            set;
        }

        public XdsPatient SourcePatientDetails
        {
            get;
            set;
        }

        public bool AlreadyExists
        {
            get;
            set;
        }

        public string RepositoryUniqueId
        {
            get;
            set;
        }


        public string MimeType
        {
            get;
            set;
        }


        public XdsInternationalString Title
        {
            get;
            set;
        }

        public DateTime CreationTime
        {
            get;
            set;
        }

        public byte[] Data
        {
            get;
            set;
        }


        public List<XdsAuthor> Authors
        {
            get;
            set;
        }

        public XdsCode ClassCode
        {
            get;
            set;
        }

        public DateTime? ServiceStartTime
        {
            get;
            set;
        }

        public XdsMultiString ReferenceIdList
        {
            get;
            set;
        }

        public DateTime? ServiceStopTime
        {
            get;
            set;
        }

        public string UniqueID
        {
            get;
            set;
        }

        public List<XdsSlot> ExtraSlots
        {
            get;
            private set;
        }

        public string LanguageCode
        {
            get;
            set;
        }

        public string Hash
        {
            get;
            set;
        }

        public int Size
        {
            get;
            set;
        }

        public Enums.AvailabilityStatusCode AvailabilityStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Integer view of AvailabilityStatus. The setter casts without a range check, so any int
        /// value is accepted.
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get => (int)AvailabilityStatus;
            set => AvailabilityStatus = (Enums.AvailabilityStatusCode)value;
        }

        public string UUID
        {
            get;
            set;
        }

        public XdsInternationalString Comments
        {
            get;
            set;
        }

        public string HomeCommunityID
        {
            get; set; }

        public bool IsOnDemand
        {
            get;
            set;
        }


        public XdsCode TypeCode
        {
            get;
            set;
        }

        public XdsCode FormatCode
        {
            get;
            set;
        }

        public XdsCode HealthCareFacilityTypeCode
        {
            get;
            set;
        }

        public XdsCode PracticeSettingCode
        {
            get;
            set;
        }

        public List<XdsCode> ConfidentialityCodes
        {
            get;
            set;
        }

        public List<XdsCode> EventCodeList
        {
            get;
            set;
        }

        public string Uri
        {
            get;
            set;
        }

        public string LogicalId { get; set; }
        public string VersionInfo { get; set; }
        #endregion

        #region Methods
        
        /// <summary>
        /// MemberwiseClone is shallow: the lists, the patient objects and the Data array are shared
        /// between the clone and the original.
        /// </summary>
        internal XdsDocument Clone()
        {
            return MemberwiseClone() as XdsDocument;
        }
        /// <summary>
        /// The new Classification points at whatever UUID holds when this is called.
        /// </summary>
        internal void AddClassificationFromCodingScheme(Enums.Scheme Scheme, string CodingScheme, string NodeRepresentation, string NameString)
        {
            Classification c = new Classification { id = XdsOids.NewRandomId(), classificationScheme = Scheme.Get(), classifiedObject = UUID, nodeRepresentation = NodeRepresentation };
            c.Slots.AddIfNotNull("codingScheme", CodingScheme);
            c.Name = (InternationalString)NameString;
            Classifications.Add(c);
        }
        /// <summary>
        /// Builds every collection and patient object that the constructors and Generate add to or
        /// read from. LanguageCode and UniqueID get defaults that loaders may overwrite.
        /// </summary>
        private void Init()
        {
            Authors = new List<XdsAuthor>();
            ConfidentialityCodes = new List<XdsCode>();
            EventCodeList = new List<XdsCode>();
            AvailabilityStatus = Enums.AvailabilityStatusCode.None;
            LanguageCode = XdsGlobal.DefaultLanguage;
            PatientInfo = new XdsPatient();
            UniqueID = XdsGlobal.NewOID();
            SourcePatientDetails = new XdsPatient();
            ExtraSlots = new List<XdsSlot>();
            Classifications = new List<Classification>();
            ReferenceIdList = new XdsMultiString();
            IsOnDemand = false;
        }

        /// <summary>
        /// Copies each single-valued code that is set, then every confidentiality code and event
        /// code, in list order, into the entry's classifications.
        /// </summary>
        private void GenerateClassifications(DocumentEntry Doc)
        {
            if (ClassCode != null) Doc.AddClassCode(ClassCode);
            if (TypeCode != null) Doc.AddTypeCode(TypeCode);
            if (FormatCode != null) Doc.AddFormatCode(FormatCode);
            if (HealthCareFacilityTypeCode != null) Doc.AddHealthCareFacilityTypeCode(HealthCareFacilityTypeCode);
            if (PracticeSettingCode != null) Doc.AddPracticeSettingCode(PracticeSettingCode);
            if (ConfidentialityCodes.Count > 0)
            {
                int confidentialityPointer = 0;
                while (confidentialityPointer < ConfidentialityCodes.Count)
                {
                    Doc.AddConfidentialityCode(ConfidentialityCodes[confidentialityPointer]);
                    confidentialityPointer++;
                }
            }
            if (EventCodeList.Count > 0)
            {
                int eventCodePointer = 0;
                while (eventCodePointer < EventCodeList.Count)
                {
                    Doc.AddEventCode(EventCodeList[eventCodePointer]);
                    eventCodePointer++;
                }
            }
        }
        /// <summary>
        /// The flag ex makes Generate compute a missing size and hash from Data before they are
        /// written. dom is passed only to FormatPatientId; Serialize passes null.
        /// </summary>
        internal DocumentEntry Generate(bool ex, XdsDomain dom)
        {
            // The normalised UUID is stored back into the property, so the entry id and the
            // default lid match the property afterwards.
            UUID = XdsGlobal.MakeUUID(UUID, "Document_");
            DocumentEntry entry = new DocumentEntry(UUID);
            // On-demand entries get their own object type and, further down, skip the
            // creationTime, hash and size slots.
            if (IsOnDemand)
                entry.objectType = XdsOids.OnDemandDocumentEntry;
            else
                entry.objectType = XdsOids.StableDocumentEntry;
            if (LimitedMetadata)
                entry.AddLimitedMetadata(XdsOids.LimitedMetadata);
            if (PatientInfo != null)
                entry.AddPatientID(XdsDomain.FormatPatientId(dom, PatientInfo));

            entry.mimeType = MimeType;
            entry.id = UUID;
            entry.Name = XdsInternationalString.FromNullable(Title);
            entry.Description = XdsInternationalString.FromNullable(Comments);
            entry.AddUniqueID(UniqueID);

            if (ReferenceIdList != null)
                entry.Slots.AddIfNotNull("urn:ihe:iti:xds:2013:referenceIdList", ReferenceIdList);
            if (AvailabilityStatus != Enums.AvailabilityStatusCode.None)
                entry.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + AvailabilityStatus.ToString();

            // Without an explicit LogicalId, lid is set to the entry's own UUID.
            if (!string.IsNullOrEmpty(LogicalId))
                entry.lid = LogicalId;
            else
                entry.lid = UUID;
            if (!string.IsNullOrEmpty(VersionInfo))
                entry.VersionInfo = new VersionInfo { versionName = VersionInfo };

            XdsMultiString uri = SplitUri(Uri);
            if (uri != null)
                entry.Slots.AddIfNotNull("URI", uri);

            // CreationTime is a non-nullable DateTime, so the slot is always written for stable
            // entries, even when CreationTime was never set.
            if (!IsOnDemand)
                entry.Slots.AddIfNotNull("creationTime", CreationTime.ToUniversalTime());
            entry.Slots.AddIfNotNull("languageCode", LanguageCode);
            entry.Slots.AddIfNotNull("serviceStartTime", ServiceStartTime);
            entry.Slots.AddIfNotNull("serviceStopTime", ServiceStopTime);
            entry.Slots.AddIfNotNull("legalAuthenticator", LegalAuthenticator);

            // Init always creates SourcePatientDetails, so PatientInfo is used only if a caller
            // has set SourcePatientDetails to null.
            XdsPatient source = SourcePatientDetails ?? PatientInfo;
            entry.Slots.AddIfNotNull("sourcePatientId", source.CompositeId);
            List<string> spd = source.GetSourcePatientInfo();
            // The sourcePatientInfo slot is omitted entirely when the patient yields no fields.
            if (spd.Count > 0)
                entry.Slots.Add(new Slot("sourcePatientInfo", (XdsMultiString)spd));

            foreach (XdsAuthor author in Authors)
                entry.AddAuthor(author);

            GenerateClassifications(entry);

            // SetSizeAndHash fills in only values that are missing, so a Hash or Size the caller
            // already set is kept.
            if (ex && Data != null)
                SetSizeAndHash();
            if (!IsOnDemand)
                entry.Slots.AddIfNotNull("hash", Hash);
            entry.Slots.AddIfNotNull("repositoryUniqueId", RepositoryUniqueId);
            // A Size of zero means unknown, and no size slot is written.
            if (Size > 0 && !IsOnDemand)
                entry.Slots.AddIfNotNull("size", Size.ToString());

            entry.home = HomeCommunityID;
            // Leftover slots from a parsed entry are appended after all the named slots.
            entry.Slots.AddExtraSlots(ExtraSlots);
            return entry;
        }

        /// <summary>
        /// A URI of up to 120 characters is returned as a single value. A longer one is cut into
        /// 120-character chunks prefixed "n|": a 250-character URI becomes "1|" plus the first 120
        /// characters, "2|" plus the next 120, and "3|" plus the last 10.
        /// </summary>
        private XdsMultiString SplitUri(string URI)
        {
            if (string.IsNullOrEmpty(URI))
                return null;
            if (URI.Length <= 120)
                return (XdsMultiString)URI;
            List<string> uriSplit = new List<string>();
            while (URI.Length > 0)
            {
                int length = Math.Min(120, URI.Length);
                uriSplit.Add((uriSplit.Count + 1).ToString() + "|" + URI.Substring(0, length));
                URI = URI.Substring(length);
            }

            return new XdsMultiString(uriSplit);
        }

        /// <summary>
        /// Requires Data to be non-null whenever Hash is empty or Size is zero, since both branches
        /// read Data.
        /// </summary>
        public void SetSizeAndHash()
        {
            if (string.IsNullOrEmpty(Hash))
                Hash = GenHash();
            if (Size == 0)
                Size = Data.Length;
        }
        private string GenHash()
        {
            SHA1Managed sha1 = new SHA1Managed();
            // Produces a lowercase hex SHA-1 digest of Data with the dashes removed, which is 40
            // characters long.
            return BitConverter.ToString(sha1.ComputeHash(Data)).Replace("-", "").ToLower();
        }

        internal List<Classification> Classifications
        {
            get;
            set;
        }

        /// <summary>
        /// Compares the stored Hash with a freshly computed one using a case-sensitive string
        /// comparison, then compares Size with Data.Length. Data must be non-null.
        /// </summary>
        public bool CheckSizeAndHash()
        {
            if (Hash != GenHash())
                return false;
            if (Size != Data.Length)
                return false;
            return true;
        }

        public void Load(string path)
        {
            Data = File.ReadAllBytes(path);
            MimeType = XdsGlobal.FileExtToMimeType(path);
        }
        /// <summary>
        /// Calls Generate with ex set to false and a null domain, so size and hash are not
        /// computed. UUID may also be rewritten by the MakeUUID step inside Generate.
        /// </summary>
        public string Serialize()
        {
            DocumentEntry d = Generate(false, null);
            XmlSerializer s = new XmlSerializer(typeof(DocumentEntry));
            using (StringWriter stringWriter = new StringWriter())
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
            {
                s.Serialize(xmlWriter, d);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialises the XML into a DocumentEntry and then parses it through the ExtrinsicObject
        /// constructor.
        /// </summary>
        public static XdsDocument Deserialize(string xmlDocument)
        {
            XmlSerializer s = new XmlSerializer(typeof(DocumentEntry));
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xmlDocument)))
            {
                return new XdsDocument((ExtrinsicObject)(DocumentEntry)s.Deserialize(xmlReader));
            }
        }

        public void Load(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// For a seekable stream, the buffer is sized to the bytes remaining. Read is looped
        /// because it may return fewer bytes than asked; if the stream ends early, the tail of the
        /// array stays zero. Non-seekable streams are read with ToRaw.
        /// </summary>
        public void Load(Stream Stream)
        {
            if (Stream.CanSeek)
            {
                Data = new byte[Stream.Length - Stream.Position];
                int offset = 0, read;
                while (offset < Data.Length && (read = Stream.Read(Data, offset, Data.Length - offset)) > 0)
                    offset += read;
                return;
            }
            Data = Stream.ToRaw();
        }
        /// <summary>
        /// Creates a reference to an entry already in the registry: only UUID and AlreadyExists are
        /// set on top of the defaults from Init.
        /// </summary>
        public static XdsDocument FromUUID(string UUID)
        {
            return new XdsDocument { AlreadyExists = true, UUID = UUID };
        }
        #endregion
    }
}
