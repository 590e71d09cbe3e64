using System;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;

using Org.BouncyCastle.Crypto.Tls;

using ValreTix.Security.Delegates;
using ValreTix.Security.EventArguments;

namespace ValreTix.Security
{
	/// <summary>
	/// Overrides <code>ITlsServerSecurity</code> to implement TLS through the BouncyCastle library.
	/// </summary>
	public class TlsServerBouncyCastle : TlsBouncyCastle, ITlsServerSecurity
	{
		public event OnConnectDelegate OnConnect;

		/// <summary>
		/// Calls
		/// <code>TlsProtocolHandler.Connect</code>
		/// with an implementation of
		/// <code>TlsServer</code>
		/// constructed from this instance.
		/// </summary>
		public Stream Connect(Stream OuterStream)
		{
			TlsProtocolHandler handler = new TlsProtocolHandler(OuterStream);
			TlsServerHandler server = new TlsServerHandler(this);
			// This blocks until the server side of the handshake completes or throws.
			handler.Connect(server);

			return handler.Stream;
		}
		/// <summary>
		/// Opens a listener via the provided address and port with each connection spawning
		/// a new thread via the OnConnect delegate.
		/// </summary>
		public void Listen(IPAddress Address, int Port)
		{
			TcpListener listener = new TcpListener(Address, Port);
			// Accepting runs on a background thread, so Listen returns at once and this thread
			// never keeps the process alive.
			Thread thread = new Thread(new ParameterizedThreadStart(Listen));
			thread.IsBackground = true;
			thread.Start(listener);
		}
		private void Listen(object Parameter)
		{
			TcpListener listener = (Parameter as TcpListener);
			// The listener starts on the accept thread, so a bind failure such as a port already
			// in use surfaces on this thread, not to Listen's caller.
			listener.Start();

			for (; ; )
			{
				// Wait for a new connection
				Socket s = listener.AcceptSocket();
				// Connection established

				Thread client = new Thread(() =>
				{
					// Open connection
					Stream stream;
					try
					{
						stream = Connect(new NetworkStream(s));
					}
					catch (Exception)
					{
						// A failed handshake closes the socket, and OnConnect is not raised for
						// that connection.
						s.Close();
						return;
					}

					// Subscribers receive both the raw socket and the TLS stream. This thread does
					// not close either of them afterwards.
					if (OnConnect != null)
					{
						OnConnectArgs args = new OnConnectArgs();
						args.Socket = s;
						args.Stream = stream;
					
						OnConnect(args);
					}
				});
				// Each accepted connection gets its own thread, so a slow handshake never delays
				// the next AcceptSocket call.
				client.IsBackground = true;
				client.Start();
			}
		}
	}
}
