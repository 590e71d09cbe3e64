using System;
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    /// <summary>
    /// XdsObjects representation of an Association in the Registry
    /// </summary>
    public class XdsAssociation
    {
        private string UUIDValue;		// The UUID of the Association
        private string SourceUUIDValue;	// The Source UUID of the Association
        private string TargetUUIDValue;	// The Target UUID of the Association
        private XdsObjects.Enums.AssociationType TypeValue;		// The Association Type Enum describing the Type of the Association
        private string SubmissionSetStatusValue;    // The submissionsetstatus value, if any
        private List<XdsSlot> ExtraSlotsValue;      // Any existing slots

        /// <summary>
        /// This constructor is for internal use only
        /// </summary>
        [Obsolete("This constructor is for internal use only")]
        public XdsAssociation()
        {
            UUID = "";
            SourceUUID = "";
            TargetUUID = ""; 
            Type = XdsObjects.Enums.AssociationType.HasMember;
            ExtraSlots = new List<XdsSlot>();
        }
        /// <summary>
        /// This constructor is for internal use only
        /// </summary>
        internal XdsAssociation(Association association) 
        { 
            UUID = association.id; 
            SourceUUID = association.sourceObject; 
            TargetUUID = association.targetObject; 
            Type = EnumHelper.Parse<XdsObjects.Enums.AssociationType>(association.associationType); 
            Slot statusSlot;
            if ((statusSlot = association.Slots.GetAndRemove("SubmissionSetStatus")) != null) 
            { 
                SubmissionSetStatus = statusSlot.ValueList[0]; 
            }
            ExtraSlots = new List<XdsSlot>();
            foreach (var slot in association.Slots) ExtraSlots.Add(new XdsObjects.XdsSlot(slot)); 
        }
        /// <summary>
        /// The UUID of the Association
        /// </summary>
        public string UUID
        { get { return this.UUIDValue; } set { this.UUIDValue = value; } }
        /// <summary>
        /// The UUID of the Source Object
        /// </summary>
        public string SourceUUID 
        { get { return this.SourceUUIDValue; } set { this.SourceUUIDValue = value; } }
        /// <summary>
        /// The UUID of the Target Object
        /// </summary>
        public string TargetUUID 
        { get { return this.TargetUUIDValue; } set { this.TargetUUIDValue = value; } }
        /// <summary>
        /// The Type of the Association as an Enumeration
        /// </summary>
        public XdsObjects.Enums.AssociationType Type 
        { get { return this.TypeValue; } set { this.TypeValue = value; } }
        /// <summary>
        /// The Type of the Association as an integer for same languages that cannot easily handle enums
        /// </summary>
        public int TypeAsInt 
        { get { return (int)this.TypeValue; } set { this.TypeValue = (XdsObjects.Enums.AssociationType)value; } }
        /// <summary>
        /// Any submission set status in the association
        /// Returns null normally
        /// </summary>
        public string SubmissionSetStatus
        { get { return this.SubmissionSetStatusValue; } set { this.SubmissionSetStatusValue = value; } }

        /// <summary>
        /// Return any slots other than SubmissionSetStatus (which XdsObjects uses itself)
        /// </summary>
        public List<XdsSlot> ExtraSlots
        { get { return ExtraSlotsValue; } private set { this.ExtraSlotsValue = value; } }
    }
}
