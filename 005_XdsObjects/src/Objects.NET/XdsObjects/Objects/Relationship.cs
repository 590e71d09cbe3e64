using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Defines a relationship to a parent document
    /// </summary>

    public class XdsRelationship
    {
        private string uuid;
        private string parentUuid;
        private XdsObjects.Enums.AssociationType xRelation;
        private XdsCode reason;

        /// <summary>
        /// The unique id of the relationship
        /// </summary>
        public string UUID
        {
            get { return uuid; }
            set { uuid = value; }
        }
        /// <summary>
        /// The unique id of the parent document.
        /// </summary>
        public string ParentUuid
        {
            get { return parentUuid; }
            set { parentUuid = value; }
        }
        /// <summary>
        /// The type of the assocation or link
        /// </summary>
        public XdsObjects.Enums.AssociationType DocumentRelation
        {
            get { return xRelation; }
            set { xRelation = value; }
        }
        /// <summary>
        /// The reason for this relation
        /// </summary>
        public XdsCode Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        public XdsRelationship()
        { }

        public XdsRelationship(XdsDocument ParentDocument, AssociationType DocumentRelation)
        {
            ParentUuid = ParentDocument.UUID;
            this.DocumentRelation = DocumentRelation;
        }
    }
}
