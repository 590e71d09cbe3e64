/*
 * Wraps one WCF contract with a method per transaction: notification subscribe, unsubscribe,
 * notify and pull point, registry stored queries, document registration, update and delete,
 * provide-and-register, retrieval, HL7 patient query and identity feed, imaging retrieval, and
 * cross-gateway query and retrieve. Each method first calls a member of g, then passes the stored
 * endpoint, the client's Endpoint, the request, a SOAP action string and the domain to l.a to get
 * a Message. That Message is sent through GetChannel. Two-way calls pass the reply, an action
 * string and the domain to l.a<T> for the typed response.
 */
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Microsoft.IdentityModel.Protocols.WSTrust;
using XdsObjects;
using XdsObjects.BaseClasses;
using XdsObjects.XML_InnerObjects;
using Message = System.ServiceModel.Channels.Message;

internal class WebServicesClient : XdsClientBase<IWebServices>
{
    /// <summary>
    /// Kept for message building, reply reading and the token lookup in GetChannel; the base
    /// constructor uses the domain only while constructing.
    /// </summary>
    private readonly XdsDomain domain;

    /// <summary>
    /// Held separately from the inherited Endpoint, which Unsubscribe rewrites, so its Uri still
    /// names the physical target.
    /// </summary>
    private readonly WebServiceEndpoint endpoint;

    internal SubscribeResponse Subscribe(Subscribe request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
        return l.a<SubscribeResponse>(GetChannel().SubscriptionRequest(message), "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", domain);
    }

    internal UnsubscribeResponse Unsubscribe(Unsubscribe request)
    {
        g.b();
        // The message is built here, before Endpoint.Address is replaced below, so l.a receives
        // the endpoint as it was configured.
        Message message = l.a(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
        // The subscription id becomes the endpoint's logical address, with no address headers.
        Endpoint.Address = new EndpointAddress(request.SubscriptionId, new AddressHeader[0]);
        // ClientViaBehavior sends the transport to endpoint.Uri even though the logical address is
        // now the subscription id.
        Endpoint.Behaviors.Add(new ClientViaBehavior(endpoint.Uri));
        return l.a<UnsubscribeResponse>(GetChannel().UnsubscriptionRequest(message), "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", domain);
    }

    internal void Notify(Notify request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", domain);
        // One-way call: no reply is read and nothing is returned.
        GetChannel().NotifyRequest(message);
    }

    internal y CreatePullPoint(x request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", domain);
        // The reply is read with the response action string, not the request's.
        return l.a<y>(GetChannel().CreatePullPointRequest(message), "http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse", domain);
    }

    public WebServicesClient(WebServiceEndpoint endpoint, bool secured, XdsDomain domain)
        : base(endpoint, secured, domain)
    {
        this.domain = domain;
        this.endpoint = endpoint;
    }

    /// <summary>
    /// Runs on every call, so a token from domain.e() takes effect on the next request without
    /// rebuilding the client.
    /// </summary>
    internal IWebServices GetChannel()
    {
        SecurityToken token = domain.e();
        if (token != null)
        {
            // Turns off interactive credential selection, so the issued token is used without a
            // user prompt.
            ChannelFactory.Credentials.SupportInteractive = false;
            // The WIF extension prepares the factory for issued tokens; it must run before
            // CreateChannelWithIssuedToken.
            ChannelFactory.ConfigureChannelFactory();
            // A new channel carrying the token is created for this call.
            return ChannelFactory.CreateChannelWithIssuedToken(token);
        }
        // No token: the channel that ClientBase creates on first use is reused.
        return Channel;
    }

    internal AdhocQueryResponse RegistryStoredQuery(AdhocQueryRequest request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:RegistryStoredQuery", domain);
        return l.a<AdhocQueryResponse>(GetChannel().RegistryStoredQuery(message), "urn:ihe:iti:2007:RegistryStoredQuery", domain);
    }

    internal AdhocQueryResponse MultiPatientStoredQuery(AdhocQueryRequest request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2009:MultiPatientStoredQuery", domain);
        // The reply is read with the Response action string, unlike RegistryStoredQuery, which
        // reuses the request's.
        return l.a<AdhocQueryResponse>(GetChannel().MultiPatientStoredQuery(message), "urn:ihe:iti:2009:MultiPatientStoredQueryResponse", domain);
    }

    internal RegistryResponse RegisterDocumentSet(SubmitObjectsRequest request)
    {
        // Both registration calls use g.k, unlike the g.b of most other methods.
        g.k();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
        return l.a<RegistryResponse>(GetChannel().RegisterDocumentSet(message), "urn:ihe:iti:2007:RegisterDocumentSet-b", domain);
    }

    internal RegistryResponse RegisterOnDemandDocumentEntry(SubmitObjectsRequest request)
    {
        g.k();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", domain);
        // Reply action string differs from the request's.
        return l.a<RegistryResponse>(GetChannel().RegisterOnDemandDocumentEntry(message), "urn:ihe:iti:2010:RegisterOnDemandDocumentResponse", domain);
    }

    internal RegistryResponse UpdateDocumentSet(SubmitObjectsRequest request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2010:UpdateDocumentSet", domain);
        return l.a<RegistryResponse>(GetChannel().UpdateDocumentSet(message), "urn:ihe:iti:2010:UpdateDocumentSet", domain);
    }

    internal RegistryResponse DeleteDocumentSet(RemoveObjectsRequest request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2010:DeleteDocumentSet", domain);
        return l.a<RegistryResponse>(GetChannel().DeleteDocumentSet(message), "urn:ihe:iti:2010:DeleteDocumentSet", domain);
    }

    internal RegistryResponse ProvideAndRegisterDocumentSet(ProvideAndRegisterDocumentSetRequest request)
    {
        // Provide-and-register uses g.i.
        g.i();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
        return l.a<RegistryResponse>(GetChannel().ProvideAndRegisterDocumentSet(message), "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", domain);
    }

    internal RetrieveDocumentSetResponse RetrieveDocumentSet(RetrieveDocumentSetRequest request)
    {
        g.b();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
        return l.a<RetrieveDocumentSetResponse>(GetChannel().RetrieveDocumentSet(message), "urn:ihe:iti:2007:RetrieveDocumentSet", domain);
    }

    internal PRPA_IN201310UV02 PixQuery(PRPA_IN201309UV02 request)
    {
        // Both HL7 methods use g.a.
        g.a();
        Message message = l.a(endpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
        return l.a<PRPA_IN201310UV02>(GetChannel().PRPA_IN201309UV02(message), "urn:hl7-org:v3:PRPA_IN201309UV02", domain);
    }

    internal void PatientIdentityFeed(PRPA_IN201301UV02 request)
    {
        g.a();
        Message message = l.a(endpoint, Endpoint, request, "urn:hl7-org:v3:PRPA_IN201301UV02", domain);
        // One-way like Notify: no reply is read.
        GetChannel().PRPA_IN201301UV02(message);
    }

    internal RetrieveDocumentSetResponse RetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
    {
        // Both imaging retrievals use g.f and return the same response type as
        // RetrieveDocumentSet.
        g.f();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
        return l.a<RetrieveDocumentSetResponse>(GetChannel().RetrieveImagingDocumentSet(message), "urn:ihe:rad:2009:RetrieveImagingDocumentSet", domain);
    }

    internal RetrieveDocumentSetResponse CrossGatewayRetrieveImagingDocumentSet(RetrieveImagingDocumentSetRequest request)
    {
        g.f();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", domain);
        // The reply action string ends in Response, unlike the local imaging retrieve.
        return l.a<RetrieveDocumentSetResponse>(GetChannel().CrossGatewayRetrieveImagingDocumentSet(message), "urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse", domain);
    }

    internal AdhocQueryResponse CrossGatewayQuery(AdhocQueryRequest request)
    {
        // Both cross-gateway calls use g.j.
        g.j();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayQuery", domain);
        return l.a<AdhocQueryResponse>(GetChannel().CrossGatewayQuery(message), "urn:ihe:iti:2007:CrossGatewayQuery", domain);
    }

    internal RetrieveDocumentSetResponse CrossGatewayRetrieve(RetrieveDocumentSetRequest request)
    {
        g.j();
        Message message = l.a(endpoint, Endpoint, request, "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
        return l.a<RetrieveDocumentSetResponse>(GetChannel().CrossGatewayRetrieve(message), "urn:ihe:iti:2007:CrossGatewayRetrieve", domain);
    }
}
