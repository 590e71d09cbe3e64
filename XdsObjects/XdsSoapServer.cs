/*
 * Exposes an XDS SOAP server that turns incoming requests into calls on handlers supplied by the
 * caller, and turns their results, or any failure, into response objects. Callers subscribe to the
 * public events, then call Listen to open endpoints through the WebServiceServer built in the
 * constructor, and call UnListenAll to close them. Each event is stored in a private delegate
 * field, and its add and remove accessors update that field without locks through a
 * compare-and-swap loop. The internal Handle methods read these fields: each runs a license check,
 * throws when no handler is attached, and invokes the handler. Every Handle method except the
 * notify one catches any exception and wraps it in a response carrying XDSRegistryError.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.Dsub;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    /// <summary>
    /// Handlers must be attached before requests arrive. An operation with no handler answers every
    /// request with an error response, or, for notify, with an exception thrown to the caller.
    /// </summary>
    public class XdsSoapServer : XdsBaseServer
    {
        /// <summary>
        /// Handler for pull-point creation. Its return value becomes the reply unless it throws, in
        /// which case HandleCreatePullPointRequest builds an error response from the exception.
        /// </summary>
        public delegate XdsCreatePullPointResponse CreatePullPointRequestHandler(XdsCreatePullPointRequest Request, XdsRequestInfo RequestInfo);

        /// <summary>
        /// Notify handlers return nothing, so HandleNotifyRequest has no response object to carry a
        /// failure, and exceptions escape to its caller.
        /// </summary>
        public delegate void NotifyRequestHandler(XdsNotifyRequest Request, XdsRequestInfo RequestInfo);

        /// <summary>
        /// With several subscribers attached, the multicast call runs them in order, and only the
        /// last one's response is returned.
        /// </summary>
        public delegate XdsSubscriptionResponse SubscriptionRequestHandler(XdsSubscriptionRequest Request, XdsRequestInfo RequestInfo);

        /// <summary>
        /// Same shape as the subscription handler. Its XdsUnsubscriptionResponse is also the error
        /// carrier when dispatch fails.
        /// </summary>
        public delegate XdsUnsubscriptionResponse UnsubscriptionRequestHandler(XdsUnsubscriptionRequest Request, XdsRequestInfo RequestInfo);

        /// <summary>
        /// Backing delegate for SubscriptionRequestReceived. Null means no subscriber, and
        /// HandleSubscriptionRequest turns that into an error response.
        /// </summary>
        private SubscriptionRequestHandler subscriptionRequestReceived;

        private UnsubscriptionRequestHandler unsubscriptionRequestReceived;

        private NotifyRequestHandler notifyRequestReceived;

        private CreatePullPointRequestHandler createPullPointRequestReceived;

        /// <summary>
        /// Backing field for RegistryStoredQueryReceived. The cross-gateway field has the same
        /// StoredQueryHandler type but is kept separate, so each operation dispatches only to its
        /// own subscribers.
        /// </summary>
        private StoredQueryHandler registryStoredQueryReceived;

        private MultiPatientStoredQueryHandler registryMultiPatientQueryReceived;

        private StoredQueryHandler crossGatewayQueryReceived;

        /// <summary>
        /// This field and the three after it serve the registry operations. Their Handle methods
        /// all call LicenseGuard.CheckRegistry.
        /// </summary>
        private RegisterDocumentSetHandler registerReceived;

        private RegisterOnDemandDocumentSetHandler registerOnDemandReceived;

        private UpdateDocumentSetHandler updateReceived;

        private DeleteDocumentSetHandler deleteReceived;

        /// <summary>
        /// The accessors never change a delegate in place; they swap in a newly built one. A Handle
        /// method that has already read the field therefore keeps invoking the list it read, even
        /// if the list is swapped meanwhile.
        /// </summary>
        public event SubscriptionRequestHandler SubscriptionRequestReceived
        {
            add
            {
                // Snapshot of the current list. The loop below retries with a fresh snapshot
                // whenever another thread changes the field in between.
                SubscriptionRequestHandler subscriptionRequestHandler = this.subscriptionRequestReceived;
                SubscriptionRequestHandler subscriptionRequestHandler2;
                do
                {
                    subscriptionRequestHandler2 = subscriptionRequestHandler;
                    // Delegate.Combine builds a new invocation list, and combining with null
                    // yields the other operand, so the first subscription simply stores value.
                    // Adding the same handler twice lists it twice, and it then runs twice per
                    // request.
                    SubscriptionRequestHandler value2 = (SubscriptionRequestHandler)global::System.Delegate.Combine(subscriptionRequestHandler2, value);
                    // CompareExchange stores value2 only if the field still holds the snapshot,
                    // and it returns what it found. Example: thread A reads list L, then thread B
                    // swaps in L+b. A's exchange then finds L+b instead of L, so it fails, and A
                    // retries by combining onto L+b, which keeps B's subscriber.
                    subscriptionRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.subscriptionRequestReceived, value2, subscriptionRequestHandler2);
                }
                while (subscriptionRequestHandler != subscriptionRequestHandler2);
            }
            // Removal mirrors the add loop. Delegate.Remove drops the last occurrence of value and
            // returns the list unchanged if value was never added, so unsubscribing twice does
            // nothing more. Removing the only handler leaves null, which the Handle method then
            // reports as a missing handler.
            remove
            {
                SubscriptionRequestHandler subscriptionRequestHandler = this.subscriptionRequestReceived;
                SubscriptionRequestHandler subscriptionRequestHandler2;
                do
                {
                    subscriptionRequestHandler2 = subscriptionRequestHandler;
                    // If value is not in the list, value2 equals the snapshot, and the exchange
                    // writes back the same reference.
                    SubscriptionRequestHandler value2 = (SubscriptionRequestHandler)global::System.Delegate.Remove(subscriptionRequestHandler2, value);
                    subscriptionRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.subscriptionRequestReceived, value2, subscriptionRequestHandler2);
                }
                while (subscriptionRequestHandler != subscriptionRequestHandler2);
            }
        }

        /// <summary>
        /// Same lock-free add and remove pattern, over the unsubscription field.
        /// </summary>
        public event UnsubscriptionRequestHandler UnsubscriptionRequestReceived
        {
            add
            {
                UnsubscriptionRequestHandler unsubscriptionRequestHandler = this.unsubscriptionRequestReceived;
                UnsubscriptionRequestHandler unsubscriptionRequestHandler2;
                do
                {
                    unsubscriptionRequestHandler2 = unsubscriptionRequestHandler;
                    UnsubscriptionRequestHandler value2 = (UnsubscriptionRequestHandler)global::System.Delegate.Combine(unsubscriptionRequestHandler2, value);
                    unsubscriptionRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.unsubscriptionRequestReceived, value2, unsubscriptionRequestHandler2);
                }
                while (unsubscriptionRequestHandler != unsubscriptionRequestHandler2);
            }
            remove
            {
                UnsubscriptionRequestHandler unsubscriptionRequestHandler = this.unsubscriptionRequestReceived;
                UnsubscriptionRequestHandler unsubscriptionRequestHandler2;
                do
                {
                    unsubscriptionRequestHandler2 = unsubscriptionRequestHandler;
                    UnsubscriptionRequestHandler value2 = (UnsubscriptionRequestHandler)global::System.Delegate.Remove(unsubscriptionRequestHandler2, value);
                    unsubscriptionRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.unsubscriptionRequestReceived, value2, unsubscriptionRequestHandler2);
                }
                while (unsubscriptionRequestHandler != unsubscriptionRequestHandler2);
            }
        }

        /// <summary>
        /// Same lock-free pattern for notify subscribers. A missing handler here makes
        /// HandleNotifyRequest throw rather than return an error object.
        /// </summary>
        public event NotifyRequestHandler NotifyRequestReceived
        {
            add
            {
                NotifyRequestHandler notifyRequestHandler = this.notifyRequestReceived;
                NotifyRequestHandler notifyRequestHandler2;
                do
                {
                    notifyRequestHandler2 = notifyRequestHandler;
                    NotifyRequestHandler value2 = (NotifyRequestHandler)global::System.Delegate.Combine(notifyRequestHandler2, value);
                    notifyRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.notifyRequestReceived, value2, notifyRequestHandler2);
                }
                while (notifyRequestHandler != notifyRequestHandler2);
            }
            remove
            {
                NotifyRequestHandler notifyRequestHandler = this.notifyRequestReceived;
                NotifyRequestHandler notifyRequestHandler2;
                do
                {
                    notifyRequestHandler2 = notifyRequestHandler;
                    NotifyRequestHandler value2 = (NotifyRequestHandler)global::System.Delegate.Remove(notifyRequestHandler2, value);
                    notifyRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.notifyRequestReceived, value2, notifyRequestHandler2);
                }
                while (notifyRequestHandler != notifyRequestHandler2);
            }
        }

        /// <summary>
        /// Same lock-free pattern, over the pull-point creation field.
        /// </summary>
        public event CreatePullPointRequestHandler CreatePullPointRequestReceived
        {
            add
            {
                CreatePullPointRequestHandler createPullPointRequestHandler = this.createPullPointRequestReceived;
                CreatePullPointRequestHandler createPullPointRequestHandler2;
                do
                {
                    createPullPointRequestHandler2 = createPullPointRequestHandler;
                    CreatePullPointRequestHandler value2 = (CreatePullPointRequestHandler)global::System.Delegate.Combine(createPullPointRequestHandler2, value);
                    createPullPointRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.createPullPointRequestReceived, value2, createPullPointRequestHandler2);
                }
                while (createPullPointRequestHandler != createPullPointRequestHandler2);
            }
            remove
            {
                CreatePullPointRequestHandler createPullPointRequestHandler = this.createPullPointRequestReceived;
                CreatePullPointRequestHandler createPullPointRequestHandler2;
                do
                {
                    createPullPointRequestHandler2 = createPullPointRequestHandler;
                    CreatePullPointRequestHandler value2 = (CreatePullPointRequestHandler)global::System.Delegate.Remove(createPullPointRequestHandler2, value);
                    createPullPointRequestHandler = global::System.Threading.Interlocked.CompareExchange(ref this.createPullPointRequestReceived, value2, createPullPointRequestHandler2);
                }
                while (createPullPointRequestHandler != createPullPointRequestHandler2);
            }
        }

        /// <summary>
        /// Dispatches a subscription request in three steps: license check, handler presence test,
        /// invocation. Any exception from these steps, including one thrown inside the handler,
        /// becomes an XdsSubscriptionResponse built from the exception, so the caller always gets a
        /// response object and never an exception.
        /// </summary>
        internal XdsSubscriptionResponse HandleSubscriptionRequest(XdsSubscriptionRequest request, XdsRequestInfo requestInfo)
        {
            XdsSubscriptionResponse result;
            try
            {
                // This check runs before the handler test. If it throws, the reply is an error
                // response even when a handler is attached.
                LicenseGuard.CheckQueryServer();
                // Throwing here sends the missing-handler case through the same catch block, so
                // every failure has one error path.
                if (this.subscriptionRequestReceived == null)
                {
                    throw new global::System.Exception("No handler for SubscriptionRequestReceived request");
                }
                // Invoking a multicast delegate returns the value of the last handler in its list;
                // the responses of earlier handlers are discarded. If an earlier handler throws,
                // the later ones do not run.
                result = this.subscriptionRequestReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                // Every failure maps to XDSRegistryError, whatever its cause, and the exception
                // itself is handed to the response constructor.
                result = new XdsSubscriptionResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Same flow as HandleSubscriptionRequest, over the unsubscription handler and its response
        /// type.
        /// </summary>
        internal XdsUnsubscriptionResponse HandleUnsubscriptionRequest(XdsUnsubscriptionRequest request, XdsRequestInfo requestInfo)
        {
            XdsUnsubscriptionResponse result;
            try
            {
                LicenseGuard.CheckQueryServer();
                if (this.unsubscriptionRequestReceived == null)
                {
                    throw new global::System.Exception("No handler for UnsubscriptionRequestReceived request");
                }
                result = this.unsubscriptionRequestReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsUnsubscriptionResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Unlike the other Handle methods, this one has no try/catch. A failing license check, a
        /// missing handler or a handler exception all propagate to the caller.
        /// </summary>
        internal void HandleNotifyRequest(XdsNotifyRequest request, XdsRequestInfo requestInfo)
        {
            LicenseGuard.CheckQueryServer();
            if (this.notifyRequestReceived == null)
            {
                throw new global::System.Exception("No handler for NotifyRequestReceived request");
            }
            // Each subscriber runs in turn. An exception from one stops the later subscribers from
            // running and leaves this method.
            this.notifyRequestReceived(request, requestInfo);
        }

        /// <summary>
        /// Same guarded flow as the subscription path. Failures come back as an
        /// XdsCreatePullPointResponse with XDSRegistryError.
        /// </summary>
        internal XdsCreatePullPointResponse HandleCreatePullPointRequest(XdsCreatePullPointRequest request, XdsRequestInfo requestInfo)
        {
            XdsCreatePullPointResponse result;
            try
            {
                LicenseGuard.CheckQueryServer();
                if (this.createPullPointRequestReceived == null)
                {
                    throw new global::System.Exception("No handler for CreatePullPointRequestReceived");
                }
                result = this.createPullPointRequestReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsCreatePullPointResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Stored-query subscribers are invoked by HandleRegistryStoredQuery, which sets the
        /// request's QueryID before calling them.
        /// </summary>
        public event StoredQueryHandler RegistryStoredQueryReceived
        {
            add
            {
                StoredQueryHandler storedQueryHandler = this.registryStoredQueryReceived;
                StoredQueryHandler storedQueryHandler2;
                do
                {
                    storedQueryHandler2 = storedQueryHandler;
                    StoredQueryHandler value2 = (StoredQueryHandler)global::System.Delegate.Combine(storedQueryHandler2, value);
                    storedQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registryStoredQueryReceived, value2, storedQueryHandler2);
                }
                while (storedQueryHandler != storedQueryHandler2);
            }
            remove
            {
                StoredQueryHandler storedQueryHandler = this.registryStoredQueryReceived;
                StoredQueryHandler storedQueryHandler2;
                do
                {
                    storedQueryHandler2 = storedQueryHandler;
                    StoredQueryHandler value2 = (StoredQueryHandler)global::System.Delegate.Remove(storedQueryHandler2, value);
                    storedQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registryStoredQueryReceived, value2, storedQueryHandler2);
                }
                while (storedQueryHandler != storedQueryHandler2);
            }
        }

        /// <summary>
        /// Multi-patient subscribers receive an XdsQueryRequest through
        /// HandleRegistryMultiPatientQuery, whose QueryID is left as it arrived.
        /// </summary>
        public event MultiPatientStoredQueryHandler RegistryMultiPatientQueryReceived
        {
            add
            {
                MultiPatientStoredQueryHandler multiPatientStoredQueryHandler = this.registryMultiPatientQueryReceived;
                MultiPatientStoredQueryHandler multiPatientStoredQueryHandler2;
                do
                {
                    multiPatientStoredQueryHandler2 = multiPatientStoredQueryHandler;
                    MultiPatientStoredQueryHandler value2 = (MultiPatientStoredQueryHandler)global::System.Delegate.Combine(multiPatientStoredQueryHandler2, value);
                    multiPatientStoredQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registryMultiPatientQueryReceived, value2, multiPatientStoredQueryHandler2);
                }
                while (multiPatientStoredQueryHandler != multiPatientStoredQueryHandler2);
            }
            remove
            {
                MultiPatientStoredQueryHandler multiPatientStoredQueryHandler = this.registryMultiPatientQueryReceived;
                MultiPatientStoredQueryHandler multiPatientStoredQueryHandler2;
                do
                {
                    multiPatientStoredQueryHandler2 = multiPatientStoredQueryHandler;
                    MultiPatientStoredQueryHandler value2 = (MultiPatientStoredQueryHandler)global::System.Delegate.Remove(multiPatientStoredQueryHandler2, value);
                    multiPatientStoredQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registryMultiPatientQueryReceived, value2, multiPatientStoredQueryHandler2);
                }
                while (multiPatientStoredQueryHandler != multiPatientStoredQueryHandler2);
            }
        }

        /// <summary>
        /// Cross-gateway subscribers are reached only through HandleCrossGatewayQuery, which uses
        /// the gateway license check.
        /// </summary>
        public event StoredQueryHandler CrossGatewayQueryReceived
        {
            add
            {
                StoredQueryHandler storedQueryHandler = this.crossGatewayQueryReceived;
                StoredQueryHandler storedQueryHandler2;
                do
                {
                    storedQueryHandler2 = storedQueryHandler;
                    StoredQueryHandler value2 = (StoredQueryHandler)global::System.Delegate.Combine(storedQueryHandler2, value);
                    storedQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.crossGatewayQueryReceived, value2, storedQueryHandler2);
                }
                while (storedQueryHandler != storedQueryHandler2);
            }
            remove
            {
                StoredQueryHandler storedQueryHandler = this.crossGatewayQueryReceived;
                StoredQueryHandler storedQueryHandler2;
                do
                {
                    storedQueryHandler2 = storedQueryHandler;
                    StoredQueryHandler value2 = (StoredQueryHandler)global::System.Delegate.Remove(storedQueryHandler2, value);
                    storedQueryHandler = global::System.Threading.Interlocked.CompareExchange(ref this.crossGatewayQueryReceived, value2, storedQueryHandler2);
                }
                while (storedQueryHandler != storedQueryHandler2);
            }
        }

        /// <summary>
        /// Register subscribers receive the submission set and return the XdsRegistryResponse sent
        /// back to the client.
        /// </summary>
        public event RegisterDocumentSetHandler RegisterReceived
        {
            add
            {
                RegisterDocumentSetHandler registerDocumentSetHandler = this.registerReceived;
                RegisterDocumentSetHandler registerDocumentSetHandler2;
                do
                {
                    registerDocumentSetHandler2 = registerDocumentSetHandler;
                    RegisterDocumentSetHandler value2 = (RegisterDocumentSetHandler)global::System.Delegate.Combine(registerDocumentSetHandler2, value);
                    registerDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registerReceived, value2, registerDocumentSetHandler2);
                }
                while (registerDocumentSetHandler != registerDocumentSetHandler2);
            }
            remove
            {
                RegisterDocumentSetHandler registerDocumentSetHandler = this.registerReceived;
                RegisterDocumentSetHandler registerDocumentSetHandler2;
                do
                {
                    registerDocumentSetHandler2 = registerDocumentSetHandler;
                    RegisterDocumentSetHandler value2 = (RegisterDocumentSetHandler)global::System.Delegate.Remove(registerDocumentSetHandler2, value);
                    registerDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registerReceived, value2, registerDocumentSetHandler2);
                }
                while (registerDocumentSetHandler != registerDocumentSetHandler2);
            }
        }

        /// <summary>
        /// Independent of RegisterReceived: attaching only RegisterReceived still leaves on-demand
        /// registrations answered with an error response.
        /// </summary>
        public event RegisterOnDemandDocumentSetHandler RegisterOnDemandReceived
        {
            add
            {
                RegisterOnDemandDocumentSetHandler registerOnDemandDocumentSetHandler = this.registerOnDemandReceived;
                RegisterOnDemandDocumentSetHandler registerOnDemandDocumentSetHandler2;
                do
                {
                    registerOnDemandDocumentSetHandler2 = registerOnDemandDocumentSetHandler;
                    RegisterOnDemandDocumentSetHandler value2 = (RegisterOnDemandDocumentSetHandler)global::System.Delegate.Combine(registerOnDemandDocumentSetHandler2, value);
                    registerOnDemandDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registerOnDemandReceived, value2, registerOnDemandDocumentSetHandler2);
                }
                while (registerOnDemandDocumentSetHandler != registerOnDemandDocumentSetHandler2);
            }
            remove
            {
                RegisterOnDemandDocumentSetHandler registerOnDemandDocumentSetHandler = this.registerOnDemandReceived;
                RegisterOnDemandDocumentSetHandler registerOnDemandDocumentSetHandler2;
                do
                {
                    registerOnDemandDocumentSetHandler2 = registerOnDemandDocumentSetHandler;
                    RegisterOnDemandDocumentSetHandler value2 = (RegisterOnDemandDocumentSetHandler)global::System.Delegate.Remove(registerOnDemandDocumentSetHandler2, value);
                    registerOnDemandDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.registerOnDemandReceived, value2, registerOnDemandDocumentSetHandler2);
                }
                while (registerOnDemandDocumentSetHandler != registerOnDemandDocumentSetHandler2);
            }
        }

        /// <summary>
        /// Update subscribers are invoked by HandleUpdate under the registry license check.
        /// </summary>
        public event UpdateDocumentSetHandler UpdateReceived
        {
            add
            {
                UpdateDocumentSetHandler updateDocumentSetHandler = this.updateReceived;
                UpdateDocumentSetHandler updateDocumentSetHandler2;
                do
                {
                    updateDocumentSetHandler2 = updateDocumentSetHandler;
                    UpdateDocumentSetHandler value2 = (UpdateDocumentSetHandler)global::System.Delegate.Combine(updateDocumentSetHandler2, value);
                    updateDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.updateReceived, value2, updateDocumentSetHandler2);
                }
                while (updateDocumentSetHandler != updateDocumentSetHandler2);
            }
            remove
            {
                UpdateDocumentSetHandler updateDocumentSetHandler = this.updateReceived;
                UpdateDocumentSetHandler updateDocumentSetHandler2;
                do
                {
                    updateDocumentSetHandler2 = updateDocumentSetHandler;
                    UpdateDocumentSetHandler value2 = (UpdateDocumentSetHandler)global::System.Delegate.Remove(updateDocumentSetHandler2, value);
                    updateDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.updateReceived, value2, updateDocumentSetHandler2);
                }
                while (updateDocumentSetHandler != updateDocumentSetHandler2);
            }
        }

        /// <summary>
        /// Delete subscribers receive a converted form of the incoming request, not the
        /// RemoveObjectsRequest itself; see HandleRemoveObjects.
        /// </summary>
        public event DeleteDocumentSetHandler DeleteReceived
        {
            add
            {
                DeleteDocumentSetHandler deleteDocumentSetHandler = this.deleteReceived;
                DeleteDocumentSetHandler deleteDocumentSetHandler2;
                do
                {
                    deleteDocumentSetHandler2 = deleteDocumentSetHandler;
                    DeleteDocumentSetHandler value2 = (DeleteDocumentSetHandler)global::System.Delegate.Combine(deleteDocumentSetHandler2, value);
                    deleteDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.deleteReceived, value2, deleteDocumentSetHandler2);
                }
                while (deleteDocumentSetHandler != deleteDocumentSetHandler2);
            }
            remove
            {
                DeleteDocumentSetHandler deleteDocumentSetHandler = this.deleteReceived;
                DeleteDocumentSetHandler deleteDocumentSetHandler2;
                do
                {
                    deleteDocumentSetHandler2 = deleteDocumentSetHandler;
                    DeleteDocumentSetHandler value2 = (DeleteDocumentSetHandler)global::System.Delegate.Remove(deleteDocumentSetHandler2, value);
                    deleteDocumentSetHandler = global::System.Threading.Interlocked.CompareExchange(ref this.deleteReceived, value2, deleteDocumentSetHandler2);
                }
                while (deleteDocumentSetHandler != deleteDocumentSetHandler2);
            }
        }

        /// <summary>
        /// Creates the WebServiceServer that owns the endpoints, passing it this instance and a new
        /// XdsDomain. Listen and UnListenAll only forward to it.
        /// </summary>
        public XdsSoapServer()
        {
            Server = new WebServiceServer(this, new XdsDomain());
        }

        /// <summary>
        /// Uses the Server overload that takes a flag instead of a Binding, and passes false for
        /// that flag.
        /// </summary>
        public void Listen(string Address)
        {
            Server.Listen(Address, false);
        }

        /// <summary>
        /// A call with two arguments binds to this overload rather than the one with an optional
        /// Setup, because C# prefers a candidate that needs no default arguments. Both reach the
        /// same Server call with a null setup callback.
        /// </summary>
        public void Listen(string Address, Binding Binding)
        {
            Server.Listen(Address, Binding, null);
        }

        /// <summary>
        /// Forwards Setup, an optional callback typed on ServiceHost, to Server.Listen unchanged. A
        /// null Setup makes the same call as the two-argument overload.
        /// </summary>
        public void Listen(string Address, Binding Binding, Action<ServiceHost> Setup = null)
        {
            Server.Listen(Address, Binding, Setup);
        }

        /// <summary>
        /// Forwards to Server. Event subscriptions live in this class's fields and are not cleared
        /// here.
        /// </summary>
        public void UnListenAll()
        {
            Server.UnListenAll();
        }

        /// <summary>
        /// Stored-query dispatch with the same license, handler and error rules as the subscription
        /// path. Before the handler runs, one extra step stamps the request with an ID.
        /// </summary>
        internal XdsQueryResponse HandleRegistryStoredQuery(XdsQueryRequest request, XdsRequestInfo requestInfo)
        {
            XdsQueryResponse result;
            try
            {
                LicenseGuard.CheckQueryServer();
                if (this.registryStoredQueryReceived == null)
                {
                    throw new global::System.Exception("No handler for RegistryStoredQueryReceived request");
                }
                // Overwrites any QueryID already on the request with the text of the SOAP
                // message's MessageId header. If requestInfo, its Message or that header is
                // missing, the resulting NullReferenceException is caught below, turned into an
                // error response, and the handler is not called.
                request.QueryID = requestInfo.Message.Headers.MessageId.ToString();
                result = this.registryStoredQueryReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsQueryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Multi-patient query path. It follows the same steps as HandleRegistryStoredQuery but
        /// does not assign request.QueryID.
        /// </summary>
        internal XdsQueryResponse HandleRegistryMultiPatientQuery(XdsQueryRequest request, XdsRequestInfo requestInfo)
        {
            XdsQueryResponse result;
            try
            {
                LicenseGuard.CheckQueryServer();
                if (this.registryMultiPatientQueryReceived == null)
                {
                    throw new global::System.Exception("No handler for RegistryMultiPatientQueryReceived request");
                }
                result = this.registryMultiPatientQueryReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsQueryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Cross-gateway query dispatch, which produces the same XdsQueryResponse shape, including
        /// on failure.
        /// </summary>
        internal XdsQueryResponse HandleCrossGatewayQuery(XdsQueryRequest request, XdsRequestInfo requestInfo)
        {
            XdsQueryResponse result;
            try
            {
                // The only dispatch in this class guarded by CheckGateway instead of the
                // query-server or registry check.
                LicenseGuard.CheckGateway();
                if (this.crossGatewayQueryReceived == null)
                {
                    throw new global::System.Exception("No handler for CrossGatewayQueryReceived request");
                }
                result = this.crossGatewayQueryReceived(request, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsQueryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Registry dispatch for a submission set. The handler's XdsRegistryResponse is returned as
        /// is; any exception becomes one carrying XDSRegistryError.
        /// </summary>
        internal XdsRegistryResponse HandleRegister(XdsSubmissionSet submissionSet, XdsRequestInfo requestInfo)
        {
            XdsRegistryResponse result;
            try
            {
                LicenseGuard.CheckRegistry();
                if (this.registerReceived == null)
                {
                    throw new global::System.Exception("No handler for RegisterReceived request");
                }
                result = this.registerReceived(submissionSet, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Same flow as HandleRegister, but it dispatches the submission set to the
        /// RegisterOnDemandReceived subscribers instead.
        /// </summary>
        internal XdsRegistryResponse HandleRegisterOnDemand(XdsSubmissionSet submissionSet, XdsRequestInfo requestInfo)
        {
            XdsRegistryResponse result;
            try
            {
                LicenseGuard.CheckRegistry();
                if (this.registerOnDemandReceived == null)
                {
                    throw new global::System.Exception("No handler for RegisterReceived request");
                }
                result = this.registerOnDemandReceived(submissionSet, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Update dispatch, which takes the same XdsSubmissionSet input as registration and applies
        /// the same error wrapping.
        /// </summary>
        internal XdsRegistryResponse HandleUpdate(XdsSubmissionSet submissionSet, XdsRequestInfo requestInfo)
        {
            XdsRegistryResponse result;
            try
            {
                LicenseGuard.CheckRegistry();
                if (this.updateReceived == null)
                {
                    throw new global::System.Exception("No handler for UpdateReceived request");
                }
                result = this.updateReceived(submissionSet, requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }

        /// <summary>
        /// Removal dispatch. It is the only registry path whose input differs from the type its
        /// handler expects.
        /// </summary>
        internal XdsRegistryResponse HandleRemoveObjects(RemoveObjectsRequest request, XdsRequestInfo requestInfo)
        {
            XdsRegistryResponse result;
            try
            {
                LicenseGuard.CheckRegistry();
                if (this.deleteReceived == null)
                {
                    throw new global::System.Exception("No handler for DeleteReceived request");
                }
                // The request is converted with ToDeleteRequest inside the try block, after the
                // handler check. An exception thrown during conversion is caught and returned as
                // an error response, just like a handler failure.
                result = this.deleteReceived(request.ToDeleteRequest(), requestInfo);
            }
            catch (global::System.Exception ex)
            {
                result = new XdsRegistryResponse(ex, XdsErrorCode.XDSRegistryError);
            }
            return result;
        }
    }
}
