using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsFolder
    {
        internal XdsFolder(RegistryObject Folder, List<Classification> ClassificationList)
            : this()
        {
            if (Folder.id != null)
            {
                UUID = Folder.id;
            }

            if (!string.IsNullOrEmpty(Folder.lid))
            {
                LogicalId = Folder.lid;
            }

            AvailabilityStatus = XdsGlobal.StatusToEnum(Folder.status);

            if ((Folder.VersionInfo != null) && (!(string.IsNullOrEmpty(Folder.VersionInfo.versionName))))
            {
                VersionInfo = Folder.VersionInfo.versionName;
            }


            Slot _tempSlot;
            foreach (ExternalIdentifier nextEI in Folder.ExternalIdentifiers)
            {
                if (nextEI.identificationScheme == ClassificationScheme.UniqueID.ToOIDString()) UniqueID = nextEI.value;
                if (nextEI.identificationScheme == ClassificationScheme.PatientID.ToOIDString()) PatientInfo.CompositeId = nextEI.value;
            }

            if (Folder.Name != null) Title = new XdsInternationalString(Folder.Name);
            if (Folder.Description != null) Comments = new XdsInternationalString(Folder.Description);

            if ((_tempSlot = Folder.Slots.GetAndRemove("lastUpdateTime")) != null)
            {
                LastUpdateTime = XdsGlobal.ParseXdsTimeString(_tempSlot.ValueList[0]);
            }

            foreach (Slot nextSlot in Folder.Slots)
            {
                ExtraSlots.Add(new XdsSlot(nextSlot));
            }

            foreach (Classification nextClassification in ClassificationList)
            {
                if (nextClassification.classificationScheme == ClassificationScheme.Folder_TypeCode.ToOIDString())
                {
                    CodeList.Add(new XdsCode(nextClassification));
                }
                if (nextClassification.classificationNode == ClassificationScheme.LimitedMetadata.ToOIDString()) LimitedMetadata = true;
            }

            HomeCommunityID = Folder.home;
        }

        private string _UUID;
        private string _HomeCommunityID;

        /// <summary>
        /// <para>An arbirtary user-specified list of codes that have been used to classify a Folder.</para>
        /// <para>XDS Code Attribute Name: FolderCodeList</para>
        /// </summary>
        public List<XdsCode> CodeList { get; set; }

        /// <summary>
        /// <para>An indicator stating whether or not a particular Folder already exists on the destination system.</para>
        /// <para>Set this to true when submitting information about an existing folder for addition or addition of documents, or for an update.</para>
        /// <para>XDS Object Attribute Name: preExists</para>
        /// </summary>
        public bool AlreadyExists { get; set; }

        /// <summary>
        /// <para>Static descriptive title for a Folder.</para>
        /// <para>XDS Code Attribute Name: FolderTitle</para>
        /// </summary>
        public XdsInternationalString Title { get; set; }
        
        /// <summary>
        /// <para>User or Provider supplied comments on the folder.</para>
        /// <para>XDS Code Attribute Name: Comments</para>
        /// </summary>
        public XdsInternationalString Comments { get; set; }

        /// <summary>
        /// <para>DICOM OID for a Folder.</para>
        /// <para>XDS Metadata Attribute Name: uniqueId</para>
        /// </summary>
        public string UniqueID { get; set; }
        
        /// <summary>
        /// <para>Boolean indicating whether a folder contains only the metadata that this organization is authorized to use for a specific patient.</para>
        /// <para>Use this to insert a 'Limited Metadata Indicator'.</para>
        /// <para>XDS Code Attribute Name: limitedMetadata</para>
        /// </summary>
        public bool LimitedMetadata { get; set; }

        
        /// <summary>
        /// <para>UUID for folder, used when referencing from a document or other folder entry.</para>
        /// <para>XDS Metadata Attribute Name: id</para>
        /// </summary>
        public string UUID
        {
            get { return _UUID; }
            set
            {
                _UUID = value;
            }
        }

        /// <summary>
        /// <para>Patient ID information to uniquely identify the patient.</para>
        /// <para>XDS Metadata Attribute Name: PatientInformation</para>
        /// </summary>
        public string PatientID
        {
            get { return this.PatientInfo.CompositeId; }
            set { this.PatientInfo.CompositeId = value; }
        }

        /// <summary>
        /// <para>Patient Detailed Patient Information.</para>
        /// <para>XDS Metadata Attribute Name: PatientInformation</para>
        /// </summary>
        public XdsPatient PatientInfo { get; set; }
        
        /// <summary>
        /// <para>Supports the Life Cycle Management of a Folder.</para>
        /// <para>XDS Metadata Attribute Name: availabilityStatus</para>
        /// </summary>
        public AvailabilityStatusCode AvailabilityStatus { get; set; }
        
        /// <summary>
        /// <para>Supports the Life Cycle Management of a Folder.</para>
        /// <para>XDS Metadata Attribute Name: availabilityStatus (stored as int)</para>
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get { return (int)AvailabilityStatus; }
            set { AvailabilityStatus = (AvailabilityStatusCode)value; }
        }
        
        /// <summary>
        /// <para>Time of last update to folder.</para>
        /// <para>XDS Slot Name: lastUpdateTime</para>
        /// </summary>
        public DateTime? LastUpdateTime { get; set; }

        /// <summary>
        /// <para>A logical ID as provided by the source pushing the folder, this is <i>mostly</i> ignored.</para>
        /// <para>XDS Metadata Attribute Name: lid</para>
        /// <para>Logical ID Usage:</para>
        /// <list type="bullet">
        /// <item>A registry Stored Query may be used to return all Folders with the same lid. In this way, an application can obtain all versions of the same Folder.</item>
        /// <item>May be used to associate a 'version' folder with a prior version of a folder.</item>
        /// <item>May be set as the 'old' logical id in a replace request instead of sending in the old object's ID.</item>
        /// </list>
        /// </summary>
        public string LogicalId { get; set; }

        /// <summary>
        /// <para>Version of the folder associated with a logical id.</para>
        /// <para>XDS Metadata Attribute Name: VersionInfo</para>
        /// </summary>
        public string VersionInfo { get; set; }

        /// <summary>
        /// <para>A list of documents in the folder collection, you may add values to support usage such as creating a temporary folder to send along with the documents.</para>
        /// <para>This value does not come along from Repository to the Registry, documents are linked separately.</para>
        /// </summary>
        public List<XdsDocument> Documents { get; set; }

        /// <summary>
        /// <para>A list of slots on the XDS registry object.</para>
        /// <para>XDS Metadata Attribute Name: Slot</para>
        /// </summary>
        public List<XdsSlot> ExtraSlots { get; private set; }

        public string HomeCommunityID
        {
            get { return _HomeCommunityID; }
            set { _HomeCommunityID = value; }
        }

        public XdsFolder(string UUID)
            : this()
        {
            this.UUID = UUID;
            this.AlreadyExists = true;
        }

        public XdsFolder()
        {
            Documents = new List<XdsDocument>();

            AvailabilityStatus = AvailabilityStatusCode.Approved;

            UniqueID = XdsGlobal.NewOID();

            PatientInfo = new XdsPatient();

            Title = new XdsInternationalString("");
            Comments = new XdsInternationalString("");

            ExtraSlots = new List<XdsSlot>();
            CodeList = new List<XdsCode>();
        }

        internal RegistryPackage ToRegistryFolder(XdsDomain Domain)
        {
            RegistryPackage NewFolder = new RegistryPackage(RegistryPackageKind.Folder);

            UUID = XdsGlobal.EnsureAHasPrefixB(UUID, "Folder_");

            NewFolder.status = AvailabilityStatus.ToXdsAttributeString();
            NewFolder.id = UUID;

            if (PatientInfo != null)
            {
                NewFolder.AddPatientID(XdsDomain.GetPatientIdentifier(Domain, PatientInfo));
            }

            NewFolder.AddUniqueID(UniqueID);

            NewFolder.Name = XdsInternationalString.GetXdsISObject(Title);
            NewFolder.Description = XdsInternationalString.GetXdsISObject(Comments);

            if (!string.IsNullOrEmpty(LogicalId))
            {
                NewFolder.lid = LogicalId;
            }
            else
            {
                NewFolder.lid = UUID;
            }

            if (!(string.IsNullOrEmpty(VersionInfo)))
            {
                NewFolder.VersionInfo = new VersionInfo() { versionName = VersionInfo };
            }

            NewFolder.AddClassificationNode(ClassificationScheme.Folder.ToOIDString());

            if (LimitedMetadata)
            {
                NewFolder.AddClassificationNode(ClassificationScheme.LimitedMetadata.ToOIDString());
            }

            if (CodeList != null)
            {
                foreach (XdsCode nextCode in CodeList)
                {
                    NewFolder.AddSimpleClassification(ClassificationScheme.Folder_TypeCode, nextCode);
                }
            }

            if (LastUpdateTime != null) NewFolder.Slots.AddIfNotNull("lastUpdateTime", LastUpdateTime.Value);

            NewFolder.Slots.AddExtraSlots(ExtraSlots);

            return NewFolder;
        }

        internal void AddSubmissionSetAssociation(SubmitObjectsRequest NewSubmitObjectsReqestObject, RegistryPackage SubmissionSetSource, RegistryPackage selfDestination)
        {
            Association newAssociation = new Association(SubmissionSetSource, selfDestination);

            if ((!AlreadyExists) && (!NewSubmitObjectsReqestObject.RegistryObjectList.Associations.Contains(newAssociation)))
            {
                NewSubmitObjectsReqestObject.RegistryObjectList.Associations.Add(newAssociation);
            }
        }
    }
}
