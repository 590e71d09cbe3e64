/*
 * Carries WCF messages over a raw TCP or TLS connection by writing HTTP/1.1 POST requests by hand
 * and parsing the HTTP responses itself. OnOpen connects through the endpoint's security object or
 * a plain IPv4 socket, then wraps the stream in a writer for header text and a MixedReader for
 * input. Send serializes with the public encoder, sends headers with Expect: 100-continue, waits
 * for the interim reply and then writes the body. TryReceive wraps the shared reader in the nested
 * HttpReader, which strips response headers and undoes chunked or Content-Length framing so the
 * encoder sees only the body. OnOpen must run and encoder must be set before either call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;

using ValreTix.Security;

namespace XdsObjects.Internal
{
    public class MyDuplexChannel : ChannelBase, IDuplexChannel
    {
        private EndpointAddress mServerAddress;
        /// <summary>
        /// Must be assigned by the caller before Send or TryReceive; its runtime type name chooses
        /// between text and MTOM handling in both.
        /// </summary>
        public  MessageEncoder  encoder;
        /// <summary>
        /// mClient is the connected stream; mStream writes header lines onto it and mReader reads
        /// from it, and Send and TryReceive share mReader, so each reply is consumed in order.
        /// </summary>
        private Stream          mClient;
        private StreamWriter    mStream;
        private MixedReader     mReader;

        /// <summary>
        /// Non-null only when the address is a WebServiceEndpoint; OnOpen uses this to pick a TLS
        /// stream over a plain socket.
        /// </summary>
        private ITlsClientSecurity Security { get { return mServerAddress is WebServiceEndpoint ? ((WebServiceEndpoint)mServerAddress).Security : null; } }

        MyChannelFactory mFactory;

        EndpointAddress mAddress;

        public EndpointAddress Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }

        /// <summary>
        /// Address starts equal to mServerAddress, but reassigning it later does not change where
        /// OnOpen connects or where Send posts.
        /// </summary>
        public MyDuplexChannel(MyChannelFactory Factory, EndpointAddress address)
            : base(Factory)
        {
            mServerAddress = address;
            Address = address;
            mFactory = Factory;
        }

        protected override void OnAbort()
        {

        }

        /// <summary>
        /// Completes at once; the stream itself is closed by OnClosing and OnClosed, which the base
        /// close sequence calls around this step.
        /// </summary>
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(callback, state);
        }

        /// <summary>
        /// Opening is done synchronously here, and the returned result is already complete.
        /// </summary>
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            OnOpen(timeout);
            return new CompletedAsyncResult(callback, state);
        }

        /// <summary>
        /// In a synchronous close this runs between OnClosing and OnClosed, so the stream may be
        /// closed several times, which Stream.Close allows.
        /// </summary>
        protected override void OnClose(TimeSpan timeout)
        {
            mClient.Close();
        }

        protected override void OnClosing()
        {
            mClient.Close();
        }

        protected override void OnClosed()
        {
            mClient.Close();
        }

        protected override void OnEndClose(IAsyncResult result)
        {
            CompletedAsyncResult.End(result);
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            CompletedAsyncResult.End(result);
        }

        protected override void OnOpen(TimeSpan timeout)
        {
            if (Security != null)
            {
                // The stream returned here is used exactly like the plain NetworkStream below, so
                // both paths share the rest of the channel code.
                mClient = Security.OpenStream(mServerAddress.Uri.Host, mServerAddress.Uri.Port);
            }
            else
            {
                // IPv4 only; Connect resolves the host name from the server URI.
                Socket kids = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                kids.Connect(mServerAddress.Uri.Host, mServerAddress.Uri.Port);
                mClient = new NetworkStream(kids);
            }
            // The writer buffers, so Send must flush it before blocking on the server's reply.
            mStream = new StreamWriter(mClient);
            mReader = new MixedReader(mClient);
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
            // The WS-Addressing anonymous URI; a new EndpointAddress is built on each get.
            get { return new EndpointAddress("http://www.w3.org/2005/08/addressing/anonymous"); }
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
            // A fresh HttpReader per call, but it reads from the channel's shared mReader, so each
            // call consumes one HTTP response from the connection.
            HttpReader reader = new HttpReader(mReader, encoder.GetType().Name == "MtomMessageEncoder");
            // Returns true unconditionally; failures surface as exceptions from HttpReader or the
            // encoder.
            message = encoder.ReadMessage(reader, int.MaxValue);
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
            get { return mServerAddress; }
        }

        public void Send(Message message, TimeSpan timeout)
        {
            // Set before encoding so the serialized envelope carries the server URI as its To
            // header.
            message.Headers.To = mServerAddress.Uri;
            MemoryStream ms = new MemoryStream();
            encoder.WriteMessage(message, ms);
            byte[] bytes = null;
            mStream.WriteLine("POST " + mServerAddress.Uri.AbsolutePath + " HTTP/1.1");
            string line;
            // Only encoders whose type name is TextMessageEncoder or MtomMessageEncoder fill
            // bytes; for text the whole encoded buffer is the body.
            if (encoder.GetType().Name == "TextMessageEncoder")
            {
                bytes = ms.ToArray();
                mStream.WriteLine("Content-Type: " + encoder.ContentType);
            }
            else if (encoder.GetType().Name == "MtomMessageEncoder")
            {
                // The encoded MTOM output is read back: its first two lines are copied verbatim as
                // HTTP header lines, the third line is discarded, and everything after it becomes
                // the body.
                ms.Position = 0;
                MixedReader reader = new MixedReader(ms);
                string line1 = reader.ReadLine();
                mStream.WriteLine(line1);
                string line2 = reader.ReadLine();
                mStream.WriteLine(line2);
                reader.ReadLine();
                bytes = reader.ReadBytes((int)reader.LengthRemaining);
            }
            mStream.WriteLine("Host: " + mServerAddress.Uri.Host + ":" + mServerAddress.Uri.Port);
            // The length of the body bytes alone, not including any header lines written above.
            mStream.WriteLine("Content-Length: " + bytes.Length);
            // Asks the server for an interim reply before the body is sent, which the code below
            // waits for.
            mStream.WriteLine("Expect: 100-continue");
            mStream.WriteLine("");
            // Headers must reach the server before blocking on its reply.
            mStream.Flush();
            line = mReader.ReadLine();
            // Either phrasing is accepted; any other status, such as "HTTP/1.1 417 Expectation
            // Failed", throws with that line in the message.
            if (!line.Contains("100 Continue") && !line.Contains("HTTP/1.1 100"))
                throw new Exception("HTTP Error " + line);

            // Consumes the blank line that ends the interim response.
            mReader.ReadLine();
            // The body goes straight to mClient, bypassing mStream, which is why mStream was
            // flushed first.
            mClient.Write(bytes, 0, bytes.Length);
            mClient.Flush();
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
        /// Read-only, forward-only stream that hands the encoder one HTTP response body, driven by
        /// a small state machine in Read.
        /// </summary>
        private class HttpReader : Stream
        {
            private MixedReader mReader;
            private State mState;
            /// <summary>
            /// mBuffer, mBufferLen and mBufferPtr hold a synthesized MTOM Content-Type header still
            /// waiting to be emitted; mByteCount counts remaining Content-Length bytes and
            /// mChunkRemaining the bytes left in the current chunk.
            /// </summary>
            private byte[] mBuffer;
            private int mBufferLen;
            private int mBufferPtr;
            private int mByteCount;
            private int mChunkRemaining;
            private bool mIsMtom;

            private enum State
            {
                /// <summary>
                /// First member, so it is the default value of mState, which is never set
                /// explicitly before the first Read.
                /// </summary>
                ReadHeaders,
                SendChunk,
                SendChunkedMtomHeader,
                ReadContent,
                SendMtomHeader,
                Finish
            }

            public HttpReader(MixedReader reader, bool isMtom)
            {
                mReader = reader;
                this.mIsMtom = isMtom;
            }

            private void SetBuf(byte[] bytes)
            {
                mBufferLen = bytes.Length;
                mBufferPtr = 0;
                mBuffer = bytes;
            }

            /// <summary>
            /// Copies as many pending buffer bytes as fit and advances offset and count; with a
            /// 40-byte buffer and count 16, it copies 16 and leaves 24 for later. With no buffer
            /// set, mBufferLen is 0 and nothing is copied.
            /// </summary>
            private void SendBytes(byte[] output, ref int offset, ref int count)
            {
                int send = Math.Min(count, mBufferLen - mBufferPtr);
                if (send > 0)
                {
                    Array.Copy(mBuffer, mBufferPtr, output, offset, send);
                    mBufferPtr += send;
                    offset = offset + send;
                    count = count - send;
                }
            }

            /// <summary>
            /// Loops until the caller's count is filled or Finish is reached; returns the bytes
            /// delivered, and 0 once the body is exhausted, which ends the encoder's read.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int read = count;
                while (count > 0)
                {
                    switch (mState)
                    {
                        case State.ReadHeaders:
                            {
                                Dictionary<string, string> headers = new Dictionary<string, string>();
                                // After an interim 100 reply the loop runs again: its blank line
                                // is read as the status line, so the real status line arrives
                                // inside the header loop below.
                                if (mReader.ReadLine().ToUpper().StartsWith("HTTP/1.1 100"))
                                    break;

                                string line;
                                while ((line = mReader.ReadLine()) != "")
                                {
                                    // Only this exact text is skipped; any other status line is
                                    // consumed without being checked.
                                    if (line == "HTTP/1.1 200 OK")
                                        continue;

                                    // Splits at the first colon, so every header line must contain
                                    // one; repeated headers are joined with ", ".
                                    int index = line.IndexOf(':');
                                    string key = line.Substring(0, index);
                                    string val = line.Substring(index + 1).Trim();

                                    if (headers.ContainsKey(key))
                                    {
                                        headers[key] += ", " + val;
                                    }
                                    else
                                    {
                                        headers.Add(key, val);
                                    }
                                }

                                // The header name and value must match exactly; chunked framing
                                // takes precedence over Content-Length.
                                if (headers.ContainsKey("Transfer-Encoding") && headers["Transfer-Encoding"] == "chunked")
                                {
                                    mState = mIsMtom ? State.SendChunkedMtomHeader : State.SendChunk;
                                }
                                else if (headers.ContainsKey("Content-Length"))
                                {
                                    mByteCount = int.Parse(headers["Content-Length"]);
                                    mState = mIsMtom ? State.SendMtomHeader : State.ReadContent;
                                }
                                else
                                {
                                    throw new Exception("http length unclear");
                                }

                                if (mState == State.SendMtomHeader || mState == State.SendChunkedMtomHeader)
                                {
                                    // For MTOM the encoder expects a MIME part header, so the
                                    // response's Content-Type is replayed followed by a blank
                                    // line; a missing Content-Type header throws.
                                    string part = "Content-Type: " + headers["Content-Type"] + "\r\n\r\n";
                                    SetBuf(Encoding.ASCII.GetBytes(part));
                                }
                                break;
                            }

                        case State.SendChunk:
                            // Drains any pending MTOM header first; for non-MTOM responses nothing
                            // is pending and this copies nothing.
                            SendBytes(buffer, ref offset, ref count);
                            if (count > 0)
                            {
                                if (mChunkRemaining > 0)
                                {
                                    // Never reads past the end of the current chunk, and may
                                    // return fewer bytes than requested.
                                    int send = mReader.Read(buffer, offset, Math.Min(count, mChunkRemaining));
                                    if (send <= 0)
                                        throw new EndOfStreamException();
                                    offset += send;
                                    count -= send;
                                    mChunkRemaining -= send;
                                    if (mChunkRemaining == 0)
                                    {
                                        // These two single reads consume the CRLF that follows
                                        // each chunk's data.
                                        mReader.Read();
                                        mReader.Read();
                                    }
                                }
                                else
                                {
                                    // Chunk sizes are hex, e.g. "1A" gives 26; a size of zero
                                    // marks the last chunk and ends the body.
                                    int chunkBytes = int.Parse(mReader.ReadLine(), System.Globalization.NumberStyles.AllowHexSpecifier);
                                    if (chunkBytes > 0)
                                    {
                                        mChunkRemaining = chunkBytes;
                                    }
                                    else
                                    {
                                        mState = State.Finish;
                                    }
                                }
                            }
                            break;

                        case State.SendChunkedMtomHeader:
                            SendBytes(buffer, ref offset, ref count);
                            // If count reaches zero exactly as the header finishes, the state
                            // stays, and the next call copies nothing and switches then.
                            if (count > 0)
                                mState = State.SendChunk;
                            break;

                        case State.ReadContent:
                            // A Content-Length of 0 goes straight to Finish and yields an empty
                            // body.
                            if (mByteCount > 0)
                            {
                                int send = Math.Min(count, mByteCount);
                                send = mReader.Read(buffer, offset, send);
                                if (send <= 0)
                                    throw new EndOfStreamException();
                                offset += send;
                                count -= send;
                                mByteCount -= send;
                            }
                            else
                            {
                                mState = State.Finish;
                            }
                            break;

                        case State.SendMtomHeader:
                            SendBytes(buffer, ref offset, ref count);
                            if (count > 0)
                                mState = State.ReadContent;
                            break;

                        case State.Finish:
                            // Every later call also lands here and returns 0.
                            return read - count;
                    }
                }
                return read;
            }

            /// <summary>
            /// Only reading is supported; the encoder consumes this stream sequentially and uses
            /// none of the members below.
            /// </summary>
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
                get { throw new NotImplementedException(); }
                set { throw new NotImplementedException(); }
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
