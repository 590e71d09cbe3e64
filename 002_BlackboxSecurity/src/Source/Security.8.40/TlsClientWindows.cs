/*
 * Opens TLS 1.2 client connections. OpenStream connects an IPv4 TCP socket and passes it to
 * TlsStream, which wraps any stream in an SslStream and runs the client handshake. The handshake
 * uses three settings: Certificate as the client certificate, ValidateServerCertificate for server
 * checks, and CheckCRL for revocation. Assign these settings before opening a stream, because each
 * call reads them at that moment.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
    public class TlsClientWindows : ITlsClientSecurity, ITlsBase {
        private bool checkCRL ;
        private bool checkHostName ;
        private HttpProvider? httpProvider;
        /// <summary>
        /// Starts with one entry, RemoteCertificateNameMismatch; assigning the property replaces
        /// the whole list rather than adding to it.
        /// </summary>
        private List<SslPolicyErrors> ignoredSslPolicyErrors = new List<SslPolicyErrors>(new[] { SslPolicyErrors.RemoteCertificateNameMismatch });

        public bool CheckCRL {
            get {
                return checkCRL ;
            }
            set {
                this.checkCRL  = value;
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

        public HttpProvider? HttpProvider {
            get {
                return httpProvider;
            }
            set {
                this.httpProvider = value;
            }
        }

        /// <summary>
        /// With a null callback, SslStream falls back to its default server certificate validation.
        /// </summary>
        public TlsClientWindows() {
            ValidateServerCertificate = null;
            Certificate = new X509Certificate2();
        }

        public TlsClientWindows(X509Certificate2 Certificate) {
            ValidateServerCertificate = null;
            this.Certificate = Certificate;
        }
        public List<SslPolicyErrors> IgnoredSslPolicyErrors {
            get {
                return ignoredSslPolicyErrors;
            }
            set {
                this.ignoredSslPolicyErrors = value;
            }
        }


          private X509Certificate2 certificate ;
        public X509Certificate2 Certificate {
            get {
                return certificate ;
            }
            set {
                this.certificate  = value;
            }
        }
  
          private RemoteCertificateValidationCallback validateServerCertificate ;
        public RemoteCertificateValidationCallback ValidateServerCertificate {
            get {
                return validateServerCertificate ;
            }
            set {
                this.validateServerCertificate  = value;
            }
        }

        public Stream TlsStream(string Address, Stream OuterStream) {
            // Passing false for leaveInnerStreamOpen means that disposing the returned SslStream
            // also disposes OuterStream.
            SslStream SecureOverlay = new SslStream(OuterStream, false, ValidateServerCertificate);
            X509Certificate2Collection Certificates = new X509Certificate2Collection(Certificate);
            // Address is the target host name used in the handshake and checked against the server
            // certificate. A failed handshake throws instead of returning.
            SecureOverlay.AuthenticateAsClient(Address, Certificates, SslProtocols.Tls12, CheckCRL);
            return SecureOverlay;
        }

        public Stream OpenStream(string Address, int Port) {
            Stream ClientStream;
            // InterNetwork limits the connection to IPv4, so a host name must resolve to an IPv4
            // address.
            Socket TunnelSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            TunnelSocket.Connect(Address, Port);
            ClientStream = new NetworkStream(TunnelSocket);
            return TlsStream(Address, ClientStream);
        }

        /// <summary>
        /// Both hooks are empty virtual methods that do nothing until a subclass overrides them.
        /// </summary>
        public virtual void ModifyCredentials(ModifyCredentialArgs args) {

        }
        public virtual void ModifyBindings(ModifyBindingsArgs args) {

        }
    }
}
