/*
 * Text helpers for certificates. One describes a single certificate's subject, issuer and validity
 * dates; another joins those descriptions across a chain. A nested finder supplies a fixed
 * password to the PEM reader.
 */
using System;
using Org.BouncyCastle.X509;
using System.Text;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Asn1.X509;

static class CertificateText
{
    /// <summary>
    /// Formats a certificate's details as a human readable string.
    /// </summary>
    public static String DescribeCertificate(X509CertificateStructure cert)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Certificate:");
        sb.AppendLine("  Subject: " + cert.Subject);
        sb.AppendLine("  Issuer : " + cert.Issuer);
        sb.AppendLine("  Valid : " + cert.StartDate + " to " + cert.EndDate);
        return sb.ToString();
    }

    /// <summary>
    /// Formats a certificate chain's details as a human readable string.
    /// </summary>
    public static String DescribeCertificateChain(Certificate certs)
    {
        StringBuilder sb = new StringBuilder();
        // Certificates are described in the order GetCerts returns them, and an empty chain gives
        // an empty string.
        foreach (X509CertificateStructure c in certs.GetCerts())
        {
            sb.Append(DescribeCertificate(c));
        }
        return sb.ToString();
    }

    internal class CharArrayPasswordFinder : IPasswordFinder
    {
        private readonly char[] m_Password;
        /// <summary>
        /// The password array is cloned when stored and again when handed out, so later changes to
        /// either array do not reach the stored copy.
        /// </summary>
        public CharArrayPasswordFinder(char[] Password) { m_Password = (char[])Password.Clone(); }
        public char[] GetPassword() { return (char[])m_Password.Clone(); }
    }
}
