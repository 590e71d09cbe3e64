/*
 * Builds a WCF client from a binding and address derived from a WebServiceEndpoint, then hands
 * ClientCredentials to the endpoint's Security object, if present, to adjust.
 */
using System.ServiceModel;
using ValreTix.Security.EventArguments;
using XdsObjects;

internal class XdsClientBase<TChannel> : ClientBase<TChannel> where TChannel : class
{
    internal XdsClientBase(WebServiceEndpoint endpoint, bool secured, XdsDomain domain)
        : base(domain.a(secured, endpoint), (EndpointAddress)endpoint)
    {
        ModifyCredentialArgs args = new ModifyCredentialArgs { Credentials = ClientCredentials };
        if (endpoint.Security != null)
        {
            endpoint.Security.ModifyCredentials(args);
        }
    }
}
