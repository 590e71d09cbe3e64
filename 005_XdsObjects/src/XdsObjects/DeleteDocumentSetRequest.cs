/*
 * Holds a list of object ids to delete and turns it into a RemoveObjectsRequest with one ObjectRef
 * per id, in list order.
 */
using System;
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsDeleteDocumentSetRequest
    {

        private List<string> objectIDList;
        public List<String> ObjectIDList
        {
            get { return objectIDList; }
            set { objectIDList = value; }
        }

        public XdsDeleteDocumentSetRequest(List<string> IDs)
        {
            ObjectIDList = IDs;
        }

        internal RemoveObjectsRequest Serialize()
        {
            RemoveObjectsRequest rObjRequest = new RemoveObjectsRequest();

            // An empty list gives a request with no references. A null list throws
            // NullReferenceException here, because the constructor stores IDs without checking
            // them.
            foreach (string objId in ObjectIDList)
                rObjRequest.ObjectRefList.Add(new ObjectRef(objId));

            return rObjRequest;
        }
    }
}
