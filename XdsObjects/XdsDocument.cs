using System;
using System.Collections.Generic;
using System.IO;
using DicomObjects;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using System.Security.Cryptography;

namespace XdsObjects
{
    /// <summary>
    /// A Simple document to be stored
    /// </summary>
    public partial class XdsDocument
    {
        internal XdsDocument XdsDocumentObject;
        // Other parameters who are needed on occasion and are easier to store here.
        private XdsRelationship DocRelationship;
        private string legalAuthenticator;

        /// <summary>
        /// The document relationship, if any.
        /// </summary>
        public XdsRelationship DocumentRelationship
        {
            get { return DocRelationship; }
            set { DocRelationship = value; }
        }


        /// <summary>
        /// The standard constructor
        /// </summary>
        public XdsDocument()
        {
            init();
        }

        /// <summary>
        /// Constructor which loads a file from disk
        /// </summary>
        /// <param name="path">path to file</param>
        public XdsDocument(string path)
        {
            init();
            Load(path);
        }

        /// <summary>
        /// Constructor which takes a byte array
        /// </summary>
        /// <param name="data"></param>
        public XdsDocument(byte[] data)
        {
            init();
            Load(data);
        }

        /// <summary>
        /// Constructor which takes a stream
        /// </summary>
        /// <param name="stream"></param>
        public XdsDocument(Stream stream)
        {
            init();
            Load(stream);
        }

        /// <summary>
        /// Dicom constructor - only used to "package" a dicom file onto the system
        /// </summary>
        /// <param name="DataSet">the dataset to be loaded</param>
        /// <param name="TransferSyntax">the transfer syntax</param>
        public XdsDocument(DicomDataSet DataSet, string TransferSyntax)
        {
            init();
            byte[] bytes;
            DataSet.Write(out bytes, TransferSyntax);
            Load(bytes);
            MimeType = "application/dicom";
            UniqueID = DataSet.InstanceUID;
        }

        /// <summary>
        /// Used internally, only. This is the constructor which converts an SAO document coming back into a document we can use.
        /// </summary>
        /// <param name="a_Document"></param>
        internal XdsDocument(ExtrinsicObject a_Document)
        {
            init();
            foreach (ExternalIdentifier Ext in a_Document.ExternalIdentifiers)
            {
                if (Ext.identificationScheme == XdsGlobal.Stringify(Enums.Uuid.PatientIdxdsDocumentEntry))
                {
                    PatientID = Ext.value;
                }
                if (Ext.identificationScheme == XdsGlobal.Stringify(Enums.Uuid.UniqueIdxdsDocumentEntry))
                {
                    UniqueID = Ext.value;
                }
            }
            XML_InnerObjects.Slot Slt;
            if ((Slt = a_Document.Slots.GetAndRemove("sourcePatientId")) != null)
            {
                SourcePatientDetails.CompositeId = Slt.ValueList[0];
            }
            if ((Slt = a_Document.Slots.GetAndRemove("sourcePatientInfo")) != null)
            {
                foreach (string val in Slt.ValueList)
                {
                    int pos = val.IndexOf('|');
                    if (pos > 0)
                    {
                        string slot = val.Substring(0, pos);
                        string value = val.Substring(pos + 1);
                        if (slot == "PID-3")
                        {
                            SourcePatientDetails.CompositeId = value;
                        }
                        if (slot == "PID-5")
                        {
                            SourcePatientDetails.SingleName = value;
                            if (value.Contains("^"))
                            {
                                string[] Names = (value + "^^^^").Split('^');
                                SourcePatientDetails.FamilyName = Names[0];
                                SourcePatientDetails.GivenName = Names[1];
                                SourcePatientDetails.MiddleName = Names[2];
                                SourcePatientDetails.Prefix = Names[4];
                                SourcePatientDetails.Suffix = Names[3];
                            }
                        }
                        if (slot == "PID-7")
                        {
                            SourcePatientDetails.DOB = XdsGlobal.ConvertHL7Date(value);
                        }
                        if (slot == "PID-8")
                        {
                            SourcePatientDetails.Sex = value;
                        }
                        if (slot == "PID-11")
                        {
                            SourcePatientDetails.Address = value;
                        }
                        if (slot == "PID-13")
                        {
                            SourcePatientDetails.PhoneNumber = value;
                        }
                    }
                }
            }
            UUID = a_Document.id;
            if (!string.IsNullOrEmpty(a_Document.lid))
                LogicalId = a_Document.lid;
            if (!string.IsNullOrEmpty(a_Document.VersionInfo))
                VersionInfo = a_Document.VersionInfo;
            HomeCommunityID = a_Document.home;
            if (a_Document.Name != null)
            {
                Title = new XdsInternationalString(a_Document.Name);
            }
            if (a_Document.Description != null)
            {
                if (a_Document.Description.LocalizedStrings != null)
                {
                    Comments = new XdsInternationalString(a_Document.Description);
                }
            }

            if ((Slt = a_Document.Slots.GetAndRemove("repositoryUniqueId")) != null)
            {
                RepositoryUniqueId = Slt.ValueList[0];
            }
            AvailabilityStatus = XdsGlobal.GetStatusCodeFromString(a_Document.status);
            foreach (XML_InnerObjects.Classification Cs in a_Document.Classifications)
            {
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.authorClassificationScheme))
                {
                    Authors.Add(new XdsAuthor(Cs));
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.codeClassificationScheme))
                {
                    ConfidentialityCodes.Add(new XdsCode(Cs));
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.classCodeClassificationScheme))
                {
                    ClassCode = new XdsCode(Cs);
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.eventCodeClassificationScheme))
                {
                    EventCodeList.Add(new XdsCode(Cs));
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.formatCodeClassificationScheme))
                {
                    FormatCode = new XdsCode(Cs);
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.healthCareFacilityTypeCodeClassificationScheme))
                {
                    HealthCareFacilityTypeCode = new XdsCode(Cs);
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.practiceSettingCodeClassificationScheme))
                {
                    PracticeSettingCode = new XdsCode(Cs);
                }
                if (Cs.classificationScheme == XdsGlobal.Stringify(Enums.Uuid.typeCodeClassificationScheme))
                {
                    TypeCode = new XdsCode(Cs);
                }
            }

            if ((Slt = a_Document.Slots.GetAndRemove("languageCode")) != null)
            {
                LanguageCode = Slt.ValueList[0];
            }
            if ((Slt = a_Document.Slots.GetAndRemove("creationTime")) != null)
            {
                CreationTime = XdsGlobal.ConvertQueryDate(Slt.ValueList[0]);
            }
            if ((Slt = a_Document.Slots.GetAndRemove("serviceStartTime")) != null)
            {
                ServiceStartTime = XdsGlobal.ConvertQueryDate(Slt.ValueList[0]);
            }
            if ((Slt = a_Document.Slots.GetAndRemove("serviceStopTime")) != null)
            {
                ServiceStopTime = XdsGlobal.ConvertQueryDate(Slt.ValueList[0]);
            }
            if ((Slt = a_Document.Slots.GetAndRemove("hash")) != null)
            {
                Hash = Slt.ValueList[0];
            }

            if ((Slt = a_Document.Slots.GetAndRemove("size")) != null)
            {
                Size = int.Parse(Slt.ValueList[0]);
            }
            if ((Slt = a_Document.Slots.GetAndRemove("legalAuthenticator")) != null)
            {
                LegalAuthenticator = Slt.ValueList[0];
            }
            if ((Slt = a_Document.Slots.GetAndRemove("URI")) != null)
            {
                Uri = XdsGlobal.JoinMultiString(new XdsMultiString(Slt.ValueList));
            }
            if ((Slt = a_Document.Slots.GetAndRemove("urn:ihe:iti:xds:2013:referenceIdList")) != null)
            {
                ReferenceIdList = new XdsMultiString(Slt.ValueList);
            }
            foreach (Slot S in a_Document.Slots)
            {
                ExtraSlots.Add(new XdsSlot(S));
            }
            MimeType = a_Document.mimeType;
        }

        /// <summary>
        /// Legal Authenticator
        /// </summary>
        public string LegalAuthenticator
        {
            get { return legalAuthenticator; }
            set { legalAuthenticator = value; }
        }

        /// <summary>
        /// Gets and sets the Patient ID on the document.<br />
        /// Note that this returns the composite ID.<br />
        /// If you want something more specific, you should use the PatientInfo property.
        /// </summary>
        public string PatientID
        { get { return PatientInfo.CompositeId; } set { PatientInfo.CompositeId = value; } }
        private XdsPatient PatientIDValue;
        private XdsPatient PatientIDValue2;
        private bool alreadyExistsValue;
        private string repositoryUniqueIdValue;
        private string mimeTypeValue;
        private XdsInternationalString titleValue;
        private DateTime creationTimeValue;
        private byte[] dataValue;
        private List<XdsAuthor> authorsValue;
        private XdsCode classCodeValue;
        private DateTime serviceStartTimeValue;
        private XdsMultiString referenceIdListValue;
        private DateTime serviceStopTimeValue;
        private string uniqueIDValue;
        private List<XdsSlot> extraSlotsValue;
        private string languageCodeValue;
        private string hashValue;
        private int sizeValue;
        private AvailabilityStatusCode availabilityStatusValue;
        private string uuidValue;
        private XdsInternationalString commentsValue;
        private string homeCommunityIDValue;
        private XdsCode typeCodeValue;
        private XdsCode formatCodeValue;
        private XdsCode healthCareFacilityTypeCodeValue;
        private XdsCode practiceSettingCodeValue;
        private List<XdsCode> confidentialityCodesValue;
        private List<XdsCode> eventCodeListValue;
        private string uriValue;
        private string logicalIdValue;
        private string versionInfoValue;

        /// <summary>
        /// Gets and sets the patient info as an XdsPatient object.
        /// </summary>
        public XdsPatient PatientInfo
        {
            get { return PatientIDValue; }
            set { PatientIDValue = value; }
        }

        /// <summary>
        /// Gets and sets the source patient info as an XdsPatient object.
        /// </summary>
        public XdsPatient SourcePatientDetails
        {
            get { return PatientIDValue2; }
            set { PatientIDValue2 = value; }
        }

        /// <summary>
        /// True if this document already exists in the repository/registry (or has been published). <br />
        /// This is just a safety valve to avoid publishing the document twice.
        /// </summary>
        public bool AlreadyExists
        {
            get { return alreadyExistsValue; }
            set { alreadyExistsValue = value; }
        }

        /// <summary>
        /// The unique ID of the repository holding the document.
        /// </summary>
        public string RepositoryUniqueId
        {
            get { return repositoryUniqueIdValue; }
            set { repositoryUniqueIdValue = value; }
        }

        /// <summary>
        /// The MIME-type of the document.
        /// </summary>
        public string MimeType
        {
            get { return mimeTypeValue; }
            set { mimeTypeValue = value; }
        }

        /// <summary>
        /// The title of the document.
        /// </summary>
        public XdsInternationalString Title
        {
            get { return titleValue; }
            set { titleValue = value; }
        }

        /// <summary>
        /// Creation time of the document. <strong>Defaults</strong> to time at which this object was created.
        /// </summary>
        public DateTime CreationTime
        {
            get { return creationTimeValue; }
            set { creationTimeValue = value; }
        }

        /// <summary>
        /// The (actual) data in the document.
        /// </summary>
        public byte[] Data
        {
            get { return dataValue; }
            set { dataValue = value; }
        }

        /// <summary>
        /// a list of <see cref="XdsAuthor">XdsAuthors</see>.
        /// </summary>
        public List<XdsAuthor> Authors
        {
            get { return authorsValue; }
            set { authorsValue = value; }
        }

        /// <summary>
        /// A single code which represents the document's class.
        /// </summary>
        public XdsCode ClassCode
        {
            get { return classCodeValue; }
            set { classCodeValue = value; }
        }

        /// <summary>
        /// The document's service start time.
        /// </summary>
        public DateTime ServiceStartTime
        {
            get { return serviceStartTimeValue; }
            set { serviceStartTimeValue = value; }
        }

        /// <summary>
        /// A list of reference IDs.
        /// </summary>
        public XdsMultiString ReferenceIdList
        {
            get { return referenceIdListValue; }
            set { referenceIdListValue = value; }
        }

        /// <summary>
        /// The document's service stop time.
        /// </summary>
        public DateTime ServiceStopTime
        {
            get { return serviceStopTimeValue; }
            set { serviceStopTimeValue = value; }
        }

        /// <summary>
        /// The document's unique ID. This is the UNIQUE ID, not the UUID.
        /// </summary>
        public string UniqueID
        {
            get { return uniqueIDValue; }
            set { uniqueIDValue = value; }
        }

        /// <summary>
        /// A list of <see cref="XdsSlot">XdsSlots</see>, which can be modified as needed.
        /// </summary>
        public List<XdsSlot> ExtraSlots
        {
            get { return extraSlotsValue; }
            private set { extraSlotsValue = value; }
        }

        /// <summary>
        /// The language code to use for comments. <strong>Defaults</strong> to that found in XdsGlobal.DefaultLanguage
        /// </summary>
        public string LanguageCode
        {
            get { return languageCodeValue; }
            set { languageCodeValue = value; }
        }

        /// <summary>
        /// The SHA1 hash of the data.
        /// </summary>
        public string Hash
        {
            get { return hashValue; }
            set { hashValue = value; }
        }

        /// <summary>
        /// The size of the data in bytes.
        /// </summary>
        public int Size
        {
            get { return sizeValue; }
            set { sizeValue = value; }
        }

        /// <summary>
        /// Availability Status of the Document. <strong>This defaults to None in the constructor</strong>
        /// </summary>
        public AvailabilityStatusCode AvailabilityStatus
        {
            get { return availabilityStatusValue; }
            set { availabilityStatusValue = value; }
        }

        /// <summary>
        /// Convenience property. Gets and sets AvailabilityStatus as an int.
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get { return (int)AvailabilityStatus; }
            set { AvailabilityStatus = (AvailabilityStatusCode)value; }
        }

        /// <summary>
        /// UUID which can be useful for debugging. This is NOT the document unique ID - it is the actual UUID, so you should not usually worry about it.
        /// </summary>
        public string UUID
        {
            get { return uuidValue; }
            set { uuidValue = value; }
        }

        /// <summary>
        /// Comments on the document.
        /// </summary>
        public XdsInternationalString Comments
        {
            get { return commentsValue; }
            set { commentsValue = value; }
        }

        /// <summary>
        /// The home community to store the document into.
        /// </summary>
        public string HomeCommunityID
        {
            get { return homeCommunityIDValue; }
            set { homeCommunityIDValue = value; }
        }

        /// <summary>
        /// The document's type code.
        /// </summary>
        public XdsCode TypeCode
        {
            get { return typeCodeValue; }
            set { typeCodeValue = value; }
        }

        /// <summary>
        /// The document's format code.
        /// </summary>
        public XdsCode FormatCode
        {
            get { return formatCodeValue; }
            set { formatCodeValue = value; }
        }

        /// <summary>
        /// The document's healthcare facility type code.
        /// </summary>
        public XdsCode HealthCareFacilityTypeCode
        {
            get { return healthCareFacilityTypeCodeValue; }
            set { healthCareFacilityTypeCodeValue = value; }
        }

        /// <summary>
        /// The document's practice setting code.
        /// </summary>
        public XdsCode PracticeSettingCode
        {
            get { return practiceSettingCodeValue; }
            set { practiceSettingCodeValue = value; }
        }

        /// <summary>
        /// A list of confidentiality codes.
        /// </summary>
        public List<XdsCode> ConfidentialityCodes
        {
            get { return confidentialityCodesValue; }
            set { confidentialityCodesValue = value; }
        }

        /// <summary>
        /// A list of event codes.
        /// </summary>
        public List<XdsCode> EventCodeList
        {
            get { return eventCodeListValue; }
            set { eventCodeListValue = value; }
        }

        /// <summary>
        /// The URI of the document.
        /// </summary>
        public string Uri
        {
            get { return uriValue; }
            set { uriValue = value; }
        }

        /// <summary>
        /// A logical ID for the document. <br/>
        /// If not set, the UUID is used.
        /// </summary>
        public string LogicalId
        {
            get { return logicalIdValue; }
            set { logicalIdValue = value; }
        }

        /// <summary>
        /// Version Info.
        /// </summary>
        public string VersionInfo
        {
            get { return versionInfoValue; }
            set { versionInfoValue = value; }
        }

        /// <summary>
        /// Returns a copy of this object.
        /// </summary>
        /// <returns></returns>
        internal XdsDocument clone()
        {
            return this.MemberwiseClone() as XdsDocument;
        }


        internal void addClassification(Uuid classificationSchemeUuid, string codingSchemeValue, string nodeRepresentation, string name)
        {
            XML_InnerObjects.Classification newClassification = new XML_InnerObjects.Classification();
            newClassification.id = XdsGlobal.NewOID();
            newClassification.classificationScheme = XdsGlobal.Stringify(classificationSchemeUuid);
            newClassification.classifiedObject = UUID;
            newClassification.nodeRepresentation = nodeRepresentation;
            newClassification.Slots.Add(new XML_InnerObjects.Slot("codingScheme", codingSchemeValue));
            newClassification.Name = (XML_InnerObjects.InternationalString)name;
            Classifications.Add(newClassification);
        }

        private void init()
        {
            Authors = new List<XdsAuthor>();
            ConfidentialityCodes = new List<XdsCode>();
            EventCodeList = new List<XdsCode>();
            CreationTime = DateTime.Now;
            AvailabilityStatus = XdsObjects.Enums.AvailabilityStatusCode.None;
            LanguageCode = XdsGlobal.DefaultLanguage;
            PatientInfo = new XdsPatient();
            UniqueID = XdsGlobal.NewOID();
            SourcePatientDetails = new XdsPatient();
            ExtraSlots = new List<XdsSlot>();
            ReferenceIdList = new XdsMultiString();
        }

        private void addCodes(DocumentEntry DoEntry)
        {
            if (ClassCode != null)
            {
                DoEntry.AddClassCode(ClassCode);
            }

            if (TypeCode != null)
            {
                DoEntry.AddTypeCode(TypeCode);
            }

            if (FormatCode != null)
            {
                DoEntry.AddFormatCode(FormatCode);
            }

            if (HealthCareFacilityTypeCode != null)
            {
                DoEntry.AddHealthCareFacilityTypeCode(HealthCareFacilityTypeCode);
            }

            if (PracticeSettingCode != null)
            {
                DoEntry.AddPracticeSettingCode(PracticeSettingCode);
            }

            if (ConfidentialityCodes.Count > 0)
            {
                for (int i = 0; i < ConfidentialityCodes.Count; i++)
                {
                    DoEntry.AddConfidentialityCode(ConfidentialityCodes[i]);
                }
            }

            if (EventCodeList.Count > 0)
            {
                foreach (XdsCode XC in EventCodeList)
                {
                    DoEntry.AddEventCode(XC);
                }
            }

        }

        /// <summary>
        /// Returns a document entry for use in Publishing or other places.
        /// </summary>
        /// <param name="Patient"></param>
        /// <returns></returns>
        internal DocumentEntry documentEntryFor(XdsPatient Patient, bool IsLCMUpdate, XdsDomain OwningDomain)
        {
            XdsMultiString BuiltURI;
            UUID = XdsGlobal.AddPrefixToUUID(UUID, "Document_");
            DocumentEntry Doc = new DocumentEntry(UUID);
            Doc.objectType = IsOnDemand ? UuidHelper.ToUrn(Uuid.OnDemandDocumentEntry) : XdsGlobal.Stringify(Enums.Uuid.extrinsicObject);

            if (Patient != null)
            {
                Doc.AddPatientID(XdsDomain.AssigningAuthority(OwningDomain, Patient));
            }

            Doc.mimeType = MimeType;

            Doc.id = UUID;

            if (Title != null)
            {
                Doc.Name = XdsInternationalString.ToXml(Title);
            }

            if (Comments != null)
            {
                Doc.Description = XdsInternationalString.ToXml(Comments);
            }

            Doc.AddUniqueID(UniqueID);

            if (ReferenceIdList != null)
            {
                Doc.Slots.Add(new XML_InnerObjects.Slot("urn:ihe:iti:xds:2013:referenceIdList", ReferenceIdList));
            }

            if (AvailabilityStatus != AvailabilityStatusCode.None)
            {
                Doc.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + AvailabilityStatus.ToString();
            }

            if (string.IsNullOrEmpty(LogicalId))
            {
                Doc.lid = UUID;
            }
            else
            {
                Doc.lid = LogicalId;
            }
            if (!string.IsNullOrEmpty(VersionInfo))
            {
                Doc.VersionInfo = VersionInfo;
            }

            BuiltURI = this.makePdqList(Uri);
            if (BuiltURI != null)
            {
                Doc.Slots.Add(new XML_InnerObjects.Slot("URI", BuiltURI));
            }

            if (!IsOnDemand)
                Doc.Slots.AddIfNotNull("creationTime", CreationTime.ToUniversalTime());
            Doc.Slots.AddIfNotNull("languageCode", LanguageCode);
            Doc.Slots.AddIfNotNull("serviceStartTime", ServiceStartTime);
            Doc.Slots.AddIfNotNull("serviceStopTime", ServiceStopTime);
            Doc.Slots.AddIfNotNull("legalAuthenticator", LegalAuthenticator);

            XdsPatient SourcePatient = SourcePatientDetails ?? PatientInfo;
            Doc.Slots.AddIfNotNull("sourcePatientId", SourcePatient.CompositeId);

            List<string> PatientText = SourcePatient.HCElements();
            if (PatientText.Count > 0)
            {
                Doc.Slots.Add(new XML_InnerObjects.Slot("sourcePatientInfo", (XdsMultiString)PatientText));
            }

            if (Authors.Count > 0)
            {
                foreach (XdsAuthor Author in Authors)
                {
                    Doc.AddAuthor(Author);
                }
            }

            addCodes(Doc);

            if (IsLCMUpdate && Data != null)
            {
                SetSizeAndHash();
            }
            Doc.Slots.AddIfNotNull("hash", Hash);
            Doc.Slots.AddIfNotNull("repositoryUniqueId", RepositoryUniqueId);

            if (Size > 0)
            {
                int siz = Size;
                Doc.Slots.Add(new XML_InnerObjects.Slot("size", siz.ToString()));
            }

            Doc.home = HomeCommunityID;
            Doc.Slots.Add(ExtraSlots);
            return Doc;

        }

        private XdsMultiString makePdqList(string a_URI)
        {
            if (string.IsNullOrEmpty(a_URI))
            {
                return null;
            }
            if (a_URI.Length > 120)
            {
                List<string> MultiStrings = new List<string>();
                while (a_URI.Length > 0)
                {
                    int min = Math.Min(120, a_URI.Length);
                    MultiStrings.Add((MultiStrings.Count + 1) + "|" + a_URI.Substring(0, min));
                    a_URI = a_URI.Substring(min);
                }
                return new XdsMultiString(MultiStrings);
            }
            return (XdsMultiString)a_URI;
        }


        /// <summary>
        /// Updates the document's SHA1 hash and stored size.
        /// </summary>
        /// <example>Use this after you've modified the data property of the document.</example>
        public void SetSizeAndHash()
        {
            Size = Data.Length;
            Hash = calcHash();
        }

        private string calcHash()
        {
            HashAlgorithm key = new SHA1Managed();
            byte[] hash = key.ComputeHash(Data);
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Classifications added to this document.
        /// </summary>
        internal List<Classification> Classifications { get; set; }

        /// <summary>
        /// Use this function to check that the hash and size of the document match. Returns true if they do.
        /// </summary>
        /// <returns></returns>
        public bool CheckSizeAndHash()
        {
            if ((Hash == calcHash()) && (Size == Data.Length))
                return true;
            return false;
        }

        /// <summary>
        /// Loads a document from file, it also guesses its mime type
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path)
        {
            Data = File.ReadAllBytes(path);
            MimeType = XdsGlobal.GuessMimeTypeFromExtension(path);
        }

        /// <summary>
        /// Loads from a byte array.
        /// </summary>
        public void Load(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Loads the data from a stream
        /// </summary>
        /// <param name="Stream">The stream to load from</param>
        public void Load(Stream Stream)
        {
            if (Stream.CanSeek)
            {
                byte[] buffer = new byte[Stream.Length - Stream.Position];
                int total = 0, count;
                while (total < buffer.Length && (count = Stream.Read(buffer, total, buffer.Length - total)) > 0)
                    total += count;
                if (total < buffer.Length)
                    Array.Resize(ref buffer, total);
                Data = buffer;
            }
            else
            {
                Data = XdsGlobal.ReadFullStream(Stream);
            }
        }

        /// <summary>
        /// Creates a document from a UUID.
        /// </summary>
        /// <param name="UUID"></param>
        /// <returns></returns>
        public static XdsDocument FromUUID(string UUID)
        {
            XdsDocument doc = new XdsDocument();
            doc.AlreadyExists = true;
            doc.UUID = UUID;
            return doc;
        }
    }
}
