using System.Net.Sockets;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
	/// <summary>
	/// Overrides <code>ITlsClientSecurity</code> to implement no Transport Layer Security.
	/// </summary>
	/// <remarks>
	/// <para>This is very insecure; data is transmitted in plain text.</para>
	/// </remarks>
	public class TlsClientNone : ITlsClientSecurity
	{
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.CheckCRL</code>
		/// to implement basic CRL functionality.
		/// </summary>
		public bool CheckCRL { get; set; }
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.HttpProvider</code>
		/// to implement basic HttpProvider functionality.
		/// </summary>
		public HttpProvider? HttpProvider { get; set; }
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.CheckHostName</code>
		/// to implement basic HostName checking.
		/// </summary>
		public bool CheckHostName { get; set; }
		/// <summary>
		/// Overrides
		/// <code>ITlsBase.TlsStream</code>
		/// such that the provided stream is returned directly.
		/// </summary>
		public Stream TlsStream(string Address, Stream OuterStream)
		{
			// No handshake takes place. The caller gets the same stream back, Address is ignored,
			// and bytes pass unencrypted.
			return OuterStream;
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.OpenStream</code>
		/// to call
		/// <code>TlsStream</code>
		/// after opening a stream.
		/// </summary>
		public Stream OpenStream(string Address, int Port)
		{
			// IPv4 only, as in the other clients. Connect throws SocketException if the host
			// cannot be reached.
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket.Connect(Address, Port);
			// ownsSocket is true, so disposing the returned stream also closes the socket.
			Stream stream = new NetworkStream(socket, true);
			return this.TlsStream(Address, stream);
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.ModifyCredentials</code>
		/// as doing nothing.
		/// </summary>
		public void ModifyCredentials(ModifyCredentialArgs args)
		{
			//Do nothing
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.ModifyBindings</code>
		/// as doing nothing.
		/// </summary>
		public void ModifyBindings(ModifyBindingsArgs args)
		{
			//Do nothing
		}
	}
}
