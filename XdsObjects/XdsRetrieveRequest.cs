/*
 * Collects document retrieval items and turns them into a retrieve-document-set request that is
 * sent to a web service endpoint. Items come from an incoming XML request, from added documents or
 * from the Requests list. GroupByHomeCommunityID splits them into one request per home community
 * ID. ToXML builds the outgoing message. The two RetrieveDocuments methods send it through
 * WebServicesClient as a plain or a cross-gateway retrieve, and wrap the reply in an
 * XdsRetrieveResponse.
 */
using System.Collections.Generic;

namespace XdsObjects
{
    /// <summary>
    /// Class XdsRetrieveRequest.
    /// Provides list of XdsRetrieveItem objects to be retrieved with GetDocuments method.
    /// </summary>
    public class XdsRetrieveRequest
    {
        /// <summary>
        /// Requests hands out this same list, so edits made through the property change what ToXML
        /// sends.
        /// </summary>
        private List<XdsRetrieveItem> _requests = new List<XdsRetrieveItem>();

        /// <summary>
        /// Gets or sets the server requests to be processed with GetDocuments method.
        /// </summary>
        /// <value>
        /// Request.
        /// </value>
        public List<XdsRetrieveItem> Requests
        {
            get { return _requests; }
            set { _requests = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XdsRetrieveRequest"/> class.
        /// </summary>
        public XdsRetrieveRequest()
        {
        }

        /// <summary>
        /// Copies the three IDs of each incoming document request into a new item, keeping the
        /// incoming order.
        /// </summary>
        internal XdsRetrieveRequest(XML_InnerObjects.RetrieveDocumentSetRequest RetrieveDocumentSetRequest)
        {
            foreach (XML_InnerObjects.DocumentRequest doc in RetrieveDocumentSetRequest.documentRequests)
            {
                var request = new XdsRetrieveItem();
                request.DocumentUniqueID = doc.DocumentUniqueID;
                request.RepositoryUniqueID = doc.RepositoryUniqueID;
                request.HomeCommunityID = doc.HomeCommunityID;
                _requests.Add(request);
            }
        }

        /// <summary>
        /// Adds the specified Document.
        /// </summary>
        /// <param name="Document">The Document.</param>
        public void Add(XdsDocument Document)
        {
            _requests.Add(new XdsRetrieveItem(Document));
        }

        /// <summary>
        /// With every ID cleared, GroupByHomeCommunityID yields a single group and ToXML leaves the
        /// ID out of each request.
        /// </summary>
        public void ClearHomeCommunityID()
        {
            foreach (var item in _requests)
                item.HomeCommunityID = null;
        }

        /// <summary>
        /// Null and empty IDs share the empty-string key. For example, items with IDs A, null, A
        /// and "" give two requests, [A, A] and [null, ""]. The grouped requests hold the same item
        /// objects, not copies.
        /// </summary>
        public List<XdsRetrieveRequest> GroupByHomeCommunityID()
        {
            List<XdsRetrieveRequest> ret = new List<XdsRetrieveRequest>();
            Dictionary<string, XdsRetrieveRequest> gp = new Dictionary<string,XdsRetrieveRequest>();

            foreach (var req in _requests)
            {
                string key = req.HomeCommunityID ?? string.Empty;
                if (gp.ContainsKey(key))
                    gp[key]._requests.Add(req);
                else
                {
                    var nwRq = new XdsRetrieveRequest();
                    nwRq._requests.Add(req);
                    gp.Add(key, nwRq);
                }
            }

            foreach (var grp in gp)
                ret.Add(grp.Value);

            return ret;
        }

        internal XdsRetrieveResponse RetrieveDocuments(WebServiceEndpoint endpoint, XdsDomain Domain)
        {
            // An empty list returns null without making any service call.
            if (_requests.Count == 0)
                return null;

            var request = ToXML();

            WebServicesClient req = new WebServicesClient(endpoint, true, Domain);
            return new XdsRetrieveResponse(req.RetrieveDocumentSet(request), Domain);
        }

        /// <summary>
        /// Works the same as RetrieveDocuments, but sends the message as a cross-gateway retrieve.
        /// </summary>
        internal XdsRetrieveResponse RetrieveDocuments_2007(WebServiceEndpoint endpoint, XdsDomain Domain)
        {
            if (_requests.Count == 0)
                return null;

            var request = ToXML();

            WebServicesClient req = new WebServicesClient(endpoint, true, Domain);
            return new XdsRetrieveResponse(req.CrossGatewayRetrieve(request), Domain);
        }

        internal XML_InnerObjects.RetrieveDocumentSetRequest ToXML()
        {
            XML_InnerObjects.RetrieveDocumentSetRequest request = new XML_InnerObjects.RetrieveDocumentSetRequest();
            
            foreach (var item in _requests)
            {
                XML_InnerObjects.DocumentRequest docrequest = new XML_InnerObjects.DocumentRequest();

                // A null or empty ID is left unset on the outgoing document request instead of
                // being written as an empty value.
                if (!string.IsNullOrEmpty(item.HomeCommunityID))
                    docrequest.HomeCommunityID = item.HomeCommunityID;

                docrequest.RepositoryUniqueID = item.RepositoryUniqueID;
                docrequest.DocumentUniqueID = item.DocumentUniqueID;
                request.documentRequests.Add(docrequest);
            }
            return request;
        }
    }
}
