/*
 * Client TLS contract over ITlsBase: wrap an existing stream or open one by address and port, plus
 * hooks adjusting WCF credentials and bindings.
 */
using ValreTix.Security.EventArguments;
using System.IO;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
	public interface ITlsClientSecurity : ITlsBase
	{
		Stream TlsStream(string Address, Stream OuterStream);
		Stream OpenStream(string Address, int Port);
		HttpProvider? HttpProvider { get; }
		void ModifyCredentials(ModifyCredentialArgs args);
		void ModifyBindings(ModifyBindingsArgs args);
	}
}
