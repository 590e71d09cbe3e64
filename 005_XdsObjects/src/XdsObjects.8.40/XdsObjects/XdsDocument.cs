using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsDocument
    {
        internal XdsDocument RelatedDocument;

        #region Properties

        /// <summary>
        /// This is the relationship of this document to another document
        /// </summary>
        public XdsRelationship DocumentRelationship { get; set; }
        /// <summary>
        /// This is the legal authenticator of the document
        /// </summary>
        public string LegalAuthenticator { get; set; }
        /// <summary>
        /// This is the ID that identifies the patient on the slot in the document entry object
        /// ex: 2512352^^^&1.3.6.1.2.3.4.5&amp;ISO
        /// </summary>
        public string PatientID { 
            get { return this.PatientInfo.CompositeId; } 
            set{ this.PatientInfo.CompositeId = value; } 
        }
        /// <summary>
        /// This is the ID that identifies the previous version of this document
        /// </summary>
        public string PreviousVersion { get; set; }
        /// <summary>
        /// This flag determines if, when the document is transferred ex: private sharing, the document would be accompanied by the full set of metadata,
        /// or if a limited set of metadata would be represented
        /// </summary>
        public bool LimitedMetadata { get; set; }
        /// <summary>
        /// Demographic information to be represented in the document entry object within a submission.set object
        /// This is the primary/most up to date version available of the patient.
        /// </summary>
        public XdsPatient PatientInfo { 
            get; 
            set; 
        }
        /// <summary>
        /// Demographic information to be represented in the document entry object within a submission.set object
        /// This is the source patient information. (ie. The original information about the patient on the source document)
        /// </summary>
        public XdsPatient SourcePatientDetails { 
            get; 
            set; 
        }

        public bool AlreadyExists { set; get; }
        /// <summary>
        /// This is the unique id of the repository holding the document
        /// </summary>
        public string RepositoryUniqueId { get; set; }
        /// <summary>
        /// This is the mime.type of the content about to be submitted . 
        /// This would typically be application/pdf or similar
        /// </summary>
        public string MimeType { get; set; }
        /// <summary>
        /// This is the title of the document, as it will appear in a patient view
        /// </summary>
        public XdsInternationalString Title { get; set; }
        /// <summary>
        /// This is the time of document production
        /// </summary>
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// Byte array of the data to be submitted. This is used to generate the hash attribute
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// These are the relevant authors for the document being submitted. 
        /// In the case of a structured document, this may include health care professional, legal professional amanuensi etc
        /// </summary>
        public List<XdsAuthor> Authors { get; set; }
        /// <summary>
        /// This is the type of document based on the clinical clinicalDocuments six element classcode
        /// </summary>
        public XdsCode ClassCode { get; set; }
        /// <summary>
        /// This is the date and time of the earliest clinical event described within the document content.
        /// In the HL7 CDA document type, this element is specified as the service time start
        /// </summary>
        public DateTime? ServiceStartTime { get; set; }
        /// <summary>
        /// This field connects the document entry being submitted to existing document entries. This would typically be an 
        /// Order Number or Accession Number. In CDA documents this is specified in the IHE xds metadata guidelines as the structured document identifier
        /// </summary>
        public XdsMultiString ReferenceIdList { get; set; }
        /// <summary>
        /// This is the date and time of the latest clinical event described within the document content. 
        /// In the HL7 CDA document type, this element is specified as the service end start
        /// </summary>
        public DateTime? ServiceStopTime { get; set; }
        /// <summary>
        /// This is the unique assigning authority identifier for the document/artefact being submitted. Usually an OID.
        /// </summary>
        public string UniqueID { get; set; }
        /// <summary>
        /// This is the meta data slots which are not explicitly defined as objects. Typically any variation or extension from the base epdrecord defined
        /// by IHE would be represented here. 
        /// </summary>
        public List<XdsSlot> ExtraSlots { get; private set; }
        /// <summary>
        /// The language the document being submitted is predominantly written it. e.g. en-US, fr-FR, gb-GB etc
        /// </summary>
        public string LanguageCode { get; set; }
        /// <summary>
        /// This is usually a sha1 hash of the file being submitted and is used to assert that the document has not being 
        /// intentionally or accidentally altered
        /// </summary>
        public string Hash { get; set; }
        /// <summary>
        /// This is the byte size of the data array the document
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// This is the state of the document in regards to its use in clinical settings
        /// </summary>
        public Enums.AvailabilityStatusCode AvailabilityStatus { get; set; }
        /// <summary>
        /// Integer representation of the selected AvailabilityStatus
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get { return (int)AvailabilityStatus; }
            set { AvailabilityStatus = (Enums.AvailabilityStatusCode)value; }
        }
        public string UUID { get; set; }
        
        /// <summary>
        /// This is a comment field which may be used to communicate information about this document entry to eHR users. 
        /// Only values supported by the LocalizedString datatype
        /// </summary>
        public XdsInternationalString Comments { get; set; }
        /// <summary>
        /// This is the oid of the home community of this document
        /// </summary>
        public string HomeCommunityID { get; set; }
        public bool IsOnDemand { get; set; }
        /// <summary>
        /// This is the type of epdrecord, based on the loinc titles. 
        /// This is the most commonly used category for selection of an epdrecord in a patient view
        /// </summary>
        public XdsCode TypeCode { get; set; }
        /// <summary>
        /// This is the format code based on the directives set out by IHE content profiles 
        /// </summary>
        public XdsCode FormatCode { get; set; }
        /// <summary>
        /// This is the code representing the type of organization that was the setting for the events encoded in the document 
        /// </summary>
        public XdsCode HealthCareFacilityTypeCode { get; set; }
        /// <summary>
        /// This is the code representing the clinical speciality of the authors of the document
        /// </summary>
        public XdsCode PracticeSettingCode { get; set; }
        /// <summary>
        /// This is a coded identifier identifying the level of sensitivity to the document above that of a normal document. 
        /// You may apply as many of these codes as appropriate
        /// </summary>
        public List<XdsCode> ConfidentialityCodes { get; set; }
        /// <summary>
        /// This is a coded identifier describing the effective setting of the document being provided
        /// </summary>
        public List<XdsCode> EventCodeList { get; set; }
        /// <summary>
        /// This is the uri location of a URI or binary balue for the encoding data
        /// </summary>
        public string Uri { get; set; }
        /// <summary>
        /// This is the logical identifier shared by all versions of the document
        /// </summary>
        public string LogicalId { get; set; }
        /// <summary>
        /// This is the list of classifications currently available for this document
        /// </summary>
        internal List<Classification> Classifications
        {
            get;
            set;
        }
        /// <summary>
        /// This is the version name of the document entry
        /// </summary>
        public string VersionInfo { get; set; }
        #endregion

        #region Internal And Helper Methods
        internal XdsDocument Clone()
        {
            return this.MemberwiseClone() as XdsDocument;
        }
        internal void AddConfidentialitySetter(MEncodingScheme Mes, string CodingScheme, string codeValue, string displayName)
        {
            XML_InnerObjects.Classification classification = new XML_InnerObjects.Classification();
            classification.id = XdsConstants.NewUuid();
            classification.classificationScheme = Mes.GetValue();
            classification.classifiedObject = this.UUID;
            classification.nodeRepresentation = codeValue;
            classification.Slots.AddIfNotNull("codingScheme", CodingScheme);
            classification.Name = (XML_InnerObjects.InternationalString)displayName;
            this.Classifications.Add(classification);
        }
        private void Init()
        {
            this.Authors = new List<XdsAuthor>();
            this.ConfidentialityCodes = new List<XdsCode>();
            this.EventCodeList = new List<XdsCode>();
            this.AvailabilityStatus = Enums.AvailabilityStatusCode.None;
            this.LanguageCode = XdsGlobal.DefaultLanguage;
            this.PatientInfo = new XdsPatient();
            this.UniqueID = XdsGlobal.NewOID();
            this.SourcePatientDetails = new XdsPatient();
            this.ExtraSlots = new List<XdsSlot>();
            this.Classifications = new List<Classification>();
            ReferenceIdList = new XdsMultiString();
            this.IsOnDemand = false;
        }
        private void ConstructDocumentCodes(DocumentEntry de)
        {
            if (this.ClassCode != null)
                de.AddClassCode(this.ClassCode);

            if (this.TypeCode != null)
                de.AddTypeCode(this.TypeCode);

            if (this.FormatCode != null)
                de.AddFormatCode(this.FormatCode);

            if (this.HealthCareFacilityTypeCode != null)
                de.AddHealthCareFacilityTypeCode(this.HealthCareFacilityTypeCode);

            if (this.PracticeSettingCode != null)
                de.AddPracticeSettingCode(this.PracticeSettingCode);

            // confidentialityCodes
            if (this.ConfidentialityCodes.Count > 0)
            {
                for (int i = 0; i < this.ConfidentialityCodes.Count; i++)
                    de.AddConfidentialityCode(this.ConfidentialityCodes[i]);
            }

            // eventCodeList
            if (this.EventCodeList.Count > 0)
            {
                for (int i = 0; i < this.EventCodeList.Count; i++)
                    de.AddEventCode(this.EventCodeList[i]);
            }
        }

        /// <summary>
        /// Translates the object into the xml data which will be submitted
        /// </summary>
        /// <param name="CalculateSizeAndHash">Whether the size and hash are generated from the data first</param>
        /// <param name="Domains">The domains used to build the patient identifier</param>
        /// <returns>The document entry</returns>
        internal DocumentEntry GetXml(bool CalculateSizeAndHash, XdsDomain Domains)
        {
            UUID = XdsGlobal.EnsureId(UUID, "Document_");
            
            DocumentEntry de = new DocumentEntry(UUID);
            if (IsOnDemand)
                de.objectType = MEncodingScheme.ValueOf(XdsConstants.OnDemandDocumentType);
            else
                de.objectType = MEncodingScheme.ValueOf(XdsConstants.StableDocumentType);

            // limitedMetadata
            if (this.LimitedMetadata)
                de.AddClassification(MEncodingScheme.ValueOf(XdsConstants.LimitedMetadataScheme));

            // patient identifier
            if (this.PatientInfo != null)
                de.AddPatientID(XdsDomain.GetPatientIdentifier(Domains, this.PatientInfo));

            #region Simple String Meta Data
            de.mimeType = this.MimeType;

            de.id = this.UUID;
            de.Name = XdsInternationalString.ToXml(this.Title);
            de.Description = XdsInternationalString.ToXml(this.Comments);
            de.AddUniqueID(this.UniqueID);
            #endregion
            #region Slot Objects

            if (ReferenceIdList != null)
                de.Slots.AddIfNotNull("urn:ihe:iti:xds:2013:referenceIdList", ReferenceIdList);

            if (this.AvailabilityStatus != Enums.AvailabilityStatusCode.None)
                de.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + AvailabilityStatus.ToString();

            if (!string.IsNullOrEmpty(LogicalId))
                de.lid = LogicalId;
            else
                de.lid = UUID;

            if (!string.IsNullOrEmpty(VersionInfo))
            {
                de.VersionInfo = new XdsObjects.XML_InnerObjects.VersionInfo() { versionName = VersionInfo };
            }

            XdsMultiString uriParts = this.SplitUri(this.Uri);
            if (uriParts != null)
                de.Slots.AddIfNotNull("URI", uriParts);

            // createTime
            if (!IsOnDemand)
                de.Slots.AddIfNotNull("creationTime", this.CreationTime.ToUniversalTime());

            de.Slots.AddIfNotNull("languageCode", this.LanguageCode);
            de.Slots.AddIfNotNull("serviceStartTime", this.ServiceStartTime);
            de.Slots.AddIfNotNull("serviceStopTime", this.ServiceStopTime);
            // legalAuthenticator
            de.Slots.AddIfNotNull("legalAuthenticator", this.LegalAuthenticator);

            XdsPatient sourcePatient = this.SourcePatientDetails ?? this.PatientInfo;
            de.Slots.AddIfNotNull("sourcePatientId", sourcePatient.CompositeId);
            List<string> stringl = sourcePatient.GetSourcePatientInfo();
            if (stringl.Count > 0)
                de.Slots.Add(new XML_InnerObjects.Slot("sourcePatientInfo", (XdsMultiString)stringl));
            #endregion
            #region Authors and codes
            foreach (XdsAuthor Auth in this.Authors)
                de.AddAuthor(Auth);

            this.ConstructDocumentCodes(de);
            #endregion

            //  hash
            if (CalculateSizeAndHash && this.Data != null)
                SetSizeAndHash();

            if (!IsOnDemand)
                de.Slots.AddIfNotNull("hash", this.Hash);

            // repositoryUniqueId
            de.Slots.AddIfNotNull("repositoryUniqueId", this.RepositoryUniqueId);

            // size
            if (Size > 0 && !IsOnDemand)
                de.Slots.AddIfNotNull("size", this.Size.ToString());

            de.home = this.HomeCommunityID;
            de.Slots.AddExtraSlots(this.ExtraSlots);
            return de;
        }
        /// <summary>
        /// Splits a long url into numbered parts of at most 120 characters
        /// </summary>
        /// <param name="Url">The url to split</param>
        /// <returns>The url parts, or null if the url is empty</returns>
        private XdsMultiString SplitUri(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null;

            if (Url.Length <= 120)
                return (XdsMultiString)Url;

            List<string> st = new List<string>();

            while (Url.Length > 0)
            {
                int szyle = Math.Min(120, Url.Length);
                st.Add((st.Count + 1).ToString() + "|" + Url.Substring(0, szyle));
                Url = Url.Substring(szyle);
            }

            return new XdsMultiString(st);
        }
        /// <summary>
        /// This will generate the document hash and byte size, and fill in the appropriate fields. 
        /// This must be run before any attempted submission
        /// </summary>
        public void SetSizeAndHash()
        {
            if (string.IsNullOrEmpty(this.Hash))
                this.Hash = this.ComputeHash();

            if (this.Size == 0)
                this.Size = this.Data.Length;
        }
        /// <summary>
        /// This generates the sha1 hash for the document data
        /// </summary>
        /// <returns>The hash as a lower case hex string</returns>
        private string ComputeHash()
        {
            System.Security.Cryptography.SHA1Managed sha = new System.Security.Cryptography.SHA1Managed();
            return BitConverter.ToString(sha.ComputeHash(this.Data)).Replace("-", "").ToLower();
        }
        /// <summary>
        /// Checks the size and hash fields against the data arra, returns false if out of sync
        /// </summary>
        /// <returns></returns>
        public bool CheckSizeAndHash()
        {
            if (Hash == ComputeHash())
                return Size == Data.Length;
            return false;
        }

        #endregion
        #region Construction or Load
        public XdsDocument()
        {
            this.Init();
        }
        public XdsDocument(string path)
        {
            this.Init();
            Load(path);
        }
        public XdsDocument(byte[] data)
        {
            this.Init();
            Load(data);
        }
        public XdsDocument(System.IO.Stream stream)
        {
            this.Init();
            Load(stream);
        }

        /// <summary>
        /// Loads the document data from a file and sets the mime type
        /// </summary>
        public void Load(string path)
        {
            this.Data = System.IO.File.ReadAllBytes(path);
            this.MimeType = XdsGlobal.GetMimeType(path);
        }


        public string Serialize()
        {
            DocumentEntry Doc = GetXml(false, null);
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(DocumentEntry));
            using (System.IO.StringWriter stw = new System.IO.StringWriter())
            {
                using (System.Xml.XmlWriter xmlw = System.Xml.XmlWriter.Create(stw))
                {
                    xs.Serialize(xmlw, Doc);
                    return stw.ToString();
                }
            }
        }
        public static XdsDocument Deserialize(string xmlDocument)
        {
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(DocumentEntry));
            using (System.Xml.XmlReader xmlw = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlDocument)))
            {
                return new XdsDocument((ExtrinsicObject)((DocumentEntry)xs.Deserialize(xmlw)));
            }
        }

        public void Load(byte[] data)
        {
            this.Data = data;
        }
        public void Load(System.IO.Stream Stream)
        {
            if (Stream.CanSeek)
            {
                this.Data = new byte[Stream.Length];
                Stream.Read(this.Data, 0, (int)Stream.Length);
            }
            else
            {
                this.Data = XdsHelper.ReadToEnd(Stream);
            }
        }
        public static XdsDocument FromUUID(string UUID)
        {
            return new XdsDocument() { AlreadyExists = true, UUID = UUID };
        }

        private XdsDocument(object CombinedFormat, string pseudoSource)
        {
            if (CombinedFormat is DicomObjects.DicomDataSet)
            {
                this.Init();
                byte[] data;
                ((DicomObjects.DicomDataSet)CombinedFormat).Write(out data, pseudoSource);
                this.Load(data);

                this.MimeType = "application/dicom";
                this.UniqueID = ((DicomObjects.DicomDataSet)CombinedFormat).InstanceUID;
            }
        }
        internal XdsDocument(XML_InnerObjects.ExtrinsicObject DE)
        {
            Init();
            
            foreach (var externalID in DE.ExternalIdentifiers)
            {
                if (externalID.identificationScheme == MEncodingScheme.ValueOf(XdsConstants.PatientIdScheme))
                    this.PatientID = externalID.value;
                if (externalID.identificationScheme == MEncodingScheme.ValueOf(XdsConstants.UniqueIdScheme))
                    this.UniqueID = externalID.value;
            }
            this.MimeType = DE.mimeType;
            if (DE.Name != null)
                this.Title = new XdsInternationalString(DE.Name);
            this.UUID = DE.id;
            if (!string.IsNullOrEmpty(DE.lid))
                this.LogicalId = DE.lid;
            if (DE.VersionInfo != null && !string.IsNullOrEmpty(DE.VersionInfo.versionName))
                this.VersionInfo = DE.VersionInfo.versionName;
            this.HomeCommunityID = DE.home;
            if (DE.Description != null)
            {
                if (DE.Description.LocalizedStrings != null)
                    this.Comments = new XdsInternationalString(DE.Description);
            }
            Slot tempSlot;

            if ((tempSlot = DE.Slots.GetAndRemove("urn:ihe:iti:xds:2013:referenceIdList")) != null)
                this.ReferenceIdList = new XdsMultiString(tempSlot.ValueList);
            if ((tempSlot = DE.Slots.GetAndRemove("serviceStartTime")) != null)
                this.ServiceStartTime = XdsGlobal.GetDateTime(tempSlot.ValueList[0]);
            if ((tempSlot = DE.Slots.GetAndRemove("serviceStopTime")) != null)
                this.ServiceStopTime = XdsGlobal.GetDateTime(tempSlot.ValueList[0]);
            if ((tempSlot = DE.Slots.GetAndRemove("creationTime")) != null)
                this.CreationTime = XdsGlobal.GetDateTime(tempSlot.ValueList[0]);
            if ((tempSlot = DE.Slots.GetAndRemove("languageCode")) != null)
                this.LanguageCode = tempSlot.ValueList[0];
            if ((tempSlot = DE.Slots.GetAndRemove("hash")) != null)
                this.Hash = tempSlot.ValueList[0];
            if ((tempSlot = DE.Slots.GetAndRemove("size")) != null)
                this.Size = int.Parse(tempSlot.ValueList[0]);
            if ((tempSlot = DE.Slots.GetAndRemove("URI")) != null)
                this.Uri = XdsHelper.GetUrl(new XdsMultiString(tempSlot.ValueList));
            if ((tempSlot = DE.Slots.GetAndRemove("legalAuthenticator")) != null)
                this.LegalAuthenticator = tempSlot.ValueList[0];
            if ((tempSlot = DE.Slots.GetAndRemove("sourcePatientId")) != null)
                this.SourcePatientDetails.CompositeId = tempSlot.ValueList[0];
            if ((tempSlot = DE.Slots.GetAndRemove("sourcePatientInfo")) != null)
            {
                foreach (string s in tempSlot.ValueList)
                {
                    int inde = s.IndexOf('|');
                    if (inde > 0)
                    {
                        string slotname = s.Substring(0, inde);
                        string slotvalue = s.Substring(inde + 1);
                        if (slotname == "PID-3")
                            this.SourcePatientDetails.CompositeId = slotvalue;
                        else if (slotname == "PID-5")
                        {
                            this.SourcePatientDetails.SingleName = slotvalue;
                            if (slotvalue.Contains("^"))
                            {
                                string[] parts = (slotvalue+ "^^^^").Split('^');
                                this.SourcePatientDetails.FamilyName = parts[0];
                                this.SourcePatientDetails.GivenName = parts[1];
                                this.SourcePatientDetails.MiddleName = parts[2];
                                this.SourcePatientDetails.Prefix = parts[4];
                                this.SourcePatientDetails.Suffix = parts[3];
                                
                            }
                        }
                        else if (slotname == "PID-7")
                            this.SourcePatientDetails.DOB = XdsGlobal.GetDate(slotvalue);
                        else if (slotname == "PID-8")
                            this.SourcePatientDetails.Sex = slotvalue;
                        else if (slotname == "PID-11")
                            this.SourcePatientDetails.Address = slotvalue;
                        else if (slotname == "PID-13")
                            this.SourcePatientDetails.PhoneNumber = slotvalue;
                    }
                }
            }
            if ((tempSlot = DE.Slots.GetAndRemove("repositoryUniqueId")) != null)
                this.RepositoryUniqueId = tempSlot.ValueList[0];

            this.AvailabilityStatus = XdsHelper.GetAvailabilityStatus(DE.status);

            foreach (var Classification in DE.Classifications)
            {
                if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.AuthorScheme))
                    this.Authors.Add(new XdsAuthor(Classification));
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.ClassCodeScheme))
                    this.ClassCode = new XdsCode(Classification);
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.FormatCodeScheme))
                    this.FormatCode = new XdsCode(Classification);
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.PracticeSettingCodeScheme))
                    this.PracticeSettingCode = new XdsCode(Classification);
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.TypeCodeScheme))
                    this.TypeCode = new XdsCode(Classification);
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.HealthCareFacilityTypeCodeScheme))
                    this.HealthCareFacilityTypeCode = new XdsCode(Classification);
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.ConfidentialityCodeScheme))
                    this.ConfidentialityCodes.Add(new XdsCode(Classification));
                else if (Classification.classificationScheme == MEncodingScheme.ValueOf(XdsConstants.EventCodeListScheme))
                    this.EventCodeList.Add(new XdsCode(Classification));
                else if (Classification.classificationNode == MEncodingScheme.ValueOf(XdsConstants.LimitedMetadataScheme))
                    this.LimitedMetadata = true;
            }

            foreach (XML_InnerObjects.Slot extraSlot in DE.Slots)
                this.ExtraSlots.Add(new XdsSlot(extraSlot));
            
        }
        #endregion
    }
}
