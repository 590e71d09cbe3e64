using XdsObjects.XML_InnerObjects;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// An association between two registry objects.
    /// </summary>
    /// <exclude />
    public class XdsAssociation
    {
        #region Definitions
        private string id;
        private string sourceId;
        private string targetId;
        private AssociationType associationType;
        private string submissionSetStatus;
        private List<XdsSlot> extraSlots;
        private XdsRelationship relationship;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the object with no content.
        /// </summary>
        public XdsAssociation()
        {
            ExtraSlots = new List<XdsSlot>();
        }

        /// <summary>
        /// Creates a new instance of the object as per the submitted arguments.
        /// </summary>
        public XdsAssociation(string uuid, string sourceUUID, string targetUUID, AssociationType type)
        {
            UUID = uuid;
            SourceUUID = sourceUUID;
            TargetUUID = targetUUID;
            Type = type;
            ExtraSlots = new List<XdsSlot>();
        }
        #endregion

        #region Internal Constructors
        internal XdsAssociation(Association A)
        {
            UUID = A.id;
            SourceUUID = A.sourceObject;
            TargetUUID = A.targetObject;
            Type = EnumDescriptionExtensions.FromDescription<AssociationType>(A.associationType);
            var S = A.Slots.GetAndRemove("SubmissionSetStatus");
            if (S != null)
                SubmissionSetStatus = S.ValueList[0];

            ExtraSlots = new List<XdsSlot>();

            foreach (Slot s in A.Slots)
                ExtraSlots.Add(new XdsSlot(s));

            Classification Cl = A.Classifications?.FirstOrDefault(A2 => A2.classificationScheme == XdsInternal.wsAssociationDocument.Scheme);

            if (Cl != null)
            {
                Slot CS = Cl.Slots.GetAndRemove("codingScheme");

                if (CS != null && Cl.Name != null)
                    XdsRelationship = new XdsRelationship()
                    {
                        DocumentRelation = EnumDescriptionExtensions.FromDescription<AssociationType>(A.associationType),
                        ParentUuid = TargetUUID,
                        Reason = new XdsCode()
                        {
                            CodingScheme = CS.ValueList[0],
                            CodeValue = Cl.nodeRepresentation,
                            CodeMeaning = new XdsInternationalString(Cl.Name)

                        }
                    };

            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The URN of the Association
        /// </summary>
        public string UUID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The URN of the source-object
        /// </summary>
        public string SourceUUID
        {
            get { return sourceId; }
            set { sourceId = value; }
        }
        /// <summary>
        /// The URN of the target-object
        /// </summary>
        public string TargetUUID
        {
            get { return targetId; }
            set { targetId = value; }
        }
        /// <summary>
        /// The relationship the Association expresses
        /// </summary>
        public AssociationType Type
        {
            get { return associationType; }
            set { associationType = value; }
        }
        /// <summary>
        /// The type as integer
        /// </summary>
        public int TypeAsInt
        {
            get { return (int)Type; }
            set { Type = (AssociationType)value; }
        }
        /// <summary>
        /// The status of the SubmissionSet while calling the UpdateDocumentSetStatusOnDemand transaction
        /// </summary>
        public string SubmissionSetStatus
        {
            get { return submissionSetStatus; }
            set { submissionSetStatus = value; }
        }

        /// <summary>
        /// Any extra slots
        /// </summary>
        public List<XdsSlot> ExtraSlots
        {
            get { return extraSlots; }
            private set { extraSlots = value; }
        }
        
        /// <summary>
        /// Contains information about what kind of relation this Association expresses.
        /// </summary>
        public XdsRelationship XdsRelationship
        {
            get { return relationship; }
            set { relationship = value; }
        }
        #endregion
    }
}
