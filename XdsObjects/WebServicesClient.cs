/*
 * Sends the library's IHE, HL7 v3 and WS-Notification requests over a WCF channel, with one method
 * per operation. Each method runs a LicenseGuard check, wraps the request object into a Message
 * with Packaging.ToMessage and a SOAP action string, and sends it on the channel returned by
 * GetChannel. Where a reply is expected, Packaging.FromMessage turns it back into a typed
 * response. GetChannel chooses between the client's cached channel and a new one carrying the
 * domain's STS token. The domain and the library's endpoint object are kept from construction and
 * passed to every packaging call.
 */
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using XdsObjects.BaseClasses;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
	internal class WebServicesClient : WebServiceClientBase<IWebServices>
	{
		/// <summary>
		/// Supplies the binding through the base constructor and the STS token in GetChannel, and
		/// is passed to every Packaging call.
		/// </summary>
		private readonly XdsDomain domain;

		/// <summary>
		/// The library's own endpoint description, kept beside ClientBase's WCF Endpoint; its Uri
		/// selects the service point and is the ClientVia target in Unsubscribe.
		/// </summary>
		private readonly WebServiceEndpoint webServiceEndpoint;

		/// <summary>
		/// The ServicePoint that ServicePointManager shares for the endpoint URI, held after its
		/// Expect100Continue setting is changed.
		/// </summary>
		private readonly ServicePoint servicePoint;

		/// <summary>
		/// The reply is unpacked with the same SubscribeRequest action string that the request was
		/// packaged with.
		/// </summary>
		internal SubscribeResponse Subscribe(Subscribe request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<Subscribe>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
			Message reply = GetChannel().SubscriptionRequest(message);
			return Packaging.FromMessage<SubscribeResponse>(reply, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
		}

		internal UnsubscribeResponse Unsubscribe(Unsubscribe request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<Unsubscribe>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
			// Sets the WCF endpoint address to the subscription id, while ClientVia keeps the
			// transport sending to webServiceEndpoint.Uri, so the logical and physical targets
			// differ; both changes stay on Endpoint for any later call on this client.
			Endpoint.Address = new EndpointAddress(request.SubscriptionId, new AddressHeader[0]);
			Endpoint.Behaviors.Add(new ClientVia(webServiceEndpoint.Uri));
			Message reply = GetChannel().UnsubscriptionRequest(message);
			return Packaging.FromMessage<UnsubscribeResponse>(reply, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
		}

		/// <summary>
		/// No reply is unpacked here; the channel call's result is discarded.
		/// </summary>
		internal void Notify(Notify request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<Notify>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", domain);
			GetChannel().NotifyRequest(message);
		}

		internal CreatePullPointResponse CreatePullPoint(CreatePullPoint request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<CreatePullPoint>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", domain);
			Message reply = GetChannel().CreatePullPointRequest(message);
			// The reply is read with a separate Response action, unlike Subscribe, which reuses
			// its request action.
			return Packaging.FromMessage<CreatePullPointResponse>(reply, "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse", domain);
		}

		/// <summary>
		/// The base constructor has already built the binding and adjusted credentials before this
		/// body runs.
		/// </summary>
		public WebServicesClient(WebServiceEndpoint endpoint, bool secure, XdsDomain domain) : base(endpoint, secure, domain)
		{
			servicePoint = ServicePointManager.FindServicePoint(endpoint.Uri);
			// Turns off the Expect: 100-continue handshake, so request bodies are sent without
			// waiting for the server's interim response; this applies to every request through
			// this shared service point, not only this client.
			servicePoint.Expect100Continue = false;
			this.domain = domain;
			webServiceEndpoint = endpoint;
		}

		/// <summary>
		/// Called once per operation, so the domain is asked for an STS token on every request.
		/// </summary>
		internal IWebServices GetChannel()
		{
			SecurityToken securityToken = domain.GetStsToken();
			if (securityToken == null)
			{
				// With no token, the channel that ClientBase creates and keeps is reused across
				// calls.
				return Channel;
			}
			// With a token, a new channel bound to that token is created on each call.
			return GetChannelWithIssuedToken(securityToken);
		}

		// apart from GetChannel: Mono lacks ChannelFactory<T>.CreateChannelWithIssuedToken, and a method naming it fails as a whole
		private IWebServices GetChannelWithIssuedToken(SecurityToken securityToken)
		{
			// Stops WCF from prompting the user interactively for credentials while the
			// token-bearing channel is created.
			ChannelFactory.Credentials.SupportInteractive = false;
			return ChannelFactory.CreateChannelWithIssuedToken(securityToken);
		}

		internal AdhocQueryResponse RegistryStoredQuery(AdhocQueryRequest request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
			Message reply = GetChannel().RegistryStoredQuery(message);
			return Packaging.FromMessage<AdhocQueryResponse>(reply, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
		}

		internal AdhocQueryResponse MultiPatientStoredQuery(AdhocQueryRequest request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2009:MultiPatientStoredQuery", domain);
			Message reply = GetChannel().MultiPatientStoredQuery(message);
			// The reply action carries a Response suffix, whereas RegistryStoredQuery unpacks with
			// its request action.
			return Packaging.FromMessage<AdhocQueryResponse>(reply, "urn:ihe:iti:2009:MultiPatientStoredQueryResponse", domain);
		}

		internal RegistryResponse RegisterDocumentSet(SubmitObjectsRequest request)
		{
			// Registration is gated by the repository licence check, while UpdateDocumentSet and
			// DeleteDocumentSet use the stored-query-client check.
			LicenseGuard.CheckRepository();
			Message message = Packaging.ToMessage<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
			Message reply = GetChannel().RegisterDocumentSet(message);
			return Packaging.FromMessage<RegistryResponse>(reply, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
		}

		internal RegistryResponse RegisterOnDemandDocumentEntry(SubmitObjectsRequest request)
		{
			LicenseGuard.CheckRepository();
			Message message = Packaging.ToMessage<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", domain);
			Message reply = GetChannel().RegisterOnDemandDocumentEntry(message);
			// The reply action differs from the request action, so the two strings must be kept in
			// step separately.
			return Packaging.FromMessage<RegistryResponse>(reply, "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", domain);
		}

		internal RegistryResponse UpdateDocumentSet(SubmitObjectsRequest request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
			Message reply = GetChannel().UpdateDocumentSet(message);
			return Packaging.FromMessage<RegistryResponse>(reply, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
		}

		internal RegistryResponse DeleteDocumentSet(RemoveObjectsRequest request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<RemoveObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
			Message reply = GetChannel().DeleteDocumentSet(message);
			return Packaging.FromMessage<RegistryResponse>(reply, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
		}

		internal RegistryResponse ProvideAndRegisterDocumentSet(ProvideAndRegisterDocumentSetRequest request)
		{
			// Only this operation uses the source licence check.
			LicenseGuard.CheckSource();
			Message message = Packaging.ToMessage<ProvideAndRegisterDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
			Message reply = GetChannel().ProvideAndRegisterDocumentSet(message);
			return Packaging.FromMessage<RegistryResponse>(reply, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
		}

		internal RetrieveDocumentSetResponse RetrieveDocumentSet(RetrieveDocumentSetRequest request)
		{
			LicenseGuard.CheckStoredQueryClient();
			Message message = Packaging.ToMessage<RetrieveDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
			Message reply = GetChannel().RetrieveDocumentSet(message);
			return Packaging.FromMessage<RetrieveDocumentSetResponse>(reply, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
		}

		/// <summary>
		/// Sends an HL7 v3 PRPA_IN201309UV02 query and returns a PRPA_IN201310UV02 reply, unpacked
		/// with the request's action string.
		/// </summary>
		internal PRPA_IN201310UV02 PatientIdentifierQuery(PRPA_IN201309UV02 request)
		{
			LicenseGuard.CheckPixClient();
			Message message = Packaging.ToMessage<PRPA_IN201309UV02>(webServiceEndpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
			Message reply = GetChannel().PRPA_IN201309UV02(message);
			return Packaging.FromMessage<PRPA_IN201310UV02>(reply, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
		}

		/// <summary>
		/// A feed with no typed reply; whatever the channel returns is not unpacked.
		/// </summary>
		internal void PatientIdentityFeed(PRPA_IN201301UV02 request)
		{
			LicenseGuard.CheckPixClient();
			Message message = Packaging.ToMessage<PRPA_IN201301UV02>(webServiceEndpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201301UV02", domain);
			GetChannel().PRPA_IN201301UV02(message);
		}

		/// <summary>
		/// The result uses the same RetrieveDocumentSetResponse type as the plain document
		/// retrieve.
		/// </summary>
		internal RetrieveDocumentSetResponse RetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
		{
			LicenseGuard.CheckImageConsumer();
			Message message = Packaging.ToMessage<RetrieveImagingDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
			Message reply = GetChannel().RetrieveImagingDocumentSet(message);
			return Packaging.FromMessage<RetrieveDocumentSetResponse>(reply, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
		}

		internal RetrieveDocumentSetResponse CrossGatewayRetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
		{
			LicenseGuard.CheckImageConsumer();
			Message message = Packaging.ToMessage<RetrieveImagingDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", domain);
			Message reply = GetChannel().CrossGatewayRetrieveImagingDocumentSet(message);
			// As with the other cross-gateway imaging call, the reply is read with a Response
			// action that differs from the request action.
			return Packaging.FromMessage<RetrieveDocumentSetResponse>(reply, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", domain);
		}

		internal AdhocQueryResponse CrossGatewayQuery(AdhocQueryRequest request)
		{
			// Both cross-gateway operations share the gateway licence check.
			LicenseGuard.CheckGateway();
			Message message = Packaging.ToMessage<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
			Message reply = GetChannel().CrossGatewayQuery(message);
			return Packaging.FromMessage<AdhocQueryResponse>(reply, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
		}

		internal RetrieveDocumentSetResponse CrossGatewayRetrieve(RetrieveDocumentSetRequest request)
		{
			LicenseGuard.CheckGateway();
			Message message = Packaging.ToMessage<RetrieveDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
			Message reply = GetChannel().CrossGatewayRetrieve(message);
			return Packaging.FromMessage<RetrieveDocumentSetResponse>(reply, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
		}
	}
}
