using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security;

internal class BouncyCastleTlsClient : DefaultTlsClient
{
	private readonly TlsClientBouncyCastle u;

	private string b;

	internal BouncyCastleTlsClient(TlsClientBouncyCastle A_0, string A_1)
	{
		u = A_0;
		b = A_1;
	}

	public override TlsAuthentication GetAuthentication()
	{
		return new ClientTlsAuthentication(u, context);
	}

	internal TlsClientContext GetClientContext()
	{
		return context;
	}

	public override CipherSuite[] GetCipherSuites()
	{
		Logger.Log("Offered Cipher Suites:");
		CipherSuite[] array = new CipherSuite[u.TlsCipherSuite.Count];
		for (int i = 0; i < u.TlsCipherSuite.Count; i++)
		{
			array[i] = (CipherSuite)u.TlsCipherSuite[i];
			Logger.Log(array[i].ToString());
		}
		return array;
	}

	public override void NotifySelectedCipherSuite(CipherSuite selectedCipherSuite)
	{
		Logger.Log("Selected Cipher Suite=" + selectedCipherSuite.ToString());
		base.NotifySelectedCipherSuite(selectedCipherSuite);
	}

	public bool FirstFlag { get; set; }

	public bool SecondFlag { get; set; }
}
