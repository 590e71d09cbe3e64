/*
 * Sends SOAP messages as hand-built HTTP/1.1 requests over one socket connection and reads each
 * reply from that same connection. OnOpen connects to the remote endpoint's host and port and
 * builds a writer and a MixedReader over the resulting stream, so Send and TryReceive share it,
 * and a request must be sent before its reply is read. Send encodes the message with the public
 * encoder, writes the request headers, waits for a 100 Continue interim reply and then writes the
 * body. TryReceive wraps the reader in HttpResponseStream, which parses the response headers and
 * passes the encoder only the body, removing chunked framing and, for MTOM, restoring a
 * Content-Type header block.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Generic;
using ValreTix.Security;

namespace XdsObjects.Internal
{
    public class MyDuplexChannel : ChannelBase, IDuplexChannel
    {
        private EndpointAddress _Address;
        /// <summary>
        /// Must be assigned before Send or TryReceive are called. Its runtime type name,
        /// TextMessageEncoder or MtomMessageEncoder, decides how bodies are framed in both
        /// directions.
        /// </summary>
        public MessageEncoder encoder;
        /// <summary>
        /// Set in OnOpen. Send writes request bodies to it directly, after flushing _sw, so header
        /// text and body bytes reach the wire in order.
        /// </summary>
        private Stream _stream;
        private StreamWriter _sw;
        /// <summary>
        /// Reads the response side of the stream that _sw writes to; both are created together in
        /// OnOpen.
        /// </summary>
        private MixedReader _tr;
        private MyChannelFactory _Factory;
        private EndpointAddress _RemoteAddress;


        public MyDuplexChannel(MyChannelFactory Factory, EndpointAddress address)
            : base(Factory)
        {
            _RemoteAddress = address;
            // Address and _RemoteAddress start out as the same endpoint; only Address can be
            // reassigned later.
            Address = address;
            _Factory = Factory;
        }

        ITlsClientSecurity Security
        {
            // Only a WebServiceEndpoint carries a Security object; any other endpoint gives null,
            // and OnOpen then keeps the plain socket stream.
            get
            {
                if (_RemoteAddress is WebServiceEndpoint)
                    return (_RemoteAddress as WebServiceEndpoint).Security;

                return null;
            }
        }

        public EndpointAddress Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        protected override void OnAbort()
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return new AR(callback, state);
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            OnOpen(timeout);
            return new AR(callback, state);
        }

        protected override void OnClose(TimeSpan timeout)
        {
            _stream.Close();
        }

        protected override void OnClosing()
        {
            _stream.Close();
        }

        protected override void OnClosed()
        {
            _stream.Close();
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            AR.End(result);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            AR.End(result);
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(_RemoteAddress.Uri.Host, _RemoteAddress.Uri.Port);
            _stream = new NetworkStream(socket);

            // When the endpoint supplies a Security object, the stream it opens for the same host
            // and port takes the place of the socket stream for all later reads and writes.
            if (Security != null)
                _stream = Security.OpenStream(_RemoteAddress.Uri.Host, _RemoteAddress.Uri.Port);

            // Writer and reader are created only after the stream is chosen, so both sit on the
            // final stream.
            _sw = new StreamWriter(_stream);
            _tr = new MixedReader(_stream);
        }

        public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginReceive(AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public Message EndReceive(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        public bool EndTryReceive(IAsyncResult result, out Message message)
        {
            throw new NotImplementedException();
        }

        public bool EndWaitForMessage(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        public EndpointAddress LocalAddress
        {
            get
            {
                // A new instance of the WS-Addressing anonymous address is built on every call.
                return new EndpointAddress("http://www.w3.org/2005/08/addressing/anonymous");
            }
        }

        public Message Receive(TimeSpan timeout)
        {
            throw new NotImplementedException();
        }

        public Message Receive()
        {
            throw new NotImplementedException();
        }

        public bool TryReceive(TimeSpan timeout, out Message message)
        {
            // The flag is true only for the MTOM encoder, which makes the response stream put a
            // Content-Type header block in front of the body.
            var body = new HttpResponseStream(_tr, encoder.GetType().Name == "MtomMessageEncoder");
            // int.MaxValue is passed as the encoder's maximum header size. Reading blocks on the
            // connection until the encoder has the message, and the method returns true whenever
            // no exception is thrown.
            message = encoder.ReadMessage(body, int.MaxValue);
            return true;
        }

        public bool WaitForMessage(TimeSpan timeout)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginSend(Message message, TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginSend(Message message, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public void EndSend(IAsyncResult result)
        {
            throw new NotImplementedException();
        }

        public EndpointAddress RemoteAddress
        {
            get
            {
                return _RemoteAddress;
            }
        }

        public void Send(Message message, TimeSpan timeout)
        {
            // The To header is overwritten with the channel's remote URI before encoding, so the
            // encoded envelope always names the endpoint it is sent to.
            message.Headers.To = _RemoteAddress.Uri;

            // The message is encoded into memory first because Content-Length has to be known
            // before any header is written.
            var ms = new MemoryStream();
            encoder.WriteMessage(message, ms);
            byte[] body = null;

            // Only the path of the URI goes on the request line; host and port follow in the Host
            // header.
            _sw.WriteLine("POST " + _RemoteAddress.Uri.AbsolutePath + " HTTP/1.1");

            if (encoder.GetType().Name == "TextMessageEncoder")
            {
                body = ms.ToArray();
                _sw.WriteLine("Content-Type: " + encoder.ContentType);
            }
            else if (encoder.GetType().Name == "MtomMessageEncoder")
            {
                // the MIME headers written by the encoder become HTTP headers
                ms.Position = 0;
                // The MTOM output starts with a MIME-Version line, a Content-Type line and a blank
                // line. The first two are copied across as HTTP headers, the blank line is
                // dropped, and all remaining bytes become the body.
                var mr = new MixedReader(ms);
                string mimeVersion = mr.ReadLine();
                _sw.WriteLine(mimeVersion);
                string contentType = mr.ReadLine();
                _sw.WriteLine(contentType);
                mr.ReadLine();
                body = mr.ReadBytes((int)mr.LengthRemaining);
            }

            _sw.WriteLine("Host: " + _RemoteAddress.Uri.Host + ":" + _RemoteAddress.Uri.Port);
            // The length is that of the body alone: for MTOM it excludes the three MIME header
            // lines moved into the HTTP header block.
            _sw.WriteLine("Content-Length: " + body.Length);
            _sw.WriteLine("Expect: 100-continue");

            _sw.WriteLine("");
            // The blank line ends the header block. Flushing here is needed because the server
            // sends nothing until it has the full headers, and the ReadLine below would otherwise
            // wait forever.
            _sw.Flush();

            // Any status line not containing 100 Continue, such as an immediate error reply,
            // raises an exception that carries that line, and the body is not sent.
            string respCode = _tr.ReadLine();
            if (!respCode.Contains("100 Continue"))
                throw new Exception("HTTP Error " + respCode);

            // discard the rest of the interim response
            _tr.ReadLine();
            // The body bypasses the StreamWriter so its bytes go out unchanged; _sw was flushed
            // above, so nothing it buffered can come after them.
            _stream.Write(body, 0, body.Length);
            _stream.Flush();
        }

        public void Send(Message message)
        {
            throw new NotImplementedException();
        }

        public Uri Via
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Read-only stream that turns one HTTP response read from a MixedReader into the bytes the
        /// message encoder expects. A state machine in Read parses headers once, then serves either
        /// a Content-Length body or chunked data.
        /// </summary>
        class HttpResponseStream : Stream
        {
            MixedReader _stream;
            ReadState _state;
            /// <summary>
            /// Pending prefix bytes (the Content-Type block for MTOM) that Read hands out before
            /// any body bytes; _bodyPos marks how many have been given out.
            /// </summary>
            byte[] _body;
            int _bodyLength;
            int _bodyPos;
            /// <summary>
            /// Body bytes still to read when the response has a Content-Length; it counts down to
            /// zero.
            /// </summary>
            int _length;
            /// <summary>
            /// Data bytes left in the current chunk. At zero, Read parses the next chunk-size line.
            /// </summary>
            int _chunkRemaining;
            bool _connected;

            public HttpResponseStream(MixedReader stream, bool connected)
            {
                _stream = stream;
                _connected = connected;
            }

            enum ReadState
            {
                _reading_http_headers,
                _reading_chunk,
                _reading_body_multipart_chunked,
                _reading_body,
                _reading_body_multipart,
                _finished
            }

            private void Input(byte[] buffer)
            {
                // Queues a whole buffer to be handed out first; any bytes not yet handed out from
                // an earlier buffer are dropped.
                _bodyLength = buffer.Length;
                _bodyPos = 0;
                _body = buffer;
            }

            private void Input(byte[] buffer, ref int offset, ref int count)
            {
                // Copies as much of the pending buffer as fits and moves offset and count forward.
                // Example: 40 bytes pending and count 16 copies 16, leaves 24 for the next Read
                // call and ends this one. With nothing pending it copies nothing.
                int rem = Math.Min(count, _bodyLength - _bodyPos);
                if (rem > 0)
                {
                    Array.Copy(_body, _bodyPos, buffer, offset, rem);
                    _bodyPos += rem;
                    offset += rem;
                    count -= rem;
                }
            }

            /// <summary>
            /// Loops until count bytes are delivered or the response ends. It returns origCount
            /// when the buffer is filled, or the smaller number actually delivered once _finished
            /// is reached; zero from the finished state tells the encoder the body is over.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int origCount = count;
                Dictionary<string, string> headers = null;

                while (count > 0)
                {
                    switch (_state)
                    {
                        case ReadState._reading_http_headers:
                        {
                            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            // The status line is read and thrown away, so a non-2xx reply is still
                            // passed on as a body.
                            _stream.ReadLine();

                            string line;
                            // Header lines run up to the first empty line. Names are
                            // case-insensitive, and a repeated header is joined with a comma, e.g.
                            // two Set-Cookie lines a and b give "a, b".
                            while ((line = _stream.ReadLine()) != "")
                            {
                                int colon = line.IndexOf(':');
                                string name = line.Substring(0, colon);
                                string value = line.Substring(colon + 1).Trim();
                                if (headers.ContainsKey(name))
                                    headers[name] = headers[name] + ", " + value;
                                else
                                    headers.Add(name, value);
                            }

                            // Chunked coding is detected only when the header value is exactly
                            // chunked; otherwise Content-Length is required, and a response with
                            // neither raises an exception.
                            if (headers.ContainsKey("Transfer-Encoding") && headers["Transfer-Encoding"] == "chunked")
                            {
                                _state = _connected ? ReadState._reading_body_multipart_chunked : ReadState._reading_chunk;
                            }
                            else
                            {
                                if (!headers.ContainsKey("Content-Length"))
                                    throw new Exception("http length unclear");

                                _length = int.Parse(headers["Content-Length"]);
                                _state = _connected ? ReadState._reading_body_multipart : ReadState._reading_body;
                            }

                            // For MTOM the HTTP Content-Type header is turned back into a MIME
                            // header block ending in a blank line, the reverse of what Send does
                            // with the encoder's output.
                            if (_state == ReadState._reading_body_multipart || _state == ReadState._reading_body_multipart_chunked)
                                Input(System.Text.Encoding.ASCII.GetBytes("Content-Type: " + headers["Content-Type"] + "\r\n\r\n"));
                            break;
                        }

                        case ReadState._reading_chunk:
                        {
                            Input(buffer, ref offset, ref count);
                            if (count <= 0)
                                break;

                            if (_chunkRemaining > 0)
                            {
                                // Reads at most the rest of the current chunk, so no chunk-size
                                // line is ever copied into the caller's buffer.
                                int read = _stream.Read(buffer, offset, Math.Min(count, _chunkRemaining));
                                if (read <= 0)
                                    throw new EndOfStreamException();
                                offset += read;
                                count -= read;
                                _chunkRemaining -= read;
                                // Each chunk's data is followed by CRLF, and the two single-byte
                                // reads consume it before the next size line.
                                if (_chunkRemaining == 0)
                                {
                                    _stream.Read();
                                    _stream.Read();
                                }
                                break;
                            }

                            // The size line is hexadecimal: "1A" gives a 26-byte chunk. A size of
                            // zero marks the last chunk, and the ReadLine after it consumes the
                            // blank line that ends the response.
                            int chunkLength = int.Parse(_stream.ReadLine(), NumberStyles.AllowHexSpecifier);
                            if (chunkLength <= 0)
                            {
                                _stream.ReadLine();
                                _state = ReadState._finished;
                                break;
                            }

                            _chunkRemaining = chunkLength;
                            break;
                        }

                        case ReadState._reading_body_multipart_chunked:
                            // The prefix is served first; the state changes to _reading_chunk only
                            // once it is used up and the caller's buffer still has room.
                            Input(buffer, ref offset, ref count);
                            if (count > 0)
                                _state = ReadState._reading_chunk;
                            break;

                        case ReadState._reading_body:
                        {
                            // When Content-Length is zero, or its bytes have all been read, the
                            // response is finished.
                            if (_length <= 0)
                            {
                                _state = ReadState._finished;
                                break;
                            }
                            // Never reads past Content-Length: with 100 bytes left and count 64,
                            // at most 64 are read and 36 remain for a later call.
                            int c = Math.Min(count, _length);
                            c = _stream.Read(buffer, offset, c);
                            if (c <= 0)
                                throw new EndOfStreamException();
                            offset += c;
                            count -= c;
                            _length -= c;
                            break;
                        }

                        case ReadState._reading_body_multipart:
                            // Same prefix handling as the chunked case, but the state then moves
                            // on to the Content-Length body.
                            Input(buffer, ref offset, ref count);
                            if (count > 0)
                                _state = ReadState._reading_body;
                            break;

                        case ReadState._finished:
                            return origCount - count;
                    }
                }

                return origCount;
            }

            public override bool CanRead
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return false; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void Flush()
            {
                throw new NotImplementedException();
            }

            public override long Length
            {
                get { throw new NotImplementedException(); }
            }

            public override long Position
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotImplementedException();
            }

            public override void SetLength(long value)
            {
                throw new NotImplementedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotImplementedException();
            }
        }
    }
}
