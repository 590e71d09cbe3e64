/*
 * Wraps accepted TCP connections in a .NET SslStream acting as the TLS 1.2 server, then raises
 * OnConnect with the socket and the authenticated stream. The Certificate, ClientAuthentication,
 * CheckCRL and CertificateValidationCallback settings are read only when Connect runs, so they
 * should be set before Listen or Connect. Listen starts a background accept loop. Each accepted
 * socket is authenticated on a thread-pool thread, so the next accept is not delayed by a slow
 * handshake. Connections that fail with IOException or AuthenticationException are closed without
 * raising the event.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Delegates;
using System.IO;
using System.Threading;

namespace ValreTix.Security
{
    public class TlsServerWindows : ITlsServerSecurity, ITlsBase {
          /// <summary>
          /// Server certificate presented in the handshake. SslStream needs it to carry a private
          /// key.
          /// </summary>
          private X509Certificate2 certificate ;
        public X509Certificate2 Certificate {
            get {
                return certificate ;
            }
            set {
                this.certificate  = value;
            }
        }
        /// <summary>
        /// When true, the handshake asks the client for a certificate.
        /// </summary>
        private bool clientAuthentication ;
        public bool ClientAuthentication {
            get {
                return clientAuthentication ;
            }
            set {
                this.clientAuthentication  = value;
            }
        }
        /// <summary>
        /// When null, SslStream applies its default remote-certificate validation.
        /// </summary>
        private RemoteCertificateValidationCallback certificateValidationCallback ;
        private OnConnectDelegate onConnect;
        private bool checkCRL ;
        private bool checkHostName ;

        /// <summary>
        /// Certificate starts as an empty X509Certificate2 with no key, so a real certificate has
        /// to be assigned before Connect can complete a handshake.
        /// </summary>
        public TlsServerWindows() {
            CertificateValidationCallback = null;
            Certificate = new X509Certificate2();
        }

        public TlsServerWindows(X509Certificate2 Certificate) {
            CertificateValidationCallback = null;
            this.Certificate = Certificate;
        }

        public RemoteCertificateValidationCallback CertificateValidationCallback {
            get {
                return certificateValidationCallback ;
            }
            set {
                this.certificateValidationCallback  = value;
            }
        }

        public Stream Connect(Stream OuterStream) {
            // Passing false for leaveInnerStreamOpen means disposing the returned stream also
            // disposes OuterStream. The callback judges the client's certificate.
            SslStream SecureOverlay = new SslStream(OuterStream, false, CertificateValidationCallback);
            // Blocks until the handshake ends and allows only TLS 1.2. CheckCRL becomes the
            // revocation-check flag. A failure throws, usually AuthenticationException or
            // IOException.
            SecureOverlay.AuthenticateAsServer(Certificate, ClientAuthentication, SslProtocols.Tls12, CheckCRL);
            return SecureOverlay;
        }

        /// <summary>
        /// Compare-and-swap loop: it retries until no other thread changed the list between the
        /// read and the swap, so concurrent subscriptions are not dropped.
        /// </summary>
        public event OnConnectDelegate OnConnect {add {
            OnConnectDelegate previous, combined;
            do {
                previous = this.onConnect;
                combined = (OnConnectDelegate)Delegate.Combine(previous, value);
            } while (System.Threading.Interlocked.CompareExchange(ref this.onConnect, combined, previous) != previous);
        }
        remove {
            OnConnectDelegate previous, combined;
            do {
                previous = this.onConnect;
                combined = (OnConnectDelegate)Delegate.Remove(previous, value);
            } while (System.Threading.Interlocked.CompareExchange(ref this.onConnect, combined, previous) != previous);
        }
        }

        public void Listen(IPAddress Address, int Port) {
            TcpListener Listener = new TcpListener(Address, Port);
            // A background thread does not keep the process alive. The listener is passed as the
            // start argument.
            Thread ListenerThread = new Thread(ListenerThreadStart) { IsBackground = true };
            ListenerThread.Start(Listener);
        }
        private void ListenerThreadStart(object TCPListener) {
            OnConnectArgs ConnectionArgs;
            TcpListener Listener = TCPListener as TcpListener;
            Listener.Start();
            while (true) {
                Socket ClientTransport = Listener.AcceptSocket();
                // ClientTransport is declared inside the loop, so each work item handles its own
                // socket.
                ThreadPool.QueueUserWorkItem(delegate(object State) {
                    Stream ClientStream;
                    try {
                        ClientStream = Connect(new NetworkStream(ClientTransport));
                    } catch (IOException) {
                        ClientTransport.Close();
                        return;
                    } catch (AuthenticationException) {
                        ClientTransport.Close();
                        return;
                    }
                    OnConnectArgs ClientArgs = new OnConnectArgs();
                    ClientArgs.Socket = ClientTransport;
                    ClientArgs.Stream = ClientStream;
                    // A local copy guards against an unsubscribe between the null check and the
                    // call.
                    OnConnectDelegate Handler = onConnect;
                    if(Handler != null) {
                        Handler(ClientArgs);
                    }
                });
            }
        }

        /// <summary>
        /// Read at each Connect call, so a change applies only to handshakes that start afterwards.
        /// </summary>
        public bool CheckCRL {
            get {
                return checkCRL ;
            }
            set {
                this.checkCRL = value;
            }
        }

        public bool CheckHostName {
            get {
                return checkHostName ;
            }
            set {
                this.checkHostName  = value;
            }
        }
    }
}
