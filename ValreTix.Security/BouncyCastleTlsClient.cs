/*
 * Adapts BouncyCastle's default TLS client so that the cipher suites it offers come from a
 * TlsClientBouncyCastle settings object, and server authentication goes to ClientTlsAuthentication
 * with the live handshake context. The offered suites and the chosen suite are written to Logger.
 */
using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security;

internal class BouncyCastleTlsClient : DefaultTlsClient
{
	private readonly TlsClientBouncyCastle security;

	private string remoteHostName;

	internal BouncyCastleTlsClient(TlsClientBouncyCastle security, string remoteHostName)
	{
		this.security = security;
		this.remoteHostName = remoteHostName;
	}

	public override TlsAuthentication GetAuthentication()
	{
		return new ClientTlsAuthentication(security, mContext);
	}

	internal TlsClientContext GetClientContext()
	{
		return mContext;
	}

	public override int[] GetCipherSuites()
	{
		Logger.Log("Offered Cipher Suites:");
		// Copies each configured suite's numeric code in list order, so an empty list yields an
		// empty offer.
		int[] array = new int[security.TlsCipherSuite.Count];
		for (int i = 0; i < security.TlsCipherSuite.Count; i++)
		{
			array[i] = (int)security.TlsCipherSuite[i];
			Logger.Log(array[i].ToString());
		}
		return array;
	}

	public override void NotifySelectedCipherSuite(int selectedCipherSuite)
	{
		Logger.Log("Selected Cipher Suite=" + selectedCipherSuite.ToString());
		// The base call keeps the library's own handling of the chosen suite.
		base.NotifySelectedCipherSuite(selectedCipherSuite);
	}

	public bool FirstFlag { get; set; }

	public bool SecondFlag { get; set; }
}
