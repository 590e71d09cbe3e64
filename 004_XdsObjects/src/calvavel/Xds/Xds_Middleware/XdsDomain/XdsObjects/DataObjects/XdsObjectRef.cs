using System;

namespace XdsObjects
{
    /// <summary>
    /// The ObjectRef class is a reference to a Xds Metadata object(SubmissionSet, DocumentEntry, etc..) 
    /// that is already registered in the Registry
    /// </summary>
    public class XdsObjectRef
    {

    #region Constructors

        /// <summary>
        /// Creates an empty instance of an XdsObjectRef object.
        /// </summary>
        public XdsObjectRef() { }

        /// <summary>
        /// Creates an instance of an XdsObjectRef object.
        /// </summary>
        /// <param name="Uuid">The UUID of the object being referenced.</param>
        /// <param name="HomeCommunityID">The HomeCommunityID of the object.</param>
        public XdsObjectRef(String Uuid, String HomeCommunityID) {
            UUID = Uuid;
            this.HomeCommunityID = HomeCommunityID;
        }

        /// <summary>
        /// Creates an instance of an XdsObjectRef object.
        /// </summary>
        /// <param name="Uuid">The UUID of the object being referenced.</param>
        public XdsObjectRef(String Uuid) {
            UUID = Uuid;
        }
    #endregion

    #region Properties

        private String _uuid;
        /// <summary>
        /// Gets or sets the UUID for the XdsObjectRef object.
        /// </summary>
        public string UUID {
            get { return _uuid; }
            set { _uuid = value; }
        }

        private String _homeCommunityId;
        /// <summary>
        /// Gets or sets the HomeCommunityID for the XdsObjectRef object.
        /// </summary>
        public String HomeCommunityID {
            get { return this._homeCommunityId; }
            set { this._homeCommunityId = value; }
        }

    #endregion

    #region Methods
        
        internal XML_InnerObjects.ObjectRef ToInnerObjectRef() {
            // Convert this XdsObjectRef into an InnerObject.
            XML_InnerObjects.ObjectRef dataType = new XML_InnerObjects.ObjectRef();
            dataType.id = this.UUID;
            dataType.home = this.HomeCommunityID;
            return dataType;

        } //end of toInnerObjectRef method
        #endregion
    }
}
