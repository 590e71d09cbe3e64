using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ValreTix.Security
{
    /// <summary>
    /// TLS using BouncyCastle
    /// </summary>
    public class TlsBouncyCastle : ITlsBase
    {

        #region IMplement using C#
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool checkCRL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool checkHostName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string remoteHostName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Org.BouncyCastle.Crypto.Tls.Certificate clientCertificate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Org.BouncyCastle.Crypto.AsymmetricKeyParameter clientPrivateKey;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<Org.BouncyCastle.X509.X509Certificate> trustedRoots;
        #endregion

        /// <summary>
        /// Create a new <see cref="TlsBouncyCastle"/>
        /// </summary>
        public TlsBouncyCastle() : base()
        {
            TrustedRoots = new List<Org.BouncyCastle.X509.X509Certificate>();
        }

        /// <summary>
        /// Indicates whether the client would like to check the validity of the certificate
        /// </summary>
        public bool CheckCRL { get=>checkCRL; set=>checkCRL=value;}

        /// <summary>
        /// Indicates whether the client would like to check the validity of the host name
        /// </summary>
        public bool CheckHostName { get => checkHostName; set => checkHostName = value; }


        /// <summary>
        /// The name of the remote host
        /// </summary>
        public string RemoteHostName { get => remoteHostName; set => remoteHostName = value; }

        internal Org.BouncyCastle.Crypto.Tls.Certificate ClientCertificate { get => clientCertificate; set => clientCertificate = value; }

        internal AsymmetricKeyParameter ClientPrivateKey { get => clientPrivateKey; set => clientPrivateKey = value; }

        /// <summary>
        /// Sets the client certificate from byte arrays
        /// </summary>
        /// <param name="ClientCertificateAsArray"></param>
        /// <param name="ClientPrivateKeyAsArray"></param>
        /// <param name="Password"></param>
        public void SetCertificateFromByteArray(byte[] ClientCertificateAsArray, byte[] ClientPrivateKeyAsArray, string Password)
        {
            Org.BouncyCastle.OpenSsl.IPasswordFinder passwordFinder = null;
            if (string.IsNullOrEmpty(Password) == false)
            {
                passwordFinder = new CertificateFormatter.CharArrayPasswordFinder(Password.ToCharArray());
            }
            Org.BouncyCastle.OpenSsl.PemReader pemReader = new Org.BouncyCastle.OpenSsl.PemReader(new StreamReader(new MemoryStream(ClientCertificateAsArray)), passwordFinder);
            X509Certificate clientCertificate = (X509Certificate)pemReader.ReadObject();

            Org.BouncyCastle.OpenSsl.PemReader privateKeyReader = new Org.BouncyCastle.OpenSsl.PemReader(new StreamReader(new MemoryStream(ClientPrivateKeyAsArray)), passwordFinder);
            object privateKeyObject = privateKeyReader.ReadObject();
            ClientPrivateKey = privateKeyObject is AsymmetricCipherKeyPair privateKeyPair ? privateKeyPair.Private : (AsymmetricKeyParameter)privateKeyObject;

            X509CertificateStructure[] chain = new X509CertificateStructure[1];
            chain[0] = clientCertificate.CertificateStructure;
            ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(chain);
        }

        /// <summary>
        /// Load a certificate from a Pkcs12 file
        /// </summary>
        /// <param name="PfxData">The securely held data</param>
        /// <param name="Password">The password of the certificate file</param>
        public void LoadFromPfx(byte[] PfxData, string Password)
        {
            Pkcs12Store store = new Pkcs12Store(new MemoryStream(PfxData), Password.ToCharArray());
            foreach (string n in store.Aliases)
            {
                var aliasvalue = store.GetCertificateChain(n);
                if (aliasvalue != null)
                {
                    var x509Structures = new X509CertificateStructure[aliasvalue.Count()];
                    for (int index = 0; index < aliasvalue.Count(); index++)
                    {
                        x509Structures[index] = aliasvalue[index].Certificate.CertificateStructure;
                    }
                    ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(x509Structures);
                    ClientPrivateKey = store.GetKey(n).Key;
                    break;
                }
            }

        }


        #region Trust
        /// <summary>
        /// The collection of root X509 certificates to use for a secure connection
        /// </summary>
        /// https://msdn.microsoft.com/en-us/library/system.security.cryptography.x509certificates.x509rootstore(v=vs.110).aspx
        protected List<X509Certificate> TrustedRoots { get => trustedRoots; set => trustedRoots = value; }


        /// <summary>
        /// Adds a DER Certificate to the collection of trusted roots for this type
        /// </summary>
        /// <param name="RootCertificate">A certificate to add as a trusted root</param>
        public void AddTrustedRoot(byte[] RootCertificate)
        {
            X509Certificate c = new X509CertificateParser().ReadCertificate(RootCertificate);
            TrustedRoots.Add(c);
        }
        internal ISet TrustedAnchors
        {
            get
            {
                ISet result = new HashSet();
                foreach (X509Certificate cert in TrustedRoots)
                {
                    result.Add(new TrustAnchor(cert, null));
                }
                return result;
            }
        }
        #endregion
    }
}
