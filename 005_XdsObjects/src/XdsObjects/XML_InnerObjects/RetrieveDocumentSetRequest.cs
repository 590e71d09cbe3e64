/*
 * Models an XDS.b RetrieveDocumentSetRequest, which is a list of DocumentRequest elements. It
 * converts this into an XdsRetrieveRequest with one XdsRetrieveItem per request, in the same
 * order.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    [XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
    [XmlSerializerFormat]
    public class RetrieveDocumentSetRequest
    {
        [XmlElement("DocumentRequest", Namespace = "urn:ihe:iti:xds-b:2007")]
        public List<DocumentRequest> documentRequests;

        public RetrieveDocumentSetRequest()
        {
            this.documentRequests = new List<DocumentRequest>();
        }

        internal XdsRetrieveRequest ToXdsRetrieveRequest()
        {
            XdsRetrieveRequest xdsRetrieveRequest = new XdsRetrieveRequest();
            foreach (var item in this.documentRequests)
            {
                XdsRetrieveItem retrieveItem = new XdsRetrieveItem();
                retrieveItem.DocumentUniqueID = item.DocumentUniqueID;
                retrieveItem.RepositoryUniqueID = item.RepositoryUniqueID;
                // HomeCommunityID is copied only when it has text. For null or empty, the item
                // keeps the value XdsRetrieveItem sets by default, while both unique IDs are
                // copied as they are.
                if (!string.IsNullOrEmpty(item.HomeCommunityID))
                {
                    retrieveItem.HomeCommunityID = item.HomeCommunityID;
                }
                xdsRetrieveRequest.Requests.Add(retrieveItem);
            }

            return xdsRetrieveRequest;
        }
    }

}
