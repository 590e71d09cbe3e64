using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace XdsObjects.Internal
{
    /// <summary>
    /// The MTOM message encoding a server listens with over the framework's HTTP transport.
    /// It reads every form of request a client of the library sends to an MTOM endpoint:
    /// MTOM whose MIME header (boundary, start) travels in the HTTP Content-Type, MTOM whose MIME header
    /// travels at the head of the body (the form Mono's MTOM encoder produces: its HTTP Content-Type
    /// has no boundary), and plain SOAP. It writes replies as MTOM with a boundary and root part fixed
    /// per encoder, so that the HTTP Content-Type it announces holds the whole MIME header.
    /// </summary>
    internal class ServerMtomEncodingBindingElement : MessageEncodingBindingElement
    {
        private MessageVersion _messageVersion;
        private readonly XmlDictionaryReaderQuotas _readerQuotas = new XmlDictionaryReaderQuotas();
        private int _maxBufferSize = int.MaxValue;

        /// <summary>
        /// Takes the version, quotas and buffer size of the MTOM encoding it replaces
        /// </summary>
        internal ServerMtomEncodingBindingElement(MtomMessageEncodingBindingElement mtom)
        {
            _messageVersion = mtom.MessageVersion;
            mtom.ReaderQuotas.CopyTo(_readerQuotas);
            _maxBufferSize = mtom.MaxBufferSize;
        }

        private ServerMtomEncodingBindingElement(ServerMtomEncodingBindingElement elementToBeCloned)
            : base(elementToBeCloned)
        {
            _messageVersion = elementToBeCloned._messageVersion;
            elementToBeCloned._readerQuotas.CopyTo(_readerQuotas);
            _maxBufferSize = elementToBeCloned._maxBufferSize;
        }

        public override MessageVersion MessageVersion
        {
            get { return _messageVersion; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _messageVersion = value;
            }
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            MtomMessageEncodingBindingElement mtom = new MtomMessageEncodingBindingElement(_messageVersion, Encoding.UTF8);
            _readerQuotas.CopyTo(mtom.ReaderQuotas);
            mtom.MaxBufferSize = _maxBufferSize;

            TextMessageEncodingBindingElement text = new TextMessageEncodingBindingElement(_messageVersion, Encoding.UTF8);
            _readerQuotas.CopyTo(text.ReaderQuotas);

            return new ServerMtomEncoderFactory(new ServerMtomEncoder(_messageVersion,
                mtom.CreateMessageEncoderFactory().Encoder,
                text.CreateMessageEncoderFactory().Encoder));
        }

        public override BindingElement Clone()
        {
            return new ServerMtomEncodingBindingElement(this);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return context.CanBuildInnerChannelListener<TChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }

        public override T GetProperty<T>(BindingContext context)
        {
            if (typeof(T) == typeof(XmlDictionaryReaderQuotas))
                return (T)(object)_readerQuotas;
            return base.GetProperty<T>(context);
        }
    }

    internal class ServerMtomEncoderFactory : MessageEncoderFactory
    {
        private readonly ServerMtomEncoder _encoder;

        internal ServerMtomEncoderFactory(ServerMtomEncoder encoder)
        {
            _encoder = encoder;
        }

        public override MessageEncoder Encoder
        {
            get { return _encoder; }
        }

        public override MessageVersion MessageVersion
        {
            get { return _encoder.MessageVersion; }
        }
    }

    internal class ServerMtomEncoder : MessageEncoder
    {
        private const string MultipartRelated = "multipart/related";
        private const string XopMediaType = "application/xop+xml";

        private readonly MessageVersion _messageVersion;
        private readonly MessageEncoder _mtom;
        private readonly MessageEncoder _text;
        private readonly string _boundary;
        private readonly string _startId;
        private readonly string _startInfo;
        private readonly string _contentType;

        internal ServerMtomEncoder(MessageVersion messageVersion, MessageEncoder mtom, MessageEncoder text)
        {
            _messageVersion = messageVersion;
            _mtom = mtom;
            _text = text;

            _boundary = "uuid:" + Guid.NewGuid().ToString();
            _startId = "root.message@xdsobjects";
            _startInfo = messageVersion.Envelope == System.ServiceModel.EnvelopeVersion.Soap11 ? "text/xml" : "application/soap+xml";
            _contentType = MultipartRelated + "; type=\"" + XopMediaType + "\"; boundary=\"" + _boundary +
                           "\"; start=\"<" + _startId + ">\"; start-info=\"" + _startInfo + "\"";
        }

        public override string ContentType
        {
            get { return _contentType; }
        }

        public override string MediaType
        {
            get { return MultipartRelated; }
        }

        public override MessageVersion MessageVersion
        {
            get { return _messageVersion; }
        }

        public override bool IsContentTypeSupported(string contentType)
        {
            if (contentType == null)
                return false;
            return IsMultipart(contentType) || _text.IsContentTypeSupported(contentType);
        }

        #region Reading

        public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
        {
            // Own copy of the bytes: the message may be read after the buffer went back to its manager
            byte[] bytes = new byte[buffer.Count];
            Array.Copy(buffer.Array, buffer.Offset, bytes, 0, buffer.Count);
            if (bufferManager != null)
                bufferManager.ReturnBuffer(buffer.Array);

            return ReadMessage(new MemoryStream(bytes), int.MaxValue, contentType);
        }

        public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
        {
            if (contentType == null || IsMultipart(contentType))
            {
                // Without a boundary in the HTTP Content-Type the MIME header heads the body: the MTOM reader reads it there
                if (contentType != null && contentType.IndexOf("boundary", StringComparison.OrdinalIgnoreCase) < 0)
                    contentType = null;
                return _mtom.ReadMessage(stream, maxSizeOfHeaders, contentType);
            }
            return _text.ReadMessage(stream, maxSizeOfHeaders, contentType);
        }

        private static bool IsMultipart(string contentType)
        {
            return contentType.TrimStart().StartsWith(MultipartRelated, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
        #region Writing

        public override void WriteMessage(Message message, Stream stream)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            if (stream == null)
                throw new ArgumentNullException("stream");

            XmlDictionaryWriter writer = XmlDictionaryWriter.CreateMtomWriter(stream, new UTF8Encoding(false), int.MaxValue,
                _startInfo, _boundary, _startId, false, false);
            message.WriteMessage(writer);
            writer.Flush();
        }

        public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
        {
            MemoryStream stream = new MemoryStream();
            WriteMessage(message, stream);

            int length = (int)stream.Length;
            if (length > maxMessageSize)
                throw new InvalidOperationException("The message (" + length + " bytes) is larger than the maximum message size (" + maxMessageSize + " bytes)");

            byte[] buffer = bufferManager.TakeBuffer(messageOffset + length);
            Array.Copy(stream.GetBuffer(), 0, buffer, messageOffset, length);
            return new ArraySegment<byte>(buffer, messageOffset, length);
        }

        #endregion
    }
}
