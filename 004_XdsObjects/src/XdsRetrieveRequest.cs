/*
 * Holds a list of retrieve items, each naming a document, its repository and an optional home
 * community, and turns it into the inner RetrieveDocumentSetRequest sent to a repository. Items
 * come from query-result documents through Add, or from an incoming inner request through the
 * internal constructor. GroupByHomeCommunityID splits the list into one request per community so
 * each part can be sent on its own. The two internal retrieve methods convert the list and call
 * either Retrieve or RetrieveImaging on a RetrieveImagingDocumentSet, wrapping the answer in an
 * XdsRetrieveResponse.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using XdsObjects.XML_InnerObjects;
namespace XdsObjects
{
    /// <summary />
    public class XdsRetrieveRequest
    {
        List<XdsRetrieveItem> _Requests = new List<XdsRetrieveItem>();
        /// <summary />
        public List<XdsRetrieveItem> Requests { get { return _Requests; } set { _Requests = value; } }
        /// <summary />
        public XdsRetrieveRequest()
        {

        }
        /// <summary />
        internal XdsRetrieveRequest(XdsObjects.XML_InnerObjects.RetrieveDocumentSetRequest req)
        {
            // Each inner document request becomes a new item with the same three IDs; nothing is
            // filtered, so duplicates are kept.
            foreach (XdsObjects.XML_InnerObjects.DocumentRequest r in req.documentRequests)
            {
                XdsRetrieveItem rt = new XdsRetrieveItem();
                rt.DocumentUniqueID = r.DocumentUniqueID;
                rt.RepositoryUniqueID = r.RepositoryUniqueID;
                rt.HomeCommunityID = r.HomeCommunityID;
                _Requests.Add(rt);
            }
        }
        /// <summary>
        /// Adds an XdsDocument from a QueryResponse to this request.
        /// </summary>
        /// <param name="Document"></param>
        public void Add(XdsDocument Document)
        {
            this.Requests.Add(new XdsRetrieveItem(Document));
        }

        /// <summary>
        /// Clears the HomeCommunityID from the request. Useful when the disclosure system does not know about community IDs
        /// </summary>
        public void ClearHomeCommunityID()
        {
            foreach (XdsRetrieveItem r in this.Requests)
            {
                // Items are changed in place, so groups made earlier by GroupByHomeCommunityID,
                // which share these item objects, see the cleared ID too.
                r.HomeCommunityID = null;
            }
        }
        /// <summary>
        /// Groups the request by community ID
        /// </summary>
        /// <returns></returns>
        public List<XdsRetrieveRequest> GroupByHomeCommunityID()
        {
            List<XdsRetrieveRequest> reqs = new List<XdsRetrieveRequest>();
            Dictionary<string, XdsRetrieveRequest> groups = new Dictionary<string, XdsRetrieveRequest>();
            foreach (XdsRetrieveItem item in this.Requests)
            {
                // Null is mapped to the empty string so it can be a dictionary key, which also
                // puts null and empty IDs in one group; for example, IDs A, null, A and "" give
                // two groups of two items.
                string key = item.HomeCommunityID ?? string.Empty;
                if (groups.ContainsKey(key))
                {
                    XdsRetrieveRequest group = groups[key];
                    // The item object itself is added, not a copy, so the groups and this request
                    // share items.
                    group.Requests.Add(item);
                }
                else
                {
                    XdsRetrieveRequest group = new XdsRetrieveRequest();
                    group.Requests.Add(item);
                    groups.Add(key, group);
                }
            }
            foreach (KeyValuePair<string, XdsRetrieveRequest> r in groups)
            {
                reqs.Add(r.Value);
            }
            return reqs;

        }


        /// <summary />
        internal XdsRetrieveResponse XDRRetrieveDocumentsB(WebServiceEndpoint endpoint, XdsDomain domain)
        {
            // An empty list returns null instead of calling the repository with no document
            // requests, so callers must handle null.
            if (this.Requests.Count == 0) return null;
            RetrieveDocumentSetRequest req = ToRepositoryRetrieveDocumentSetRequest();
            RetrieveImagingDocumentSet set = new RetrieveImagingDocumentSet(endpoint, true, domain);
            RetrieveDocumentSetResponse response = set.Retrieve(req);
            return new XdsRetrieveResponse(response, domain);
        }
        /// <summary />
        internal XdsRetrieveResponse XDSbRetrieveImagingDocumentSet(WebServiceEndpoint endpoint, XdsDomain domain)
        {
            // Same steps as XDRRetrieveDocumentsB except that the imaging call RetrieveImaging is
            // used.
            if (this.Requests.Count == 0) return null;
            RetrieveDocumentSetRequest req = ToRepositoryRetrieveDocumentSetRequest();
            RetrieveImagingDocumentSet set = new RetrieveImagingDocumentSet(endpoint, true, domain);
            RetrieveDocumentSetResponse response = set.RetrieveImaging(req);
            return new XdsRetrieveResponse(response, domain);
        }

        /// <summary />
        private RetrieveDocumentSetRequest ToRepositoryRetrieveDocumentSetRequest()
        {
            RetrieveDocumentSetRequest req = new RetrieveDocumentSetRequest();
            foreach (XdsRetrieveItem item in this.Requests)
            {
                DocumentRequest r = new DocumentRequest();
                // A null or empty community ID leaves the field at the DocumentRequest default
                // rather than sending an empty value.
                if (!string.IsNullOrEmpty(item.HomeCommunityID))
                {
                    r.HomeCommunityID = item.HomeCommunityID;
                }
                r.RepositoryUniqueID = item.RepositoryUniqueID;
                r.DocumentUniqueID = item.DocumentUniqueID;
                req.documentRequests.Add(r);
            }
            return req;
        }
    }
}
