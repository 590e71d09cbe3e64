/*
 * A TLS client that offers the cipher suites listed on its parent TlsClientBouncyCastle and logs
 * both the offered list and the suite the server selects. Server authentication is handed to a
 * TlsAuthenticationBouncyCastle built from the parent and the handshake context.
 * CertificateRequested and Negotiated are stored flags that nothing in this class sets.
 */
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using ValreTix.Security;

class LoggingTlsClient : DefaultTlsClient
{
    private readonly TlsClientBouncyCastle parent;

    private string RemoteHostName;

    private bool certificateRequested;
    private bool negotiated;

    internal LoggingTlsClient(TlsClientBouncyCastle _parent, string remoteHostName)
    {
        parent = _parent;

        this.RemoteHostName = remoteHostName;
    }

    public override TlsAuthentication GetAuthentication()
    {
        // Creates a new authentication object on each call, bound to the current handshake
        // context.
        return new TlsAuthenticationBouncyCastle(parent, context) as TlsAuthentication;
    }

    /// <summary>
    /// Property to access the TlsClientContext
    /// </summary>
    internal TlsClientContext Context { get { return context; } }

    public override CipherSuite[] GetCipherSuites()
    {
        {
            Logger.Log("Offered Cipher Suites:");

            // The array is sized from the parent's list. Each entry is cast to CipherSuite, so
            // every entry in the list must convert to that type.
            CipherSuite[] _CipherSuites = new CipherSuite[parent.TlsCipherSuite.Count];

            for (int v = 0; v < parent.TlsCipherSuite.Count; v++)
            {
                _CipherSuites[v] = (CipherSuite)parent.TlsCipherSuite[v];
                Logger.Log(_CipherSuites[v].ToString());
            }

            return _CipherSuites;
        }
    }

    /// <summary>
    /// Used for debugging the connection
    /// </summary>
    /// <param name="selectedCipherSuite"></param>
    public override void NotifySelectedCipherSuite(CipherSuite selectedCipherSuite)
    {
        Logger.Log("Selected Cipher Suite=" + selectedCipherSuite);
        // Calling the base method keeps the default client's handling of the selected suite after
        // logging.
        base.NotifySelectedCipherSuite(selectedCipherSuite);
    }

    public bool CertificateRequested
    {
        get { return this.certificateRequested; }
        set { this.certificateRequested = value; }
    }

    public bool Negotiated
    {
        get { return this.negotiated; }
        set { this.negotiated = value; }
    }
}
