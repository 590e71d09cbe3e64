/*
 * A custom WCF transport: MyChannelFactory creates client duplex channels, and MyChannelListener
 * hands out input channels on the service side. The factory constructor copies the message
 * encoding element from the binding parameters into the shared MyTransportBindingElement, and
 * OnCreateChannel later builds each channel's encoder from it, so the constructor must run first.
 * The listener allows one open input channel at a time. An auto-reset event is consumed by each
 * accept and set again when that channel closes.
 */
#region

using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

#endregion

namespace XdsObjects.Internal
{
    public class MyChannelFactory : ChannelFactoryBase<IDuplexChannel>
    {
        /// <summary>
        /// Holds the binding element whose encoder field the constructor fills and OnCreateChannel
        /// reads.
        /// </summary>
        private readonly MyTransportBindingElement _bindingElement;

        public MyTransportBindingElement Binding
        {
            get { return _bindingElement; }
        }

        public MyChannelFactory(MyTransportBindingElement binding, BindingContext context)
        {
            _bindingElement = binding;
            // Each matching element overwrites binding.encoder, so if several are present the last
            // one wins. The write goes to the passed-in binding element, so other holders of that
            // element see the same encoder.
            foreach (object o in context.BindingParameters)
            {
                if (o is MessageEncodingBindingElement)
                {
                    binding.encoder = o as MessageEncodingBindingElement;
                }
            }
        }

        protected override IDuplexChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            var channel = new MyDuplexChannel(this, address);
            // A fresh encoder factory is made per channel, which requires encoder to have been set
            // before any channel is created.
            MessageEncoderFactory factory = _bindingElement.encoder.CreateMessageEncoderFactory();
            channel.encoder = factory.Encoder;
            return channel;
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            // Completes the open that OnBeginOpen started, by ending the MyAsyncResult it
            // returned.
            MyAsyncResult.End(result);
        }

        protected override void OnOpen(TimeSpan timeout)
        {
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return new MyAsyncResult(callback, state);
        }
    }

    public class MyChannelListener : ChannelListenerBase<IInputChannel>, IChannelListener<IDuplexChannel>
    {
        private readonly MyTransportBindingElement _bindingElement;
        /// <summary>
        /// The most recently accepted channel. It is replaced on each accept.
        /// </summary>
        private volatile MyInputChannel _channel;
        private Uri _uri;

        public MyTransportBindingElement Binding
        {
            get { return _bindingElement; }
        }

        /// <summary>
        /// Starts signaled so the first accept goes straight through. Because the event is
        /// auto-reset, that wait clears it, and a second accept blocks until the first channel
        /// closes.
        /// </summary>
        private System.Threading.AutoResetEvent _ready = new System.Threading.AutoResetEvent(true);

        public MyChannelListener(MyTransportBindingElement binding, BindingContext context)
        {
            _bindingElement = binding;
            // Combines the base and relative listen addresses from the binding context into the
            // listener's Uri.
            _uri = new Uri(context.ListenUriBaseAddress, context.ListenUriRelativeAddress);
        }

        /// <summary>
        /// Detaches itself first so it runs once per channel. Set then releases exactly one waiting
        /// accept.
        /// </summary>
        private void OnChannelClosed(object sender, EventArgs e)
        {
            ((IInputChannel) sender).Closed -= new EventHandler(OnChannelClosed);
            _ready.Set();
        }

        protected override IInputChannel OnAcceptChannel(TimeSpan timeout)
        {
            // If the previous channel does not close within the timeout, the accept fails with
            // TimeoutException and hands out no channel.
            if (!_ready.WaitOne(timeout))
            {
                throw new TimeoutException();
            }

            _channel = new MyInputChannel(this);

            // Subscribing before returning means the close of this channel will re-arm _ready.
            _channel.Closed += new EventHandler(OnChannelClosed);
            return _channel;
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // No waiting happens here. The blocking wait is deferred to OnEndAcceptChannel.
            return new MyAsyncResult(callback, state);
        }

        protected override IInputChannel OnEndAcceptChannel(IAsyncResult result)
        {
            MyAsyncResult.End(result as MyAsyncResult);
            // The synchronous accept runs inside the End call with DefaultOpenTimeout, not the
            // timeout given to the begin call, so a caller can block here.
            return OnAcceptChannel(DefaultOpenTimeout);
        }

        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        protected override bool OnEndWaitForChannel(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        protected override bool OnWaitForChannel(TimeSpan timeout)
        {
            throw new NotImplementedException();
        }

        public override Uri Uri
        {
            get { return _uri; }
        }

        protected override void OnAbort()
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        protected override void OnClose(TimeSpan timeout)
        {
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        protected override void OnOpen(TimeSpan timeout)
        {
        }

        public IDuplexChannel AcceptChannel(TimeSpan timeout)
        {
            throw new NotImplementedException();
        }

        IDuplexChannel IChannelListener<IDuplexChannel>.AcceptChannel()
        {
            throw new NotImplementedException();
        }

        public IDuplexChannel EndAcceptChannel(IAsyncResult result)
        {
            throw new NotImplementedException();
        }
    }
}
