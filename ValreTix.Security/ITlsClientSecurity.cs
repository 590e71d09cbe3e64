using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;
using System.IO;
using System.ServiceModel.Channels;

namespace ValreTix.Security
{
    public interface ITlsClientSecurity : ITlsBase
    {
        /// <summary>
        /// Wraps a stream the caller already opened.
        /// </summary>
        Stream TlsStream(string Address, Stream OuterStream);

        /// <summary>
        /// Opens the connection itself rather than wrapping one.
        /// </summary>
        Stream OpenStream(string Address, int Port);

        /// <summary>
        /// May be null when no provider is set.
        /// </summary>
        HttpProvider? HttpProvider { get; }

        //Method for additional modify credentials
        void ModifyCredentials(ModifyCredentialArgs args);

        //Method for additional modify bindings for WCF connection
        void ModifyBindings(ModifyBindingsArgs args);
    }
}
