/*
 * Creates a WCF client using the domain's binding for this endpoint and secure flag, then lets the
 * endpoint's security settings adjust the client credentials.
 */
using ValreTix.Security.EventArguments;
using System.ServiceModel;

namespace XdsObjects
{
	internal class WebServiceClientBase<TChannel> : ClientBase<TChannel> where TChannel : class
	{
		internal WebServiceClientBase(WebServiceEndpoint endpoint, bool secure, XdsDomain domain) : base(domain.GetBindingDelegate(secure, endpoint), endpoint)
		{
			ModifyCredentialArgs modifyCredentialArg = new ModifyCredentialArgs()
			{
				Credentials = ClientCredentials
			};
			endpoint.Security?.ModifyCredentials(modifyCredentialArg);
		}
	}
}
