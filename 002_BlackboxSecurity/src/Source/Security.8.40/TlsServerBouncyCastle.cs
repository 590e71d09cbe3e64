/*
 * Accepts TCP clients on a background thread and runs a server-side BouncyCastle TLS handshake
 * over each one, passing the socket and the secured stream to OnConnect subscribers. Listen starts
 * the accept loop. Each accepted socket is handed to the thread pool, which calls Connect, so a
 * slow handshake does not hold up the next accept. Connect can also be called directly on any
 * stream.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Delegates;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
    public class TlsServerBouncyCastle : TlsBouncyCastle, ITlsServerSecurity, ITlsBase {
        private OnConnectDelegate onConnect ;
        public event OnConnectDelegate OnConnect {
            // Compare-and-swap loop: it reads the current list, builds the combined list and
            // retries if another thread changed the field in the meantime, so concurrent
            // subscriptions are not lost.
            add {
            	OnConnectDelegate previous, combined;
            	do {
            		previous = onConnect ;
            		combined = (OnConnectDelegate)Delegate.Combine(previous, value);
            	} while (System.Threading.Interlocked.CompareExchange(ref onConnect , combined, previous) != previous);
            }
            remove {
            	OnConnectDelegate previous, combined;
            	do {
            		previous = onConnect ;
            		combined = (OnConnectDelegate)Delegate.Remove(previous, value);
            	} while (System.Threading.Interlocked.CompareExchange(ref onConnect , combined, previous) != previous);
            }
        }

        public Stream Connect(Stream OuterStream) {
            TlsProtocolHandler Handler = new TlsProtocolHandler(OuterStream);
            var server = new AuthenticatingTlsServer(this);
            // Runs the handshake synchronously; any failure is thrown to the caller. Afterwards
            // Handler.Stream carries decrypted application data.
            Handler.Connect(server);
            return Handler.Stream;
        }

        public void Listen(IPAddress Address, int Port) {
            TcpListener Listener = new TcpListener(Address, Port);
            // A background thread does not keep the process alive. The listener is passed as the
            // start argument.
            Thread ListenerThread = new Thread(ListenerThreadStart) { IsBackground = true };
            ListenerThread.Start(Listener);
        }
        private void ListenerThreadStart(object TCPListener) {
            OnConnectArgs ConnectionArgs;
            TcpListener Listener = TCPListener as TcpListener;
            Listener.Start();
            // This loop has no exit, so the listener keeps accepting for the life of the process.
            while (true) {
                Socket ClientTransport = Listener.AcceptSocket();
                // ClientTransport is declared inside the loop, so each queued work item captures
                // its own socket.
                ThreadPool.QueueUserWorkItem(delegate {
                    Stream ClientStream;
                    try {
                        ClientStream = Connect(new NetworkStream(ClientTransport));
                    } catch (Exception) {
                        ClientTransport.Close();
                        return;
                    }
                    OnConnectArgs ClientArgs = new OnConnectArgs();
                    ClientArgs.Socket = ClientTransport;
                    ClientArgs.Stream = ClientStream;
                    // Copying the field first means a concurrent unsubscribe between the null
                    // check and the call cannot cause a null invocation.
                    OnConnectDelegate handler = onConnect;
                    if(handler != null) {
                        handler(ClientArgs);
                    }
                });
            }
        }
    }
}
