using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;

using Org.BouncyCastle.Crypto.Tls;

using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
	/// <summary>
	/// Overrides <code>ITlsClientSecurity</code> to implement TLS through the BouncyCastle library.
	/// </summary>
	public class TlsClientBouncyCastle : TlsBouncyCastle, ITlsClientSecurity
	{
		/// <summary>
		/// Default suite list. It can be replaced through TlsCipherSuite, but must not be null when
		/// TlsStream runs, since its Count is read there.
		/// </summary>
		private List<TlsCipher> _TlsCipherSuite = new List<TlsCipher>(new TlsCipher[]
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
		});

		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.HttpProvider</code>
		/// to return
		/// <code>HttpProvider.MedConnections</code>.
		/// </summary>
		public HttpProvider? HttpProvider
		{
			// Fixed value with no setter, unlike the other client classes, where HttpProvider can
			// be assigned.
			get { return Enums.HttpProvider.MedConnections; }
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsBase.TlsStream</code>
		/// to call
		/// <code>TlsProtocolHandler.Connect</code>
		/// with an implementation of
		/// <code>TlsClient</code>.
		/// The client object is constructed with this instance and the address.
		/// </summary>
		public Stream TlsStream(string Address, Stream OuterStream)
		{
			int[] CipherSuites = new int[TlsCipherSuite.Count];
			for (int i = 0; i < TlsCipherSuite.Count; ++i)
			{
				CipherSuites[i] = (int)TlsCipherSuite[i];
			}

			TlsClientHandler client = new TlsClientHandler(this, Address);
			TlsProtocolHandler handler = new TlsProtocolHandler(OuterStream);
			// Connect performs the whole handshake before returning, so a handshake failure throws
			// here and no stream is handed back.
			handler.Connect(client);

			return handler.Stream;
		}
		/// <summary>
		/// The setter swaps the whole list. Callers holding the old list no longer affect later
		/// connections.
		/// </summary>
		public List<TlsCipher> TlsCipherSuite
		{
			get { return _TlsCipherSuite; }
			set { _TlsCipherSuite = value; }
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
			// The socket is IPv4 only, so a host that resolves only to IPv6 addresses cannot be
			// reached.
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.Connect(Address, Port);
				Stream stream = new NetworkStream(socket, true);
				return this.TlsStream(Address, stream);
			}
			catch
			{
				// Nothing else holds the socket yet if Connect or the handshake throws, so it is
				// closed here before the exception is rethrown.
				socket.Close();
				throw;
			}
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.ModifyCredentials</code>
		/// as doing nothing.
		/// </summary>
		public virtual void ModifyCredentials(ModifyCredentialArgs args)
		{
			//Do nothing
		}
		/// <summary>
		/// Overrides
		/// <code>ITlsClientSecurity.ModifyBindings</code>
		/// as doing nothing.
		/// </summary>
		public virtual void ModifyBindings(ModifyBindingsArgs args)
		{
			//Do nothing
		}
	}
}
