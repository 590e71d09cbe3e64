using System.Net.Security;
using System.Net.Sockets;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{ 
    /// <summary>
    /// An Insecure Client. For test purposes only
    /// </summary>
    public class TlsClientNone : ITlsClientSecurity
    {
		private bool m_CheckCRL, m_CheckHostName;
		private HttpProvider? m_HttpProvider;

		#region " constructors "

		#endregion

		#region " private/public properties "
		/// <summary>
        /// Gets or Sets the boolean on whether or not to check the Certificate Revocation List
        /// </summary>
        public bool CheckCRL
        {
			get { return m_CheckCRL; }
			set { m_CheckCRL = value; }
        }

		/// <summary>
		/// The current HttpProvider for this connection
		/// </summary>
		public HttpProvider? HttpProvider
		{
			get { return m_HttpProvider; }
			set { m_HttpProvider = value; }
		}

		/// <summary>
		/// Gets or sets whether or not to check the host name
		/// </summary>
		public bool CheckHostName
		{
			get { return m_CheckHostName; }
			set { m_CheckHostName = value; }
		}

		#endregion

		#region " methods "

		/// <summary>
		/// Returns the outer stream unchanged, without encryption
		/// </summary>
		/// <param name="Address"></param>
		/// <param name="OuterStream"></param>
		/// <returns></returns>
		public System.IO.Stream TlsStream(string Address, System.IO.Stream OuterStream)
		{
			return OuterStream;
		}

		/// <summary>
		/// Opens an unencrypted stream with the remote host
		/// </summary>
		/// <param name="Address"></param>
		/// <param name="Port"></param>
		/// <returns></returns>
		public System.IO.Stream OpenStream(string Address, int Port)
		{
			System.IO.Stream myStream;

			var tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


			tcpSocket.Connect(Address, Port);

			myStream = new NetworkStream(tcpSocket);

			return TlsStream(Address, myStream);
		}

		/// <summary>
		/// The event handler for modifying credentials
		/// </summary>
		/// <param name="args"></param>
		public void ModifyCredentials(ModifyCredentialArgs args)
		{
		}

		/// <summary>
		/// The event handler for modifying bindings
		/// </summary>
		/// <param name="args"></param>
		public void ModifyBindings(ModifyBindingsArgs args)
		{
		}
		#endregion
	}
}
