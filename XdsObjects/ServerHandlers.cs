namespace XdsObjects {
	/// <summary>
	/// A delegate for handling deletes
	/// </summary>
	/// <param name="Request">The delete document set request</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRegistryResponse DeleteDocumentSetHandler(XdsDeleteDocumentSetRequest Request, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling imaging retrievals
	/// </summary>
	/// <param name="Request">The imaging retrieve request</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRetrieveResponse ImagingRetrieveHandler(XdsImagingRetrieveRequest Request, XdsRequestInfo RequestInfo);
	/// <summary>
	/// <para>A delegate for handling Multi-patient queries</para>
	/// <para>Use <see cref="XdsRequestInfo.Intent"/> to determine which query it is</para>
	/// </summary>
	/// <param name="Request">The stored query request</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsQueryResponse MultiPatientStoredQueryHandler(XdsQueryRequest Request, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling registers
	/// </summary>
	/// <param name="SubmissionSet">The registered submission set</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRegistryResponse RegisterDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling on-demand registers
	/// </summary>
	/// <param name="SubmissionSet">The registered submission set</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRegistryResponse RegisterOnDemandDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling retrievals
	/// </summary>
	/// <param name="Request">The retrieve request</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRetrieveResponse RetrieveHandler(XdsRetrieveRequest Request, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling stored queries
	/// </summary>
	/// <param name="Request">The stored query request</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsQueryResponse StoredQueryHandler(XdsQueryRequest Request, XdsRequestInfo RequestInfo);
	/// <summary>
	/// A delegate for handling updates
	/// </summary>
	/// <param name="SubmissionSet">The updated submission set</param>
	/// <param name="RequestInfo">Extra information that can be used when handling the request</param>
	/// <returns>If provided by user, value in this response will be sent back to the originator.
	/// Setting <see cref="XdsRegistryResponse.HttpStatus">HttpStatus</see> to a non-200 value will 
	/// return a http error to the caller</returns>
	public delegate XdsRegistryResponse UpdateDocumentSetHandler(XdsSubmissionSet SubmissionSet, XdsRequestInfo RequestInfo);
}
