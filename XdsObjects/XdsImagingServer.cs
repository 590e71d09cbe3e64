/*
 * Serves imaging document-set retrieve requests over a message endpoint. InternalImagingServer
 * takes each raw message, deserializes it into an XdsImagingRetrieveRequest and passes it to its
 * owning XdsImagingServer, then serializes the reply under the response action of the operation
 * called. XdsImagingServer starts and stops listening, checks the licence, and forwards each
 * request to the handlers subscribed to its event. Failures become XdsRetrieveResponse errors at
 * both levels, so callers get a response message instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Description;
// using XdsObjects.Interfaces;  (a namespace that stands nowhere; nothing of it is used)
using XdsObjects.BaseClasses;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Both interface operations share the same request action and Domain for deserializing, and
    /// differ only in the response action they serialize with.
    /// </summary>
    internal class InternalImagingServer : ServiceEndpoint<IImagingInterface>,IImagingInterface
    {
        XdsImagingServer parent;
        XdsDomain _Domain;
        public XdsDomain Domain
        {
            get { return _Domain; }
            set { _Domain = value; }
        }

        public InternalImagingServer(XdsImagingServer Parent)
        {
            Domain = new XdsDomain();
            // Both operations call parent.Invoke, so parent must be set before any request is
            // handled.
            parent=Parent;
            Domain = new XdsDomain();
            // InternalChecks.Initialize(): LicenseGuard loads the licence at its first check (Invoke), and has no start of its own
        }
      

        #region IImagingInterface Members

        public Message CrossGatewayRetrieveImagingDocumentSet(Message request)
        {
           XML_InnerObjects.RetrieveDocumentSetResponse response;
            XdsRequestInfo info = new XdsRequestInfo(request);
           try
           {
               // Invoke catches its own exceptions, so this catch mostly sees failures in
               // deserializing the message or in converting the result, which are reported as
               // GeneralException.
               XdsImagingRetrieveRequest receivedRequest = new XdsImagingRetrieveRequest(Deserialize<XML_InnerObjects.RetrieveImagingDocumentSetRequest>(request, "urn:ihe:rad:xdsi-b:2009:RetrieveImagingDocumentSetRequest", Domain));
               response = parent.Invoke(receivedRequest, info).ToRetrieveDocumentSetResponse();
           }
           catch (Exception ex)
           {
               XdsRetrieveResponse errorResponse = new XdsRetrieveResponse(ex,Enums.XdsErrorCode.GeneralException);
               response = errorResponse.ToRetrieveDocumentSetResponse();
           }
            // The cross-gateway reply uses its own response action, although the request is read
            // with the plain imaging request action.
            return Serialize<XML_InnerObjects.RetrieveDocumentSetResponse>(null, null, response, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", Domain);

        }

        public Message RetrieveImagingDocumentSet(Message request)
        {
            XML_InnerObjects.RetrieveDocumentSetResponse response;
            XdsRequestInfo info = new XdsRequestInfo(request);
            try
            {
                XdsImagingRetrieveRequest receivedRequest = new XdsImagingRetrieveRequest(Deserialize<XML_InnerObjects.RetrieveImagingDocumentSetRequest>(request, "urn:ihe:rad:xdsi-b:2009:RetrieveImagingDocumentSetRequest", Domain));
                response = parent.Invoke(receivedRequest, info).ToRetrieveDocumentSetResponse();
            }
            catch (Exception ex)
            {
                XdsRetrieveResponse errorResponse = new XdsRetrieveResponse(ex,Enums.XdsErrorCode.GeneralException);
                response = errorResponse.ToRetrieveDocumentSetResponse();
            }
            // The same response type is sent under the ITI retrieve response action.
            return Serialize<XML_InnerObjects.RetrieveDocumentSetResponse>(null, null, response, "urn:ihe:iti:2007:RetrieveDocumentSetResponse", Domain);
        }
        #endregion
    }
    /// <summary>
    /// Represents a general purpose Xds Imaging Server
    /// </summary>
    public class XdsImagingServer
    {

        /// <summary>
        /// Created in the constructor, so Listen and UnListenAll work on this single endpoint for
        /// the whole life of the server.
        /// </summary>
        internal InternalImagingServer ii;
        public XdsImagingServer()
        {
            ii = new InternalImagingServer(this);
        }
        /// <summary>
        /// Instructs the current instance to start listening request on the specified address
        /// </summary>
        /// <param name="Address">The target address</param>
        public void Listen(string Address) {
          
            ii.Listen(Address,true);
            
        }
        /// <summary>
        /// Instructs the current instance to stop listening request on all open endpoints
        /// </summary>
        public void UnListenAll()
        {
           ii.UnListenAll();
        }


        /// <summary>
        /// The licence check comes first, so a licence failure, like a missing handler, comes back
        /// as an XDSRepositoryError response rather than an exception. With several subscribers,
        /// all of them run and the last one's return value is used.
        /// </summary>
        internal XdsRetrieveResponse Invoke(XdsImagingRetrieveRequest Request, XdsRequestInfo RequestInfo)
        {
            try
            {
                LicenseGuard.CheckImageSource();
                if (_RetrieveImagingDocumentSetHandler!=null)
                    return _RetrieveImagingDocumentSetHandler(Request, RequestInfo);
                throw new Exception("No handler for RetrieveImagingDocumentSet request");
            }
            catch (Exception exc)
            {
                return new XdsRetrieveResponse(exc, XdsErrorCode.XDSRepositoryError);
            }
        }
        /// <summary>
        /// Backing delegate for ImageRequestReceived; it is null while nobody is subscribed.
        /// </summary>
        ImagingRetrieveHandler _RetrieveImagingDocumentSetHandler;

        /// <summary>
        /// Event managing request of imaging retrieve objects.
        /// </summary>
        public event ImagingRetrieveHandler ImageRequestReceived {
            // A lock-free add: if another thread changes the field between the read and
            // CompareExchange, the exchange returns that newer value, which differs from
            // originalHandler, so the loop combines again from it. For example, with handler A
            // stored and another thread adding B meanwhile, the retry builds A+B+value instead of
            // losing B.
            add
            {
                ImagingRetrieveHandler testHandler, newHandler, originalHandler;
                testHandler = _RetrieveImagingDocumentSetHandler;
                do
                {
                    originalHandler = testHandler;
                    newHandler = (ImagingRetrieveHandler)Delegate.Combine(originalHandler, value);
                    testHandler = System.Threading.Interlocked.CompareExchange(ref _RetrieveImagingDocumentSetHandler, newHandler, originalHandler);
                } while (testHandler != originalHandler);
            }
            // Mirrors add. Removing a handler that was never subscribed leaves the delegate as it
            // is, and removing the last one makes it null, so Invoke then reports that no handler
            // exists.
            remove
            {
                ImagingRetrieveHandler testHandler, newHandler, originalHandler;
                testHandler = _RetrieveImagingDocumentSetHandler;
                do
                {
                    originalHandler = testHandler;
                    newHandler = (ImagingRetrieveHandler)Delegate.Remove(originalHandler, value);
                    testHandler = System.Threading.Interlocked.CompareExchange(ref _RetrieveImagingDocumentSetHandler, newHandler, originalHandler);
                } while (testHandler != originalHandler);
            }
        }
    }
}
