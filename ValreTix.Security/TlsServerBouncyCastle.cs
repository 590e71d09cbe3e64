/*
 * Accepts TCP connections on a background thread and runs a server-side BouncyCastle TLS handshake
 * for each one on the thread pool. Each handshake uses a ServerTlsAuthentication handler built
 * from this instance. A successful handshake raises OnConnect with the socket and the decrypted
 * stream. A connection whose handshake throws is closed without raising the event. Connect can
 * also be used on its own with any stream that is already accepted.
 */
using System;
using Microsoft.CSharp;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Net.Security;
using System.Runtime.ConstrainedExecution;
using System.Threading;
using System.Diagnostics;
using System.Security.Principal;
using System.ServiceModel.Channels;
using ValreTix.Security.Delegates;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ValreTix.Security
{
    public class TlsServerBouncyCastle : TlsBouncyCastle, ITlsServerSecurity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OnConnectDelegate _OnConnect;

        public event OnConnectDelegate OnConnect
        {
            // Lock-free add: if another thread changes the field between the read and the swap,
            // CompareExchange returns the newer value and the loop retries with it.
            add
            {
                OnConnectDelegate _OnConnect;
                OnConnectDelegate _OnConnect2;
                do
                {
                    _OnConnect = this._OnConnect;
                    _OnConnect2 = (OnConnectDelegate)Delegate.Combine(_OnConnect, value);
                }
                while (Interlocked.CompareExchange(ref this._OnConnect, _OnConnect2, _OnConnect) != _OnConnect);
            }
            // Uses the same retry loop for removal. Removing a handler that was never added leaves
            // the list unchanged.
            remove
            {
                OnConnectDelegate _OnConnect;
                OnConnectDelegate _OnConnect2;
                do
                {
                    _OnConnect = this._OnConnect;
                    _OnConnect2 = (OnConnectDelegate)Delegate.Remove(_OnConnect, value);
                }
                while (Interlocked.CompareExchange(ref this._OnConnect, _OnConnect2, _OnConnect) != _OnConnect);
            }
        }

        public Stream Connect(Stream OuterStream)
        {
            var Protocol = new TlsServerProtocol(OuterStream, new Org.BouncyCastle.Security.SecureRandom());
            var Handler = new ServerTlsAuthentication(this);
            // Blocks until the server handshake finishes and throws if it fails.
            Protocol.Accept(Handler);
            return Protocol.Stream;
        }

        public void Listen(IPAddress Address, int Port)
        {
            var Listener = new TcpListener(Address, Port);
            // The method group binds to the private Listen(object) overload as a
            // ParameterizedThreadStart. Making it a background thread means it does not keep the
            // process alive.
            var ListenThread = new Thread(Listen)
            {
                IsBackground = true
            };
            ListenThread.Start(Listener);
        }
        private void Listen(object State)
        {
            var Listener = State as TcpListener;
            // The listener is started on the new thread, so a bind failure surfaces there and not
            // to the caller of the public Listen.
            Listener.Start();
            while (true)
            {
                System.Net.Sockets.Socket Socket;
                try
                {
                    Socket = Listener.AcceptSocket();
                }
                catch (SocketException)
                {
                    // A failed accept is skipped and the loop waits for the next connection. The
                    // loop has no exit.
                    continue;
                }
                // The handshake runs on the thread pool so a slow client does not hold up the next
                // accept.
                ThreadPool.QueueUserWorkItem(delegate
                {
                    System.IO.Stream Stream;
                    try
                    {
                        // This NetworkStream does not own the socket, which is why the failure
                        // path closes the socket itself.
                        Stream = Connect(new NetworkStream(Socket));
                    }
                    catch (Exception)
                    {
                        Socket.Close();
                        return;
                    }
                    OnConnectArgs e = new OnConnectArgs()
                    {
                        Socket = Socket,
                        Stream = Stream
                    };
                    // Handlers get both the raw socket and the TLS stream. With no subscribers,
                    // nothing here uses or closes the connection.
                    if (_OnConnect != null)
                        _OnConnect.Invoke(e);
                });
            }
        }
    }
}
