using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.OpenSsl;

internal static class CertificateFormatter
{
	internal class CharArrayPasswordFinder : IPasswordFinder
	{
		private readonly char[] a;

		public CharArrayPasswordFinder(char[] A_0)
		{
			a = (char[])A_0.Clone();
		}

		public char[] GetPassword()
		{
			return (char[])a.Clone();
		}
	}

	public static string FormatCertificate(X509CertificateStructure A_0)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("Certificate:");
		stringBuilder.AppendLine("  Subject: " + A_0.Subject);
		stringBuilder.AppendLine("  Issuer : " + A_0.Issuer);
		stringBuilder.AppendLine("  Valid : " + A_0.StartDate + " to " + A_0.EndDate);
		return stringBuilder.ToString();
	}

	public static string FormatCertificateChain(Certificate A_0)
	{
		StringBuilder stringBuilder = new StringBuilder();
		X509CertificateStructure[] certs = A_0.GetCertificateList();
		for (int num = 0; num < certs.Length; num++)
		{
			X509CertificateStructure aSN1Encodable = certs[num];
			stringBuilder.Append(FormatCertificate(aSN1Encodable));
		}
		return stringBuilder.ToString();
	}
}
