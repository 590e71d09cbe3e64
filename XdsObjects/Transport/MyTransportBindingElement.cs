using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace XdsObjects.Internal
{
    /// <summary>
    /// The library's own HTTP transport (HttpProvider.SolmeRa and its other names).
    /// Clients send through MyChannelFactory / MyDuplexChannel, which speak HTTP over the
    /// stream opened by the endpoint's ValreTix.Security object (plain socket when it has none)
    /// and read the reply, MIME multipart (MTOM) included, with MixedReader.
    /// Servers listen through MyChannelListener / MyInputChannel.
    /// </summary>
    public class MyTransportBindingElement : TransportBindingElement
    {
        /// <summary>
        /// The message encoding of the binding (text or MTOM); the channel factory sets it from the binding context
        /// </summary>
        public MessageEncodingBindingElement encoder;

        private readonly WebServiceEndpoint endpoint;

        /// <summary>
        /// The endpoint this transport connects to
        /// </summary>
        public WebServiceEndpoint Endpoint
        {
            get { return endpoint; }
        }

        public MyTransportBindingElement(WebServiceEndpoint endpoint)
        {
            this.endpoint = endpoint;
        }

        protected MyTransportBindingElement(MyTransportBindingElement elementToBeCloned)
            : base(elementToBeCloned)
        {
            this.endpoint = elementToBeCloned.endpoint;
            this.encoder = elementToBeCloned.encoder;
        }

        public override string Scheme
        {
            get
            {
                if (endpoint != null && endpoint.Uri != null && endpoint.Uri.Scheme == Uri.UriSchemeHttps)
                    return Uri.UriSchemeHttps;
                return Uri.UriSchemeHttp;
            }
        }

        public override BindingElement Clone()
        {
            return new MyTransportBindingElement(this);
        }

        public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IDuplexChannel);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IInputChannel);
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (!CanBuildChannelFactory<TChannel>(context))
                throw new ArgumentException("Unsupported channel type: " + typeof(TChannel).Name);

            UseEncoderOf(context);
            return (IChannelFactory<TChannel>)(object)new MyChannelFactory(this, context);
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            if (!CanBuildChannelListener<TChannel>(context))
                throw new ArgumentException("Unsupported channel type: " + typeof(TChannel).Name);

            UseEncoderOf(context);
            return (IChannelListener<TChannel>)(object)new MyChannelListener(this, context);
        }

        public override T GetProperty<T>(BindingContext context)
        {
            if (typeof(T) == typeof(MessageVersion))
                return (T)(object)(encoder != null ? encoder.MessageVersion : MessageVersion.Soap12WSAddressing10);

            return base.GetProperty<T>(context);
        }

        /// <summary>
        /// Take the message encoding of the binding (the factory also looks in the binding parameters);
        /// a binding without one gets SOAP 1.2 / WS-Addressing 1.0 text
        /// </summary>
        private void UseEncoderOf(BindingContext context)
        {
            MessageEncodingBindingElement found = context.BindingParameters.Find<MessageEncodingBindingElement>();
            if (found == null && context.Binding != null)
                found = context.Binding.Elements.Find<MessageEncodingBindingElement>();
            if (found != null)
                encoder = found;
            else if (encoder == null)
                encoder = new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, System.Text.Encoding.UTF8);
        }
    }
}
