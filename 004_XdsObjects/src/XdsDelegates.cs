/*
 * Declares handler signatures for registry and repository operations; each takes a typed request
 * plus an XdsRequestInfo and returns a registry, retrieve or query response.
 */
using System.ServiceModel;

namespace XdsObjects
{
    public delegate XdsRegistryResponse DeleteDocumentSetHandler(XdsDeleteDocumentSetRequest Request, XdsRequestInfo RequestInfo);
    public delegate XdsRetrieveResponse ImagingRetrieveHandler(XdsImagingRetrieveRequest Request, XdsRequestInfo RequestInfo);
    public delegate XdsRegistryResponse RegisterDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);
    public delegate XdsRetrieveResponse RetrieveHandler(XdsRetrieveRequest Request, XdsRequestInfo RequestInfo);
    public delegate XdsQueryResponse StoredQueryHandler(XdsQueryRequest Request, XdsRequestInfo RequestInfo);
    /// <summary>
    /// Update uses the same signature as RegisterDocumentSetHandler, an XdsSubmissionSet in and an
    /// XdsRegistryResponse out, so the two differ only by name.
    /// </summary>
    public delegate XdsRegistryResponse UpdateDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);

}
