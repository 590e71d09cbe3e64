using ValreTix.Security.EventArguments;
using System;
using System.Diagnostics;
using System.IO;

namespace ValreTix.Security
{
    /// <summary>
    /// Creates TLS streams without authentication
    /// </summary>
    public class TlsClientNone : ITlsClientSecurity, ITlsBase
    {
        #region
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool checkCRL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private System.Nullable<ValreTix.Security.Enums.HttpProvider> httpProvider;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool checkHostName;
        #endregion
        /// <summary>
        /// Indicates whether the client would like to check the validity of the certificate
        /// </summary>
        public bool CheckCRL { get => checkCRL; set => checkCRL = value; }

        /// <summary>
        ///The version of the http provider to use
        /// </summary>
        public Enums.HttpProvider? HttpProvider { get => httpProvider; set => httpProvider = value; }

        /// <summary>
        /// Indicates whether the client would like to check the validity of the host name
        /// </summary>
        public bool CheckHostName { get => checkHostName; set => checkHostName = value; }

        /// <summary>
        /// Get a stream for the client to create messages on
        /// </summary>
        /// <param name="Address">The name of the remote host</param>
        /// <param name="OuterStream">The existing network stream.</param>
        /// <returns>A network stream</returns>
        public Stream TlsStream(string Address, Stream OuterStream)
        {
            Stream stream = OuterStream;
            return stream;
        }

        /// <summary>
        /// Open a stream given an address and a port number
        /// </summary>
        /// <param name="Address">The end point address</param>
        /// <param name="Port">The end point port number</param>
        /// <returns>A stream or AuthenticatingStream</returns>
        public Stream OpenStream(string Address, int Port)
        {
            System.Net.Sockets.Socket s = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            s.Connect(Address, Port);
            Stream innerStream = new System.Net.Sockets.NetworkStream(s, true);
            Stream stream = TlsStream(Address, innerStream);
            return stream;
        }

        #region ITlsClientSecurityEventHandlers
        /// <summary>
        /// Modify the credentials used for creation of secure streams
        /// </summary>
        /// <param name="args">A ModifyCredentialArgs object containing parameters</param>
        public void ModifyCredentials(ModifyCredentialArgs args)
        {
        }
        /// <summary>
        /// Modify the bindings used for creation of channels
        /// </summary>
        /// <param name="args">A ModifyBindingsArgs object containing references to the binding objects</param>
        public void ModifyBindings(ModifyBindingsArgs args)
        {
        }
        #endregion
    }
}
