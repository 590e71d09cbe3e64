/*
 * Adapts raw WCF SOAP messages to the XDS processing layer and back. Each operation reads the
 * incoming Message into a typed object with SoapMessageConverter, checking it against the expected
 * action string. It turns that object into a native request, passes it with an XdsRequestInfo
 * built from the same message to either the SOAP server or the MTOM gateway, and wraps the result
 * in a reply Message tagged with the matching response action. Each instance holds only one of the
 * two servers, fixed by which constructor made it, so only the operations that call that server
 * can succeed. Failures are handled per family: subscription calls log and reply with a null body,
 * notify logs and rethrows, and registry and repository calls turn the exception into an error
 * response.
 */
using System;
using System.Text;
using XdsObjects.Dsub;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using System.ServiceModel.Channels;
using XdsObjects.Utilities;
using XdsObjects.Web;
using XdsObjects.XML;
using XdsObjects.MTOM;
using System.ServiceModel;
using XdsObjects.BaseClasses;
using System.ServiceModel.Description;

namespace XdsObjects
{
    // proxy class for incoming SOAP server
    class WebServiceServer : ServiceContractBase<WebServices>, WebServices
    {
        #region Members
        /// <summary>
        /// Set only by the XdsSoapServer constructor and null otherwise; it serves the
        /// subscription, notify, pull point, query, register, update and delete operations.
        /// </summary>
        readonly XdsSoapServer soapServer;
        /// <summary>
        /// Set only by the XdsMtomServer constructor and null otherwise; it serves the
        /// provide-and-register, retrieve and cross-gateway retrieve operations.
        /// </summary>
        readonly XdsMtomServer mtomGateway;
        /// <summary>
        /// Domain passed to every SoapMessageConverter call in both directions, so the request and
        /// its reply are converted with the same setting.
        /// </summary>
        readonly XdsDomain value;
        #endregion

        #region Methods
        /// <summary>
        /// Runs a subscribe request through the SOAP server and returns the SubscribeResponse as a
        /// SOAP message. The XdsRequestInfo is built before the try block, so an exception from its
        /// constructor reaches the caller instead of being logged.
        /// </summary>
        public Message SubscriptionRequest(Message request)
        {
            // return value
            SubscribeResponse outputMessage = null;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Any failure in parsing, converting or processing lands in the catch below, and no
            // partial response is kept.
            try
            {
                // get the request as XDS SubscribeRequest
                Subscribe subscribe = SoapMessageConverter.Convert<Subscribe>(request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", this.value);
                // convert to native data format
                XdsSubscriptionRequest xdsRequest = subscribe.ToXdsSubscriptionRequest();
                // make the XDS call
                XdsSubscriptionResponse xdsResponse = this.soapServer.ProcessSubscription(xdsRequest, reqInfo);
                // build output XML response
                outputMessage = xdsResponse.ToSubscribeResponse();
            } catch (Exception e)
            {
                // Only the message and stack trace are logged; the exception itself is not passed
                // on to the client.
                XdsGlobal.Log("Exception occured at SubscriptionRequest handler - " + e.Message);
                XdsGlobal.Log(e.StackTrace);
                // A null body still goes to the final conversion, so the caller gets a reply with
                // the response action and no SubscribeResponse inside.
                outputMessage = null;
            }
            // The two leading nulls are passed the same way in every reply built in this class,
            // where the only inputs that change are the body object, the response action and the
            // domain.
            return SoapMessageConverter.Convert<SubscribeResponse>(null, null, outputMessage, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeResponse", this.value);
        }

        /// <summary>
        /// Mirrors SubscriptionRequest for unsubscribe. The difference is that the subscription to
        /// cancel comes from the SOAP header rather than the body.
        /// </summary>
        public Message UnsubscriptionRequest(Message request)
        {
            // return value
            UnsubscribeResponse outputMessage = null;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            try
            {
                // get the request as XDS UnsubscribeRequest
                Unsubscribe unsub = SoapMessageConverter.Convert<Unsubscribe>(request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", this.value);
                // convert to native data format
                XdsUnsubscriptionRequest xdsRequest = unsub.ToXdsUnsubscriptionRequest();
                // The To header addressed by the client is used as the subscription id,
                // overwriting whatever the body conversion set, so a request sent to a different
                // endpoint address names a different subscription.
                xdsRequest.SubscriptionId = request.Headers.To;
                // make the XDS call
                XdsUnsubscriptionResponse xdsResponse = this.soapServer.ProcessUnsubscription(xdsRequest, reqInfo);
                // build output XML response
                outputMessage = xdsResponse.ToUnsubscribeResponse();
            }
            catch (Exception e)
            {
                // As with subscribe, the failure is logged and answered with an empty
                // UnsubscribeResponse body instead of a fault.
                XdsGlobal.Log("Exception occured at UnsubscriptionRequest handler - " + e.Message);
                XdsGlobal.Log(e.StackTrace);
                outputMessage = null;
            }
            // Reply tagged with the SubscriptionManager response action; the body is null whenever
            // the catch block ran.
            return SoapMessageConverter.Convert<UnsubscribeResponse>(null, null, outputMessage, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeResponse", this.value);
        }

        /// <summary>
        /// One-way notification: nothing is returned, so the XdsRequestInfo is built inside the try
        /// block, and any failure there is also logged before it is rethrown.
        /// </summary>
        public void NotifyRequest(Message request)
        {
            // A failure anywhere from building XdsRequestInfo through ProcessNotify is handled by
            // the single catch below.
            try
            {
                // incoming request body
                XdsRequestInfo reqInfo = new XdsRequestInfo(request);
                // get the request as XDS Notify
                Notify notify = SoapMessageConverter.Convert<Notify>(request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", this.value);
                // convert to native data format
                XdsNotifyRequest xdsRequest = notify.ToXdsNotifyRequest();
                // make the request
                this.soapServer.ProcessNotify(xdsRequest, reqInfo);
            }
            catch (Exception e)
            {
                // Unlike the request-reply handlers, there is no reply message in which to report
                // an error, so the exception is logged and rethrown.
                XdsGlobal.Log("Exception occured at NotifyRequest - " + e.Message);
                XdsGlobal.Log(e.StackTrace);
                // A bare rethrow keeps the original stack trace, and the exception then propagates
                // out of NotifyRequest to its caller.
                throw;
            }
        }

        /// <summary>
        /// Creates a pull point through the SOAP server. The request info is built inside the try,
        /// so any construction failure becomes a null reply body instead of propagating.
        /// </summary>
        public Message CreatePullPointRequest(Message request)
        {
            // Stays null when the catch block runs, which yields a reply with no
            // CreatePullPointResponse in it.
            CreatePullPointResponse outputMessage = null;
            // Parsing, conversion to XdsCreatePullPointRequest and ProcessCreatePullPoint all run
            // inside this block, so an error at any step is handled the same way.
            try
            {
                // incoming request body
                XdsRequestInfo reqInfo = new XdsRequestInfo(request);
                // get the request as XDS CreatePullPoint
                CreatePullPoint pullPointMessage = SoapMessageConverter.Convert<CreatePullPoint>(request, "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", this.value);
                // convert to native data format
                XdsCreatePullPointRequest xdsRequest = pullPointMessage.ToXdsCreatePullPointRequest();
                // make the request
                XdsCreatePullPointResponse xdsResponse = this.soapServer.ProcessCreatePullPoint(xdsRequest, reqInfo);
                // output message
                outputMessage = xdsResponse.ToCreatePullPointResponse();                
            }
            catch (Exception e)
            {
                // Logged the same way as the other subscription-family handlers before the body is
                // dropped.
                XdsGlobal.Log("Exception occured at CreatePullPointRequest handler - " + e.Message);
                XdsGlobal.Log(e.StackTrace);
                outputMessage = null;
            }
            // Wraps the result, or a null body on error, with the PullPoint response action.
            return SoapMessageConverter.Convert<CreatePullPointResponse>(null, null, outputMessage, "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse", this.value);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Builds the registry-side adapter; mtomGateway stays null, so document operations that
        /// need it throw inside their try blocks and are returned as error responses.
        /// </summary>
        internal WebServiceServer(XdsSoapServer g4, XdsDomain value)
        {
            // The only assignment of soapServer, which is readonly and so cannot change
            // afterwards.
            this.soapServer = g4;
            this.value = value;
        }
        /// <summary>
        /// Builds the repository-side adapter; soapServer stays null, so query, register, update,
        /// delete and subscription calls on this instance fail into their error paths.
        /// </summary>
        internal WebServiceServer(XdsMtomServer g4, XdsDomain value)
        {
            // The only assignment of mtomGateway, and readonly like soapServer.
            this.mtomGateway = g4;
            this.value = value;
        }
        #endregion
        
        #region Web Services
        /// <summary>
        /// Handles provide-and-register through the MTOM gateway. Both the SubmitObjectsRequest
        /// inside the message and the whole message are passed to build the submission set, and the
        /// gateway's StructureIncomingSubmissionSet setting controls how it is built.
        /// </summary>
        public Message ProvideAndRegisterDocumentSet(Message request)
        {
            // return value
            RegistryResponse outputMessage;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Any failure, including a null mtomGateway on an instance built with the SOAP server
            // constructor, is answered with a RegistryResponse that carries the error.
            try
            {
                // get the request as XDS ProvideAndRegisterDocumentSetRequest
                ProvideAndRegisterDocumentSetRequest xdsMessage = SoapMessageConverter.Convert<ProvideAndRegisterDocumentSetRequest>(request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", this.value);
                // create XDSSubmissionSet
                XdsSubmissionSet xdsRequest = XdsSubmissionSet.FromSubmitObjectsRequest(xdsMessage.SubmitObjectsRequest, xdsMessage, false, mtomGateway.StructureIncomingSubmissionSet);
                // make the request
                XdsRegistryResponse xdsResponse = mtomGateway.ProcessProvideAndRegister(xdsRequest, reqInfo);
                // create output message
                outputMessage = xdsResponse.ToRegistryResponse();
            } catch (Exception e)
            {
                // An XdsQueryResponse is built from the exception with GeneralException and used
                // only to produce the RegistryResponse error body.
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage = response.ToRegistryResponse();
            }
            
            // Unlike the subscription handlers, outputMessage is never null here, since both
            // branches assign it before this conversion.
            return SoapMessageConverter.Convert<RegistryResponse>(null, null, outputMessage, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-bResponse", this.value);
        }

        /// <summary>
        /// Retrieves documents through the MTOM gateway and returns a RetrieveDocumentSetResponse
        /// with the retrieved result.
        /// </summary>
        public Message RetrieveDocumentSet(Message request)
        {
            // return value
            RetrieveDocumentSetResponse outputMessage;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Parsing, conversion with ToXdsRetrieveRequest and ProcessRetrieve all share the one
            // error path below.
            try
            {
                // get the request as XDS RetrieveDocumentSetRequest
                RetrieveDocumentSetRequest xdsMessage = SoapMessageConverter.Convert<RetrieveDocumentSetRequest>(request, "urn:ihe:iti:2007:RetrieveDocumentSet", this.value);
                // create XdsRetrieveRequest
                XdsRetrieveRequest xdsRequest = xdsMessage.ToXdsRetrieveRequest();
                // make the request
                XdsRetrieveResponse xdsResponse = mtomGateway.ProcessRetrieve(xdsRequest, reqInfo);
                // create output message
                outputMessage = xdsResponse.ToRetrieveDocumentSetResponse();
            }
            catch (Exception e)
            {
                // On failure the reply is an empty RetrieveDocumentSetResponse, so the error
                // travels only in its nested RegistryResponse.
                outputMessage = new RetrieveDocumentSetResponse();
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage.RegistryResponse = response.ToRegistryResponse();
            }
            return SoapMessageConverter.Convert<RetrieveDocumentSetResponse>(null, null, outputMessage, "urn:ihe:iti:2007:RetrieveDocumentSetResponse", this.value);
        }

        /// <summary>
        /// Runs a registry stored query through the SOAP server and returns an AdhocQueryResponse.
        /// </summary>
        public Message RegistryStoredQuery(Message request)
        {
            AdhocQueryResponse outputMessage;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            try
            {
                // The incoming message must carry the RegistryStoredQuery action to be read as an
                // AdhocQueryRequest.
                AdhocQueryRequest requestMsg = SoapMessageConverter.Convert<AdhocQueryRequest>(request, "urn:ihe:iti:2007:RegistryStoredQuery", this.value);
                XdsQueryRequest xdsQueryRequest = requestMsg.ToXdsQueryRequest();
                // ProcessStoredQuery returns an XdsQueryResponse, which is turned straight into
                // the AdhocQueryResponse.
                XdsQueryResponse xdsQueryResponse = soapServer.ProcessStoredQuery(xdsQueryRequest, reqInfo);
                outputMessage = xdsQueryResponse.ToAdhocQueryResponse();
            }
            catch (Exception e)
            {
                // Query failures use XDSRegistryError, while the submit and retrieve handlers use
                // GeneralException.
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.XDSRegistryError);
                outputMessage = response.ToAdhocQueryResponse();
            }
            return SoapMessageConverter.Convert<AdhocQueryResponse>(null, null, outputMessage, "urn:ihe:iti:2007:RegistryStoredQueryResponse", this.value);
        }

        /// <summary>
        /// Registers document metadata without content through the SOAP server; the body is a bare
        /// SubmitObjectsRequest rather than the wrapper used by provide-and-register.
        /// </summary>
        public Message RegisterDocumentSet(Message request)
        {
            // return value
            RegistryResponse outputMessage;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Errors from parsing, building the submission set or ProcessRegisterDocumentSet all
            // become an error RegistryResponse.
            try
            {
                // get the request as XDS SubmitObjectsRequest
                SubmitObjectsRequest xdsMessage = SoapMessageConverter.Convert<SubmitObjectsRequest>(request, "urn:ihe:iti:2007:RegisterDocumentSet-b", this.value);
                // create XDSSubmissionSet
                XdsSubmissionSet xdsRequest = XdsSubmissionSet.FromSubmitObjectsRequest(xdsMessage, soapServer.StructureIncomingSubmissionSet);
                // make the request
                XdsRegistryResponse xdsResponse = soapServer.ProcessRegisterDocumentSet(xdsRequest, reqInfo);
                // create output message
                outputMessage = xdsResponse.ToRegistryResponse();
            }
            catch (Exception e)
            {
                // Same error body as provide-and-register, built from the exception with
                // GeneralException.
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage = response.ToRegistryResponse();
            }
            return SoapMessageConverter.Convert<RegistryResponse>(null, null, outputMessage, "urn:ihe:iti:2007:RegisterDocumentSet-bResponse", this.value);
        }

        /// <summary>
        /// Same flow as RegisterDocumentSet, but under the UpdateDocumentSet action and handled by
        /// ProcessUpdateDocumentSet.
        /// </summary>
        public Message UpdateDocumentSet(Message request)
        {
            // return value
            RegistryResponse outputMessage = null;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // The submission set is built with the SOAP server's StructureIncomingSubmissionSet
            // setting, as in register.
            try
            {
                // get the request as XDS SubmitObjectsRequest
                SubmitObjectsRequest xdsMessage = SoapMessageConverter.Convert<SubmitObjectsRequest>(request, "urn:ihe:iti:2010:UpdateDocumentSet", this.value);
                // create XDSSubmissionSet
                XdsSubmissionSet xdsRequest = XdsSubmissionSet.FromSubmitObjectsRequest(xdsMessage, soapServer.StructureIncomingSubmissionSet);
                // make the request
                XdsRegistryResponse xdsResponse = soapServer.ProcessUpdateDocumentSet(xdsRequest, reqInfo);
                // create output message
                outputMessage = xdsResponse.ToRegistryResponse();
            }
            catch(Exception e)
            {
                // The null set at declaration is always replaced, either here or by the successful
                // response.
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage = response.ToRegistryResponse();
            }
            return SoapMessageConverter.Convert<RegistryResponse>(null, null, outputMessage, "urn:ihe:iti:2010:UpdateDocumentSetResponse", this.value);
        }

        /// <summary>
        /// Deletes registry objects through the SOAP server.
        /// </summary>
        public Message DeleteDocumentSet(Message request)
        {
            RegistryResponse outputMessage;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Parsing and ProcessDeleteDocumentSet share the one error path, which returns a
            // GeneralException RegistryResponse.
            try
            {
                // No native conversion step follows: the parsed RemoveObjectsRequest is handed to
                // ProcessDeleteDocumentSet as it is.
                RemoveObjectsRequest xdsMessage = SoapMessageConverter.Convert<RemoveObjectsRequest>(request, "urn:ihe:iti:2010:DeleteDocumentSet", this.value);
                XdsRegistryResponse xdsResponse = soapServer.ProcessDeleteDocumentSet(xdsMessage, reqInfo);
                outputMessage = xdsResponse.ToRegistryResponse();
            }
            catch (Exception e)
            {
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage = response.ToRegistryResponse();
            }
            return SoapMessageConverter.Convert<RegistryResponse>(null, null, outputMessage, "urn:ihe:iti:2010:DeleteDocumentSetResponse", this.value);
        }

        /// <summary>
        /// Same shape as RegistryStoredQuery, but read under the CrossGatewayQuery action and
        /// handled by ProcessCrossGatewayQuery.
        /// </summary>
        public Message CrossGatewayQuery(Message request)
        {
            AdhocQueryResponse outputMessage;
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            try
            {
                AdhocQueryRequest requestMsg = SoapMessageConverter.Convert<AdhocQueryRequest>(request, "urn:ihe:iti:2007:CrossGatewayQuery", this.value);
                XdsQueryRequest xdsQueryRequest = requestMsg.ToXdsQueryRequest();
                XdsQueryResponse queryResponse = soapServer.ProcessCrossGatewayQuery(xdsQueryRequest, reqInfo);
                outputMessage = queryResponse.ToAdhocQueryResponse();
            }
            catch (Exception e)
            {
                // As with the stored query, a failure is reported as an AdhocQueryResponse
                // carrying XDSRegistryError.
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.XDSRegistryError);
                outputMessage = response.ToAdhocQueryResponse();
            }
            return SoapMessageConverter.Convert<AdhocQueryResponse>(null, null, outputMessage, "urn:ihe:iti:2007:CrossGatewayQueryResponse", this.value);
        }

        /// <summary>
        /// Cross-gateway version of RetrieveDocumentSet, handled by the MTOM gateway's
        /// ProcessCrossGatewayRetrieve.
        /// </summary>
        public Message CrossGatewayRetrieve(Message request)
        {
            // return value
            RetrieveDocumentSetResponse outputMessage;
            // incoming request body
            XdsRequestInfo reqInfo = new XdsRequestInfo(request);
            // Here the native request is built with the XdsRetrieveRequest constructor rather than
            // ToXdsRetrieveRequest, as RetrieveDocumentSet uses.
            try
            {
                // get the request as XDS RetrieveDocumentSetRequest
                RetrieveDocumentSetRequest xdsMessage = SoapMessageConverter.Convert<RetrieveDocumentSetRequest>(request, "urn:ihe:iti:2007:CrossGatewayRetrieve", this.value);
                // create XdsRetrieveRequest
                XdsRetrieveRequest xdsRequest = new XdsRetrieveRequest(xdsMessage);
                // make the request
                XdsRetrieveResponse xdsResponse = mtomGateway.ProcessCrossGatewayRetrieve(xdsRequest, reqInfo);
                // create output message
                outputMessage = xdsResponse.ToRetrieveDocumentSetResponse();
            }
            catch (Exception e)
            {
                // As in RetrieveDocumentSet, the error reply is an empty
                // RetrieveDocumentSetResponse carrying only the error RegistryResponse.
                outputMessage = new RetrieveDocumentSetResponse();
                XdsQueryResponse response = new XdsQueryResponse(e, XdsErrorCode.GeneralException);
                outputMessage.RegistryResponse = response.ToRegistryResponse();
            }
            return SoapMessageConverter.Convert<RetrieveDocumentSetResponse>(null, null, outputMessage, "urn:ihe:iti:2007:CrossGatewayRetrieveResponse", this.value);
        }

        /// <summary>
        /// Part of the WebServices contract, but it always throws NotSupportedException, with no
        /// try/catch to turn that into a reply.
        /// </summary>
        public Message PRPA_IN201309UV02(Message request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws NotSupportedException, like PRPA_IN201309UV02.
        /// </summary>
        public Message PRPA_IN201301UV02(Message request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws NotSupportedException, so no imaging retrieve goes to either server.
        /// </summary>
        public Message RetrieveImagingDocumentSet(Message request)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
