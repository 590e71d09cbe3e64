/*
 * Turns BouncyCastle certificate structures into readable text. Each certificate becomes a block
 * giving subject, issuer and validity period, and a chain is the concatenation of those blocks in
 * the order GetCerts returns them. PasswordFinder supplies a fixed password through BouncyCastle's
 * IPasswordFinder interface, as used when reading encrypted PEM data.
 */
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.OpenSsl;

internal static class CertificateFormatter
{
    public static string DescribeCertificate(X509CertificateStructure Entity)
    {
        StringBuilder bld = new StringBuilder();
        bld.AppendLine("Certificate:");
        bld.AppendLine("  Subject: " + Entity.Subject);
        bld.AppendLine("  Issuer : " + Entity.Issuer);
        bld.AppendLine("  Valid : " + Entity.StartDate + " to " + Entity.EndDate);
        return bld.ToString();
    }

    public static string DescribeCertificateChain(Certificate Entity)
    {
        StringBuilder bld = new StringBuilder();
        
        foreach (X509CertificateStructure cert in Entity.GetCerts())
        {
            bld.Append(DescribeCertificate(cert));
        }

        return bld.ToString();
    }

    internal class PasswordFinder : IPasswordFinder
    {
        private readonly char[] password;

        public PasswordFinder(char[] password)
        {
            // The array is cloned here and again on each GetPassword call. The caller can then
            // clear its own array, and a consumer can wipe the copy it receives, without altering
            // the stored password.
            this.password = (char[])password.Clone();
        }

        public char[] GetPassword()
        {
            return (char[])password.Clone();
        }
    }
}
