/*
 * Holds the client side of a TLS setup built on BouncyCastle: a client certificate chain and its
 * private key, plus a list of trusted root certificates. The certificate and key come either from
 * two PEM buffers or from PFX data. The flags for CRL and host-name checking and the expected host
 * name are only stored here for other code to read. TrustedAnchors turns the root list into a new
 * PKIX trust-anchor set on each read, so roots added earlier are included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Collections;
using ValreTix.Security.EventArguments;

namespace ValreTix.Security
{
    public class TlsBouncyCastle : ITlsBase
    {
        /// <summary>
        /// Both checks are off unless a caller turns them on.
        /// </summary>
        private bool _CheckCRL = false;
        public bool CheckCRL { get { return _CheckCRL; } set { _CheckCRL = value; } }

        private bool _CheckHostName = false;
        public bool CheckHostName { get { return _CheckHostName; } set { _CheckHostName = value; } }

        private string _RemoteHostName = null;

        public string RemoteHostName { get { return _RemoteHostName; } set { _RemoteHostName = value; } }

        private Certificate _ClientCertificate = null;
        internal Certificate ClientCertificate
        {
            get { return _ClientCertificate; }
            set { _ClientCertificate = value; }
        }

        private AsymmetricKeyParameter _ClientPrivateKey = null;
        internal AsymmetricKeyParameter ClientPrivateKey
        {
            get { return _ClientPrivateKey; }
            set { _ClientPrivateKey = value; }
        }

        public TlsBouncyCastle()
        {
            // Replaces the list created by the field initializer, so each instance starts with an
            // empty root list.
            TrustedRoots = new List<X509Certificate>();
        }

        public void SetCertificateFromByteArray(byte[] ClientCertificateAsArray, byte[] ClientPrivateKeyAsArray, string Password)
        {
            IPasswordFinder pswFinder = null;

            // With a null or empty password the finder stays null, so both PEM buffers are read as
            // unencrypted.
            if (string.IsNullOrEmpty(Password) == false)
                pswFinder = new CertificateText.CharArrayPasswordFinder(Password.ToCharArray());

            PemReader pemReader = new Org.BouncyCastle.OpenSsl.PemReader(new StreamReader(new MemoryStream(ClientCertificateAsArray)), pswFinder);

            // Only the first PEM object in the certificate buffer is read. The cast throws
            // InvalidCastException if that object is not a certificate.
            X509Certificate cert = (X509Certificate)pemReader.ReadObject();

            PemReader privateKeyReader = new Org.BouncyCastle.OpenSsl.PemReader(new StreamReader(new MemoryStream(ClientPrivateKeyAsArray)), pswFinder);

            // The key buffer must decode to a key pair, not a lone key. Only the private half is
            // kept.
            ClientPrivateKey = ((AsymmetricCipherKeyPair)privateKeyReader.ReadObject()).Private;

            // The chain built here holds just this one certificate.
            X509CertificateStructure[] entry = new X509CertificateStructure[1] { cert.CertificateStructure };

            ClientCertificate = new Certificate(entry);
        }

        /// <summary>
        /// Loads the Certificate and Private Key from PFX file data
        /// </summary>
        public void LoadFromPfx(byte[] PfxData, string Password)
        {
            string alias = null;
            X509CertificateEntry[] chain;

            // Password must not be null here, because ToCharArray is called on it directly.
            Pkcs12Store pfx = new Pkcs12Store(new MemoryStream(PfxData), Password.ToCharArray());

            //Find Cert chain         
            foreach (string aliasName in pfx.Aliases)
            {
                alias = aliasName;
                chain = pfx.GetCertificateChain(alias);

                if (chain != null)
                {
                    X509CertificateStructure[] entry = new X509CertificateStructure[chain.Count()];
                    int i = 0;
                    // Copies the chain in the order the store returns it.
                    foreach (var c in chain)
                    {
                        entry[i] = c.Certificate.CertificateStructure;
                        i++;
                    }

                    ClientCertificate = new Certificate(entry);
                    // Takes the key stored under the same alias as the chain, so the two belong
                    // together.
                    ClientPrivateKey = pfx.GetKey(alias).Key;

                    break;
                }
            }
        }

        private List<X509Certificate> _TrustedRoots = new List<X509Certificate>();
        protected List<X509Certificate> TrustedRoots
        {
            get { return _TrustedRoots; }
            set { _TrustedRoots = value; }
        }

        public void AddTrustedRoot(byte[] RootCertificate)
        {
            X509CertificateParser parser = new X509CertificateParser();

            X509Certificate rootCertificate = parser.ReadCertificate(RootCertificate);

            TrustedRoots.Add(rootCertificate);
        }

        internal ISet TrustedAnchors
        {
            get
            {
                // Built fresh on each read from the current roots. Each root becomes an anchor
                // without name constraints.
                ISet trustAnchors = new HashSet();
                foreach (var eachCert in TrustedRoots)
                    trustAnchors.Add(new Org.BouncyCastle.Pkix.TrustAnchor(eachCert, null));

                return trustAnchors;
            }
        }
    }
}
