/*
 * Sends SOAP messages as raw HTTP/1.1 POST requests over a TCP or TLS stream and reads the HTTP
 * responses back as messages. OnOpen must run before Send or TryReceive, and the public encoder
 * field must be set before either is called, because both use it and choose text or MTOM framing
 * by its runtime type name. Send writes the request headers, waits for the interim 100 response,
 * then writes the body. TryReceive then reads the final response from the same MixedReader. A
 * private Stream subclass removes the HTTP framing, either chunked or content-length, before the
 * encoder sees the bytes.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.IO;
using System.ServiceModel.Description;

namespace XdsObjects.Internal
{
    public class MyDuplexChannel : ChannelBase, IDuplexChannel
    {

        EndpointAddress address;
        /// <summary>
        /// Must be assigned from outside before sending or receiving. Its runtime type name decides
        /// the framing in both Send and TryReceive.
        /// </summary>
        public MessageEncoder encoder;
        /// <summary>
        /// Created in OnOpen and shared by the writer w, the reader r and the raw body writes in
        /// Send.
        /// </summary>
        private Stream Connection;
        private StreamWriter w;
        /// <summary>
        /// The single reader for all incoming bytes. Send's reading of the interim response and
        /// TryReceive's body parsing advance the same position, so they must run in that order.
        /// </summary>
        private MixedReader r;
        private MyChannelFactory factory;

        /// <summary>
        /// The endpoint is stored in both address and addr. RemoteAddress, Security, OnOpen and
        /// Send read address. The Address setter changes only addr.
        /// </summary>
        public MyDuplexChannel(MyChannelFactory Factory, EndpointAddress address)
            : base(Factory)
        {
            this.address = address;
            Address = address;
            this.factory = Factory;
        }



        EndpointAddress addr;
        public EndpointAddress Address
        {
            get
            {
                return addr;
            }            
            set
            {
                addr = value;
            }
        }

        protected override void OnAbort()
        {
        }

        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return new MyAsyncResult(callback, state);
        }

        /// <summary>
        /// Opens synchronously before returning the async result, so the stream already exists when
        /// OnEndOpen is called.
        /// </summary>
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            OnOpen(timeout);

            return new MyAsyncResult(callback, state);
        }

        protected override void OnClose(TimeSpan timeout)
        {
            this.Connection.Close();
        }


        protected override void OnClosing()
        {
            Connection.Close();
        }

        protected override void OnClosed()
        {
            Connection.Close();
        }

        protected override void OnEndClose(IAsyncResult result)
        {

            MyAsyncResult.End(result);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            MyAsyncResult.End(result);
        }




        /// <summary>
        /// Only a WebServiceEndpoint address can carry TLS settings. Any other address type yields
        /// null, which makes OnOpen use a plain socket.
        /// </summary>
        ValreTix.Security.ITlsClientSecurity Security
        {
            get
            {
                if (address is WebServiceEndpoint)
                    return (address as WebServiceEndpoint).Security;

                return null;
            }
        }
        /// <summary>
        /// With TLS settings, the security object opens the stream to the URI's host and port.
        /// Otherwise an IPv4 TCP socket is wrapped in a NetworkStream. The writer and the reader
        /// both wrap the same stream.
        /// </summary>
        protected override void OnOpen(TimeSpan timeout)
        {
            if (Security != null)
            {
                Connection = Security.OpenStream(address.Uri.Host, address.Uri.Port);
            }
            else
            {
                Socket sx = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                sx.Connect(address.Uri.Host, address.Uri.Port);
                Connection = new NetworkStream(sx);
            }

            // StreamWriter buffers its output, so Send flushes it before waiting for the server's
            // reply and before writing body bytes straight to Connection.
            w = new StreamWriter(Connection);
            r = new MixedReader(Connection);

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
            // Returns a new EndpointAddress holding the WS-Addressing anonymous URI on each call.
            get { return new EndpointAddress("http://www.w3.org/2005/08/addressing/anonymous"); }
        }

        public Message Receive(TimeSpan timeout)
        {
            // TryReceive always returns true, so its result is not checked here.
            Message message;
            TryReceive(timeout, out message);
            return message;
        }

        public Message Receive()
        {
            return Receive(DefaultReceiveTimeout);
        }

        /// <summary>
        /// A fresh body reader is built for each message. It starts in HTTPHEADER mode, the enum's
        /// zero value, so every call first parses a status line and headers at r's current
        /// position.
        /// </summary>
        public bool TryReceive(TimeSpan timeout, out Message message)
        {
            MyBodyReader bodyReader = new MyBodyReader(r, encoder.GetType().Name == "MtomMessageEncoder");
            message = MixedMessageReader.ReadMessage(encoder, bodyReader, encoder.GetType().Name == "MtomMessageEncoder");
            return true;
        }

        public bool WaitForMessage(TimeSpan timeout)
        {

            throw new NotImplementedException();
        }

        public IAsyncResult BeginSend(System.ServiceModel.Channels.Message message, TimeSpan timeout, AsyncCallback callback, object state)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginSend(System.ServiceModel.Channels.Message message, AsyncCallback callback, object state)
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
                return address;
            }
        }

        public void Send(System.ServiceModel.Channels.Message message, TimeSpan timeout)
        {
            // Copy refers to the same Message object, so the To header is set on the caller's
            // message before it is encoded.
            Message Copy = message;

            Copy.Headers.To = address.Uri;

            // The whole encoded message is buffered in memory so that its byte count is known for
            // Content-Length.
            MemoryStream x = new MemoryStream();
            encoder.WriteMessage(message, x);

            byte[] b2 = null;

            w.WriteLine("POST " + address.Uri.AbsolutePath + " HTTP/1.1");

            // Only the text and MTOM encoder types are handled here. The text encoder's output is
            // sent unchanged, with the encoder's own content type.
            switch (encoder.GetType().Name)
            {
                case "TextMessageEncoder":
                    {
                        // This is the default encoding for Soap 1.1 Messages

                        b2 = x.ToArray();

                        w.WriteLine("Content-Type: " + encoder.ContentType);
                        break;
                    }
                case "MtomMessageEncoder":
                    {
                        // WriteMessage leaves the position at the end, so the stream is rewound
                        // before its leading lines are parsed.
                        x.Position = 0;

                        // The MTOM output begins with text lines. The first two are copied into
                        // the HTTP request headers, and the third is read and dropped, so the body
                        // starts right after it.
                        MixedReader tx = new MixedReader(x);
                        string gs = tx.ReadLine();
                        w.WriteLine(gs);
                        string gs2 = tx.ReadLine();
                        w.WriteLine(gs2);

                        tx.ReadLine();

                        // The rest of the MTOM output is the request body. Its length is cast to
                        // int, so it must fit in an int.
                        b2 = tx.ReadBytes((int)tx.LengthRemaining);
                        break;
                    }
            }

            // The Host header always carries an explicit port, for example "example.org:443".
            w.WriteLine("Host: " + address.Uri.Host + ":" + address.Uri.Port);

            w.WriteLine("Content-Length: " + b2.Length);
            // The headers are flushed without the body. The server must first answer with an
            // interim 100 line, or an exception carrying that line is thrown.
            w.WriteLine("Expect: 100-continue");
            w.WriteLine("");
            w.Flush();

            string Response = this.r.ReadLine();

            if (!Response.Contains("100 Continue") && !Response.Contains("HTTP/1.1 100"))
                throw new Exception("HTTP Error " + Response);

            // Reads the blank line that ends the interim 100 response, so r is left at the final
            // response that TryReceive parses.
            this.r.ReadLine();
            // Writing directly to Connection keeps the right order on the wire only because w was
            // flushed above. Otherwise buffered header text could arrive after the body.
            this.Connection.Write(b2, 0, b2.Length);
            Connection.Flush();
        }

        public void Send(System.ServiceModel.Channels.Message message)
        {
            throw new NotImplementedException();
        }

        public Uri Via
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// A read-only Stream that hands the encoder the HTTP response body without its framing.
        /// Read drives a state machine: header parsing chooses chunked or content-length mode, and
        /// the MTOM variants first serve a synthetic Content-Type block.
        /// </summary>
        private class MyBodyReader : Stream
        {

            /// <summary>
            /// The MTOM modes serve the synthetic header block from the chunk buffer. When it runs
            /// out, they change to the matching plain mode.
            /// </summary>
            enum Mode
            {
                HTTPHEADER,
                Chunked,
                ChunkedMtom,
                ContentLength,
                ContentLengthMtom,
                Done
            }

            private MixedReader Network;
            private Mode mode;

            // Chunked mode
            private byte[] ChunkedBuffer;
            /// <summary>
            /// ChunkedBuffer, ChunkedLength and ChunkedOffset hold the current chunk, or the
            /// synthetic MTOM block, with the number of bytes already handed out.
            /// </summary>
            private int ChunkedLength;
            private int ChunkedOffset;

            // ContentLength mode
            private int ContentLength;

            private bool mtom;


            public MyBodyReader(MixedReader Stream, bool mtom)
            {
                this.Network = Stream;
                this.mtom = mtom;

            }

            /// <summary>
            /// Replaces the buffer and resets the offset. Callers switch only after the previous
            /// buffer has been fully consumed, or before any buffer exists.
            /// </summary>
            private void CHUNKEDSwitchTo(byte[] Data)
            {
                this.ChunkedLength = Data.Length;
                this.ChunkedOffset = 0;
                this.ChunkedBuffer = Data;
            }

            /// <summary>
            /// Copies min(count, remaining) bytes and moves offset and count forward by reference.
            /// Example: count 100 with a 30-byte chunk, 10 bytes already used, copies 20 bytes and
            /// leaves count at 80. With no buffer yet, the length is 0 and nothing is copied.
            /// </summary>
            private void ChunkedRead(byte[] bytes2, ref int offset, ref int count)
            {
                int rl = Math.Min(count, ChunkedLength - ChunkedOffset);

                if (rl > 0)
                {
                    Array.Copy(ChunkedBuffer, ChunkedOffset, bytes2, offset, rl);
                    ChunkedOffset += rl;
                    offset = offset + rl;
                    count = count - rl;
                }
            }


            /// <summary>
            /// Loops until the caller's buffer is full, switching mode in the middle of a call
            /// where needed. One call can therefore cover header parsing and body bytes together. A
            /// full buffer returns the requested count.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {

                int Original = count;

                while (count > 0)
                {
                    switch (mode)
                    {
                        case Mode.HTTPHEADER:
                            {
                                Dictionary<string, string> Headers = new Dictionary<string, string>();

                                // After an interim "HTTP/1.1 100" line, the break keeps header
                                // mode. The next pass reads the blank line as the status, and the
                                // header loop then reads and skips the line "HTTP/1.1 200 OK".
                                string Status = Network.ReadLine().ToUpper();
                                XdsGlobal.Log(Status ?? "");

                                if (Status.StartsWith("HTTP/1.1 100"))
                                    break;

                                string Line;
                                // Reads header lines up to the blank line. Keys are lower-cased
                                // and values trimmed, and repeated keys are joined with ", ".
                                while ((Line = Network.ReadLine()) != "")
                                {
                                    XdsGlobal.Log(Line ?? "");

                                    if (Line.ToUpper() == "HTTP/1.1 200 OK")
                                        continue;

                                    // Add this Line to my headers

                                    int x = Line.IndexOf(':');

                                    string Key = Line.Substring(0, x).ToLower();
                                    string Value = Line.Substring(x + 1).Trim();

                                    if (Headers.ContainsKey(Key))
                                        Headers[Key] = Headers[Key] + ", " + Value;
                                    else
                                        Headers.Add(Key, Value);
                                }

                                // An empty header block leaves the mode at HTTPHEADER, so the next
                                // pass parses another status line and header block.
                                if (Headers.Count <= 0)
                                    break;

                                // Interpret my headers

                                if (Headers.ContainsKey("transfer-encoding") && Headers["transfer-encoding"] == "chunked")
                                {
                                    mode = mtom ? Mode.ChunkedMtom : Mode.Chunked;
                                }
                                else if (Headers.ContainsKey("content-length"))
                                {
                                    ContentLength = int.Parse(Headers["content-length"]);
                                    mode = mtom ? Mode.ContentLengthMtom : Mode.ContentLength;
                                }
                                else
                                {
                                    XdsGlobal.Log("Cannot find Content-Length in HTTP header");
                                    throw new Exception("Cannot find Content-Length in HTTP header");
                                }

                                // In MTOM mode, the synthetic block needs a content-type header in
                                // the response.
                                if (mode == Mode.ContentLengthMtom || mode == Mode.ChunkedMtom)
                                {
                                    // The MTOM encoder expects the MIME content type ahead of the body
                                    CHUNKEDSwitchTo(Encoding.ASCII.GetBytes("Content-Type: " + Headers["content-type"] + "\r\n\r\n"));
                                }

                                break;
                            }
                        case Mode.ContentLength:
                            {
                                // When the declared body is used up, the mode becomes Done, and
                                // the next pass returns the bytes copied so far.
                                if (ContentLength <= 0)
                                {
                                    mode = Mode.Done;
                                    break;
                                }

                                // Never asks for more than the remaining body, so bytes after this
                                // response stay unread. Example: ContentLength 500 and count 4096
                                // read at most 500 bytes, and a later pass ends the call.
                                int x = Math.Min(count, ContentLength);
                                x = Network.Read(buffer, offset, x);
                                if (x <= 0)
                                    throw new EndOfStreamException("Connection closed before the full HTTP body was received");

                                offset += x;
                                count -= x;
                                ContentLength -= x;

                                break;
                            }
                        // ContentLength was already set while parsing headers, so plain reading
                        // continues once the synthetic block is drained.
                        case Mode.ContentLengthMtom:
                            {
                                ChunkedRead(buffer, ref offset, ref count);
                                if (count > 0)
                                    mode = Mode.ContentLength;
                                break;
                            }
                        // Drains the current chunk first. If space remains, it reads a hex size
                        // line, for example "1a" for 26 bytes, loads that chunk and skips the two
                        // bytes that end it. A size of zero ends the body.
                        case Mode.Chunked:
                            {
                                this.ChunkedRead(buffer, ref offset, ref count);

                                if (count > 0)
                                {
                                    int Length = int.Parse(Network.ReadLine(), System.Globalization.NumberStyles.AllowHexSpecifier);
                                    if (Length > 0)
                                    {
                                        byte[] Bytes = Network.ReadBytes(Length);

                                        CHUNKEDSwitchTo(Bytes);

                                        Network.Read();  // Final 2 bytes of chunk
                                        Network.Read();
                                    }
                                    else
                                    {
                                        Network.ReadLine();  // blank line after the last chunk
                                        this.mode = Mode.Done;
                                    }
                                }

                                break;
                            }
                        case Mode.ChunkedMtom:
                            {
                                // The synthetic block shares the chunk state. After the change to
                                // Chunked, the next pass finds it drained and reads the first real
                                // chunk size line.
                                ChunkedRead(buffer, ref offset, ref count);
                                if (count > 0)
                                    mode = Mode.Chunked;
                                break;
                            }
                        case Mode.Done:
                            // Returning 0 (no bytes have been read) signals end of message
                            return Original - count;
                    }
                }

                return Original;
            }

            public override bool CanRead
            {
                get { return true; }
            }

            /// <summary>
            /// Only forward reading is supported. The remaining Stream members throw.
            /// </summary>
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
