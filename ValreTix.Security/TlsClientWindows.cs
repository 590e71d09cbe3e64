/*
 * Offers the same client connection calls as the BouncyCastle client, but runs the TLS handshake
 * through .NET's SslStream. OpenStream connects an IPv4 TCP socket to the given address and port.
 * TlsStream then authenticates as a client limited to TLS 1.2, offering the configured certificate
 * and using the configured callback and revocation flag. Every setting is a plain property read at
 * handshake time, so it must be set before OpenStream or TlsStream is called.
 */
using Microsoft.CSharp;
using System.IO;
using System.Net.Sockets;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Net.Security;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using System.Security.Principal;
using System.ServiceModel.Channels;
using ValreTix.Security.Delegates;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ValreTix.Security
{
    public class TlsClientWindows : ITlsClientSecurity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _CheckCRL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _CheckHostName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SslPolicyErrors> _IgnoredSslPolicyErrors = new List<SslPolicyErrors>
        {
            SslPolicyErrors.RemoteCertificateNameMismatch
        };
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HttpProvider? _HttpProvider;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private X509Certificate2 _Certificate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RemoteCertificateValidationCallback _ValidateServerCertificate;

        public TlsClientWindows()
        {
            // With a null callback, SslStream keeps its default check, which fails the handshake
            // on any certificate policy error.
            ValidateServerCertificate = null;
            // Creates a certificate object with no data, so Certificate is non-null even after the
            // default constructor when TlsStream builds its collection.
            Certificate = new X509Certificate2();
        }

        public TlsClientWindows(X509Certificate2 Certificate)
        {
            ValidateServerCertificate = null;
            this.Certificate = Certificate;
        }

        public bool CheckCRL
        {
            get { return _CheckCRL; }
            set { _CheckCRL = value; }
        }

        public bool CheckHostName
        {
            get { return _CheckHostName; }
            set { _CheckHostName = value; }
        }

        public List<SslPolicyErrors> IgnoredSslPolicyErrors
        {
            get { return _IgnoredSslPolicyErrors; }
            set { _IgnoredSslPolicyErrors = value; }
        }

        public HttpProvider? HttpProvider
        {
            get { return _HttpProvider; }
            set { _HttpProvider = value; }
        }

        public X509Certificate2 Certificate
        {
            get { return _Certificate; }
            set { _Certificate = value; }
        }

        public RemoteCertificateValidationCallback ValidateServerCertificate
        {
            get { return _ValidateServerCertificate; }
            set { _ValidateServerCertificate = value; }
        }

        public Stream TlsStream(string Address, Stream OuterStream)
        {
            // Passing false for leaveInnerStreamOpen means disposing the SslStream also disposes
            // OuterStream, and through it the socket.
            var Stream = new SslStream(OuterStream, false, ValidateServerCertificate);
            var cc = new X509Certificate2Collection(Certificate);
            // Address is also the target host name the server certificate is checked against. Only
            // TLS 1.2 is enabled, and CheckCRL turns on revocation checking. A failed handshake
            // throws, and OpenStream catches it.
            Stream.AuthenticateAsClient(Address, cc, SslProtocols.Tls12, CheckCRL);
            return Stream;
        }

        public Stream OpenStream(string Address, int Port)
        {
            // Outer stream
            var OuterSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                OuterSocket.Connect(Address, Port);
                // With ownsSocket set to true, disposing this stream also closes the socket.
                var OuterStream = new NetworkStream(OuterSocket, true);

                // Protocol
                var Stream = TlsStream(Address, OuterStream);
                return Stream;
            }
            catch
            {
                // Closes the socket whether the TCP connect or the TLS handshake failed, then
                // rethrows the exception unchanged.
                OuterSocket.Close();
                throw;
            }
        }

        /// <summary>
        /// No-op virtual hooks that subclasses can override.
        /// </summary>
        public virtual void ModifyCredentials(ModifyCredentialArgs args)
        { }

        public virtual void ModifyBindings(ModifyBindingsArgs args)
        { }
    }
}
