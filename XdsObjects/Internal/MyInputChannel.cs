/*
 * Provides a WCF input channel that, on every receive, builds and returns a new SOAP 1.2 message
 * whose body is read from a fixed XML string. Synchronous Receive and TryReceive work. The
 * asynchronous try-receive pair does no work in its Begin call and produces the message in
 * EndTryReceive. Every other receive, wait and asynchronous open/close member throws
 * NotSupportedException. Synchronous Open and Close do nothing beyond ChannelBase's own state
 * changes.
 */
using System;
using System.IO;
using System.ServiceModel.Channels;
namespace XdsObjects.Internal
{
    public class MyInputChannel : ChannelBase, IInputChannel
    {
        private readonly MyTransportBindingElement _bindingElement;

        /// <summary>
        /// The listener becomes the ChannelBase manager, and its binding element is kept in the
        /// field.
        /// </summary>
        public MyInputChannel(MyChannelListener listener)
            : base(listener)
        {
            _bindingElement = listener.Binding;
        }

        public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public IAsyncResult BeginReceive(AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // Nothing is received here; the message is only built later, when EndTryReceive calls
            // Receive.
            return new MyAsyncResult(callback, state);
        }

        public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public Message EndReceive(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public bool EndTryReceive(IAsyncResult result, out Message message)
        {
            var myar = result as MyAsyncResult;
            MyAsyncResult.End(myar);
            // The timeout passed here has no effect, because Receive(TimeSpan) ignores its
            // argument. The method then reports success on every call.
            message = this.Receive(this.DefaultOpenTimeout);
            return true;
        }

        public bool EndWaitForMessage(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public System.ServiceModel.EndpointAddress LocalAddress
        {
            get { throw new NotSupportedException(); }
        }

        public Message Receive(TimeSpan timeout)
        {
            return Receive();
        }

        public Message Receive()
        {
            string xmlFullString = "<root1>Robin</root1>"; ;


            // The writer is flushed and the stream rewound so that Message.CreateMessage reads the
            // XML from its start. Without the reset it would read from the end and see no content.
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            sw.Write(xmlFullString);
            sw.Flush();
            ms.Position = 0;

            // The action URI labels the message as a GetNewData response.
            var msg = Message.CreateMessage(MessageVersion.Soap12, "http://tempuri.org/IMyServer/GetNewDataResponse", ms);
            return msg;

        }

        public bool TryReceive(TimeSpan timeout, out Message message)
        {
            message = this.Receive(timeout);
            // Returns true on every call, so callers never see a timed-out receive.
            return true;

        }

        public bool WaitForMessage(TimeSpan timeout)
        {
            throw new NotSupportedException();
        }

        protected override void OnAbort()
        {
            throw new NotSupportedException();
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Left empty so a synchronous Close completes without error.
        /// </summary>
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


    }
}
