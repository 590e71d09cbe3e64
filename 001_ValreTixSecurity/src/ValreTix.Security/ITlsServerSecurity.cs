/*
 * Server-side contract that adds three members to ITlsBase's two flags: Listen on an IP address
 * and port, an OnConnect event, and Connect, which takes one Stream and returns another.
 */
using System.IO;
using System.Net;
using System.Net.Security;
using ValreTix.Security.Delegates;
namespace ValreTix.Security
{
    public interface ITlsServerSecurity : ITlsBase
    {
        Stream Connect(Stream OuterStream);
        event OnConnectDelegate OnConnect;
        void Listen(IPAddress Address, int Port);
    }
}
