using ValreTix.Security;

class AuthenticatingTlsServer : Org.BouncyCastle.Crypto.Tls.DefaultTlsServer, Org.BouncyCastle.Crypto.Tls.TlsAuthentication
{
    // implements Org.BouncyCastle.Crypto.Tls.TlsAuthentication

    TlsServerBouncyCastle Tls;
    public AuthenticatingTlsServer(TlsServerBouncyCastle tls)
    {
        this.Tls = tls;
    }

    public Org.BouncyCastle.Crypto.Tls.TlsAuthentication GetAuthentication()
    {
        return this;
    }

    protected override Org.BouncyCastle.Crypto.Tls.ProtocolVersion MaximumVersion
    {
        get { return Org.BouncyCastle.Crypto.Tls.ProtocolVersion.TLSv12; }
    }

    protected override Org.BouncyCastle.Crypto.Tls.TlsSignerCredentials GetRsaSignerCredentials()
    {
        return (Org.BouncyCastle.Crypto.Tls.TlsSignerCredentials)GetClientCredentials(null);
    }

    public void NotifyServerCertificate(Org.BouncyCastle.Crypto.Tls.Certificate serverCertificate)
    {
    }

    public Org.BouncyCastle.Crypto.Tls.TlsCredentials GetClientCredentials(Org.BouncyCastle.Crypto.Tls.CertificateRequest certificateRequest)
    {
        return new Org.BouncyCastle.Crypto.Tls.DefaultTlsSignerCredentials(mContext, Tls.ClientCertificate, Tls.ClientPrivateKey, Org.BouncyCastle.Crypto.Tls.TlsUtilities.IsTlsV12(mContext) ? new Org.BouncyCastle.Crypto.Tls.SignatureAndHashAlgorithm(Org.BouncyCastle.Crypto.Tls.HashAlgorithm.sha256, Org.BouncyCastle.Crypto.Tls.SignatureAlgorithm.rsa) : null);
    }
}
