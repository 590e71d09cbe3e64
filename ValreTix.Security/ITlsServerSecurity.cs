using System.IO;
using System.Net;
using ValreTix.Security.Delegates;
using ValreTix.Security.EventArguments;

namespace ValreTix.Security
{
    /// <summary>
    /// Two entry points: Connect wraps a stream the caller accepted, while Listen accepts
    /// connections and reports them through OnConnect.
    /// </summary>
    public interface ITlsServerSecurity : ITlsBase
    {
        //На основе входящего потока создет TLS Stream
        Stream Connect(Stream OuterStream);

        //Событие при входящем подключении к прослушивающему порту
        //На входе: Socket и Stream
        event OnConnectDelegate OnConnect;

        //Автоматическое открытие прослушивающего порта
        void Listen(IPAddress Address, int Port);
    }
}
