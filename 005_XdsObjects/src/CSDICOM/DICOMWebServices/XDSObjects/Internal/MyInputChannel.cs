/*
 * Acts as a WCF input channel that produces its message in memory instead of reading one from a
 * transport. Receive writes a fixed XML fragment into a MemoryStream and wraps it in a SOAP 1.2
 * message. TryReceive and the BeginTryReceive/EndTryReceive pair both route to Receive and always
 * report success. Open and Close do nothing, while the other receive, wait, abort and asynchronous
 * open/close members throw NotSupportedException, so callers must use the synchronous lifecycle
 * and the try-receive paths.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.IO;

namespace XdsObjects.Internal
{
    public class MyInputChannel : ChannelBase, IInputChannel
    {
        private readonly MyTransportBindingElement bindingElement;
        /// <summary>
        /// The listener is handed to ChannelBase as this channel's manager, and its Binding is kept
        /// in bindingElement.
        /// </summary>
        public MyInputChannel(MyChannelListener listener)
            : base(listener)
        {
            this.bindingElement = listener.Binding;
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
            // No work starts here: the result only holds the callback and state until
            // EndTryReceive completes it.
            IAsyncResult result = new MyAsyncResult(callback, state);
            
            return result;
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
            // The result is completed first, and then the message is built synchronously; the
            // timeout argument has no effect on it.
            MyAsyncResult.Complete(result as MyAsyncResult);
            message = Receive(DefaultOpenTimeout);
            return true;
        }
        public bool EndWaitForMessage(IAsyncResult result)
        {
            throw new NotSupportedException();
        }
        public EndpointAddress LocalAddress
        {
            get { throw new NotSupportedException(); }
        }
        public Message Receive(TimeSpan timeout)
        {
            return Receive();
        }
        public Message Receive()
        {
            string work = @"<root1>Robin</root1>"; 
            MemoryStream rStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(rStream);
            sw.Write(work);
            // StreamWriter buffers its output, so without Flush the stream would still be empty
            // when it is rewound and read.
            sw.Flush();
            rStream.Position = 0;
            // The stream becomes the message body and is not disposed here.
            Message request = Message.CreateMessage(MessageVersion.Soap12, "http://tempuri.org/IMyServer/GetNewDataResponse", rStream);

            return request;
        }
        public bool TryReceive(TimeSpan timeout, out Message message)
        {
            message = Receive(timeout);
            // The result is always true, so callers never see a timeout.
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
