/*
 * Holds the three identifiers needed to ask for one stored document (home community, repository
 * and document unique ID), either set one by one through the properties or copied together from an
 * XdsDocument.
 */
namespace XdsObjects
{
    public class XdsRetrieveItem
    {
        private string hCID;
        private string rUI;
        private string dUI;

        public XdsRetrieveItem()
        { }
        /// <summary>
        /// Document must not be null, since its three properties are read straight away; later
        /// changes to it do not reach this item.
        /// </summary>
        public XdsRetrieveItem(XdsDocument Document)
        {
            this.DocumentUniqueID = Document.UniqueID;
            this.RepositoryUniqueID = Document.RepositoryUniqueId;
            this.HomeCommunityID = Document.HomeCommunityID;
        }
        public string HomeCommunityID
        {
            get { return hCID; }
            set { hCID = value; }
        }
        public string RepositoryUniqueID
        {
            get { return rUI; }
            set { rUI = value; }
        }
        public string DocumentUniqueID
        {
            get { return dUI; }
            set { dUI = value; }
        }
    }
}
