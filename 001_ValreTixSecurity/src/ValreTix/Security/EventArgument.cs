/*
 * Data holders passed to connection and service-setup callbacks. They carry a socket and its
 * stream, client credentials, or binding elements with their endpoint address.
 */
using System.Net.Sockets;
using System.ServiceModel.Channels;
using System.IO;
using System.ServiceModel.Description;
using System.ServiceModel;

namespace ValreTix.Security.EventArguments
{
    public class OnConnectArgs
    {
        /// <summary>
        /// Socket to connect
        /// </summary>
        public Socket Socket { get; set; }

        /// <summary>
        /// Input/Output stream
        /// </summary>
        public Stream Stream { get; set; }
    }

    public class ModifyCredentialArgs
    {
        /// <summary>
        /// This is a public field, so a handler can change the credentials object or assign a
        /// different one.
        /// </summary>
        public ClientCredentials Credentials;
    }

    public class ModifyBindingsArgs
    {
        public BindingElement[] Bindings { get; set; }
        public EndpointAddress Endpoint { get; set; }
    }
}
