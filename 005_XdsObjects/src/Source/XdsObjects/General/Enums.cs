/*
 * Declares the handler signatures a server calls once a request has been parsed. Each takes the
 * request, or for submissions an XdsSubmissionSet, together with an XdsRequestInfo, and returns
 * the response object that is sent back.
 */
namespace XdsObjects
{
	public delegate XdsObjects.XdsRegistryResponse DeleteDocumentSetHandler(XdsObjects.XdsDeleteDocumentSetRequest Request, XdsRequestInfo RequestInfo);

	public delegate XdsObjects.XdsRetrieveResponse ImagingRetrieveHandler(XdsObjects.XdsImagingRetrieveRequest Request, XdsRequestInfo RequestInfo);

    public delegate XdsObjects.XdsQueryResponse MultiPatientStoredQueryHandler(XdsObjects.XdsQueryRequest Request, XdsRequestInfo RequestInfo);

    /// <summary>
    /// Register, on-demand register and update all share one shape: a submission set goes in and a
    /// registry response comes out.
    /// </summary>
    public delegate XdsObjects.XdsRegistryResponse RegisterDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);

    public delegate XdsObjects.XdsRegistryResponse RegisterOnDemandDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);

	public delegate XdsObjects.XdsRetrieveResponse RetrieveHandler(XdsObjects.XdsRetrieveRequest Request, XdsRequestInfo RequestInfo);

	public delegate XdsObjects.XdsQueryResponse StoredQueryHandler(XdsQueryRequest Request, XdsRequestInfo RequestInfo);

	public delegate XdsObjects.XdsRegistryResponse UpdateDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);
}
