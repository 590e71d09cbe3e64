/*
 * Hosts the instance itself as a single WCF service for contract T, on one or more endpoint
 * addresses. Both shorter open overloads end in the Binding overload, which builds a ServiceHost
 * around this object and records it by endpoint. It then adds the endpoint, publishes metadata
 * over HTTP or HTTPS, chooses credentials, lets the caller adjust the host and opens it. close
 * shuts down every recorded host and empties the record.
 */
using ValreTix.Security.Enums;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace XdsObjects
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class XdsGlobalService<T>
    {
        /// <summary>
        /// Static, so it is shared by every instance with the same T; the lock guards concurrent
        /// open and close calls.
        /// </summary>
        private static Dictionary<string, ServiceHost> hostsStarted = new Dictionary<string, ServiceHost>();

        public void open(string endpoint, bool security)
        {
            this.open(endpoint, security, XdsGlobal.HttpProvider);
        }

        public void open(string endpoint, bool security, HttpProvider httpProvider)
        {
            Binding binding = BindingFactory.GetBinding(security, new WebServiceEndpoint(endpoint, httpProvider));
            this.open(endpoint, binding, null);
        }

        /// <summary>
        /// The optional action runs after all configuration but before Open, so it can still change
        /// the host.
        /// </summary>
        public void open(string endpoint, Binding binding, Action<ServiceHost> action = null)
        {
            ServiceHost host = new ServiceHost(this);
            lock (XdsGlobalService<T>.hostsStarted)
            {
                // Dictionary.Add throws on a repeated key, so an endpoint can be opened again only
                // after close.
                XdsGlobalService<T>.hostsStarted.Add(endpoint, host);
            }
            bool isHttps = endpoint.ToLower().StartsWith("https");
            host.AddServiceEndpoint(typeof(T), binding, endpoint);
            ServiceMetadataBehavior behavior = new ServiceMetadataBehavior();
            if (isHttps) {
                behavior.HttpsGetEnabled = true;
                behavior.HttpsGetUrl = new Uri(endpoint);
            } else {
                behavior.HttpGetEnabled = true;
                behavior.HttpGetUrl = new Uri(endpoint);
            }            
            host.Description.Behaviors.Add(behavior);
            // AddressFilterMode.Any accepts messages whose To address does not exactly match the
            // endpoint address.
            foreach (IServiceBehavior serviceBehavior in host.Description.Behaviors)
            {
                if (serviceBehavior is ServiceBehaviorAttribute)
                {
                    ((ServiceBehaviorAttribute)serviceBehavior).AddressFilterMode = AddressFilterMode.Any;
                    ((ServiceBehaviorAttribute)serviceBehavior).InstanceContextMode = InstanceContextMode.Single;
                }
            }
            // Checks the global XdsGlobal.HttpProvider value when choosing SAML credentials or
            // federated configuration.
            if (XdsGlobal.HttpProvider == HttpProvider.KeepStarted)
            {
                host.Description.Behaviors.Remove<ServiceCredentials>();
                host.Description.Behaviors.Add(new SamlServiceCredentials());
            }
            else
            {
                FederatedServiceCredentials.ConfigureServiceHost(host);
            }
            if (action != null) {
                action(host);
            }
            host.Open();
        }

        internal void close()
        {
            lock (XdsGlobalService<T>.hostsStarted)
            {
                // Closing happens inside the lock, so no host is added while the set is being
                // cleared.
                foreach (ServiceHost value in XdsGlobalService<T>.hostsStarted.Values)
                {
                    value.Close();
                }
                XdsGlobalService<T>.hostsStarted.Clear();
            }
        }
    }
}
