/*
 * Pairs a Socket with a Stream for OnConnectDelegate handlers; both setters store values
 * unchecked, null included.
 */
using System.Net.Sockets;
using System.IO;
namespace ValreTix.Security.EventArguments
{
	public class OnConnectArgs
	{
		private Socket _Socket;
		private Stream _Stream;
		public Socket Socket {get{ return _Socket;} set{_Socket = value;}}
		public Stream Stream {get{return _Stream;} set{_Stream = value;}}
	}
}
