/*
 * Hosts a web service endpoint that passes incoming retrieve, cross-gateway retrieve and
 * provide-and-register requests to subscribed delegates, and defines object-reference types for
 * lists of UUIDs. The constructor builds the inherited Server, and Listen and UnListenAll pass
 * straight through to it. Each internal handler-event method runs a license check and then calls
 * the subscribed handler. Any exception, including a missing subscriber, becomes an error response
 * instead of reaching the caller. XdsObjectRef pairs a UUID with a home community id, and
 * XdsObjectRefList adds string-based Add overloads and conversions to string and Guid lists.
 */
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Xml.Serialization;

namespace XdsObjects
{
    public class XdsMtomServer : XdsObjects.XdsBaseServer
    {
        /// <summary>
        /// Backing delegates for the three events below; each stays null while nothing is
        /// subscribed, which the handler-event methods treat as an error.
        /// </summary>
        private RetrieveHandler RetrieveRequestHandler;
        private RetrieveHandler CrossGatewayRetrieveHandler;
        private RegisterDocumentSetHandler ProvideAndRegisterRequestHandler;
		/// <summary>
		/// The accessors use a compare-and-swap loop rather than a lock: they combine with the
		/// value read, and if CompareExchange shows another thread changed the field in the
		/// meantime, they retry with that newer value so no concurrent subscription is lost.
		/// </summary>
		public event RetrieveHandler RetrieveRequestReceived
		{
			add
			{
				RetrieveHandler val = this.RetrieveRequestHandler;
                RetrieveHandler val2;
				do
				{
					val2 = val;
					RetrieveHandler value2 = (RetrieveHandler)Delegate.Combine(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.RetrieveRequestHandler, value2, val2);
				}
				while (val != val2);
			}
			// Delegate.Remove yields null once the last subscriber is removed, putting the event
			// back into the no-handler state.
			remove
			{
				RetrieveHandler val = this.RetrieveRequestHandler;
				RetrieveHandler val2;
				do
				{
					val2 = val;
					RetrieveHandler value2 = (RetrieveHandler)Delegate.Remove(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.RetrieveRequestHandler, value2, val2);
				}
				while (val != val2);
			}
		}
		/// <summary>
		/// Same lock-free subscription pattern as RetrieveRequestReceived, on the cross-gateway
		/// backing field.
		/// </summary>
		public event RetrieveHandler CrossGatewayRetrieveReceived
		{
			add
			{
				RetrieveHandler val = this.CrossGatewayRetrieveHandler;
				RetrieveHandler val2;
				do
				{
					val2 = val;
					RetrieveHandler value2 = (RetrieveHandler)Delegate.Combine(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.CrossGatewayRetrieveHandler, value2, val2);
				}
				while (val != val2);
			}
			remove
			{
				RetrieveHandler val = this.CrossGatewayRetrieveHandler;
				RetrieveHandler val2;
				do
				{
					val2 = val;
					RetrieveHandler value2 = (RetrieveHandler)Delegate.Remove(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.CrossGatewayRetrieveHandler, value2, val2);
				}
				while (val != val2);
			}
		}
		/// <summary>
		/// Same lock-free subscription pattern, on the provide-and-register backing field.
		/// </summary>
		public event RegisterDocumentSetHandler ProvideAndRegisterRequestReceived
		{
			add
			{
				RegisterDocumentSetHandler val = this.ProvideAndRegisterRequestHandler;
				RegisterDocumentSetHandler val2;
				do
				{
					val2 = val;
					RegisterDocumentSetHandler value2 = (RegisterDocumentSetHandler)Delegate.Combine(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.ProvideAndRegisterRequestHandler, value2, val2);
				}
				while (val != val2);
			}
			remove
			{
				RegisterDocumentSetHandler val = this.ProvideAndRegisterRequestHandler;
				RegisterDocumentSetHandler val2;
				do
				{
					val2 = val;
					RegisterDocumentSetHandler value2 = (RegisterDocumentSetHandler)Delegate.Remove(val2, value);
					val = System.Threading.Interlocked.CompareExchange(ref this.ProvideAndRegisterRequestHandler, value2, val2);
				}
				while (val != val2);
			}
		}
        /// <summary>
        /// Passes itself to the WebServiceServer, which is stored in the Server member inherited
        /// from XdsBaseServer.
        /// </summary>
        public XdsMtomServer()
        {
            Server = new WebServiceServer(this, new XdsDomain());
        }

        public void Listen(string Address)
        {
            Server.Listen(Address, true);
        }

        public void UnListenAll()
        {
            Server.UnListenAll();
        }

        /// <summary>
        /// The license check and the null check both run inside the try, so their failures come
        /// back as an XdsRetrieveResponse carrying XDSRepositoryError. With several subscribers,
        /// invoking the delegate returns only the last subscriber's result.
        /// </summary>
        internal XdsRetrieveResponse RetrieveHandlerEvent(XdsRetrieveRequest r, XdsRequestInfo i)
        {
            XdsRetrieveResponse Response;
            try
            {
                LicenseGuard.CheckRetrieveServer();
                if (RetrieveRequestHandler == null)
                {
                    throw new Exception("No handler for RetrieveRequestReceived request");
                }
                else
                {
                    Response = RetrieveRequestHandler(r, i);
                }
            }
            catch (Exception ex)
            {
                Response = new XdsRetrieveResponse(ex, XdsErrorCode.XDSRepositoryError);
            }
            return Response;
        }


        /// <summary>
        /// Mirrors RetrieveHandlerEvent but checks the gateway license and uses the cross-gateway
        /// handler; errors are still reported with XDSRepositoryError.
        /// </summary>
        internal XdsRetrieveResponse CrossGatewayRetrieveHandlerEvent(XdsRetrieveRequest r, XdsRequestInfo i)
        {
            XdsRetrieveResponse Response;
            try
            {
                LicenseGuard.CheckGateway();
                if (CrossGatewayRetrieveHandler == null)
                {
                    throw new Exception("No handler for CrossGatewayRetrieveReceived request");
                }
                else
                {
                    Response = CrossGatewayRetrieveHandler(r, i);
                }
            }
            catch (Exception ex)
            {
                Response = new XdsRetrieveResponse(ex, XdsErrorCode.XDSRepositoryError);
            }
            return Response;
        }

        internal XdsRegistryResponse ProvideAndRegisterHandlerEvent(XdsSubmissionSet s, XdsRequestInfo i)
        {
            XdsRegistryResponse Response;
            try
            {
                LicenseGuard.CheckProvideAndRegisterServer();
                if (ProvideAndRegisterRequestHandler == null)
                {
                    throw new Exception("No handler for ProvideAndRegisterRequestReceived request");
                }
                else
                {
                    Response = ProvideAndRegisterRequestHandler(s, i);
                }
            }
            catch (Exception ex)
            {
                // The error response is built as an XdsQueryResponse and returned through the
                // XdsRegistryResponse result type.
                Response = new XdsQueryResponse(ex, XdsErrorCode.XDSRepositoryError);
            }
            return Response;
        }

    }

    /// <summary>
    /// Plain holder for a UUID and an optional home community id.
    /// </summary>
    public class XdsObjectRef
    {
        string _UUID;
        string _HomeCommunityID;
        public XdsObjectRef()
        {

        }
        public XdsObjectRef(string Uuid, string HomeCommunityID)
        {
            this.UUID = Uuid;
            this.HomeCommunityID = HomeCommunityID;
        }
        /// <summary>
        /// HomeCommunityID stays null with this constructor.
        /// </summary>
        public XdsObjectRef(string Uuid)
        {
            this.UUID = Uuid;
        }
        public string UUID
        {
            get { return _UUID; }
            set { _UUID = value; }
        }
        public string HomeCommunityID
        {
            get { return _HomeCommunityID; }
            set { _HomeCommunityID = value; }
        }

        /// <summary>
        /// Copies UUID to id and HomeCommunityID to home as they are, nulls included.
        /// </summary>
        internal ObjectRef AsObjectRef()
        {
            return new ObjectRef()
            {
                id = this.UUID,
                home = this.HomeCommunityID
            };
        }
    }

    public class XdsObjectRefList : List<XdsObjectRef>
    {

        public void Add(string UUID)
        {
            base.Add(new XdsObjectRef(UUID));
        }

        /// <summary>
        /// Each string becomes a reference with no home community; a null List throws when the
        /// foreach begins.
        /// </summary>
        public void Add(IEnumerable<string> List)
        {
            foreach (string S in List)
            {
                base.Add(new XdsObjectRef(S));
            }

        }

        /// <summary>
        /// Returns a list of upper-case string representations of the UUIDs
        /// </summary>
        public List<string> StringList()
        {
            List<string> L = new List<string>();
            foreach(XdsObjectRef R in this)
            {
                // A null UUID makes ToUpper throw here, whereas GuidList skips null or empty
                // entries.
                L.Add(R.UUID.ToUpper());
            }
            return L;
        }


        /// <summary>
        /// Only UUIDs that start with "urn:uuid:" in exactly that case are converted. A value such
        /// as "urn:uuid:" followed by a GUID yields that GUID, while a bare GUID without the prefix
        /// is skipped. If the text left after the prefix is not a valid GUID, the Guid constructor
        /// throws.
        /// </summary>
        public List<Guid> GuidList()
        {
            List<Guid> L = new List<Guid>();
            foreach (XdsObjectRef R in this)
            {
                if (!string.IsNullOrEmpty(R.UUID))
                {
                    if (R.UUID.StartsWith("urn:uuid:"))
                    {
                        L.Add(new Guid(R.UUID.Replace("urn:uuid:", "")));
                    }
                }
            }
            return L;
        }

    }
}
