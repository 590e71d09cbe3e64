using System;
using System.Collections.Generic;
using System.Linq;
using ValreTix.Security;

class ClientAuthentication : Org.BouncyCastle.Crypto.Tls.TlsAuthentication
{
    TlsBouncyCastle Tls;
    Org.BouncyCastle.Crypto.Tls.TlsClientContext clientContext;
    public ClientAuthentication(TlsBouncyCastle tls, Org.BouncyCastle.Crypto.Tls.TlsClientContext context)
    {
        this.Tls = tls;
        this.clientContext = context;
    }
    public void NotifyServerCertificate(Org.BouncyCastle.Crypto.Tls.Certificate serverCertificate)
    {
        Log.Write("Certificate Chain received:");
        Log.Write(CertificateFormatter.DescribeCertificateChain(serverCertificate));

        Org.BouncyCastle.Utilities.Collections.ISet trusted = Tls.TrustedAnchors;

        if (trusted.Count == 0)
        {
            throw new Exception("Must have at least one trusted root");
        }

        System.Collections.IList storecerts = new System.Collections.ArrayList();

        Org.BouncyCastle.X509.Store.IX509Store store = Org.BouncyCastle.X509.Store.X509StoreFactory.Create(
        "Certificate/Collection",
        new Org.BouncyCastle.X509.Store.X509CollectionStoreParameters(storecerts));

        System.Collections.IList certs = new System.Collections.ArrayList();
        foreach (Org.BouncyCastle.Asn1.X509.X509CertificateStructure cert in serverCertificate.GetCerts())
        {
            certs.Add(new Org.BouncyCastle.X509.X509Certificate(cert));
        }

        //Creates a certpath to validate using the pkixvalidator. This validator confirms that the cert came from a trusted anchor
        Org.BouncyCastle.Pkix.PkixCertPath path = new Org.BouncyCastle.Pkix.PkixCertPath(certs);
        Org.BouncyCastle.Pkix.PkixCertPathValidator validator = new Org.BouncyCastle.Pkix.PkixCertPathValidator();
        Org.BouncyCastle.Pkix.PkixParameters param = new Org.BouncyCastle.Pkix.PkixParameters(trusted);

        param.AddStore(store);
        param.SetAdditionalLocationsEnabled(Tls.CheckCRL);
        param.IsRevocationEnabled = Tls.CheckCRL;
        validator.Validate(path, param);

        System.Collections.IList names = new Org.BouncyCastle.X509.X509Certificate(serverCertificate.GetCerts()[0]).SubjectDN.GetValues(Org.BouncyCastle.Asn1.X509.X509Name.CN);

        if (names.Count == 0)
        {
            throw new Org.BouncyCastle.Crypto.Tls.TlsFatalAlert(Org.BouncyCastle.Crypto.Tls.AlertDescription.unrecognized_name);
        }

        if (Tls.CheckHostName && names[0].ToString() != Tls.RemoteHostName)
        {
            throw new Org.BouncyCastle.Crypto.Tls.TlsFatalAlert(Org.BouncyCastle.Crypto.Tls.AlertDescription.unrecognized_name);
        }
    }
    public Org.BouncyCastle.Crypto.Tls.TlsCredentials GetClientCredentials(Org.BouncyCastle.Crypto.Tls.CertificateRequest certificateRequest)
    {

        Org.BouncyCastle.Crypto.Tls.Certificate clientCert = Tls.ClientCertificate;
        Log.Write("Credentials Sent:");
        Log.Write(CertificateFormatter.DescribeCertificateChain(clientCert));
        return new Org.BouncyCastle.Crypto.Tls.DefaultTlsSignerCredentials(clientContext, clientCert, Tls.ClientPrivateKey);
    }
}
