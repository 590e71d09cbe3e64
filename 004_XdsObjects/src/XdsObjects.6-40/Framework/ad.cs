/*
 * Wraps UdpClient so other code can read its protected Active flag.
 */
using System.Net;
using System.Net.Sockets;

internal class AuditUdpClient : UdpClient {
    public AuditUdpClient() {
    }

    /// <summary>
    /// Binds the socket to localEndPoint on construction.
    /// </summary>
    public AuditUdpClient(IPEndPoint localEndPoint): base(localEndPoint) {
    }

    public bool IsActive
    {
        get {
            return this.Active;
        }
    }
}
