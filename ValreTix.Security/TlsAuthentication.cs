/*
 * Provides the certificate callbacks used by a BouncyCastle TLS handshake on both sides. On the
 * client, the received server chain is logged and validated against the trust anchors held by
 * TlsBouncyCastle, with revocation checks when CheckCRL is set, and the first certificate's common
 * name is then compared with the expected host. The client sends the certificate and private key
 * configured there. The server class extends DefaultTlsServer, caps the version at TLS 1.2,
 * returns itself as the authentication object and uses the certificate and key from
 * TlsServerBouncyCastle for both RSA signing and RSA decryption.
 */
using ValreTix.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509.Store;
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;

class ClientTlsAuthentication : TlsAuthentication
{
    TlsBouncyCastle _Tls;
    TlsClientContext _Context;

    public ClientTlsAuthentication(TlsBouncyCastle Tls, TlsClientContext Context)
    {
        _Tls = Tls;
        _Context = Context;
    }

    public void NotifyServerCertificate(Certificate serverCertificate)
    {
        Logger.Log(@"Certificate Chain received:");
        Logger.Log(CertificateFormatter.FormatCertificateChain(serverCertificate));

        ISet trustAnchors = _Tls.TrustedAnchors;

        // With no anchors there is nothing to chain to, so the handshake is aborted before
        // validation is attempted.
        if (trustAnchors.Count == 0)
        {
            throw new Exception(@"Must have at least one trusted root");
        }

        IList certs = new System.Collections.ArrayList();

        // The store wraps an empty list, so the path can use only the received chain and the
        // anchors.
        Org.BouncyCastle.X509.Store.IX509Store certStore =
            X509StoreFactory.Create(
              @"Certificate/Collection",
              new X509CollectionStoreParameters(certs));

        IList serverCerts = new System.Collections.ArrayList();
        Org.BouncyCastle.Asn1.X509.X509CertificateStructure[] chain = serverCertificate.GetCertificateList();

        for (int i = 0 ; i < chain.Length ; i++)
        {
            Org.BouncyCastle.Asn1.X509.X509CertificateStructure c = chain [i];
            serverCerts.Add(new Org.BouncyCastle.X509.X509Certificate(c));
        }

        // The path keeps the order in which the server sent its certificates, and Validate throws
        // if it cannot be verified, which ends the handshake.
        PkixCertPath certPath = new PkixCertPath(serverCerts);
        PkixCertPathValidator validator = new PkixCertPathValidator();
        PkixParameters param = new PkixParameters(trustAnchors);
        param.AddStore(certStore);
        // CheckCRL switches both fetching from additional locations and revocation checking
        // together.
        param.SetAdditionalLocationsEnabled(_Tls.CheckCRL);
        param.IsRevocationEnabled = _Tls.CheckCRL;

        PkixCertPathValidatorResult result = validator.Validate(certPath, param);
        PkixPolicyNode resultnode = result.PolicyTree;
        AsymmetricKeyParameter pk = result.SubjectPublicKey;

        // CHECK HOSTNAME
        // check if ServerName == Certificate Subject
        Org.BouncyCastle.X509.X509Certificate cert = new Org.BouncyCastle.X509.X509Certificate(serverCertificate.GetCertificateList() [0]);
        // Only the first CN value of the first certificate in the chain is compared, ignoring
        // case.
        System.Collections.IList values = cert.SubjectDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN);

        if (values.Count > 0)
        {
            // With CheckHostName false, a mismatching or missing CN is accepted; with it true,
            // either one raises unrecognized_name.
            if (!string.Equals(values [0].ToString(), _Tls.RemoteHostName, StringComparison.OrdinalIgnoreCase) && (_Tls.CheckHostName))
                throw new TlsFatalAlert(AlertDescription.unrecognized_name);
        }
        else if (_Tls.CheckHostName)
            throw new TlsFatalAlert(AlertDescription.unrecognized_name);
    }

    public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
    {
        Certificate clientcert = _Tls.ClientCertificate;
        Logger.Log(@"Credentials Sent:");
        Logger.Log(CertificateFormatter.FormatCertificateChain(clientcert));
        // Under TLS 1.2 the signature is fixed to SHA-256 with RSA; earlier versions pass null and
        // name no algorithm pair.
        TlsCredentials credentials = new DefaultTlsSignerCredentials(_Context, clientcert, _Tls.ClientPrivateKey, TlsUtilities.IsTlsV12(_Context) ? new SignatureAndHashAlgorithm(HashAlgorithm.sha256, SignatureAlgorithm.rsa) : null);
        return credentials;
    }
}

class ServerTlsAuthentication : DefaultTlsServer, TlsAuthentication
{
    private TlsServerBouncyCastle _Server;
    public ServerTlsAuthentication(TlsServerBouncyCastle server) : base()
    {
        _Server = server;
    }

    public TlsAuthentication GetAuthentication()
    {
        return this;
    }

    protected override ProtocolVersion MaximumVersion
    {
        get { return ProtocolVersion.TLSv12; }
    }

    protected override TlsSignerCredentials GetRsaSignerCredentials()
    {
        // The certificate request is ignored, and the cast holds because GetClientCredentials
        // builds DefaultTlsSignerCredentials.
        return (TlsSignerCredentials)GetClientCredentials(null);
    }

    protected override TlsEncryptionCredentials GetRsaEncryptionCredentials()
    {
        // For RSA key exchange the same certificate and key decrypt the premaster secret sent by
        // the peer.
        return new DefaultTlsEncryptionCredentials(mContext, _Server.ClientCertificate, _Server.ClientPrivateKey);
    }

    public void NotifyServerCertificate(Certificate serverCertificate)
    {
        // Not used, but must implement TlsAuthentication
    }

    public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
    {
        // mContext comes from the DefaultTlsServer base class, and the signature choice follows
        // the same TLS 1.2 rule as on the client side.
        TlsCredentials credentials = new DefaultTlsSignerCredentials(
                mContext, _Server.ClientCertificate, _Server.ClientPrivateKey, TlsUtilities.IsTlsV12(mContext) ? new SignatureAndHashAlgorithm(HashAlgorithm.sha256, SignatureAlgorithm.rsa) : null);

        return credentials;
    }
}
