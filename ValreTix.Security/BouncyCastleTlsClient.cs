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
		return new ClientTlsAuthentication(u, mContext);
	}

	internal TlsClientContext GetClientContext()
	{
		return mContext;
	}

	public override int[] GetCipherSuites()
	{
		Logger.Log("Offered Cipher Suites:");
		int[] array = new int[u.TlsCipherSuite.Count];
		for (int i = 0; i < u.TlsCipherSuite.Count; i++)
		{
			array[i] = (int)u.TlsCipherSuite[i];
			Logger.Log(array[i].ToString());
		}
		return array;
	}

	public override void NotifySelectedCipherSuite(int selectedCipherSuite)
	{
		Logger.Log("Selected Cipher Suite=" + selectedCipherSuite.ToString());
		base.NotifySelectedCipherSuite(selectedCipherSuite);
	}

	public bool FirstFlag { get; set; }

	public bool SecondFlag { get; set; }
}
