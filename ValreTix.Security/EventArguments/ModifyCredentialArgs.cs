/*
 * Exposes a ClientCredentials object in a public field so a handler can adjust it.
 */
using System.ServiceModel.Description;

namespace ValreTix.Security.EventArguments
{
    public class ModifyCredentialArgs
    {
        public ClientCredentials Credentials;
    }
}
