using System;
using System.Collections.Generic;
using System.Linq;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;
using Org.BouncyCastle.Crypto.Tls;

namespace ValreTix.Security
{
    /// <summary>
    /// A class to encapsulate the client side TLS communication
    /// </summary>
    public class TlsClientBouncyCastle : TlsBouncyCastle, ITlsClientSecurity
    {
        /// <summary>
        /// Instantiates a new instance of the TlsClientBouncyCastle class
        /// </summary>
        public TlsClientBouncyCastle()
        {

        }

        /// <summary>
        /// The currently loaded Http Provider for this instance
        /// </summary>
        public HttpProvider? HttpProvider
        {
            get { return Security.Enums.HttpProvider.SolmeRa; }
        }

        /// <summary>
        /// Initiates a TLS connection with the remote host
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="OuterStream"></param>
        /// <returns></returns>
        public System.IO.Stream TlsStream(string Address, System.IO.Stream OuterStream)
        {
            int[] suite;

            suite = new int[TlsCipherSuite.Count];
            var i = 0;
            while (i < TlsCipherSuite.Count)
            {
                suite[i] = (int)TlsCipherSuite[i];
                i++;
            }

            var cipherSuite = new LoggingTlsClient(this, Address);

            var handler = new TlsProtocolHandler(OuterStream);

            handler.Connect(cipherSuite);

            return handler.Stream;
        }

        /// <summary>
        /// Gets and Sets the buffer containing the ciphersuite for this instance of TlsBouncy
        /// </summary>
        public List<ValreTix.Security.Enums.TlsCipher> TlsCipherSuite
        {
            get { return m_cipherSuite; }
            set { m_cipherSuite = value; }
        }
        private List<ValreTix.Security.Enums.TlsCipher> m_cipherSuite = new List<ValreTix.Security.Enums.TlsCipher> { ValreTix.Security.Enums.TlsCipher.TLS_RSA_WITH_3DES_EDE_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_RSA_WITH_AES_128_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_DSS_WITH_AES_128_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_RSA_WITH_AES_128_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_RSA_WITH_AES_256_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_DSS_WITH_AES_256_CBC_SHA, ValreTix.Security.Enums.TlsCipher.TLS_DHE_RSA_WITH_AES_256_CBC_SHA };

        /// <summary>
        /// Opens an Encrypted Stream based on Bouncy Castle
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        public System.IO.Stream OpenStream(string Address, int Port)
        {
            System.IO.Stream myStream;

            var tcpSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

            tcpSocket.Connect(Address, Port);

            myStream = new System.Net.Sockets.NetworkStream(tcpSocket);

            return TlsStream(Address, myStream);
        }

        /// <summary>
        /// The on modify credentials event handler as exposed to the Secure Provider Class
        /// </summary>
        /// <param name="args"></param>
        public virtual void ModifyCredentials(ModifyCredentialArgs args)
        {
        }

        /// <summary>
        /// The event handler for modifying bindings
        /// </summary>
        /// <param name="args"></param>
        public virtual void ModifyBindings(ModifyBindingsArgs args)
        {
        }

    }
}
