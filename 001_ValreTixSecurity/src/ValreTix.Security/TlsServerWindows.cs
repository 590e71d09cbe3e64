/*
 * Runs a TLS 1.2 server over SslStream. Listen starts a background thread that accepts sockets,
 * Connect performs the server handshake on each socket, and OnConnect hands the socket and its
 * encrypted stream to subscribers. Certificate, ClientAuthentication,
 * CertificateValidationCallback and CheckCRL are read at every handshake, so changing them affects
 * only connections accepted afterwards. A connection whose handshake throws an authentication or
 * I/O error is closed and skipped without raising OnConnect.
 */
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using ValreTix.Security.Delegates;
using ValreTix.Security.EventArguments;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
namespace ValreTix.Security
{
    public class TlsServerWindows : ITlsServerSecurity
    {

        public TlsServerWindows()
        {
        }
        public event OnConnectDelegate OnConnect;
        private X509Certificate2 certificate;
        public X509Certificate2 Certificate { get { return certificate; } set { certificate = value; } }
        private bool clientAuth;
        public bool ClientAuthentication { get { return clientAuth; } set { clientAuth = value; } }
        private System.Net.Security.RemoteCertificateValidationCallback certificateValidationCallback;
        public RemoteCertificateValidationCallback CertificateValidationCallback { get { return certificateValidationCallback; } set { certificateValidationCallback = value; } }
        public Stream Connect(Stream OuterStream)
        {
            // Passing false for leaveInnerStreamOpen means disposing the returned SslStream also
            // closes the NetworkStream beneath it.
            SslStream s = new SslStream(OuterStream, false, CertificateValidationCallback); // stream, leaveinnerstreamopen, clientcertificate validation
            s.AuthenticateAsServer(
                Certificate,
                ClientAuthentication,
                SslProtocols.Tls12,
                CheckCRL);// The certificate, client certificate requested, ssl/tls protocol, run the certificate revocation list
            return s;
        }

        public void Listen(System.Net.IPAddress Address, int Port)
        {
            TcpListener l = new TcpListener(Address, Port);
            // The listener is passed as the thread's start argument, and marking the thread as
            // background lets the process exit while it still blocks in AcceptSocket.
            Thread th = new Thread(this.listenThread);
            th.IsBackground = true;
            th.Start(l);
        }
        private void listenThread(object listener)
        {
            TcpListener l = listener as TcpListener;
            l.Start();
            OnConnectArgs e = null;
            while (true)
            {
                Socket s = l.AcceptSocket();
                Stream st;
                try
                {
                    // The handshake runs synchronously on this thread, so the next AcceptSocket
                    // waits until it completes or fails.
                    st = Connect(new NetworkStream(s));
                }
                catch (AuthenticationException)
                {
                    s.Close();
                    continue;
                }
                catch (IOException)
                {
                    s.Close();
                    continue;
                }
                e = new OnConnectArgs();
                e.Socket = s;
                e.Stream = st;
                // OnConnect runs on the listener thread, so accepting resumes only after every
                // handler returns.
                if (OnConnect != null)
                    OnConnect(e);
            }
        }
        public bool CheckCRL { get; set; }
        public bool CheckHostName { get; set; }
    }
}
