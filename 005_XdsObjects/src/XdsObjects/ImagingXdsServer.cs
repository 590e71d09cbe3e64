/*
 * Public face of an imaging retrieve service. Listen and UnListenAll pass through to an
 * InternalImagingServer made in the constructor, and that server calls back into
 * InvokeImagingRequestReceived for each request it receives. Callers subscribe to
 * ImageRequestReceived to build the XdsRetrieveResponse that is sent back. Attach a handler before
 * requests arrive, because a request with no handler gets an error response.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.Collections.Generic;
using XdsObjects;
using XdsObjects.XML_InnerObjects;
using System.Threading;
using System.ServiceModel.Configuration;


namespace XdsObjects
{
    public class XdsImagingServer
    {
        internal InternalImagingServer ic;

        public XdsImagingServer()
        {
            ic = new InternalImagingServer(this);            
        }

        public void Listen(string Address)
        {
            ic.Server_Listen(Address, true);
        }

        public void UnListenAll()
        {
            ic.Server_UnListenAll();
        }
        

        /// <summary>
        /// This never throws. A missing handler, or any exception from a handler, becomes an error
        /// response with XDSRepositoryError. If several handlers are attached, the delegate call
        /// returns only the last handler's result.
        /// </summary>
        internal XdsRetrieveResponse InvokeImagingRequestReceived(XdsImagingRetrieveRequest request, XdsRequestInfo rInfo)
        {
            XdsRetrieveResponse retVal = null;

            try
            {
                if (ImagingRequestReceived == null)
                    throw new Exception("No handler for RetrieveImagingDocumentSet request");
                retVal = ImagingRequestReceived(request, rInfo);
                return retVal;
            }
            catch (Exception ex)
            {
                retVal = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
            }
            return retVal;
        }

        private ImagingRetrieveHandler ImagingRequestReceived;
        public event ImagingRetrieveHandler ImageRequestReceived
        {
            add
            {
                ImagingRetrieveHandler oldHandler;
                ImagingRetrieveHandler apt;

                do
                {
                    oldHandler = ImagingRequestReceived;
                    // Stores the combined delegate only if the field still holds oldHandler. If
                    // another thread changed it in between, CompareExchange returns that other
                    // value and the loop retries, so concurrent adds and removes are not lost.
                    apt = (ImagingRetrieveHandler)Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<ImagingRetrieveHandler>(ref ImagingRequestReceived, apt, oldHandler) != oldHandler);
            }
            remove
            {
                ImagingRetrieveHandler oldHandler;
                ImagingRetrieveHandler apt;

                do
                {
                    oldHandler = ImagingRequestReceived;
                    // Uses the same retry loop as add. Removing a handler that is not attached
                    // leaves the list unchanged.
                    apt = (ImagingRetrieveHandler)Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<ImagingRetrieveHandler>(ref ImagingRequestReceived, apt, oldHandler) != oldHandler);
            }
        }
    }
}
