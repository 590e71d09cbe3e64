/*
 * Passes incoming subscribe, unsubscribe, notify, pull-point, stored-query, cross-gateway-query,
 * register, update and delete requests to whatever handlers the host application attaches to the
 * public events. The constructor builds a WebServiceServer that is given this instance and a new
 * XdsDomain, and Listen and UnListenAll pass straight through to it. Each internal raise method
 * runs a FeatureCheck call and then invokes its event. Every raise method except raiseNotify turns
 * any exception into an error response carrying XDSRegistryError, so a request that arrives before
 * its handler is attached gets an error response back.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace XdsObjects
{
    public class XdsSoapServer : XdsBaseServer
    {
        public delegate XdsObjects.Dsub.XdsCreatePullPointResponse CreatePullPointRequestHandler(XdsObjects.Dsub.XdsCreatePullPointRequest Request, XdsRequestInfo RequestInfo);

        public delegate void NotifyRequestHandler(XdsObjects.Dsub.XdsNotifyRequest Request, XdsRequestInfo RequestInfo);

        public delegate XdsObjects.Dsub.XdsSubscriptionResponse SubscriptionRequestHandler(XdsObjects.Dsub.XdsSubscriptionRequest Request, XdsRequestInfo RequestInfo);

        public delegate XdsObjects.Dsub.XdsUnsubscriptionResponse UnsubscriptionRequestHandler(XdsObjects.Dsub.XdsUnsubscriptionRequest Request, XdsRequestInfo RequestInfo);

        /// <summary>
        /// These events return a value, and C# invokes every attached handler in turn, so if
        /// several are attached all of them run and the caller receives only the last handler's
        /// response.
        /// </summary>
        public event SubscriptionRequestHandler SubscriptionRequestReceived;

        public event UnsubscriptionRequestHandler UnsubscriptionRequestReceived;

        public event NotifyRequestHandler NotifyRequestReceived;

        public event CreatePullPointRequestHandler CreatePullPointRequestReceived;

        public event StoredQueryHandler RegistryStoredQueryReceived;

        public event StoredQueryHandler CrossGatewayQueryReceived;

        public event RegisterDocumentSetHandler RegisterReceived;

        public event UpdateDocumentSetHandler UpdateReceived;

        public event DeleteDocumentSetHandler DeleteReceived;
        
        /// <summary>
        /// A missing handler is reported the same way as a failing one: the exception thrown below
        /// is caught and returned inside an XdsSubscriptionResponse, so nothing escapes to the
        /// caller.
        /// </summary>
        internal XdsObjects.Dsub.XdsSubscriptionResponse raiseSubscribe(XdsObjects.Dsub.XdsSubscriptionRequest Request, XdsRequestInfo RequestInfo)
        {
            try
            {
                // The feature check sits inside the try, so anything it throws also comes back as
                // an error response rather than as an exception.
                FeatureCheck.Dsub();
                if (this.SubscriptionRequestReceived != null)
                    return this.SubscriptionRequestReceived(Request,RequestInfo);
                else
                    throw new Exception("No handler for SubscriptionRequestReceived request");
            }
            catch (Exception ex)
            {
                // Every failure maps to XDSRegistryError whatever its cause; the exception itself
                // travels in the response.
                return new XdsObjects.Dsub.XdsSubscriptionResponse(ex,XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        internal XdsObjects.Dsub.XdsUnsubscriptionResponse raiseUnsubscribe(XdsObjects.Dsub.XdsUnsubscriptionRequest Request, XdsRequestInfo RequestInfo)
        {
            try
            {
                FeatureCheck.Dsub();
                if (this.UnsubscriptionRequestReceived != null)
                    return this.UnsubscriptionRequestReceived(Request,RequestInfo);
                else
                    throw new Exception("No handler for UnsubscriptionRequestReceived request");
            }
            catch (Exception ex)
            {
                return new XdsObjects.Dsub.XdsUnsubscriptionResponse(ex,XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        /// <summary>
        /// Unlike the other raise methods, this one has no try/catch and no response to carry an
        /// error. An exception from the feature check, a missing handler or the handler itself
        /// therefore reaches the caller.
        /// </summary>
        internal void raiseNotify(XdsObjects.Dsub.XdsNotifyRequest Request, XdsRequestInfo RequestInfo)
        {
            FeatureCheck.Dsub();
            if (this.NotifyRequestReceived != null)
                this.NotifyRequestReceived(Request, RequestInfo);
            else
                throw new Exception("No handler for NotifyRequestReceived request");
        }


        internal XdsObjects.Dsub.XdsCreatePullPointResponse raiseCreatePullPoint(XdsObjects.Dsub.XdsCreatePullPointRequest Request, XdsRequestInfo RequestInfo)
        {
            try
            {
                FeatureCheck.Dsub();
                if (this.CreatePullPointRequestReceived != null)
                    return this.CreatePullPointRequestReceived(Request,RequestInfo);
                else
                    throw new Exception("No handler for CreatePullPointRequestReceived");
            }
            catch (Exception ex)
            {
                return new XdsObjects.Dsub.XdsCreatePullPointResponse(ex,XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        /// <summary>
        /// Like the other query, this wraps failures in an XdsQueryResponse with the same
        /// XDSRegistryError code used by the registry operations.
        /// </summary>
        internal XdsQueryResponse raiseRegistryStoredQuery(XdsQueryRequest Request, XdsRequestInfo Info)
        {
            try
            {
                FeatureCheck.Dsub();
                if (this.RegistryStoredQueryReceived != null)
                    return this.RegistryStoredQueryReceived(Request, Info);
                else
                    throw new Exception("No handler for RegistryStoredQueryReceived request");
            }
            catch (Exception ex)
            {
                return new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        internal XdsQueryResponse raiseCrossGatewayQuery(XdsQueryRequest Request, XdsRequestInfo Info)
        {
            try
            {
                // Cross-gateway queries use their own feature check, whereas register, update and
                // delete all use FeatureCheck.Registry.
                FeatureCheck.CrossGateway();
                if (this.CrossGatewayQueryReceived != null)
                    return this.CrossGatewayQueryReceived(Request, Info);
                else
                    throw new Exception("No handler for CrossGatewayQueryReceived request");
            }
            catch (Exception ex)
            {
                return new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        internal XdsRegistryResponse raiseRegister(XdsSubmissionSet SubmissionSet, XdsRequestInfo Info)
        {
            try
            {
                FeatureCheck.Registry();
                if (this.RegisterReceived != null)
                    return this.RegisterReceived(SubmissionSet, Info);
                else
                    throw new Exception("No handler for RegisterReceived request");
            }
            catch (Exception ex)
            {
                return new XdsRegistryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        internal XdsRegistryResponse raiseUpdate(XdsSubmissionSet SubmissionSet, XdsRequestInfo Info)
        {
            try
            {
                FeatureCheck.Registry();
                if (this.UpdateReceived != null)
                    return this.UpdateReceived(SubmissionSet, Info);
                else
                    throw new Exception("No handler for UpdateReceived request");
            }
            catch (Exception ex)
            {
                return new XdsRegistryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }

        /// <summary>
        /// The handler does not receive the incoming RemoveObjectsRequest itself but the object
        /// getDeleteRequest builds from it. An exception thrown during that conversion is caught
        /// and returned like any handler error.
        /// </summary>
        internal XdsRegistryResponse raiseDelete(XdsObjects.XML_InnerObjects.RemoveObjectsRequest Request, XdsRequestInfo Info)
        {
            try
            {
                FeatureCheck.Registry();
                if (this.DeleteReceived != null)
                    return this.DeleteReceived(Request.getDeleteRequest(), Info);
                else
                    throw new Exception("No handler for DeleteReceived request");
            }
            catch (Exception ex)
            {
                return new XdsRegistryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
            }
        }


        public XdsSoapServer()
        {
            // The server is created only here, so Listen and UnListenAll depend on this
            // constructor having run. The same WebServiceServer instance serves every address
            // later passed to Listen.
            this.server = new WebServiceServer(this, new XdsDomain());
        }

        public void Listen(string Address)
        {
            // Each call hands another address to the one WebServiceServer, and the second argument
            // is always false from this class.
            this.server.Listen(Address, false);
        }

        public void UnListenAll()
        {
            // This only delegates to the server. Event subscriptions are not touched here, so
            // attached handlers remain in place after the call.
            this.server.UnListenAll();
        }
    }
}
