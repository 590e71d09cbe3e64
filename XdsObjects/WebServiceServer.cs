/*
 * Handles incoming XDS and notification web-service messages: each operation unpacks the WCF
 * message body with Packaging.FromMessage, which is given the operation's action URI and the
 * domain, and turns it into a domain request object. It passes that object to a handler on the
 * owning SOAP or MTOM server and packs the handler's result back with Packaging.ToMessage under
 * the matching response action. Each instance holds only one of the two servers, chosen by the
 * constructor used. Operations that reach the other, unset server throw inside their try block and
 * so return an error response. Registry, repository and gateway operations turn exceptions into
 * error bodies, the subscription operations log the exception and send a null body, and
 * NotifyRequest logs and rethrows.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.XML_InnerObjects;
using XdsObjects.BaseClasses;
using XdsObjects.Dsub;

namespace XdsObjects
{
    /// <summary>
    /// Serves as the implementation of the IWebServices contract, so every contract operation has a
    /// method here, even those that only throw NotSupportedException.
    /// </summary>
    class WebServiceServer : ServiceEndpoint<IWebServices>, IWebServices
    {
        #region Member Declarations

        /// <summary>
        /// Set only by the SOAP constructor and null otherwise; used by the query, register,
        /// update, delete, cross-gateway query and subscription operations.
        /// </summary>
        readonly XdsSoapServer _soapServer;
        /// <summary>
        /// Set only by the MTOM constructor and null otherwise; used by provide-and-register,
        /// retrieve and cross-gateway retrieve.
        /// </summary>
        readonly XdsMtomServer _mtomServer;
        /// <summary>
        /// Domain passed to every Packaging.FromMessage and Packaging.ToMessage call, so unpacking
        /// and packing of messages both use the same domain settings.
        /// </summary>
        readonly XdsDomain _xdsDomain;
        #endregion 
        #region Constructors

        /// <summary>
        /// Builds an instance that serves the registry-side operations through a SOAP server;
        /// _mtomServer stays null.
        /// </summary>
        internal WebServiceServer(XdsSoapServer Server, XdsDomain Domain) 
        {
            _soapServer = Server;
            _xdsDomain = Domain;
        }

        /// <summary>
        /// Builds an instance that serves the document operations through an MTOM server;
        /// _soapServer stays null.
        /// </summary>
        internal WebServiceServer(XdsMtomServer Server, XdsDomain Domain)
        {
            _mtomServer = Server;
            _xdsDomain = Domain;
        }

        #endregion
        #region Web Service Operations

        /// <summary>
        /// Unpacks a provide-and-register request and builds a submission set from it, using the
        /// MTOM server's StructureIncomingSubmissionSet flag. The MTOM server's handler processes
        /// the set, and its result is returned as a RegistryResponse.
        /// </summary>
        public System.ServiceModel.Channels.Message ProvideAndRegisterDocumentSet(System.ServiceModel.Channels.Message request)
        {
            // Built before the try block, so an exception from reading the request info reaches
            // the WCF caller and is not turned into an error response.
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            // Left unassigned here because both the try path and the catch path assign it before
            // it is packed.
            RegistryResponse response;
            
            try
            {
                // Extract Provide and Register Document Set request from message
                ProvideAndRegisterDocumentSetRequest provideAndRegisterDocumentSetRequest = Packaging.FromMessage<ProvideAndRegisterDocumentSetRequest>(request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", _xdsDomain);

                // Convert XML Message into XdsSubmissionSet
                XdsSubmissionSet submissionSet = XdsSubmissionSet.FromProvideAndRegisterRequest(provideAndRegisterDocumentSetRequest.SubmitObjectsRequest, provideAndRegisterDocumentSetRequest, false, _mtomServer.StructureIncomingSubmissionSet);

                // Perform Provide and Register transaction
                response = _mtomServer.ProvideAndRegisterHandlerEvent(submissionSet, reqInfo).ToRegistryResponse();
            }
            catch (Exception ex)
            {
                // Any failure in unpacking, conversion or the handler becomes a GeneralException
                // error, so the caller still receives a RegistryResponse body.
                XdsQueryResponse response1 = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                response = response1.ToRegistryResponse();
            }

            // The response action must pair with the request action used above, so both strings
            // change together.
            return Packaging.ToMessage(null, 
                    null,
                    response, 
                    "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-bResponse", 
                    _xdsDomain);
        }

        /// <summary>
        /// Unpacks a retrieve request, wraps it in an XdsRetrieveRequest and passes it to the MTOM
        /// server's retrieve handler; the handler's result becomes the retrieve response body.
        /// </summary>
        public System.ServiceModel.Channels.Message RetrieveDocumentSet(System.ServiceModel.Channels.Message request)
        {
            // Starts null and is always replaced by either the handler result or the error
            // response before packing.
            RetrieveDocumentSetResponse Response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsRetrieveRequest req = new XdsRetrieveRequest(Packaging.FromMessage<RetrieveDocumentSetRequest>(request, "urn:ihe:iti:2007:RetrieveDocumentSet", this._xdsDomain));

                // Perform MTOM Retrieve
                Response =
                    _mtomServer.RetrieveHandlerEvent(req, reqInfo)
                        .ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                // On failure a fresh retrieve response is built that carries only the registry
                // error status set below.
                Response = new RetrieveDocumentSetResponse();
                XdsQueryResponse response =
                    new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                Response.RegistryResponse = response.ToRegistryResponse();
            }
            return Packaging.ToMessage(null, 
                                    null, 
                                    Response,
                                    "urn:ihe:iti:2007:RetrieveDocumentSetResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// Unpacks an ad hoc query request, converts it to an XdsQueryRequest and runs it through
        /// the SOAP server's multi-patient query handler.
        /// </summary>
        public System.ServiceModel.Channels.Message MultiPatientStoredQuery(System.ServiceModel.Channels.Message request)
        {
            AdhocQueryResponse Response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsQueryRequest req = Packaging.FromMessage<AdhocQueryRequest>(request, "urn:ihe:iti:2009:MultiPatientStoredQuery", this._xdsDomain).ToXdsQueryRequest();

                // Perform SOAP query
                Response = 
                    _soapServer.HandleRegistryMultiPatientQuery(req,reqInfo)
                        .ToAdhocQueryResponse();
            }
            catch (Exception ex)
            {
                // Query operations report failures with XDSRegistryError. The submission and
                // retrieve operations in this class use GeneralException instead.
                XdsQueryResponse response = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
                Response = response.ToAdhocQueryResponse();
            }            
            return Packaging.ToMessage(null, 
                                    null, 
                                    Response,
                                    "urn:ihe:iti:2009:MultiPatientStoredQueryResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// Same flow as the multi-patient query, but it uses the stored-query action URIs and the
        /// SOAP server's stored-query handler.
        /// </summary>
        public System.ServiceModel.Channels.Message RegistryStoredQuery(System.ServiceModel.Channels.Message request)
        {
            AdhocQueryResponse Response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsQueryRequest req = Packaging.FromMessage<AdhocQueryRequest>(request, "urn:ihe:iti:2007:RegistryStoredQuery", this._xdsDomain).ToXdsQueryRequest();

                // Perform SOAP query
                Response =
                    _soapServer.HandleRegistryStoredQuery(req,reqInfo)
                        .ToAdhocQueryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse response =
                    new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
                Response = response.ToAdhocQueryResponse();
            }
            return Packaging.ToMessage(null, 
                                    null, 
                                    Response,
                                    "urn:ihe:iti:2007:RegistryStoredQueryResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// Unpacks a SubmitObjectsRequest and builds a submission set with FromRegisterRequest,
        /// using the SOAP server's StructureIncomingSubmissionSet flag, then registers it through
        /// the SOAP server.
        /// </summary>
        public System.ServiceModel.Channels.Message RegisterDocumentSet(System.ServiceModel.Channels.Message request)
        {
            RegistryResponse Response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsSubmissionSet submissionSet = XdsSubmissionSet.FromRegisterRequest(
                    Packaging.FromMessage<SubmitObjectsRequest>(request, "urn:ihe:iti:2007:RegisterDocumentSet-b", this._xdsDomain), _soapServer.StructureIncomingSubmissionSet);

                // Perform SOAP RDS
                Response =
                    _soapServer.HandleRegister(submissionSet, reqInfo)
                        .ToRegistryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse response =
                    new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                Response = response.ToRegistryResponse();
            }
            
            return Packaging.ToMessage(null, 
                                    null, 
                                    Response,
                                    "urn:ihe:iti:2007:RegisterDocumentSet-bResponse",
                                    this._xdsDomain);
        }

        /// <summary>
        /// Follows the register flow but sends the submission set to the SOAP server's on-demand
        /// handler. It replies under the RegisterOnDemandDocumentResponse action.
        /// </summary>
        public System.ServiceModel.Channels.Message RegisterOnDemandDocumentEntry(System.ServiceModel.Channels.Message request)
        {
            RegistryResponse response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsSubmissionSet submissionSet = XdsSubmissionSet.FromRegisterRequest(
                    Packaging.FromMessage<SubmitObjectsRequest>(request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", this._xdsDomain), _soapServer.StructureIncomingSubmissionSet);

                // Perform SOAP ROD
                response = _soapServer.HandleRegisterOnDemand(submissionSet, reqInfo).ToRegistryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse _queryResponse =
                    new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                response = _queryResponse.ToRegistryResponse();
            }

            return Packaging.ToMessage(null, 
                                    null, 
                                    response, 
                                    "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", 
                                    _xdsDomain);
        }

        /// <summary>
        /// Update requests arrive as the same SubmitObjectsRequest type as registration and are
        /// converted the same way, but they are sent to the SOAP server's update handler.
        /// </summary>
        public System.ServiceModel.Channels.Message UpdateDocumentSet(System.ServiceModel.Channels.Message request)
        {
            var reqInfo = new XdsRequestInfo(request);

            RegistryResponse response;

            try
            {
                // Extract Update Document Set request from message
                XdsSubmissionSet submissionSet = XdsSubmissionSet.FromRegisterRequest(
                    Packaging.FromMessage<SubmitObjectsRequest>(request, "urn:ihe:iti:2010:UpdateDocumentSet", _xdsDomain), _soapServer.StructureIncomingSubmissionSet);

                // Perform Update Document Set transaction
                response = _soapServer.HandleUpdate(submissionSet, reqInfo).ToRegistryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse response1 = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                response = response1.ToRegistryResponse();
            }

            return Packaging.ToMessage(null, 
                    null, 
                    response, 
                    "urn:ihe:iti:2010:UpdateDocumentSetResponse", 
                    _xdsDomain);
        }

        /// <summary>
        /// Passes the unpacked RemoveObjectsRequest directly to the SOAP server's remove handler,
        /// without converting it into a submission set.
        /// </summary>
        public System.ServiceModel.Channels.Message DeleteDocumentSet(System.ServiceModel.Channels.Message request)
        {
            var reqInfo = new XdsRequestInfo(request);

            RegistryResponse response;

            try
            {
                // Extract Delete Document Set request from message
                RemoveObjectsRequest submissionSet = Packaging.FromMessage<RemoveObjectsRequest>(request, "urn:ihe:iti:2010:DeleteDocumentSet", _xdsDomain);

                // Perform Delete Document Set transaction
                response = _soapServer.HandleRemoveObjects(submissionSet, reqInfo).ToRegistryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse _queryResponse = new XdsQueryResponse(ex, Enums.XdsErrorCode.GeneralException);
                response = _queryResponse.ToRegistryResponse();
            }

            return Packaging.ToMessage(null,
                                    null,
                                    response,
                                    "urn:ihe:iti:2010:DeleteDocumentSetResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// Unpacks a cross-gateway query, converts it to an XdsQueryRequest and answers through the
        /// SOAP server's cross-gateway query handler; failures are reported as XDSRegistryError.
        /// </summary>
        public System.ServiceModel.Channels.Message CrossGatewayQuery(System.ServiceModel.Channels.Message request)
        {
            AdhocQueryResponse Response = null;
            var reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                XdsQueryRequest req = Packaging.FromMessage<AdhocQueryRequest>(request, "urn:ihe:iti:2007:CrossGatewayQuery", this._xdsDomain).ToXdsQueryRequest();

                // Perform SOAP query
                Response =
                    _soapServer.HandleCrossGatewayQuery(req,reqInfo)
                        .ToAdhocQueryResponse();
            }
            catch (Exception ex)
            {
                XdsQueryResponse response =
                    new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
                Response = response.ToAdhocQueryResponse();
            }
            return Packaging.ToMessage(null, 
                                    null, 
                                    Response,
                                    "urn:ihe:iti:2007:CrossGatewayQueryResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// Unpacks a cross-gateway retrieve into an XdsRetrieveRequest and answers through the MTOM
        /// server's cross-gateway retrieve handler.
        /// </summary>
        public System.ServiceModel.Channels.Message CrossGatewayRetrieve(System.ServiceModel.Channels.Message request)
        {
            RetrieveDocumentSetResponse Response = null;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            try
            {
                // Extract request
                var api = Packaging.FromMessage<RetrieveDocumentSetRequest>(request, "urn:ihe:iti:2007:CrossGatewayRetrieve", this._xdsDomain);
                XdsRetrieveRequest req = new XdsRetrieveRequest(api);

                // Perform MTOM query
                Response =
                    _mtomServer.CrossGatewayRetrieveHandlerEvent(req, reqInfo)
                        .ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                // Error path matches RetrieveDocumentSet: an empty retrieve response whose only
                // content is the error registry response.
                Response = new RetrieveDocumentSetResponse();
                XdsQueryResponse response = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.GeneralException);
                Response.RegistryResponse = response.ToRegistryResponse();
            }
            return Packaging.ToMessage(null,
                                    null,
                                    Response,
                                    "urn:ihe:iti:2007:CrossGatewayRetrieveResponse",
                                    _xdsDomain);
        }

        /// <summary>
        /// The four operations from here on throw without a try block, so the exception goes
        /// straight to the WCF caller instead of an error body.
        /// </summary>
        public System.ServiceModel.Channels.Message PRPA_IN201309UV02(System.ServiceModel.Channels.Message request)
        {
            throw new NotSupportedException();
        }

        public System.ServiceModel.Channels.Message PRPA_IN201301UV02(System.ServiceModel.Channels.Message request)
        {
            throw new NotSupportedException();
        }

        public System.ServiceModel.Channels.Message RetrieveImagingDocumentSet(System.ServiceModel.Channels.Message request)
        {
            throw new NotSupportedException();
        }

        public System.ServiceModel.Channels.Message CrossGatewayRetrieveImagingDocumentSet(System.ServiceModel.Channels.Message request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unpacks a subscribe request and converts it with get(), passes it to the SOAP server's
        /// subscription handler, and converts the result back to the schema object for the reply.
        /// </summary>
        public System.ServiceModel.Channels.Message SubscriptionRequest(System.ServiceModel.Channels.Message request)
        {
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Stays null if anything fails, so the reply is packed with a null body.
            SubscribeResponse _subscribeResponse = null;
            try
            {
                // Extract request
                XdsSubscriptionRequest req =
                    Packaging.FromMessage<Subscribe>(request, @"http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", _xdsDomain)
                    .get();

                // Perform query
                _subscribeResponse =_soapServer.HandleSubscriptionRequest(req, reqInfo).ConvertToSchemaObject();
            }
            catch (Exception ex)
            {
                // Trace error
                XdsGlobal.Log("Exception occured at SubscriptionRequest handler - " + ex.Message);
                XdsGlobal.Log(ex.StackTrace);
                // Explicitly cleared so a failure after the handler returned still produces a null
                // reply body, not a partial result.
                _subscribeResponse = null;
            }
            return Packaging.ToMessage(null,null, _subscribeResponse,@"http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeResponse",_xdsDomain);
        }
        public System.ServiceModel.Channels.Message UnsubscriptionRequest(System.ServiceModel.Channels.Message request)
        {
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);

            UnsubscribeResponse response = null;
            try
            {
                // Extract request
                XdsUnsubscriptionRequest req =
                    Packaging.FromMessage<XML_InnerObjects.Unsubscribe>(request, @"http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", _xdsDomain)
                    .ToXdsUnsubscriptionRequest();
                // The subscription to cancel is taken from the message's addressing To header, and
                // it overwrites whatever the conversion from the body set. This line must stay
                // after the conversion.
                req.SubscriptionId = request.Headers.To;

                // Perform query
                response =
                    _soapServer.HandleUnsubscriptionRequest(req, reqInfo)
                        .ConvertToSchemaObject();
            }
            catch (Exception ex)
            {
                // Trace error
                XdsGlobal.Log("Exception occured at UnsubscriptionRequest handler - " + ex.Message);
                XdsGlobal.Log(ex.StackTrace);
                // As with subscribe, a failure is only logged and the reply goes out with a null
                // body.
                response = null;
            }
            return Packaging.ToMessage(null, 
                                    null, 
                                    response,
                                    @"http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeResponse",
                                    _xdsDomain);
        }
        /// <summary>
        /// Returns nothing. It unpacks a notify message, converts it to an XdsNotifyRequest and
        /// passes it to the SOAP server's notify handler.
        /// </summary>
        public void NotifyRequest(System.ServiceModel.Channels.Message request)
        {
            try
            {
                // Unlike most operations, the request info is built inside the try, so failures
                // here are logged as well.
                XdsRequestInfo reqInfo = new XdsRequestInfo(request);
                XdsObjects.Dsub.XdsNotifyRequest nti = Packaging.FromMessage<Notify>(request, @"http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", _xdsDomain).ToXdsNotifyRequest();
                // Perform query
                _soapServer.HandleNotifyRequest(nti, reqInfo);
            }
            catch (Exception ex)
            {
                // Trace error
                XdsGlobal.Log("Exception occured at NotifyRequest - " + ex.Message);
                XdsGlobal.Log(ex.StackTrace);
                // Rethrows after logging so the failure still reaches the WCF caller, since there
                // is no reply message to carry an error.
                throw;
            }            
        }
        /// <summary>
        /// Unpacks a create-pull-point request, builds the domain request with CreateRequest and
        /// returns the SOAP server's result converted with ToCreatePullPointResponse.
        /// </summary>
        public System.ServiceModel.Channels.Message CreatePullPointRequest(System.ServiceModel.Channels.Message request)
        {
            CreatePullPointResponse response = null;
            try
            {
                // Created inside the try, so a failure reading request info is logged and yields a
                // null reply body, like the other failures here.
                var reqInfo = new XdsRequestInfo(request);
                // Extract request
                XdsCreatePullPointRequest req =
                    Packaging.FromMessage<CreatePullPoint>(request, @"http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", _xdsDomain)
                    .CreateRequest();
                // Perform query
                response = _soapServer.HandleCreatePullPointRequest(req, reqInfo).ToCreatePullPointResponse(); 
            }
            catch (Exception ex)
            {
                // Trace error
                XdsGlobal.Log("Exception occured at CreatePullPointRequest handler - " + ex.Message);
                XdsGlobal.Log(ex.StackTrace);
                // A failed request leaves the body null, so the caller receives a reply message
                // with no response content.
                response = null;
            }

            // The response action is written here separately from the request action given to
            // FromMessage above.
            return Packaging.ToMessage(null, 
                                    null, 
                                    response, 
                                    @"http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse",
                                    _xdsDomain);
        }

        #endregion
    }
}
