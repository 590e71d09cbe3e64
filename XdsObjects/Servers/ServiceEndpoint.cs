using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using ValreTix.Security.Enums;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Hosts a server object (the one WCF singleton of every contract the library serves) on one or
    /// more addresses, and packs / unpacks the messages of its operations.
    /// The servers derive from it: WebServiceServer (XdsSoapServer, XdsMtomServer) and
    /// InternalImagingServer (XdsImagingServer).
    /// </summary>
    /// <typeparam name="T">the service contract served</typeparam>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false,
                     AddressFilterMode = AddressFilterMode.Any)]
    internal class ServiceEndpoint<T> where T : class
    {
        #region Member Declarations

        /// <summary>
        /// The service hosts opened by this server, by address
        /// </summary>
        private readonly Dictionary<string, ServiceHost> _hosts = new Dictionary<string, ServiceHost>();

        #endregion
        #region Listen

        /// <summary>
        /// Listen on an address with the library's binding for it (SOAP 1.2 / WS-Addressing 1.0;
        /// MTOM or text encoding; http or https after the scheme of the address).
        /// </summary>
        /// <param name="Address">the address to listen on</param>
        /// <param name="Mtom">true for MTOM message encoding (repository, imaging), false for text</param>
        internal void Listen(string Address, bool Mtom)
        {
            Listen(Address, GetListenBinding(Address, Mtom), null);
        }

        /// <summary>
        /// Listen on an address with the binding given
        /// </summary>
        /// <param name="Address">the address to listen on</param>
        /// <param name="Binding">the binding of the endpoint</param>
        /// <param name="Setup">called with the service host before it is opened (credentials, behaviours...)</param>
        internal void Listen(string Address, Binding Binding, Action<ServiceHost> Setup)
        {
            if (Address == null)
                throw new ArgumentNullException("Address");
            if (Binding == null)
                throw new ArgumentNullException("Binding");

            Uri uri = new Uri(Address);

            lock (_hosts)
            {
                if (_hosts.ContainsKey(Address))
                    throw new InvalidOperationException("The server is already listening on " + Address);

                ServiceHost host = new ServiceHost(this);
                try
                {
                    ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(T), Binding, uri);

                    // Offer the service description on the same address
                    ServiceMetadataBehavior metadata = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
                    if (metadata == null)
                    {
                        metadata = new ServiceMetadataBehavior();
                        host.Description.Behaviors.Add(metadata);
                    }
                    if (uri.Scheme == Uri.UriSchemeHttps)
                    {
                        metadata.HttpsGetEnabled = true;
                        metadata.HttpsGetUrl = uri;
                    }
                    else if (uri.Scheme == Uri.UriSchemeHttp)
                    {
                        metadata.HttpGetEnabled = true;
                        metadata.HttpGetUrl = uri;
                    }

                    // One server object serves every request, whatever the WS-Addressing To says
                    ServiceBehaviorAttribute behaviour = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
                    if (behaviour == null)
                    {
                        behaviour = new ServiceBehaviorAttribute();
                        host.Description.Behaviors.Add(behaviour);
                    }
                    behaviour.InstanceContextMode = InstanceContextMode.Single;
                    behaviour.ConcurrencyMode = ConcurrencyMode.Multiple;
                    behaviour.UseSynchronizationContext = false;
                    behaviour.AddressFilterMode = AddressFilterMode.Any;

                    if (Setup != null)
                        Setup(host);

                    host.Open();

                    // Mono ignores AddressFilterMode: the contract's endpoints are told to take every To themselves
                    foreach (ChannelDispatcher channels in host.ChannelDispatchers)
                        foreach (EndpointDispatcher dispatcher in channels.Endpoints)
                            if (dispatcher.ContractName == endpoint.Contract.Name && dispatcher.ContractNamespace == endpoint.Contract.Namespace)
                                dispatcher.AddressFilter = new MatchAllMessageFilter();
                }
                catch
                {
                    host.Abort();
                    throw;
                }

                _hosts.Add(Address, host);
            }

            XdsGlobal.Log(LogLevel.Information, "Listening for " + typeof(T).Name + " on " + Address);
        }

        /// <summary>
        /// Stop listening on every address this server listens on
        /// </summary>
        internal void UnListenAll()
        {
            List<KeyValuePair<string, ServiceHost>> hosts;
            lock (_hosts)
            {
                hosts = new List<KeyValuePair<string, ServiceHost>>(_hosts);
                _hosts.Clear();
            }

            foreach (KeyValuePair<string, ServiceHost> host in hosts)
            {
                try
                {
                    host.Value.Close();
                }
                catch (Exception ex)
                {
                    XdsGlobal.Log(LogLevel.Warnings, "Closing the listener on " + host.Key + " failed: " + ex.Message);
                    host.Value.Abort();
                }
                XdsGlobal.Log(LogLevel.Information, "Stopped listening on " + host.Key);
            }
        }

        /// <summary>
        /// The binding a server listens with.
        /// The binding helper makes it after XdsGlobal.HttpProvider; where the transport of that provider
        /// cannot receive requests and send replies (the library's own transport is a client transport),
        /// the framework's HTTP transport listens instead.
        /// </summary>
        private static Binding GetListenBinding(string Address, bool Mtom)
        {
            Binding binding = Utilities.GetBinding(Mtom, new WebServiceEndpoint(Address));
            if (!CanReply(binding))
            {
                XdsGlobal.Log(LogLevel.Information, "The HTTP provider " + XdsGlobal.HttpProvider + " has no listener: the server on " + Address + " uses the framework's HTTP transport");
                binding = Utilities.GetBinding(Mtom, new WebServiceEndpoint(Address, HttpProvider.Windows));
            }
            return WithServerMtomEncoding(binding);
        }

        /// <summary>
        /// Over the framework's HTTP transport, an MTOM endpoint reads and writes through the server MTOM encoding,
        /// which reads the MTOM every client sends (Mono's own MTOM encoder cannot read what a Mono client sends)
        /// and announces its whole MIME header in the HTTP Content-Type of the replies.
        /// </summary>
        private static Binding WithServerMtomEncoding(Binding binding)
        {
            CustomBinding custom = binding as CustomBinding;
            if (custom == null || custom.Elements.Find<HttpTransportBindingElement>() == null)
                return binding;

            for (int i = 0; i < custom.Elements.Count; i++)
            {
                MtomMessageEncodingBindingElement mtom = custom.Elements[i] as MtomMessageEncodingBindingElement;
                if (mtom != null)
                    custom.Elements[i] = new Internal.ServerMtomEncodingBindingElement(mtom);
            }
            return custom;
        }

        private static bool CanReply(Binding binding)
        {
            return binding.CanBuildChannelListener<IReplyChannel>() ||
                   binding.CanBuildChannelListener<IReplySessionChannel>() ||
                   binding.CanBuildChannelListener<IDuplexChannel>() ||
                   binding.CanBuildChannelListener<IDuplexSessionChannel>();
        }

        #endregion
        #region Messages

        /// <summary>
        /// Pack a response body into the reply message of an operation
        /// </summary>
        internal Message Serialize<TBody>(WebServiceEndpoint Endpoint, System.ServiceModel.Description.ServiceEndpoint ServiceEndpoint, TBody Body, string Action, XdsDomain Domain)
        {
            return Packaging.ToMessage(Endpoint, ServiceEndpoint, Body, Action, Domain);
        }

        /// <summary>
        /// Read the body of a request message
        /// </summary>
        internal TBody Deserialize<TBody>(Message Request, string Action, XdsDomain Domain)
        {
            return Packaging.FromMessage<TBody>(Request, Action, Domain);
        }

        #endregion
    }
}
