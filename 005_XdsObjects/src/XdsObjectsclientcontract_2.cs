using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.IdentityModel.Protocols.WSTrust;
using XdsObjects;
using XdsObjects.BaseClasses;
using XdsObjects.XML_InnerObjects;
using Message = System.ServiceModel.Channels.Message;

internal class WebServicesClient : XdsClientBase<IWebServices>
{
    private readonly XdsDomain domain;

    private readonly WebServiceEndpoint endpoint;

    internal SubscribeResponse Subscribe(Subscribe request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
        return Packaging.FromMessage<SubscribeResponse>(GetChannel().SubscriptionRequest(message), "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
    }

    internal UnsubscribeResponse Unsubscribe(Unsubscribe request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
        Endpoint.Address = new EndpointAddress(request.SubscriptionId, new AddressHeader[0]);
        Endpoint.Behaviors.Add(new ClientVia(endpoint.Uri));
        return Packaging.FromMessage<UnsubscribeResponse>(GetChannel().UnsubscriptionRequest(message), "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
    }

    internal void Notify(Notify request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", domain);
        GetChannel().NotifyRequest(message);
    }

    internal CreatePullPointResponse CreatePullPoint(CreatePullPoint request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", domain);
        return Packaging.FromMessage<CreatePullPointResponse>(GetChannel().CreatePullPointRequest(message), "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse", domain);
    }

    public WebServicesClient(WebServiceEndpoint endpoint, bool secured, XdsDomain domain)
        : base(endpoint, secured, domain)
    {
        this.domain = domain;
        this.endpoint = endpoint;
    }

    internal IWebServices GetChannel()
    {
        SecurityToken token = domain.GetStsToken();
        if (token != null)
            return GetChannelWithIssuedToken(token);
        return Channel;
    }

    // apart from GetChannel: Mono lacks ChannelFactory<T>.CreateChannelWithIssuedToken, and a method naming it fails as a whole
    private IWebServices GetChannelWithIssuedToken(SecurityToken token)
    {
        ChannelFactory.Credentials.SupportInteractive = false;
        return ChannelFactory.CreateChannelWithIssuedToken(token);
    }

    internal AdhocQueryResponse RegistryStoredQuery(AdhocQueryRequest request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
        return Packaging.FromMessage<AdhocQueryResponse>(GetChannel().RegistryStoredQuery(message), "urn:ihe:iti:2007:RegistryStoredQuery", domain);
    }

    internal AdhocQueryResponse MultiPatientStoredQuery(AdhocQueryRequest request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2009:MultiPatientStoredQuery", domain);
        return Packaging.FromMessage<AdhocQueryResponse>(GetChannel().MultiPatientStoredQuery(message), "urn:ihe:iti:2009:MultiPatientStoredQueryResponse", domain);
    }

    internal RegistryResponse RegisterDocumentSet(SubmitObjectsRequest request)
    {
        LicenseGuard.CheckRepository();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
        return Packaging.FromMessage<RegistryResponse>(GetChannel().RegisterDocumentSet(message), "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
    }

    internal RegistryResponse RegisterOnDemandDocumentEntry(SubmitObjectsRequest request)
    {
        LicenseGuard.CheckRepository();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", domain);
        return Packaging.FromMessage<RegistryResponse>(GetChannel().RegisterOnDemandDocumentEntry(message), "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", domain);
    }

    internal RegistryResponse UpdateDocumentSet(SubmitObjectsRequest request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
        return Packaging.FromMessage<RegistryResponse>(GetChannel().UpdateDocumentSet(message), "urn:ihe:iti:2010:UpdateDocumentSet", domain);
    }

    internal RegistryResponse DeleteDocumentSet(RemoveObjectsRequest request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
        return Packaging.FromMessage<RegistryResponse>(GetChannel().DeleteDocumentSet(message), "urn:ihe:iti:2010:DeleteDocumentSet", domain);
    }

    internal RegistryResponse ProvideAndRegisterDocumentSet(ProvideAndRegisterDocumentSetRequest request)
    {
        LicenseGuard.CheckSource();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
        return Packaging.FromMessage<RegistryResponse>(GetChannel().ProvideAndRegisterDocumentSet(message), "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
    }

    internal RetrieveDocumentSetResponse RetrieveDocumentSet(RetrieveDocumentSetRequest request)
    {
        LicenseGuard.CheckStoredQueryClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
        return Packaging.FromMessage<RetrieveDocumentSetResponse>(GetChannel().RetrieveDocumentSet(message), "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
    }

    internal PRPA_IN201310UV02 PixQuery(PRPA_IN201309UV02 request)
    {
        LicenseGuard.CheckPixClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
        return Packaging.FromMessage<PRPA_IN201310UV02>(GetChannel().PRPA_IN201309UV02(message), "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
    }

    internal void PatientIdentityFeed(PRPA_IN201301UV02 request)
    {
        LicenseGuard.CheckPixClient();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201301UV02", domain);
        GetChannel().PRPA_IN201301UV02(message);
    }

    internal RetrieveDocumentSetResponse RetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
    {
        LicenseGuard.CheckImageConsumer();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
        return Packaging.FromMessage<RetrieveDocumentSetResponse>(GetChannel().RetrieveImagingDocumentSet(message), "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
    }

    internal RetrieveDocumentSetResponse CrossGatewayRetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
    {
        LicenseGuard.CheckImageConsumer();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", domain);
        return Packaging.FromMessage<RetrieveDocumentSetResponse>(GetChannel().CrossGatewayRetrieveImagingDocumentSet(message), "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", domain);
    }

    internal AdhocQueryResponse CrossGatewayQuery(AdhocQueryRequest request)
    {
        LicenseGuard.CheckGateway();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
        return Packaging.FromMessage<AdhocQueryResponse>(GetChannel().CrossGatewayQuery(message), "urn:ihe:iti:2007:CrossGatewayQuery", domain);
    }

    internal RetrieveDocumentSetResponse CrossGatewayRetrieve(RetrieveDocumentSetRequest request)
    {
        LicenseGuard.CheckGateway();
        Message message = Packaging.ToMessage(endpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
        return Packaging.FromMessage<RetrieveDocumentSetResponse>(GetChannel().CrossGatewayRetrieve(message), "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
    }
}
