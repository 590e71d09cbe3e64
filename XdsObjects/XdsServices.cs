using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Policy;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Xml;
using ValreTix.Security.Enums;
using XdsObjects;
using Saml2SecurityToken = System.IdentityModel.Tokens.Saml2SecurityToken;
using Saml2Assertion = System.IdentityModel.Tokens.Saml2Assertion;
using Saml2NameIdentifier = System.IdentityModel.Tokens.Saml2NameIdentifier;

namespace XdsObjects
{
#if XDS_MERGE_DUP // CustomServiceCredentials, CustomSecurityTokenManager are built from XdsObjects/CustomServiceCredentials.cs; Saml11SecurityTokenAuthenticator, CustomSerializer are SamlTokenAuthenticator, SamlTokenSerializer (XdsObjects/SamlTokenAuthenticator.cs, XdsObjects/SamlTokenSerializer.cs)
    internal class CustomServiceCredentials : System.ServiceModel.Description.ServiceCredentials
    {
        #region overrides
        protected override System.ServiceModel.Description.ServiceCredentials CloneCore()
        {
            return new CustomServiceCredentials();
        }

        public override SecurityTokenManager CreateSecurityTokenManager()
        {
            return new CustomSecurityTokenManager(this);
        }
        #endregion
    }

    internal class CustomSecurityTokenManager : System.ServiceModel.Security.ServiceCredentialsSecurityTokenManager
    {
        public CustomSecurityTokenManager(System.ServiceModel.Description.ServiceCredentials servicecredentials)
            : base(new CustomServiceCredentials())
        {}

        public override SecurityTokenAuthenticator CreateSecurityTokenAuthenticator(SecurityTokenRequirement tokenRequirement, out SecurityTokenResolver outOfBandTokenResolver)
        {
            outOfBandTokenResolver = null;
            return new Saml11SecurityTokenAuthenticator();
        }
        public override SecurityTokenSerializer CreateSecurityTokenSerializer(SecurityTokenVersion version)
        {
            return new CustomSerializer();
        }
    }

    internal class Saml11SecurityTokenAuthenticator : SecurityTokenAuthenticator
    {
        protected override bool CanValidateTokenCore(SecurityToken token)
        {
            return true;
        }
        protected override ReadOnlyCollection<IAuthorizationPolicy> ValidateTokenCore(SecurityToken token)
        {
            var samlToken = token as Saml2SecurityToken;

            VerifySamlAssertion(samlToken);

            var x = new List<IAuthorizationPolicy>();

            return x.AsReadOnly();
        }

        private bool VerifySamlAssertion(Saml2SecurityToken samlToken)
        {
            return true;
        }
    }

    internal class CustomSerializer : System.ServiceModel.Security.WSSecurityTokenSerializer
    {
        // assertion
        protected override SecurityToken ReadTokenCore(XmlReader reader, SecurityTokenResolver tokenResolver)
        {
            try
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                var node = doc.ReadNode(reader);

                var token = new Saml2SecurityToken(new Saml2Assertion(AssertionDecoder(node)));
                return token;
            }
            catch (Exception e)
            {
                XdsObjects.XdsGlobal.Log("Error reading Token - " + e.Message);
                throw;
            }
        }
        private Saml2NameIdentifier AssertionDecoder(XmlNode assertionNode)
        {
            var issuerNode = GetNode(assertionNode, "Issuer");
            var formatAttribute = GetAttribute(issuerNode, "Format");
            var nameID = new Saml2NameIdentifier(issuerNode.InnerText, new Uri(formatAttribute.Value));
            return nameID;
        }
        private XmlNode GetNode(XmlNode parent, string name)
        {
            return GetNode(parent, name, "urn:oasis:names:tc:SAML:2.0:assertion");
        }
        private XmlAttribute GetAttribute(XmlNode parent, string name)
        {
            var formatAttribute = parent.Attributes[name];
            if (formatAttribute == null)
                throw new System.ServiceModel.Security.MessageSecurityException(String.Format("Missing attribute {0} on element {1}", name, parent.Name));
            return formatAttribute;
        }

        public XmlNode GetNode(XmlNode parent, string name, string uri)
        {
            var token = parent[name, uri];
            if (token == null)
                throw new System.ServiceModel.Security.MessageSecurityException("XML element " + name + " could not be found");
            return token;
        }
    }
#endif

    #region constraint attributes, service host
    /// <summary>
    /// Creates, hosts and closes the WCF services of the given contract type
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single,
  ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
  UseSynchronizationContext = false)]
    internal class XdsServices<T>
    {
        #region variables
        /// <summary>
        /// Dictionary of created & managed services
        /// </summary>
        static Dictionary<string, System.ServiceModel.ServiceHost> services;
        #endregion

        /// <summary>
        /// create a new service and metadata endpoint
        /// </summary>
        public void CreateVisionXdsService(string routing, bool logging)
        {
            CreateVisionXdsService(routing, logging, XdsGlobal.HttpProvider);
        }

        /// <summary>
        /// create a new service and metadata endpoint
        /// </summary>
        public void CreateVisionXdsService(string routing, bool logging, HttpProvider provider)
        {
            // create the binding
            var binding = Utilities.GetBinding(logging, new WebServiceEndpoint(routing, provider));

            CreateVisionXdsService(routing, binding, null);
        }
        public void CreateVisionXdsService(string routing, System.ServiceModel.Channels.Binding binding,
            Action<System.ServiceModel.ServiceHost> xdsHostRef = null)
        {
            // build the service
            var host = new System.ServiceModel.ServiceHost(this);
            lock (services)
            {
                services.Add(routing, host);
            }

            var httpHost = routing.ToLower().StartsWith("https");

            // create the endpoint
            host.AddServiceEndpoint(typeof(T), binding, routing);

            // offer wsdl
            var metadata = new System.ServiceModel.Description.ServiceMetadataBehavior();
            if (httpHost)
            {
                metadata.HttpsGetEnabled = true;
                metadata.HttpsGetUrl = new Uri(routing);
            }
            else
            {
                metadata.HttpGetEnabled = true;
                metadata.HttpGetUrl = new Uri(routing);
            }
            host.Description.Behaviors.Add(metadata);

            foreach (var item in host.Description.Behaviors)
            {
                if (item is System.ServiceModel.ServiceBehaviorAttribute)
                {
                    (item as System.ServiceModel.ServiceBehaviorAttribute).AddressFilterMode = System.ServiceModel.AddressFilterMode.Any;
                    (item as System.ServiceModel.ServiceBehaviorAttribute).InstanceContextMode = System.ServiceModel.InstanceContextMode.Single;
                }
            }

            if (XdsGlobal.HttpProvider == HttpProvider.VisionService)
            {
                host.Description.Behaviors.Remove<System.ServiceModel.Description.ServiceCredentials>();
                host.Description.Behaviors.Add(new CustomServiceCredentials());
            }
            else
            {
                ConfigureServiceHost(host);
            }

            // add message interceptor
            host.Description.Behaviors.Add(new XdsBehaviorEndpointAttribute());
            
            if (xdsHostRef != null)
                xdsHostRef(host);

            host.Open();
        }

        // apart from CreateVisionXdsService: Mono's ServiceCredentials lacks UseIdentityConfiguration, and a method naming it fails as a whole
        private static void ConfigureServiceHost(System.ServiceModel.ServiceHost host)
        {
            host.Credentials.UseIdentityConfiguration = true;
        }

        internal void CloseXdsServices()
        {
            lock (services)
            {
                foreach (var value in services.Values)
                    value.Close();
                services.Clear();
            }
        }

        static XdsServices()
        {
            services = new Dictionary<string, System.ServiceModel.ServiceHost>();
        }
    }

    #endregion

    #region endpoint behaviors

    /// <summary>
    /// service behavior which adds the message inspector to every endpoint
    /// </summary>
    internal class XdsBehaviorEndpointAttribute : System.ServiceModel.Description.IServiceBehavior
    {
        #region interface

        public void Validate(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<System.ServiceModel.Description.ServiceEndpoint> endpoints,
            System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceDescription serviceDescription,
            System.ServiceModel.ServiceHostBase serviceHostBase)
        {
            foreach (var endpointDispatcher in
              serviceHostBase.ChannelDispatchers.Cast<System.ServiceModel.Dispatcher.ChannelDispatcher>().SelectMany(channelDispatcher => channelDispatcher.Endpoints))
            {
                endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new XdsMessageInspector());
            }
        }

        #endregion
    }

    #endregion
}
