using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ValreTix.Security;
using ValreTix.Security.EventArguments;
using Xunit;

namespace Tests
{
    public class SecurityTests
    {
        internal static byte[] Data(string name) =>
            File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(typeof(SecurityTests).Assembly.Location), "Data", name));

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // echoes one line back on the stream the server's OnConnect hands over
        static void Echo(OnConnectArgs e)
        {
            var buffer = new byte[256];
            int n = e.Stream.Read(buffer, 0, buffer.Length);
            e.Stream.Write(buffer, 0, n);
            e.Stream.Flush();
        }

        static string RoundTrip(Stream s, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            s.Write(bytes, 0, bytes.Length);
            s.Flush();
            var buffer = new byte[256];
            int n = s.Read(buffer, 0, buffer.Length);
            return Encoding.ASCII.GetString(buffer, 0, n);
        }

        // a client that drops its connection and one that never sends its handshake: the server still answers the next
        static string PastABadAndAStalledClient(int port, Func<string> roundTrip)
        {
            new TcpClient("127.0.0.1", port).Close();
            using (new TcpClient("127.0.0.1", port))
            {
                var answer = Task.Run(roundTrip);
                Assert.True(answer.Wait(10000), "no answer while another client stalls its handshake");
                return answer.Result;
            }
        }

        static TlsClientBouncyCastle TrustingClient(string root)
        {
            var client = new TlsClientBouncyCastle { RemoteHostName = "localhost", CheckHostName = true };
            client.AddTrustedRoot(Data(root));
            return client;
        }

        static int StartWindowsServer()
        {
            int port = FreePort();
            var server = new TlsServerWindows(new X509Certificate2(Data("server.pfx"), "test"));
            server.OnConnect += Echo;
            server.Listen(IPAddress.Loopback, port);
            Thread.Sleep(200);
            return port;
        }

        [Fact]
        public void BouncyCastleClientTalksToSslStreamServer()
        {
            int port = StartWindowsServer();
            Assert.Equal("hello bc", PastABadAndAStalledClient(port, () =>
            {
                using (var s = TrustingClient("ca.der").OpenStream("127.0.0.1", port))
                    return RoundTrip(s, "hello bc");
            }));
        }

        [Fact]
        public void SslStreamClientTalksToBouncyCastleServer()
        {
            int port = FreePort();
            var server = new TlsServerBouncyCastle();
            server.SetCertificateFromByteArray(Data("server.pem"), Data("server.key"), null);
            server.OnConnect += Echo;
            server.Listen(IPAddress.Loopback, port);
            Thread.Sleep(200);

            var client = new TlsClientWindows { ValidateServerCertificate = (a, cert, chain, errors) => cert.Subject == "CN=localhost" };
            Assert.Equal("hello windows", PastABadAndAStalledClient(port, () =>
            {
                using (var s = client.OpenStream("localhost", port))
                    return RoundTrip(s, "hello windows");
            }));
        }

        [Fact]
        public void PlainClientAndTlsOnAnOpenStream()
        {
            int port = FreePort();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var accept = listener.AcceptTcpClientAsync();
            using (var s = new TlsClientNone().OpenStream("127.0.0.1", port))
            using (var peer = accept.Result)
            {
                var bytes = Encoding.ASCII.GetBytes("plain");
                s.Write(bytes, 0, bytes.Length);
                var buffer = new byte[16];
                Assert.Equal("plain", Encoding.ASCII.GetString(buffer, 0, peer.GetStream().Read(buffer, 0, 16)));
            }
            listener.Stop();

            // TlsStream over a stream the caller opened itself
            int tlsPort = StartWindowsServer();
            var socket = new TcpClient("127.0.0.1", tlsPort);
            using (var s = TrustingClient("ca.der").TlsStream("localhost", socket.GetStream()))
                Assert.Equal("over open stream", RoundTrip(s, "over open stream"));
        }

        [Fact]
        public void BouncyCastleClientRefusesUntrustedServers()
        {
            int port = StartWindowsServer();
            var noRoot = new TlsClientBouncyCastle { RemoteHostName = "localhost" };
            var e = Assert.ThrowsAny<Exception>(() => noRoot.OpenStream("127.0.0.1", port));
            Assert.Contains("Must have at least one trusted root", e.ToString());

            Assert.ThrowsAny<Exception>(() => TrustingClient("other.der").OpenStream("127.0.0.1", port));
        }
    }
}
