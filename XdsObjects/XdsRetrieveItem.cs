/*
 * Holds the three identifiers that select one document for retrieval: home community, repository
 * and document unique ID. The constructor that takes an XdsDocument copies these values from it.
 * The parameterless constructor leaves all three null until they are set.
 */
using XdsObjects.XML_InnerObjects;
namespace XdsObjects
{
    /// <summary>
    /// </summary>
    public class XdsRetrieveItem
    {
        string _HomeCommunityID;
        string _RepositoryUniqueID;
        string _DocumentUniqueID;
        /// <summary>
        /// </summary>
        public XdsRetrieveItem()
        {
        }
        /// <summary />
        public XdsRetrieveItem(XdsDocument Document)
        {
            // The values are read once here, so later changes to the document's properties are not
            // reflected in this item.
            this.DocumentUniqueID = Document.UniqueID;
            this.RepositoryUniqueID = Document.RepositoryUniqueId;
            this.HomeCommunityID = Document.HomeCommunityID;
        }
        /// <summary>
        /// </summary>
        public string HomeCommunityID
        {
            get
            {
                return _HomeCommunityID;
            }
            set
            {
                _HomeCommunityID = value;
            }
        }
        /// <summary>
        /// </summary>
        public string RepositoryUniqueID
        {
            get
            {
                return _RepositoryUniqueID;
            }
            set
            {
                _RepositoryUniqueID = value;
            }
        }
        /// <summary>
        /// </summary>
        public string DocumentUniqueID
        {
            get
            {
                return _DocumentUniqueID;
            }
            set
            {
                _DocumentUniqueID = value;
            }
        }
    }
}
