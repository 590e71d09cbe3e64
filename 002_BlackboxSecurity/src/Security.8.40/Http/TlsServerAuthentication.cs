using ValreTix.Security;

class AuthenticatingTlsServer : Org.BouncyCastle.Crypto.Tls.DefaultTlsServer, Org.BouncyCastle.Crypto.Tls.TlsAuthentication
{
    // implements Org.BouncyCastle.Crypto.Tls.TlsAuthentication

    TlsServerBouncyCastle Tls;
    public AuthenticatingTlsServer(TlsServerBouncyCastle tls)
    {
        this.Tls = tls;
    }

    public override Org.BouncyCastle.Crypto.Tls.TlsAuthentication GetAuthentication()
    {
        return this;
    }

    public override Org.BouncyCastle.Crypto.Tls.CipherSuite SelectCipherSuite(Org.BouncyCastle.Crypto.Tls.CipherSuite[] CipherSuites)
    {
        return CipherSuites[0];
    }

    public override Org.BouncyCastle.Crypto.Tls.CompressionMethod SelectCompressionMethod(Org.BouncyCastle.Crypto.Tls.CompressionMethod[] CompressionMethods)
    {
        return Org.BouncyCastle.Crypto.Tls.CompressionMethod.NULL;
    }

    public void NotifyServerCertificate(Org.BouncyCastle.Crypto.Tls.Certificate serverCertificate)
    {
    }

    public Org.BouncyCastle.Crypto.Tls.TlsCredentials GetClientCredentials(Org.BouncyCastle.Crypto.Tls.CertificateRequest certificateRequest)
    {
        return new Org.BouncyCastle.Crypto.Tls.DefaultTlsSignerCredentials(context, Tls.ClientCertificate, Tls.ClientPrivateKey);
    }
}
