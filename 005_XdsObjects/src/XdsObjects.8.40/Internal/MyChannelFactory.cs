/*
 * Creates duplex channels for the custom transport. The constructor picks the message encoding
 * element out of the binding parameters and stores it on the shared transport binding element.
 * Each channel created later gets its own encoder, built from that stored element. Opening does no
 * work.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

using o = System.Object;

namespace XdsObjects.Internal
{
    public class MyChannelFactory : ChannelFactoryBase<IDuplexChannel>
    {
        readonly MyTransportBindingElement binding;

        public MyTransportBindingElement Binding
        {
            get { return binding; }
        }

        public MyChannelFactory(MyTransportBindingElement binding, BindingContext context)
        {
            this.binding = binding;
            // Every binding parameter is scanned. If several are encoding elements, the last one
            // wins. If none is, the binding element keeps whatever encoder it already held, and
            // OnCreateChannel needs that value to be non-null.
            foreach (o parameter in context.BindingParameters)
                if (parameter is MessageEncodingBindingElement)
                    binding.encoder = parameter as MessageEncodingBindingElement;
        }
        protected override IDuplexChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            MyDuplexChannel channel = new MyDuplexChannel(this, address);
            // A new encoder factory is built for each channel from the encoder chosen in the
            // constructor.
            MessageEncoderFactory factory = this.binding.encoder.CreateMessageEncoderFactory();
            channel.encoder = factory.Encoder;
            return channel;
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            CompletedAsyncResult.End(result);
        }
        protected override void OnOpen(TimeSpan timeout)
        {

        }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, o state)
        {
            return new CompletedAsyncResult(callback, state);
        }
    }
}
