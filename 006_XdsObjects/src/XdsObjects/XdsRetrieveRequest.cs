/*
 * Collects retrieve items into one request, built either from XdsDocument objects or from an inner
 * RetrieveDocumentSetRequest message, and turns them back into that message type for sending.
 * GroupByHomeCommunityID splits the items into one request per home community ID, with null and
 * empty IDs in the same group. Each part can then go through Send or SendPnR, which build a
 * ServiceConnector for the given endpoint and domain and wrap its reply in an XdsRetrieveResponse.
 * ClearHomeCommunityID blanks the ID on every item, so that ToMessageRequest leaves it unset in
 * the outgoing message.
 */
using System.Collections.Generic;

namespace XdsObjects
{
    public class XdsRetrieveRequest
    {
        public XdsRetrieveRequest() { }
        /// <summary>
        /// Each inner document request becomes a new item, in the same order, with its three IDs
        /// copied as they are.
        /// </summary>
        internal XdsRetrieveRequest(XML_InnerObjects.RetrieveDocumentSetRequest rq)
        {
            foreach (XML_InnerObjects.DocumentRequest doc in rq.documentRequests)
            {
                XdsRetrieveItem item = new XdsRetrieveItem();
                item.DocumentUniqueID = doc.DocumentUniqueID;
                item.RepositoryUniqueID = doc.RepositoryUniqueID;
                item.HomeCommunityID = doc.HomeCommunityID;
                this._Src.Add(item);
            }
        }

        /// <summary>
        /// Setting this replaces the list that Add, the grouping and both send methods read.
        /// </summary>
        public List<XdsRetrieveItem> Requests { get { return _Src; } set { _Src = value; } }
        private List<XdsRetrieveItem> _Src = new List<XdsRetrieveItem>();

        public void Add(XdsDocument Document)
        {
            _Src.Add(new XdsRetrieveItem(Document));
        }
        public void ClearHomeCommunityID()
        {
            // Changes the items in place, so any grouped request holding the same item objects
            // sees the null too.
            foreach (XdsRetrieveItem itm in Requests) itm.HomeCommunityID = null;
        }
        public List<XdsRetrieveRequest> GroupByHomeCommunityID()
        {
            List<XdsRetrieveRequest> Output = new List<XdsRetrieveRequest>();
            Dictionary<string, XdsRetrieveRequest> Items = new Dictionary<string, XdsRetrieveRequest>();

            foreach (var Document in _Src)
            {
                // Null maps to the empty key, so an item without an ID groups with one whose ID is
                // empty. For example, IDs "A", null, "A", "" give two requests: one with both "A"
                // items and one with the other two.
                string key = Document.HomeCommunityID ?? string.Empty;
                if (Items.ContainsKey(key))
                    Items[key]._Src.Add(Document);
                else
                {
                    XdsRetrieveRequest Request_ = new XdsRetrieveRequest();
                    Request_._Src.Add(Document);
                    Items.Add(key, Request_);
                }
            }
            foreach (var Request in Items)
                Output.Add(Request.Value);
            return Output;
        }
        internal XdsRetrieveResponse Send(WebServiceEndpoint Endpoint, XdsDomain Domain)
        {
            // With no items, nothing is sent and the caller gets null instead of a response.
            if (_Src.Count < 1) return null;
            string repositoryUniqueId = _Src[0].RepositoryUniqueID;
            XML_InnerObjects.RetrieveDocumentSetRequest rq = this.ToMessageRequest();
            ServiceConnector Connector = new ServiceConnector(Endpoint,true,Domain);
            return new XdsRetrieveResponse(Connector.send_TTP11(rq), Domain);
        }
        internal XdsRetrieveResponse SendPnR(WebServiceEndpoint Endpoint, XdsDomain Domain)
        {
            if (_Src.Count < 1) return null;
            string repositoryUniqueId = _Src[0].RepositoryUniqueID;
            XML_InnerObjects.RetrieveDocumentSetRequest rq = this.ToMessageRequest();
            ServiceConnector Connector = new ServiceConnector(Endpoint, true, Domain);
            return new XdsRetrieveResponse(Connector.sendRetrieveDocumentSet_PnR(rq), Domain);
        }
        private XML_InnerObjects.RetrieveDocumentSetRequest ToMessageRequest()
        {
            XML_InnerObjects.RetrieveDocumentSetRequest rq = new XML_InnerObjects.RetrieveDocumentSetRequest();
            foreach (var document in this._Src)
            {
                XML_InnerObjects.DocumentRequest r = new XML_InnerObjects.DocumentRequest();
                // Null or empty IDs are not copied, which leaves that message field unassigned.
                if (!string.IsNullOrEmpty(document.HomeCommunityID))
                {
                    r.HomeCommunityID = document.HomeCommunityID;
                }
                r.RepositoryUniqueID = document.RepositoryUniqueID;
                r.DocumentUniqueID = document.DocumentUniqueID;
                rq.documentRequests.Add(r);
            }
            return rq;
        }
    }
}
