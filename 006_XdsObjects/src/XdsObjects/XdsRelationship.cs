namespace XdsObjects
{
    /// <summary>
    /// Expressing relationship between and XdsDocument and another Irrelevant object (not necessarily an XdsDocument)
    /// Analogously to DICOM, Allows to create SR, Annotation, Thumbnails
    /// </summary>
    
    public class XdsRelationship
    {
        private string _UUID;
        
        /// <summary>
        /// The UUID of the current instance
        /// </summary>
        public string UUID
        {
            get { return _UUID; }
            set { _UUID = value; }
        }

        private string _ParentUuid;

        /// <summary>
        /// The ParentUuid
        /// </summary>
        public string ParentUuid
        {
            get { return _ParentUuid; }
            set { _ParentUuid = value; }
        }

        private Enums.AssociationType _DocumentRelation;
        
        /// <summary>
        ///  The typing of the relationship between the child and the parent
        /// </summary>
        public Enums.AssociationType DocumentRelation
        {
            get { return _DocumentRelation; }
            set { _DocumentRelation = value; }
        }
        private XdsCode _Reason;
        /// <summary>
        /// A value specifying the reason for the relation
        /// </summary>
        public XdsCode Reason
        {
            get { return _Reason; }
            set { _Reason = value; }
        }


        /// <summary>
        /// The constructor of the current instance
        /// </summary>
        public XdsRelationship()
        {

        }
        /// <summary>
        /// The constructor of the current instance
        /// </summary>
        /// <param name="ParentDocument">The parent of the current instance</param>
        /// <param name="DocumentRelation">The typing of the relationship</param>
        public XdsRelationship(XdsDocument ParentDocument,Enums.AssociationType DocumentRelation)
        {
            this.ParentUuid = ParentDocument.UUID;
            this.DocumentRelation = DocumentRelation;
        }
       
    }
}
