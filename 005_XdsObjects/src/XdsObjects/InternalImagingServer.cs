/*
 * Web service endpoint for two imaging retrieve operations. Each one deserializes the incoming
 * message into an XdsImagingRetrieveRequest, passes it to the owning XdsImagingServer, and
 * serializes the resulting XdsRetrieveResponse into the reply message. Both operations parse the
 * request the same way and differ only in the action string on the reply. The Domain created in
 * the constructor is passed to every Deserialize and Serialize call.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    internal class InternalImagingServer : WebServiceEndpoint<XdsObjects.BaseClasses.IImagingInterface>, XdsObjects.BaseClasses.IImagingInterface
    {
        XdsImagingServer xServer;

        private  XdsObjects.XdsDomain _domain;

        public XdsObjects.XdsDomain Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                _domain = value;
            }
        }


        public InternalImagingServer(XdsImagingServer server): base()
        {
            xServer = server;
            Domain = new XdsDomain();
        }


        public Message CrossGatewayRetrieveImagingDocumentSet(Message request)
        {
            XdsRequestInfo ri;
            RetrieveDocumentSetResponse retVal;

            // This runs before the try block, so any exception while building the request info
            // leaves the method instead of becoming an error response.
            ri = new XdsRequestInfo(request);

            try
            {
                XdsImagingRetrieveRequest dqr;

                dqr = new XdsImagingRetrieveRequest(Deserialize<RetrieveImagingDocumentSetRequest>(request, "urn:ihe:rad:xdsi-b:2009:RetrieveImagingDocumentSetRequest", Domain));
                XdsRetrieveResponse result;

                result = xServer.InvokeImagingRequestReceived(dqr, ri);

                retVal = result.ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                // Exceptions reaching here come from parsing or conversion, because handler
                // exceptions have already become an XDSRepositoryError response inside
                // InvokeImagingRequestReceived. These get GeneralException instead.
                XdsRetrieveResponse result = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                retVal = result.ToRetrieveDocumentSetResponse();
            }

            // The reply carries the cross-gateway response action, while
            // RetrieveImagingDocumentSet replies with the plain retrieve action.
            return Serialize(null, null, retVal, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", Domain);
        }

        public Message RetrieveImagingDocumentSet(Message request)
        {
            XdsRequestInfo ri;
            RetrieveDocumentSetResponse retVal;

            ri = new XdsRequestInfo(request);

            try
            {
                XdsImagingRetrieveRequest dqr;

                dqr = new XdsImagingRetrieveRequest(Deserialize<RetrieveImagingDocumentSetRequest>(request, "urn:ihe:rad:xdsi-b:2009:RetrieveImagingDocumentSetRequest", Domain));
                XdsRetrieveResponse result;

                result = xServer.InvokeImagingRequestReceived(dqr, ri);

                retVal = result.ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                // Same fallback as the cross-gateway operation: a parsing or conversion failure
                // becomes a GeneralException response, still sent as a normal reply.
                XdsRetrieveResponse result = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                retVal = result.ToRetrieveDocumentSetResponse();
            }

            return Serialize(null, null, retVal, "urn:ihe:iti:2007:RetrieveDocumentSetResponse", Domain);
        }

    }
}
