/*
 * Opens IPv4 TCP connections and wraps them in a client-side TLS session run by BouncyCastle's
 * TlsClientProtocol. The handshake details are handed to a BouncyCastleTlsClient built from this
 * instance and the target address. OpenStream connects the socket and passes the resulting
 * NetworkStream to TlsStream, which can also be called directly on any stream that is already
 * open. The cipher list is kept as settable state on the instance.
 */
using Microsoft.CSharp;
using System.IO;
using System.Net.Sockets;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security.Enums;
using TlsCipher = ValreTix.Security.Enums.TlsCipher;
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
    public class TlsClientBouncyCastle : TlsBouncyCastle, ITlsClientSecurity
    {
        /// <summary>
        /// Holds nine suites, each using RSA or DHE key exchange, CBC mode and SHA. The setter
        /// replaces the whole list and accepts any value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<TlsCipher> _TlsCipherSuite = new List<TlsCipher>
        {
            TlsCipher.TLS_RSA_WITH_3DES_EDE_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA,
            TlsCipher.TLS_RSA_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_RSA_WITH_AES_256_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_AES_256_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_AES_256_CBC_SHA
        };

        public TlsClientBouncyCastle()
        { }

        public HttpProvider? HttpProvider
        {
            get
            {
                // A fixed value with no setter, unlike the Windows client, whose provider can be
                // set.
                return Enums.HttpProvider.SolmeRa;
            }
        }

        public Stream TlsStream(string Address, Stream OuterStream)
        {
            var Handler = new BouncyCastleTlsClient(this, Address);
            var Protocol = new TlsClientProtocol(OuterStream, new Org.BouncyCastle.Security.SecureRandom());
            // Connect blocks until the handshake completes and throws if it fails. Protocol.Stream
            // then carries application data, encrypted over OuterStream.
            Protocol.Connect(Handler);
            return Protocol.Stream;
        }

        public List<TlsCipher> TlsCipherSuite
        {
            get { return _TlsCipherSuite; }
            set { _TlsCipherSuite = value; }
        }

        public Stream OpenStream(string Address, int Port)
        {
            // Outer stream
            var OuterSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                OuterSocket.Connect(Address, Port);
                // Passing true lets this NetworkStream close the socket when it is disposed.
                var OuterStream = new NetworkStream(OuterSocket, true);

                // Protocol
                var Stream = TlsStream(Address, OuterStream);
                return Stream;
            }
            catch
            {
                // Handles failures of the TCP connect and of the TLS handshake alike, so the
                // socket is not left open, and then rethrows the original exception.
                OuterSocket.Close();
                throw;
            }
        }

        /// <summary>
        /// Empty virtual hooks. A subclass can override them to adjust credentials or bindings; the
        /// base class does nothing.
        /// </summary>
        public virtual void ModifyCredentials(ModifyCredentialArgs args)
        { }

        public virtual void ModifyBindings(ModifyBindingsArgs args)
        { }
    }
}
