using System.Collections.Generic;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    /// <summary>
    /// Remove objects provides to the XDS Repository a way to remove one or more existing XDS objects.
    /// The passing of object reference(s) to the XDS Repository using the ObjectRef element from the Query Metadata 
    /// transaction [ITI-18] implies the Registry delete those objects from itself and instructs the Repository to remove them.
    /// There is no defined format coming back from this transaction, besides the default synchronous response message.
    /// </summary>
    public class XdsDeleteDocumentSetRequest
    {
        private List<string> _ObjectIDList;
        /// <summary>
        /// A list of UUID of xds objects to remove
        /// </summary>
        public List<string> ObjectIDList
        {
            get { return _ObjectIDList; }
            set { _ObjectIDList = value; }
        }
        /// <summary>
        /// The constructor of the current instance
        /// </summary>
        /// <param name="IDs">A set of ObjectIDs</param>
        public XdsDeleteDocumentSetRequest(List<string> IDs)
        {
            // The caller's list is stored by reference, so later changes to it affect what Export
            // sends.
            this.ObjectIDList = IDs;
        }

        internal RemoveObjectsRequest Export()
        {
            RemoveObjectsRequest request = new RemoveObjectsRequest();
            // Each ID becomes one ObjectRef, in list order. Duplicates are not filtered, an empty
            // list yields a request with no references, and a null list throws here.
            foreach (string uuid in this.ObjectIDList)
                request.ObjectRefList.Add(new ObjectRef(uuid));
            return request;
        }
    }
}
