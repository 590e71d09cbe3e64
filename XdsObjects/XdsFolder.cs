using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
    public class XdsFolder
    {
        #region Properties

        /// <summary>
        /// Set or Get the List of Codes for the XDSFolder
        /// </summary>
        public List<XdsCode> CodeList { get; set; }

        bool alreadyExists;
        /// <summary>
        /// Determine if the Data is from an existing Registry.Set to true if is read False if is for inserting
        /// </summary>
        public bool AlreadyExists
        {
            get { return alreadyExists; }
            set { alreadyExists = value; }
        }

        XdsInternationalString title;
        /// <summary>
        /// Set or Get the Title of the XDSFolder
        /// </summary>
        public XdsInternationalString Title
        {
            get { return title; }
            set { title = value; }
        }

        XdsInternationalString comments;
        /// <summary>
        /// Set or Get the comments of the XDSFolder
        /// </summary>
        public XdsInternationalString Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        string uniqueID;
        /// <summary>
        /// Set or Get Unique ID of the XDSFolder
        /// </summary>
        public string UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        string uuid;
        /// <summary>
        /// Set or Get the Unique Identifier of the XDSDocument withing the Registry
        /// </summary>
        public string UUID
        {
            get { return uuid; }
            set { uuid = value; }
        }


        string homeCommunityID;
        /// <summary>
        /// Set or Get the homeCommunityID attribute for the XDSFolder
        /// </summary>
        public string HomeCommunityID
        {
            get { return homeCommunityID; }
            set { homeCommunityID = value; }
        }

        /// <summary>
        /// Set or Get the Patient ID
        /// </summary>
        public string PatientID
        {
            get { return PatientInfo.CompositeId; }
            set { PatientInfo.CompositeId = value; }
        }

        XdsPatient patientInformation;
        /// <summary>
        /// Set or Get the Patient information
        /// </summary>
        public XdsPatient PatientInfo
        {
            get { return patientInformation; }
            set { patientInformation = value; }
        }

        AvailabilityStatusCode availabilityStatus;
        /// <summary>
        /// Set or Get the value for the AvailabilityStatus attribute. 
        /// </summary>
        public AvailabilityStatusCode AvailabilityStatus
        {
            get { return availabilityStatus; }
            set { availabilityStatus = value; }
        }

        /// <summary>
        /// Set or Get the value for the AvailabilityStatus attribute as Int
        /// </summary>
        public int AvailabilityStatusAsInt
        {
            get { return (int)AvailabilityStatus; }
            set { AvailabilityStatus = (AvailabilityStatusCode)value; }
        }

        DateTime? lastUpdateTime;
        /// <summary>
        /// Set or Get the value for the lastUpdateTime slot
        /// </summary>
        public DateTime? LastUpdateTime
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }

        List<XdsDocument> documents;
        /// <summary>
        /// Set or Get the List of XDS Documents inside the XDSFolder 
        /// </summary>
        public List<XdsDocument> Documents
        {
            get { return documents; }
            set { documents = value; }
        }


        /// <summary>
        /// Set or Get the List of Slots for the XDSFolder
        /// </summary>
        List<XdsSlot> extraSlots;
        public List<XdsSlot> ExtraSlots
        {
            get { return extraSlots; }
            private set { extraSlots = value; }
        }
        #endregion

        #region Constructor 
        /// <summary>
        /// Constructor that sets the XDSFolder UUID and Already exists to true.
        /// </summary>
        /// <param name="UUID">UUID of the XDSFolder in the Registry</param>
        public XdsFolder(string UUID)
            : this()
        {
            this.UUID = UUID;
            this.AlreadyExists = true;
        }

        /// <summary>
        /// Default constructor for the XDSFolder
        /// </summary>
        public XdsFolder()
        {
            Documents               = new List<XdsDocument>();
            AvailabilityStatus      = AvailabilityStatusCode.Approved;
            UniqueID                = XdsGlobal.NewOID();
            PatientInfo             = new XdsPatient();
            Title                   = new XdsInternationalString("");
            Comments                = new XdsInternationalString("");
            ExtraSlots              = new List<XdsSlot>();
        }
        #endregion

        internal XdsFolder(RegistryObject Data, List<Classification> Classifications)
            : this()
        {
            if (Data.id != null)
            {
                this.UUID = Data.id;
            }
            this.AvailabilityStatus = Utilities.BuildAvailabilityStatusCodeEnum(Data.status);

            foreach (ExternalIdentifier ei in Data.ExternalIdentifiers)
            {

                if (ei.identificationScheme == XdsEnvironment.FolderUniqueId)
                {
                    this.UniqueID = ei.value;
                }
                
                if (ei.identificationScheme == XdsEnvironment.FolderPatientId)
                {
                    this.PatientInfo.CompositeId = ei.value;
                }
            }


            if (Data.Name != null)
            {
                this.Title = new XdsInternationalString(Data.Name);
            }
            if (Data.Description != null)
            {
                this.Comments = new XdsInternationalString(Data.Description);
            }

            Slot LastUpdateTimeSlot;
            if ((LastUpdateTimeSlot = Data.Slots.GetAndRemove("lastUpdateTime")) != null)
            {
                this.LastUpdateTime = XdsGlobal.StringToDateTime(LastUpdateTimeSlot.ValueList[0]);
            }

            foreach (Slot s in Data.Slots)
            {
                this.ExtraSlots.Add(new XdsSlot(s));
            }

            foreach (Classification c in Classifications)
            {
                if (c.classificationScheme == XdsEnvironment.FolderCodeScheme)
                {
                    if (CodeList == null)
                    {
                        CodeList = new List<XdsCode>();
                    }
                    CodeList.Add(new XdsCode(c));
                }
            }
            this.HomeCommunityID = Data.home;
            
        }
        
        /// <summary>
        /// Create a RegistryPackage Object representing the Folder.
        /// </summary>
        /// <param name="patient">XdsPatient Object of the Patient</param>
        /// <param name="OurDomain">XdsDomain Object containing Registry OID and AssigningAuthority</param>
        /// <returns>RegistryPackage Object</returns>
        internal RegistryPackage ToRegistryPackageObject(XdsPatient patient, XdsDomain OurDomain)
        {
            RegistryPackage rp = new RegistryPackage(ProvideObjectType.Folder);


            this.UUID = XdsGlobal.AddPrefixToUUID(this.UUID, "Folder_");
            rp.id = this.UUID;

            rp.AddPatientID(XdsDomain.AssigningAuthority(OurDomain, patient));
            rp.AddUniqueID(this.UniqueID);
            if (this.AvailabilityStatus != AvailabilityStatusCode.None)
                rp.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + this.AvailabilityStatus.ToString();


            rp.Name = new InternationalString();
            rp.Description = new InternationalString();

            // Title (0..1)
            rp.Name = XdsInternationalString.ToXml(this.Title);

            // Comments (0..1)
            rp.Description = XdsInternationalString.ToXml(this.Comments);

            {
                Classification c = new Classification();
                c.classifiedObject = rp.id;
                c.classificationNode = XdsEnvironment.FolderClassification.ToString();

                rp.Classifications.Add(c);
            }

            // Codes (0..*)
            if (this.CodeList != null)
            {
                foreach (XdsCode code in this.CodeList)
                {
                    rp.AddXdsCode(XdsEnvironment.FolderCodeScheme, code);
                }

            }


            if (this.LastUpdateTime.HasValue)
            {
                rp.Slots.Add(new Slot("lastUpdateTime", this.LastUpdateTime.Value));
            }


            rp.Slots.Add(this.ExtraSlots);

            return rp;


        }

        internal void CreateAssociations(SubmitObjectsRequest Container, RegistryPackage firstFolder, RegistryPackage lastFolder)
        {

            if (this.AlreadyExists == false) // If we are not updating a folder
            {

                Association a = new Association(firstFolder, lastFolder);


                if (Container.RegistryObjectList.Associations.Contains(a) == false)
                {
                    Container.RegistryObjectList.Associations.Add(a);
                }

            }
        }
    }
}
