using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Org.BouncyCastle.Crypto;
using System.Net.Sockets;
using System.Net.Security;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Utilities.Collections;

namespace ValreTix.Security
{
    /// <summary>
    /// Tls Class for working with Bouncy Castle
    /// </summary>
    public class TlsBouncyCastle:ITlsBase
    {
        private bool m_CheckCRL, m_CheckHostName;
        private string m_RemoteHostName;
        private Org.BouncyCastle.Crypto.Tls.Certificate m_ClientCertificate;
        private AsymmetricKeyParameter m_ClientPrivateKey;
        private List<X509Certificate> m_TrustedCerts;

        #region " constructors "

        /// <summary>
        /// Instantiate a new instance of the TlsBouncy Class
        /// </summary>
        public TlsBouncyCastle()
        {
            // The list is created here so AddTrustedRoot and TrustedAnchors never see a null list
            // unless a derived class assigns one.
            TrustedRoots = new List<X509Certificate>();
        }
        #endregion

        #region " private/public properties "
        /// <summary>
        /// Gets or Sets the Parameter that States whether or not to check the CRL from the upstream host
        /// </summary>
        public bool CheckCRL
        {
            get { return m_CheckCRL; }
            set { m_CheckCRL = value; }
        }

        /// <summary>
        /// Gets or Sets the varabiable that state whether or not to check the host name
        /// </summary>
        public bool CheckHostName
        {
            get { return m_CheckHostName; }
            set { m_CheckHostName = value; }
        }

        /// <summary>
        /// Gets or Sets the Hostname of the Remote Host
        /// </summary>
        public string RemoteHostName
        {
            get { return m_RemoteHostName; }
            set { m_RemoteHostName = value; }
        }



        #endregion

        #region " Client Private and Public Registered Fields"
        /// <summary>
        /// Gets or sets the client Certificate to use for Authentication
        /// </summary>
        internal Org.BouncyCastle.Crypto.Tls.Certificate ClientCertificate
        {
            get
            {
                return m_ClientCertificate;
            }
            set
            {
                m_ClientCertificate = value;
            }
        }

        /// <summary>
        /// Gets or sets the Client Private Key to use for Authentication
        /// </summary>
        internal Org.BouncyCastle.Crypto.AsymmetricKeyParameter ClientPrivateKey
        {
            get
            {
                return m_ClientPrivateKey;
            }
            set
            {
                m_ClientPrivateKey = value;
            }
        }

        /// <summary>
        /// Sets the Cleint Certificate for client side authentication
        /// </summary>
        /// <param name="ClientCertificateAsArray"></param>
        /// <param name="ClientPrivateKeyAsArray"></param>
        /// <param name="Password"></param>
        public void SetCertificateFromByteArray(byte[] ClientCertificateAsArray, byte[] ClientPrivateKeyAsArray, string Password)
        {
            Org.BouncyCastle.OpenSsl.IPasswordFinder passwordfinder;
            X509Certificate certificate;
            // A null or empty password gives no password finder, so encrypted PEM data cannot be
            // read.
            if (string.IsNullOrEmpty(Password) == false)
            {
                passwordfinder = new CertificateFormatter.PasswordFinder(Password.ToCharArray());
            }
            else
            {
                passwordfinder = null;
            }

            // Only the first PEM object is read, and it must be a certificate or the cast throws
            // InvalidCastException.
            certificate = (X509Certificate)new PemReader(new StreamReader(new MemoryStream(ClientCertificateAsArray)), passwordfinder).ReadObject();

            var privateKeyReader = new PemReader(new StreamReader(new MemoryStream(ClientPrivateKeyAsArray)), passwordfinder);
            // The same password finder serves both PEM blocks. The key PEM must parse to a key
            // pair, since any other object type makes the cast throw, and only its private half is
            // kept.
            ClientPrivateKey = ((AsymmetricCipherKeyPair)privateKeyReader.ReadObject()).Private;

            // The chain sent to the peer holds just this one certificate, with no intermediates.
            var array = new X509CertificateStructure[1];

            array[0] = certificate.CertificateStructure;

            ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(array);

        }

        /// <summary>
        /// Loads a certificate from Pfx and adds it to the Ssl Stream as the current certificate
        /// </summary>
        /// <param name="PfxData"></param>
        /// <param name="Password"></param>
        public void LoadFromPfx(byte[] PfxData, string Password)
        {
            // Password must not be null because ToCharArray is called on it directly.
            var store = new Org.BouncyCastle.Pkcs.Pkcs12Store(new MemoryStream(PfxData), Password.ToCharArray());
            IEnumerator en = store.Aliases.GetEnumerator();
            try
            {
                // Only the first alias that has a certificate chain is used. If no alias has one,
                // ClientCertificate and ClientPrivateKey keep their earlier values.
                while (en.MoveNext())
                {
                    string alias = (string)en.Current;
                    var chain = store.GetCertificateChain(alias);
                    if (chain == null)
                    {
                        continue;
                    }
                    // Certificates are copied in the order the store returns the chain.
                    var certificates = new X509CertificateStructure[chain.Count()];
                    int i = 0;
                    while (i < chain.Count())
                    {
                        certificates[i] = chain[i].Certificate.CertificateStructure;
                        i++;
                    }

                    ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(certificates);
                    // The key is taken from the same alias as the chain, so the two stay paired.
                    ClientPrivateKey = store.GetKey(alias).Key;
                    return;
                }
            }
            finally
            {
                // The enumerator is disposed the way a foreach loop would dispose it, including on
                // the early return.
                var disposable = en as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            return;
        }

        #endregion

        #region " Server Specific Fields and Properties "
        /// <summary>
        /// Gets or sets the list of trusted certificates issued by our trusted authorities
        /// </summary>
        protected List<X509Certificate> TrustedRoots
        {
            get
            {
                return m_TrustedCerts;
            }
            set
            {
                m_TrustedCerts = value;
            }
        }

        #endregion

        #region " methods "
        /// <summary>
        /// Adds a certificate as an issuing authority
        /// </summary>
        /// <param name="RootCertificate"></param>
        public void AddTrustedRoot(byte[] RootCertificate)
        {
            // Only the first certificate in the data is added.
            var currentCertificate = new X509CertificateParser().ReadCertificate(RootCertificate);

            TrustedRoots.Add(currentCertificate);
        }

        /// <summary>
        /// Gets the set of Trusted Certificates from the Client or the Server.
        /// </summary>
        internal ISet TrustedAnchors
        {
            get
            {
                // A new set is built on every read, so changes to it never reach TrustedRoots.
                // Each anchor has null name constraints.
                var trustAnchorSet = new HashSet();
                foreach (X509Certificate trustAnchor in TrustedRoots)
                {
                    trustAnchorSet.Add(new TrustAnchor(trustAnchor, null));
                }

                return trustAnchorSet;
            }
        }



        #endregion
    }
}
