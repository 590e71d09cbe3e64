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
		private readonly XdsDomain domain;

		private readonly WebServiceEndpoint webServiceEndpoint;

		private readonly ServicePoint servicePoint;

		internal SubscribeResponse Subscribe(Subscribe request)
		{
			g.b();
			Message message = l.a<Subscribe>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
			Message reply = GetChannel().SubscriptionRequest(message);
			return l.a<SubscribeResponse>(reply, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
		}

		internal UnsubscribeResponse Unsubscribe(Unsubscribe request)
		{
			g.b();
			Message message = l.a<Unsubscribe>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
			Endpoint.Address = new EndpointAddress(request.SubscriptionId, new AddressHeader[0]);
			Endpoint.Behaviors.Add(new ClientViaBehavior(webServiceEndpoint.Uri));
			Message reply = GetChannel().UnsubscriptionRequest(message);
			return l.a<UnsubscribeResponse>(reply, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
		}

		internal void Notify(Notify request)
		{
			g.b();
			Message message = l.a<Notify>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", domain);
			GetChannel().NotifyRequest(message);
		}

		internal y CreatePullPoint(x request)
		{
			g.b();
			Message message = l.a<x>(webServiceEndpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointRequest", domain);
			Message reply = GetChannel().CreatePullPointRequest(message);
			return l.a<y>(reply, "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse", domain);
		}

		public WebServicesClient(WebServiceEndpoint endpoint, bool secure, XdsDomain domain) : base(endpoint, secure, domain)
		{
			servicePoint = ServicePointManager.FindServicePoint(endpoint.Uri);
			servicePoint.Expect100Continue = false;
			this.domain = domain;
			webServiceEndpoint = endpoint;
		}

		internal IWebServices GetChannel()
		{
			SecurityToken securityToken = domain.e();
			if (securityToken == null)
			{
				return Channel;
			}
			ChannelFactory.Credentials.SupportInteractive = false;
			ChannelFactoryOperations.ConfigureChannelFactory<IWebServices>(ChannelFactory);
			return ChannelFactory.CreateChannelWithIssuedToken(securityToken);
		}

		internal AdhocQueryResponse RegistryStoredQuery(AdhocQueryRequest request)
		{
			g.b();
			Message message = l.a<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
			Message reply = GetChannel().RegistryStoredQuery(message);
			return l.a<AdhocQueryResponse>(reply, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
		}

		internal AdhocQueryResponse MultiPatientStoredQuery(AdhocQueryRequest request)
		{
			g.b();
			Message message = l.a<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2009:MultiPatientStoredQuery", domain);
			Message reply = GetChannel().MultiPatientStoredQuery(message);
			return l.a<AdhocQueryResponse>(reply, "urn:ihe:iti:2009:MultiPatientStoredQueryResponse", domain);
		}

		internal RegistryResponse RegisterDocumentSet(SubmitObjectsRequest request)
		{
			g.k();
			Message message = l.a<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
			Message reply = GetChannel().RegisterDocumentSet(message);
			return l.a<RegistryResponse>(reply, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
		}

		internal RegistryResponse RegisterOnDemandDocumentEntry(SubmitObjectsRequest request)
		{
			g.k();
			Message message = l.a<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", domain);
			Message reply = GetChannel().RegisterOnDemandDocumentEntry(message);
			return l.a<RegistryResponse>(reply, "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", domain);
		}

		internal RegistryResponse UpdateDocumentSet(SubmitObjectsRequest request)
		{
			g.b();
			Message message = l.a<SubmitObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
			Message reply = GetChannel().UpdateDocumentSet(message);
			return l.a<RegistryResponse>(reply, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
		}

		internal RegistryResponse DeleteDocumentSet(RemoveObjectsRequest request)
		{
			g.b();
			Message message = l.a<RemoveObjectsRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
			Message reply = GetChannel().DeleteDocumentSet(message);
			return l.a<RegistryResponse>(reply, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
		}

		internal RegistryResponse ProvideAndRegisterDocumentSet(ProvideAndRegisterDocumentSetRequest request)
		{
			g.i();
			Message message = l.a<ProvideAndRegisterDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
			Message reply = GetChannel().ProvideAndRegisterDocumentSet(message);
			return l.a<RegistryResponse>(reply, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
		}

		internal RetrieveDocumentSetResponse RetrieveDocumentSet(RetrieveDocumentSetRequest request)
		{
			g.b();
			Message message = l.a<RetrieveDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
			Message reply = GetChannel().RetrieveDocumentSet(message);
			return l.a<RetrieveDocumentSetResponse>(reply, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
		}

		internal PRPA_IN201310UV02 PatientIdentifierQuery(PRPA_IN201309UV02 request)
		{
			g.a();
			Message message = l.a<PRPA_IN201309UV02>(webServiceEndpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
			Message reply = GetChannel().PRPA_IN201309UV02(message);
			return l.a<PRPA_IN201310UV02>(reply, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
		}

		internal void PatientIdentityFeed(PRPA_IN201301UV02 request)
		{
			g.a();
			Message message = l.a<PRPA_IN201301UV02>(webServiceEndpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201301UV02", domain);
			GetChannel().PRPA_IN201301UV02(message);
		}

		internal RetrieveDocumentSetResponse RetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
		{
			g.f();
			Message message = l.a<RetrieveImagingDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
			Message reply = GetChannel().RetrieveImagingDocumentSet(message);
			return l.a<RetrieveDocumentSetResponse>(reply, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
		}

		internal RetrieveDocumentSetResponse CrossGatewayRetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
		{
			g.f();
			Message message = l.a<RetrieveImagingDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", domain);
			Message reply = GetChannel().CrossGatewayRetrieveImagingDocumentSet(message);
			return l.a<RetrieveDocumentSetResponse>(reply, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", domain);
		}

		internal AdhocQueryResponse CrossGatewayQuery(AdhocQueryRequest request)
		{
			g.j();
			Message message = l.a<AdhocQueryRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
			Message reply = GetChannel().CrossGatewayQuery(message);
			return l.a<AdhocQueryResponse>(reply, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
		}

		internal RetrieveDocumentSetResponse CrossGatewayRetrieve(RetrieveDocumentSetRequest request)
		{
			g.j();
			Message message = l.a<RetrieveDocumentSetRequest>(webServiceEndpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
			Message reply = GetChannel().CrossGatewayRetrieve(message);
			return l.a<RetrieveDocumentSetResponse>(reply, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
		}
	}
}
