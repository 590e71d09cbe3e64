using System;
using System.ServiceModel.Channels;
using XdsObjects;
using XdsObjects.BaseClasses;
using XdsObjects.Dsub;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace Tests
{
    /// <summary>
    /// The registry (XdsSoapServer) and repository (XdsMtomServer) the client and DSUB tests send to. Both servers check
    /// their licence before they raise their events, and no licence can be had: this host is the library's
    /// WebServiceServer, whose operations are taken up here behind that check as WebServiceServer and the servers'
    /// handler methods have them (the same packaging, conversions and errors), the test's handlers in place of the
    /// servers' events.
    /// </summary>
    class ServerBehindTheGuard : WebServiceServer, IWebServices
    {
        internal Func<XdsSubmissionSet, XdsRequestInfo, XdsRegistryResponse> ProvideAndRegisterReceived, RegisterReceived, RegisterOnDemandReceived, UpdateReceived;
        internal Func<XdsDeleteDocumentSetRequest, XdsRequestInfo, XdsRegistryResponse> DeleteReceived;
        internal Func<XdsQueryRequest, XdsRequestInfo, XdsQueryResponse> RegistryStoredQueryReceived, RegistryMultiPatientQueryReceived, CrossGatewayQueryReceived;
        internal Func<XdsRetrieveRequest, XdsRequestInfo, XdsRetrieveResponse> RetrieveReceived, CrossGatewayRetrieveReceived;
        internal Func<XdsSubscriptionRequest, XdsRequestInfo, XdsSubscriptionResponse> SubscriptionRequestReceived;
        internal Func<XdsUnsubscriptionRequest, XdsRequestInfo, XdsUnsubscriptionResponse> UnsubscriptionRequestReceived;
        internal Func<XdsCreatePullPointRequest, XdsRequestInfo, XdsCreatePullPointResponse> CreatePullPointRequestReceived;
        internal Action<XdsNotifyRequest, XdsRequestInfo> NotifyRequestReceived;

        readonly XdsBaseServer server;
        readonly XdsDomain domain;

        internal ServerBehindTheGuard(XdsSoapServer server) : this(server, new XdsDomain()) { }
        internal ServerBehindTheGuard(XdsMtomServer server) : this(server, new XdsDomain()) { }
        ServerBehindTheGuard(XdsSoapServer server, XdsDomain domain) : base(server, domain) { this.server = server; this.domain = domain; }
        ServerBehindTheGuard(XdsMtomServer server, XdsDomain domain) : base(server, domain) { this.server = server; this.domain = domain; }

        // XdsSoapServer.Handle* / XdsMtomServer.*HandlerEvent / XdsImagingServer.Invoke after the licence check
        internal static T Raise<TRequest, T>(Func<TRequest, XdsRequestInfo, T> handler, string name, TRequest request, XdsRequestInfo info, Func<Exception, T> error)
        {
            try
            {
                if (handler == null)
                    throw new Exception("No handler for " + name);
                return handler(request, info);
            }
            catch (Exception ex)
            {
                return error(ex);
            }
        }

        // The frame of a WebServiceServer operation: read the request and answer it, or answer its exception
        Message Reply<TRequest, TReply>(Message request, string action, string replyAction, Func<TRequest, XdsRequestInfo, TReply> answer, Func<Exception, TReply> failed)
        {
            var info = new XdsRequestInfo(request);
            TReply reply;
            try
            {
                reply = answer(Packaging.FromMessage<TRequest>(request, action, domain), info);
            }
            catch (Exception ex)
            {
                reply = failed(ex);
            }
            return Packaging.ToMessage(null, null, reply, replyAction, domain);
        }

        static RegistryResponse Failed(Exception ex) => new XdsQueryResponse(ex, XdsErrorCode.GeneralException).ToRegistryResponse();
        static XdsQueryResponse QueryError(Exception ex) => new XdsQueryResponse(ex, XdsErrorCode.XDSRegistryError);

        public new Message ProvideAndRegisterDocumentSet(Message request) =>
            Reply<ProvideAndRegisterDocumentSetRequest, RegistryResponse>(request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-bResponse", (r, i) =>
                Raise(ProvideAndRegisterReceived, "ProvideAndRegisterRequestReceived request", XdsSubmissionSet.FromProvideAndRegisterRequest(r.SubmitObjectsRequest, r, false, server.StructureIncomingSubmissionSet), i,
                      ex => new XdsQueryResponse(ex, XdsErrorCode.XDSRepositoryError)).ToRegistryResponse(), Failed);

        Message Retrieve(Message request, string action, string replyAction, Func<XdsRetrieveRequest, XdsRequestInfo, XdsRetrieveResponse> handler, string name) =>
            Reply<RetrieveDocumentSetRequest, RetrieveDocumentSetResponse>(request, action, replyAction,
                (r, i) => Raise(handler, name, new XdsRetrieveRequest(r), i, ex => new XdsRetrieveResponse(ex, XdsErrorCode.XDSRepositoryError)).ToRetrieveDocumentSetResponse(),
                ex => new RetrieveDocumentSetResponse { RegistryResponse = Failed(ex) });

        public new Message RetrieveDocumentSet(Message request) =>
            Retrieve(request, "urn:ihe:iti:2007:RetrieveDocumentSet", "urn:ihe:iti:2007:RetrieveDocumentSetResponse", RetrieveReceived, "RetrieveRequestReceived request");

        public new Message CrossGatewayRetrieve(Message request) =>
            Retrieve(request, "urn:ihe:iti:2007:CrossGatewayRetrieve", "urn:ihe:iti:2007:CrossGatewayRetrieveResponse", CrossGatewayRetrieveReceived, "CrossGatewayRetrieveReceived request");

        Message Submission(Message request, string action, string replyAction, Func<XdsSubmissionSet, XdsRequestInfo, XdsRegistryResponse> handler, string name) =>
            Reply<SubmitObjectsRequest, RegistryResponse>(request, action, replyAction,
                (r, i) => Raise(handler, name, XdsSubmissionSet.FromRegisterRequest(r, server.StructureIncomingSubmissionSet), i, ex => new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError)).ToRegistryResponse(), Failed);

        public new Message RegisterDocumentSet(Message request) =>
            Submission(request, "urn:ihe:iti:2007:RegisterDocumentSet-b", "urn:ihe:iti:2007:RegisterDocumentSet-bResponse", RegisterReceived, "RegisterReceived request");

        public new Message RegisterOnDemandDocumentEntry(Message request) =>
            Submission(request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", RegisterOnDemandReceived, "RegisterReceived request");

        public new Message UpdateDocumentSet(Message request) =>
            Submission(request, "urn:ihe:iti:2010:UpdateDocumentSet", "urn:ihe:iti:2010:UpdateDocumentSetResponse", UpdateReceived, "UpdateReceived request");

        public new Message DeleteDocumentSet(Message request) =>
            Reply<RemoveObjectsRequest, RegistryResponse>(request, "urn:ihe:iti:2010:DeleteDocumentSet", "urn:ihe:iti:2010:DeleteDocumentSetResponse",
                (r, i) => Raise(DeleteReceived, "DeleteReceived request", r.ToDeleteRequest(), i, ex => new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError)).ToRegistryResponse(), Failed);

        Message Query(Message request, string action, string replyAction, Func<XdsQueryRequest, XdsRequestInfo, XdsQueryResponse> handler, string name) =>
            Reply<AdhocQueryRequest, AdhocQueryResponse>(request, action, replyAction,
                (r, i) => Raise(handler, name, r.ToXdsQueryRequest(), i, QueryError).ToAdhocQueryResponse(), ex => QueryError(ex).ToAdhocQueryResponse());

        public new Message RegistryStoredQuery(Message request) =>
            Query(request, "urn:ihe:iti:2007:RegistryStoredQuery", "urn:ihe:iti:2007:RegistryStoredQueryResponse", RegistryStoredQueryReceived == null ? null : (Func<XdsQueryRequest, XdsRequestInfo, XdsQueryResponse>)((q, i) =>
            {
                q.QueryID = i.Message.Headers.MessageId.ToString();
                return RegistryStoredQueryReceived(q, i);
            }), "RegistryStoredQueryReceived request");

        public new Message MultiPatientStoredQuery(Message request) =>
            Query(request, "urn:ihe:iti:2009:MultiPatientStoredQuery", "urn:ihe:iti:2009:MultiPatientStoredQueryResponse", RegistryMultiPatientQueryReceived, "RegistryMultiPatientQueryReceived request");

        public new Message CrossGatewayQuery(Message request) =>
            Query(request, "urn:ihe:iti:2007:CrossGatewayQuery", "urn:ihe:iti:2007:CrossGatewayQueryResponse", CrossGatewayQueryReceived, "CrossGatewayQueryReceived request");

        public new Message SubscriptionRequest(Message request) =>
            Reply<Subscribe, SubscribeResponse>(request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeResponse",
                (r, i) => Raise(SubscriptionRequestReceived, "SubscriptionRequestReceived request", r.get(), i, ex => new XdsSubscriptionResponse(ex, XdsErrorCode.XDSRegistryError)).ConvertToSchemaObject(), ex => null);

        public new Message UnsubscriptionRequest(Message request) =>
            Reply<XdsObjects.XML_InnerObjects.Unsubscribe, UnsubscribeResponse>(request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeResponse", (r, i) =>
            {
                XdsUnsubscriptionRequest unsubscribe = r.ToXdsUnsubscriptionRequest();
                unsubscribe.SubscriptionId = request.Headers.To;
                return Raise(UnsubscriptionRequestReceived, "UnsubscriptionRequestReceived request", unsubscribe, i, ex => new XdsUnsubscriptionResponse(ex, XdsErrorCode.XDSRegistryError)).ConvertToSchemaObject();
            }, ex => null);

        public new void NotifyRequest(Message request)
        {
            var info = new XdsRequestInfo(request);
            XdsNotifyRequest notify = Packaging.FromMessage<Notify>(request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", domain).ToXdsNotifyRequest();
            if (NotifyRequestReceived == null)
                throw new Exception("No handler for NotifyRequestReceived request");
            NotifyRequestReceived(notify, info);
        }

        public new Message CreatePullPointRequest(Message request) =>
            Reply<CreatePullPoint, CreatePullPointResponse>(request, "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse",
                (r, i) => Raise(CreatePullPointRequestReceived, "CreatePullPointRequestReceived", r.CreateRequest(), i, ex => new XdsCreatePullPointResponse(ex, XdsErrorCode.XDSRegistryError)).ToCreatePullPointResponse(), ex => null);
    }

    /// <summary>
    /// The imaging document source the RAD-69 tests send to: XdsImagingServer checks its licence before it raises its
    /// event, so this host is its InternalImagingServer, whose operation is taken up here behind that check.
    /// </summary>
    class ImagingBehindTheGuard : InternalImagingServer, IImagingInterface
    {
        internal Func<XdsImagingRetrieveRequest, XdsRequestInfo, XdsRetrieveResponse> ImageRequestReceived;

        internal ImagingBehindTheGuard() : base(new XdsImagingServer()) { }

        public new Message RetrieveImagingDocumentSet(Message request)
        {
            RetrieveDocumentSetResponse response;
            var info = new XdsRequestInfo(request);
            try
            {
                var received = new XdsImagingRetrieveRequest(Deserialize<RetrieveImagingDocumentSetRequest>(request, "urn:ihe:rad:xdsi-b:2009:RetrieveImagingDocumentSetRequest", Domain));
                response = ServerBehindTheGuard.Raise(ImageRequestReceived, "RetrieveImagingDocumentSet request", received, info, ex => new XdsRetrieveResponse(ex, XdsErrorCode.XDSRepositoryError)).ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                response = new XdsRetrieveResponse(ex, XdsErrorCode.GeneralException).ToRetrieveDocumentSetResponse();
            }
            return Serialize<RetrieveDocumentSetResponse>(null, null, response, "urn:ihe:iti:2007:RetrieveDocumentSetResponse", Domain);
        }
    }
}
