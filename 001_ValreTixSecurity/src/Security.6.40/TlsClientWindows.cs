using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
	/// <summary>
	/// Overrides <code>ITlsClientSecurity</code> to implement TLS through the Windows SslStream.
	/// </summary>
	public class TlsClientWindows : ITlsClientSecurity
	{
		private List<System.Net.Security.SslPolicyErrors> _IgnoredSslPolicyErrors = new List<System.Net.Security.SslPolicyErrors>(new System.Net.Security.SslPolicyErrors[]
		{
			System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch
		});
		private X509Certificate2 _Certificate;
		private System.Net.Security.RemoteCertificateValidationCallback _ValidateServerCertificate;

		public List<System.Net.Security.SslPolicyErrors> IgnoredSslPolicyErrors
		{
			get { return _IgnoredSslPolicyErrors; }
			set { _IgnoredSslPolicyErrors = value; }
		}
		/// <summary>
		/// Gets or sets the X509 Certificate to present to the server.
		/// </summary>
		public X509Certificate2 Certificate
		{
			get { return _Certificate; }
			set { _Certificate = value; }
		}

		/// <summary>
		/// Gets or sets the boolean specifying whether to check certificate revocation lists before validating.
		/// </summary>
		public bool CheckCRL { get; set; }
		/// <summary>
		/// Gets or sets the boolean specifying whether to check the HostName against a remote certificate
		/// when validating.
		/// </summary>
		public bool CheckHostName { get; set; }
		/// <summary>
		/// Gets or sets the RemoteCertificateValidationCallback delegate to allow customized remote certificate
		/// validation.
		/// </summary>
		public System.Net.Security.RemoteCertificateValidationCallback ValidateServerCertificate
		{
			get { return _ValidateServerCertificate; }
			set { _ValidateServerCertificate = value; }
		}
		/// <summary>
		/// Constructs a TlsClientWindows instance without client certificate.
		/// </summary>
		public TlsClientWindows()
		{
			//Set reference to default here
			this.ValidateServerCertificate = null;
			// A null certificate means none is presented. TlsStream then passes an empty
			// collection.
			this.Certificate = null;
		}
		/// <summary>
		/// Constructs a TlsClientWindows instance with client certificate set.
		/// </summary>
		public TlsClientWindows(X509Certificate2 Certificate)
		{
			//Set reference to default here
			this.ValidateServerCertificate = null;
			// The given certificate may be null, which gives the same behaviour as the
			// parameterless constructor.
			this.Certificate = Certificate;
		}
		/// <summary>
		/// Gets or sets which HTTP provider each of the ITlsClientSecurity functions use.
		/// </summary>
		public HttpProvider? HttpProvider { get; set; }
		/// <summary>
		/// Overrides
		/// <code>ITlsBase.TlsStream</code>
		/// to call
		/// <code>SslStream.AuthenticateAsClient</code>
		/// with the provided certificate and TLS for the SslProtocol.
		/// </summary>
		public Stream TlsStream(string Address, Stream OuterStream)
		{
			// With leaveInnerStreamOpen false, disposing the SslStream also disposes OuterStream.
			// When the stream came from OpenStream, that closes the socket too. A null validation
			// callback leaves the platform's default certificate validation in effect.
			SslStream remoteSslStream = new SslStream(OuterStream, false, this.ValidateServerCertificate);
			// An empty collection means no client certificate is offered during the handshake.
			X509Certificate2Collection certificateCollection = this.Certificate != null
				? new X509Certificate2Collection(this.Certificate)
				: new X509Certificate2Collection();
			// Address is the target host the server certificate is matched against. Only TLS 1.2
			// is offered, and CheckCRL switches revocation checking on or off. A failed handshake
			// throws AuthenticationException.
			remoteSslStream.AuthenticateAsClient(
				Address,
				certificateCollection,
				System.Security.Authentication.SslProtocols.Tls12,
				CheckCRL);
			return remoteSslStream;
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
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket.Connect(Address, Port);
			Stream stream = new NetworkStream(socket, true);
			// If the handshake throws, the stream is disposed before rethrowing, and through
			// ownsSocket the socket with it. The caller therefore never receives a half-opened
			// connection.
			try
			{
				return this.TlsStream(Address, stream);
			}
			catch
			{
				stream.Dispose();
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
