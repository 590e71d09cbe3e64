/*
 * Hands out one input channel at a time for the custom transport. An AutoResetEvent that starts
 * signalled acts as a single slot. Accepting waits for the slot, creates a new channel and
 * subscribes to its Closed event, and closing that channel frees the slot for the next accept. The
 * asynchronous accept does its real work in the End call. Wait-for-channel, asynchronous open and
 * close, and the duplex-channel accept members all throw NotSupportedException.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Printing;
using System.Threading;

using o = System.Object;

namespace XdsObjects.Internal
{
    public class MyChannelListener : ChannelListenerBase<IInputChannel>, IChannelListener<IDuplexChannel>
    {
        readonly MyTransportBindingElement binding;
        public MyTransportBindingElement Binding
        {
            get { return binding; }
        }
        volatile MyInputChannel inputChannel;
        Uri uri;
        /// <summary>
        /// Starts signalled so the first accept goes through at once. After that it is set again
        /// only when the current channel closes.
        /// </summary>
        AutoResetEvent waiter = new AutoResetEvent(true);
        public MyChannelListener(MyTransportBindingElement binding, BindingContext context)
        {
            this.binding = binding;
            // Joins the context's base address and relative address into the URI that the Uri
            // property reports.
            this.uri = new Uri(context.ListenUriBaseAddress, context.ListenUriRelativeAddress);
        }

        void InputChannel_Closed(object sender, EventArgs e)
        {
            ((IInputChannel)sender).Closed -= new EventHandler(this.InputChannel_Closed);
            this.waiter.Set();
        }

        protected override IInputChannel OnAcceptChannel(TimeSpan timeout)
        {
            // Blocks until the previous channel has closed or the timeout ends. On timeout no
            // channel is created and the slot stays taken.
            if (!waiter.WaitOne(timeout))
                throw new TimeoutException();

            // Only the most recent channel is kept in this field.
            this.inputChannel = new MyInputChannel(this);
            this.inputChannel.Closed += new EventHandler(this.InputChannel_Closed);
            return this.inputChannel;
        }

        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(callback, state);
        }

        protected override IInputChannel OnEndAcceptChannel(IAsyncResult result)
        {
            CompletedAsyncResult.End(result as CompletedAsyncResult);
            // The accept happens here with DefaultOpenTimeout, not the timeout passed to
            // OnBeginAcceptChannel, so EndAcceptChannel can block until the previous channel
            // closes.
            return this.OnAcceptChannel(this.DefaultOpenTimeout);
        }

        protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, o state)
        {
            throw new NotSupportedException();
        }
        protected override bool OnEndWaitForChannel(IAsyncResult result)
        {
            throw new NotSupportedException();
        }
        protected override bool OnWaitForChannel(TimeSpan timeout)
        {
            throw new NotSupportedException();
        }

        public override Uri Uri
        {
            get { return this.uri; }
        }

        protected override void OnAbort()
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, System.AsyncCallback callback, o state)
        {
            throw new NotSupportedException();
        }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, o state)
        {
            throw new NotSupportedException();
        }

        protected override void OnClose(TimeSpan timeout)
        {
        }
        protected override void OnEndClose(IAsyncResult result)
        {
            throw new NotSupportedException();
        }
        protected override void OnEndOpen(IAsyncResult result)
        {
            throw new NotSupportedException();
        }
        protected override void OnOpen(TimeSpan timeout)
        {
        }


        #region IChannelListener<IDuplexChannel> Members

        public IDuplexChannel AcceptChannel(TimeSpan timeout)
        {
            throw new NotSupportedException();
        }

        IDuplexChannel IChannelListener<IDuplexChannel>.AcceptChannel()
        {
            throw new NotSupportedException();
        }

        public IDuplexChannel EndAcceptChannel(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
