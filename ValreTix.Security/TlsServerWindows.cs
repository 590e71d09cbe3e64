/*
 * Accepts TCP connections and wraps each one in a server-side TLS 1.2 stream. Listen starts a
 * background thread running AcceptLoop, which hands each accepted socket to the thread pool.
 * There, Connect performs the handshake using Certificate, ClientAuthentication,
 * CertificateValidationCallback and CheckCRL, and the socket and stream are then passed to
 * OnConnect subscribers. These settings are read when each handshake starts, so a change applies
 * only to handshakes begun afterwards.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.IO;
using System.Diagnostics;
using System.Security.Authentication;
using ValreTix.Security.Delegates;
using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;

namespace ValreTix.Security
{
    public class TlsServerWindows : ITlsServerSecurity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private X509Certificate2 certificate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool clientAuthentication;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RemoteCertificateValidationCallback certificateValidationCallback;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OnConnectDelegate onConnect;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool checkCrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool checkHostName;

        /// <summary>
        /// Starts with an empty X509Certificate2 object and no validation callback; Connect
        /// presents whatever Certificate holds at the moment it runs.
        /// </summary>
        public TlsServerWindows()
        {
            this.CertificateValidationCallback = null;
            this.Certificate = new X509Certificate2();
        }

        public TlsServerWindows(X509Certificate2 Certificate)
        {
            this.CertificateValidationCallback = null;
            this.Certificate = Certificate;
        }

        public X509Certificate2 Certificate
        {
            get
            {
                return this.certificate;
            }
            set
            {
                this.certificate = value;
            }
        }

        /// <summary>
        /// Passed to AuthenticateAsServer as clientCertificateRequired, so true asks the client for
        /// a certificate during the handshake.
        /// </summary>
        public bool ClientAuthentication
        {
            get
            {
                return this.clientAuthentication;
            }
            set
            {
                this.clientAuthentication = value;
            }
        }

        /// <summary>
        /// When this is null, SslStream falls back to its default remote-certificate validation.
        /// </summary>
        public RemoteCertificateValidationCallback CertificateValidationCallback
        {
            get
            {
                return this.certificateValidationCallback;
            }
            set
            {
                this.certificateValidationCallback = value;
            }
        }

        /// <summary>
        /// Add and remove use a compare-and-swap loop: they build the new delegate from a snapshot,
        /// store it only if the field still equals that snapshot, and otherwise retry with the
        /// newer value, so concurrent calls do not lose each other's changes.
        /// </summary>
        public event OnConnectDelegate OnConnect
        {
            add
            {
                OnConnectDelegate onConnectDelegate = this.onConnect;
                OnConnectDelegate onConnectDelegate1;
                do
                {
                    onConnectDelegate1 = onConnectDelegate;
                    OnConnectDelegate value1 = (OnConnectDelegate)Delegate.Combine(onConnectDelegate1, value);
                    onConnectDelegate = Interlocked.CompareExchange<OnConnectDelegate>(ref this.onConnect, value1, onConnectDelegate1);
                }
                while ((object)onConnectDelegate != (object)onConnectDelegate1);
            }
            remove
            {
                OnConnectDelegate onConnectDelegate = this.onConnect;
                OnConnectDelegate onConnectDelegate1;
                do
                {
                    onConnectDelegate1 = onConnectDelegate;
                    OnConnectDelegate onConnectDelegate2 = (OnConnectDelegate)Delegate.Remove(onConnectDelegate1, value);
                    onConnectDelegate = Interlocked.CompareExchange<OnConnectDelegate>(ref this.onConnect, onConnectDelegate2, onConnectDelegate1);
                }
                while ((object)onConnectDelegate != (object)onConnectDelegate1);
            }
        }

        public Stream Connect(Stream OuterStream)
        {
            // The second argument is false, so disposing the returned SslStream also disposes
            // OuterStream.
            SslStream sslStream = new SslStream(OuterStream, false, this.CertificateValidationCallback);
            // Blocks until the handshake finishes and allows only TLS 1.2, with CheckCRL as the
            // revocation flag. A failed handshake throws, and AcceptLoop catches
            // AuthenticationException and IOException.
            sslStream.AuthenticateAsServer(this.Certificate, this.ClientAuthentication, SslProtocols.Tls12, this.CheckCRL);
            return sslStream;
        }

        /// <summary>
        /// Returns at once because binding and accepting happen on a background thread, so a
        /// failure to start the listener surfaces on that thread rather than here.
        /// </summary>
        public void Listen(IPAddress Address, int Port)
        {
            TcpListener tcpListener = new TcpListener(Address, Port);
            Thread thread = new Thread(new ParameterizedThreadStart(this.AcceptLoop));
            thread.IsBackground = true;
            thread.Start(tcpListener);
        }

        private void AcceptLoop(object state)
        {
            TcpListener listener = state as TcpListener;
            listener.Start();
            // AcceptSocket blocks until the next client arrives, and the handshake is queued to
            // the thread pool so a slow client does not delay further accepts.
            while (true)
            {
                Socket socket = listener.AcceptSocket();
                // socket is declared inside the loop, so each queued work item captures its own
                // connection.
                ThreadPool.QueueUserWorkItem(delegate
                {
                    Stream stream;
                    try
                    {
                        stream = this.Connect(new NetworkStream(socket));
                    }
                    catch (AuthenticationException)
                    {
                        // A failed handshake closes the raw socket and drops the connection
                        // without raising OnConnect.
                        socket.Close();
                        return;
                    }
                    catch (IOException)
                    {
                        socket.Close();
                        return;
                    }
                    OnConnectArgs onConnectArgs = new OnConnectArgs();
                    onConnectArgs.Socket = socket;
                    onConnectArgs.Stream = stream;
                    // Copying the field first means a concurrent unsubscribe cannot make the
                    // delegate null between the check and the call.
                    OnConnectDelegate handler = this.onConnect;
                    if (handler != null)
                    {
                        handler(onConnectArgs);
                    }
                });
            }
        }

        public bool CheckCRL
        {
            get
            {
                return this.checkCrl;
            }
            set
            {
                this.checkCrl = value;
            }
        }

        public bool CheckHostName
        {
            get
            {
                return this.checkHostName;
            }
            set
            {
                this.checkHostName = value;
            }
        }
    }
}
