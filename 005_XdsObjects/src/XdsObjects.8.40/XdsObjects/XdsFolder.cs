/*
 * Models an XDS folder and converts it to and from registry XML objects. A folder is built empty
 * with defaults, from a known UUID as an existing folder, or from a parsed registry object with
 * its classifications. The parsing constructor and ToRegistryPackage mirror each other: slots,
 * external identifiers and classifications map onto properties and back. ToSubmitObjectsRequest
 * then links the folder package to a submission set package.
 */
using System;
using System.Collections.Generic;

namespace XdsObjects
{
    public class XdsFolder
    {
        public List<XdsCode> CodeList { get; set; }

        public bool AlreadyExists { get; set; }

        public XdsInternationalString Title { get; set; }

        public XdsInternationalString Comments { get; set; }

        public string UniqueID { get; set; }

        public bool LimitedMetadata { get; set; }

        public string UUID { get; set; }

        /// <summary>
        /// Reads and writes the composite id on PatientInfo, so either direction throws a
        /// NullReferenceException if PatientInfo has been set to null.
        /// </summary>
        public string PatientID
        {
            get { return PatientInfo.CompositeId; }
            set { PatientInfo.CompositeId = value;}
        }

        public XdsPatient PatientInfo { get; set; }

        public Enums.AvailabilityStatusCode AvailabilityStatus { get; set; }

        /// <summary>
        /// A plain cast with no range check, so any integer is stored, even one that is not a
        /// defined AvailabilityStatusCode member.
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get { return (int)AvailabilityStatus; }
            set { AvailabilityStatus = (Enums.AvailabilityStatusCode)value;}
        }

        public DateTime? LastUpdateTime { get; set; }

        /// <summary>
        /// The logical ID of the folder as assigned by the XDS Registry.
        /// </summary>
        public string LogicalId { get; set; }

        public string VersionInfo { get; set; }

        public List<XdsDocument> Documents { get; set; }

        public List<XdsSlot> ExtraSlots { get; private set; }

        /// <summary>
        /// Marks the folder as already known to the registry, which makes ToSubmitObjectsRequest
        /// add no association for it.
        /// </summary>
        public XdsFolder(string UUID) : this()
        {
            this.UUID = UUID;
            AlreadyExists = true;
        }

        /// <summary>
        /// Defaults: Approved status, a freshly generated OID as UniqueID, an empty patient, empty
        /// title and comments, and empty lists, so no collection property starts out null.
        /// </summary>
        public XdsFolder()
        {
            Documents = new List<XdsDocument>();
            AvailabilityStatus = Enums.AvailabilityStatusCode.Approved;
            UniqueID = XdsGlobal.NewOID();
            PatientInfo = new XdsPatient();
            Title = new XdsInternationalString(String.Empty);
            Comments = new XdsInternationalString(String.Empty);
            ExtraSlots = new List<XdsSlot>();
            CodeList = new List<XdsCode>();
        }

        /// <summary>
        /// Chains to the default constructor first, so any value the registry object lacks keeps
        /// its default, such as the generated UniqueID.
        /// </summary>
        internal XdsFolder(XML_InnerObjects.RegistryObject ActiveRegistryObject, List<XML_InnerObjects.Classification> classificationList) : this()
        {
            if (ActiveRegistryObject.id != null)
            {
                UUID = ActiveRegistryObject.id;
            }
            AvailabilityStatus = ActiveRegistryObject.status.ToAvailabilityStatus();
            if (!string.IsNullOrEmpty(ActiveRegistryObject.lid))
                LogicalId = ActiveRegistryObject.lid;
            if (ActiveRegistryObject.VersionInfo != null)
            {
                if (!string.IsNullOrEmpty(ActiveRegistryObject.VersionInfo.versionName))
                    VersionInfo = ActiveRegistryObject.VersionInfo.versionName;
            }
            if (ActiveRegistryObject.Name != null)
            {
                Title = new XdsInternationalString(ActiveRegistryObject.Name);
            }
            // The lastUpdateTime slot is taken out of the slot list here, before the loop below
            // copies every remaining slot into ExtraSlots, so it is not kept twice; only its first
            // value is parsed.
            var Slot = ActiveRegistryObject.Slots.GetAndRemove("lastUpdateTime");
            if (Slot != null)
            {
                LastUpdateTime = XdsGlobal.ConvertXnHIETimestamp(Slot.ValueList[0]);
            }
            if (ActiveRegistryObject.Description != null)
            {
                Comments = new XdsInternationalString(ActiveRegistryObject.Description);
            }
            // Identifiers are matched by scheme OID; a UniqueId entry replaces the generated OID,
            // and if a scheme occurs more than once the last value wins.
            foreach (var externalIdentifier in ActiveRegistryObject.ExternalIdentifiers)
            {
                if (externalIdentifier.identificationScheme == Schemes.UniqueId.ToOid())
                {
                    UniqueID = externalIdentifier.value;
                }
                if (externalIdentifier.identificationScheme == Schemes.Patient.ToOid())
                {
                    PatientInfo.CompositeId = externalIdentifier.value;
                }
            }
            foreach (var Slot2 in ActiveRegistryObject.Slots)
            {
                ExtraSlots.Add(new XdsSlot(Slot2));
            }
            // Only classifications in the Type scheme become codes; one whose node is the Limited
            // scheme id sets the limited-metadata flag instead.
            foreach (var classification in classificationList)
            {
                if (classification.classificationScheme == SchemeHelper.ToUuid(Schemes.Type))
                {
                    CodeList.Add(new XdsCode(classification));
                }
                if (classification.classificationNode == SchemeHelper.ToUuid(Schemes.Limited))
                {
                    LimitedMetadata = true;
                }
            }
            HomeCommunityID = ActiveRegistryObject.home;
        }

        public string HomeCommunityID { get; set; }

        internal XML_InnerObjects.RegistryPackage ToRegistryPackage(XdsDomain currentDomain)
        {
            var registryPackage = new XML_InnerObjects.RegistryPackage(RegistryPackageType.Folder);
            // Overwrites the folder's own UUID with the result of AddUUIDPrefix, so the package id
            // and any later use of UUID share the same value.
            UUID = XdsGlobal.AddUUIDPrefix(UUID, "Folder_");
            registryPackage.status = AvailabilityStatus.ToRegistryObjectStatus();
            registryPackage.id = UUID;
            if (PatientInfo != null)
                registryPackage.AddPatientID(XdsDomain.ToSubjectDomain(currentDomain, PatientInfo));
            registryPackage.AddUniqueID(UniqueID);
            registryPackage.Name = XdsInternationalString.ToInternationalString(Title);
            registryPackage.Description = XdsInternationalString.ToInternationalString(Comments);
            // With no logical id, the package's lid falls back to the UUID set above.
            if (string.IsNullOrEmpty(LogicalId))
                registryPackage.lid = UUID;
            else
                registryPackage.lid = LogicalId;
            if (!string.IsNullOrEmpty(VersionInfo))
                registryPackage.VersionInfo = new XML_InnerObjects.VersionInfo() {versionName = VersionInfo};
            // Every package gets the Folder classification; the limited flag adds one more, and
            // each code adds a Type classification.
            registryPackage.AddClassification(Schemes.Folder.ToOid());
            if (LimitedMetadata)
                registryPackage.AddClassification(SchemeHelper.ToUuid(Schemes.Limited));
            if (CodeList != null)
            {
                foreach (var xdscode in CodeList)
                    registryPackage.AddClassification(Schemes.Type, xdscode);
            }
            if (LastUpdateTime.HasValue)
                registryPackage.Slots.AddIfNotNull("lastUpdateTime", LastUpdateTime);
            // Extra slots follow lastUpdateTime, restoring the slots the parsing constructor kept.
            registryPackage.Slots.AddIfNotNull(ExtraSlots);
            return registryPackage;
        }


        /// <summary>
        /// Adds one association from the folder package to the submission set, skipped for folders
        /// marked AlreadyExists or when the request's list already contains an equal association.
        /// </summary>
        internal void ToSubmitObjectsRequest(XML_InnerObjects.SubmitObjectsRequest ActiveRequest, XML_InnerObjects.RegistryPackage folder, XML_InnerObjects.RegistryPackage submissionSet)
        {
            var association = new XML_InnerObjects.Association(folder, submissionSet);
            if (AlreadyExists || ActiveRequest.RegistryObjectList.Associations.Contains(association)) return;
            ActiveRequest.RegistryObjectList.Associations.Add(association);
        }
    }
}
