/*
 * Builds readable text summaries of X.509 certificates and of whole TLS certificate chains. Also
 * supplies a char-array password source for BouncyCastle's PEM reading.
 */
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.OpenSsl;

internal static class CertificateFormatter
{
	/// <summary>
	/// Cloning on construction and on every GetPassword call lets caller and reader each clear
	/// their own array without changing the stored copy.
	/// </summary>
	internal class CharArrayPasswordFinder : IPasswordFinder
	{
		private readonly char[] password;

		public CharArrayPasswordFinder(char[] password)
		{
			this.password = (char[])password.Clone();
		}

		public char[] GetPassword()
		{
			return (char[])password.Clone();
		}
	}

	public static string FormatCertificate(X509CertificateStructure certificate)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("Certificate:");
		stringBuilder.AppendLine("  Subject: " + certificate.Subject);
		stringBuilder.AppendLine("  Issuer : " + certificate.Issuer);
		stringBuilder.AppendLine("  Valid : " + certificate.StartDate + " to " + certificate.EndDate);
		return stringBuilder.ToString();
	}

	public static string FormatCertificateChain(Certificate chain)
	{
		StringBuilder stringBuilder = new StringBuilder();
		X509CertificateStructure[] certs = chain.GetCertificateList();
		// Certificates are summarised in the chain's own order; an empty chain yields an empty
		// string.
		for (int i = 0; i < certs.Length; i++)
		{
			X509CertificateStructure certificate = certs[i];
			stringBuilder.Append(FormatCertificate(certificate));
		}
		return stringBuilder.ToString();
	}
}
