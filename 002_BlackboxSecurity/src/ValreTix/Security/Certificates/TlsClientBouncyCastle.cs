/*
 * Extends BouncyCastle's DefaultTlsClient. It offers the cipher suites listed by the owning
 * TlsClientBouncyCastle and logs both the offered suites and the one the server selects. Client
 * authentication is delegated to a ClientAuthentication built from that owner and the handshake
 * context. CertificateRequested and HandshakeComplete are plain flags for other code to set and
 * read.
 */
using System;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using ValreTix.Security;

#region Settings

internal class LoggingTlsClient : DefaultTlsClient
{
    readonly TlsClientBouncyCastle clientSide;

    #region Variables

    string operatorId;

    bool certificaterequested;

    public bool CertificateRequested
    {
        get { return certificaterequested; }
        set { certificaterequested = value; }
    }

    bool handshakeComplete;

    public bool HandshakeComplete
    {
        get { return handshakeComplete; }
        set { handshakeComplete = value;
        }
    }

    #endregion
    #region Constructors
    internal LoggingTlsClient(TlsClientBouncyCastle mediator, string mes)
        : base()
    {
        this.clientSide = mediator;
        this.operatorId = mes;
    }
    #endregion
    #region Methods
    /// <summary>
    /// The TLS protocol calls this during the handshake, and each call creates a new
    /// ClientAuthentication bound to the current context.
    /// </summary>
    public override TlsAuthentication GetAuthentication()
    {
        return new ClientAuthentication(clientSide, context);
    }
    internal TlsClientContext ClientContext
    {
        get { return context; }
    }
    /// <summary>
    /// Casts each entry of the owner's list to CipherSuite, keeping the list's order and logging
    /// each one. An empty list gives an empty array.
    /// </summary>
    public override CipherSuite[] GetCipherSuites()
    {
        Log.Write("Offered Cipher Suites:");

        CipherSuite[] suites = new CipherSuite[clientSide.TlsCipherSuite.Count];
        int i = 0;
        while (i < clientSide.TlsCipherSuite.Count)
        {
            suites[i] = (CipherSuite)clientSide.TlsCipherSuite[i];
            Log.Write(suites[i].ToString());
            i++;
        }
        return suites;
    }

    public override void NotifySelectedCipherSuite(CipherSuite selectedCipherSuite)
    {
        Log.Write("Selected Cipher Suite=" + selectedCipherSuite.ToString());
        // Calling the base method keeps DefaultTlsClient's record of the chosen suite.
        base.NotifySelectedCipherSuite(selectedCipherSuite);
    }
    #endregion
}
#endregion
