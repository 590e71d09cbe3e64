/*
 * Bundles an accepted socket with the stream built over it for a connection callback. Both
 * properties store and return references as given, without validation. In TlsServerWindows, Stream
 * is the authenticated SslStream wrapping a NetworkStream on that same Socket.
 */
using System.IO;
using System.Net.Sockets;

namespace ValreTix.Security.EventArguments
{
    public class OnConnectArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Socket socket;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Stream stream;

        public Socket Socket
        {
            get
            {
                return this.socket;
            }
            set
            {
                this.socket = value;
            }
        }

        public Stream Stream
        {
            get
            {
                return this.stream;
            }
            set
            {
                this.stream = value;
            }
        }
    }
}
