/*
 * Extends the registry response with the documents returned by a retrieve operation. The internal
 * constructor lets the base class parse errors and status, possibly throwing, and then copies each
 * received document into an XdsDocument. Combine merges documents and errors from another
 * response, and CalculateStatus fills in a status only when none is set. GenerateInnerResponse
 * calls CalculateStatus before mapping documents, status and errors back to the inner XML objects.
 */
using System;
using System.Collections.Generic;
using XdsObjects.Enums;

namespace XdsObjects
{

    public class XdsRetrieveResponse : XdsRegistryResponse
    {
        private List<XdsDocument> _Documents = new List<XdsDocument>();

        public XdsRetrieveResponse()
        {

        }

        public XdsRetrieveResponse(Exception e, XdsErrorCode ErrorCode)
            : base(e, ErrorCode)
        {

        }

        public XdsRetrieveResponse(XdsErrorCode ErrorCode, string Location, string CodeContext)
            : base(ErrorCode, Location, CodeContext)
        {

        }

        /// <summary>
        /// The base constructor runs first, so when it throws on a failure no documents are copied.
        /// </summary>
        internal XdsRetrieveResponse(XML_InnerObjects.RetrieveDocumentSetResponse innerResponse, XdsDomain domain)
            : base(innerResponse.RegistryResponse, domain)
        {
            // Each inner document maps field for field to a new XdsDocument, kept in the received
            // order.
            foreach (XML_InnerObjects.DocumentResponse innerDocument in innerResponse.DocumentResponseList)
            {
                XdsDocument xdsDocument = new XdsDocument();
                xdsDocument.Data = innerDocument.DocumentData;
                xdsDocument.MimeType = innerDocument.MimeType;
                xdsDocument.UniqueID = innerDocument.DocumentUniqueID;
                xdsDocument.RepositoryUniqueId = innerDocument.RepositoryUniqueID;
                xdsDocument.HomeCommunityID = innerDocument.HomeCommunityID;
                this.Documents.Add(xdsDocument);
            }
        }

        public List<XdsDocument> Documents
        {
            get
            {
                return this._Documents;
            }
            set
            {
                this._Documents = value;
            }
        }

        /// <summary>
        /// Combines another XdsRetrieveResponse object into this one
        /// </summary>
        /// <param name="RemoteResponse">Remote response to be combined</param>
        public void Combine(XdsRetrieveResponse RemoteResponse)
        {
            // Status is left as it was; a null RemoteResponse or a null Errors on either side
            // makes this throw.
            this.Documents.AddRange(RemoteResponse.Documents);
            this.Errors.ErrorList.AddRange(RemoteResponse.Errors.ErrorList);
        }


        internal void CalculateStatus()
        {
            // A status that is already set, such as Failure from an error constructor, wins over
            // the counts below.
            if (base.Status != RegistryResponseStatus.Unknown)
                return;

            // For example, no errors gives Success, two errors with one document give
            // PartialSuccess, and errors with no documents give Failure.
            if (base.Errors.ErrorList.Count <= 0)
                base.Status = RegistryResponseStatus.Success;
            else if (this.Documents.Count > 0)
                base.Status = RegistryResponseStatus.PartialSuccess;
            else
                base.Status = RegistryResponseStatus.Failure;
        }

        internal XML_InnerObjects.RetrieveDocumentSetResponse GenerateInnerResponse()
        {
            XML_InnerObjects.RetrieveDocumentSetResponse retrieveResponse = new XML_InnerObjects.RetrieveDocumentSetResponse();
            // Must run before the status is written below; because it stores the computed status,
            // documents or errors added by Combine afterwards do not change it on a later
            // generation.
            this.CalculateStatus();
            foreach (XdsDocument document in this.Documents)
            {
                XML_InnerObjects.DocumentResponse innerDocument = new XML_InnerObjects.DocumentResponse();
                innerDocument.DocumentData = document.Data;
                innerDocument.DocumentUniqueID = document.UniqueID;
                innerDocument.MimeType = document.MimeType;
                innerDocument.RepositoryUniqueID = document.RepositoryUniqueId;
                innerDocument.HomeCommunityID = document.HomeCommunityID;
                retrieveResponse.DocumentResponseList.Add(innerDocument);
            }
            // Status and errors are built with the same steps as the base GenerateInnerResponse,
            // then attached as the nested registry response.
            XML_InnerObjects.RegistryResponse innerResponse = new XML_InnerObjects.RegistryResponse();
            innerResponse.Status = l.a(this.Status);
            this.CreateError(innerResponse);
            retrieveResponse.RegistryResponse = innerResponse;
            return retrieveResponse;
        }
    }
}
