using System.Xml;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace XdsObjects
{
	/// <summary>
	/// Contains information about an incoming WCF web request
	/// </summary>
	public class XdsRequestInfo
	{
		/// <summary>
		/// Create new XdsRequestInfo object
		/// </summary>
		/// <param name="message"></param>
		public XdsRequestInfo(Message message)
		{
			this.Message = message;

			this.Context = OperationContext.Current;
			MessageProperties prop = Context.IncomingMessageProperties;
			this.RemoteEndpoint = prop[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
		}

		/// <summary>
		/// Get the XML of a message header
		/// </summary>
		/// <param name="Name">Header name</param>
		/// <param name="Namespace">Header namespace</param>
		/// <returns>XML, or null if the header is not present</returns>
		public XmlDictionaryReader Header(string Name, string Namespace)
		{
			int i = Message.Headers.FindHeader(Name, Namespace);
			if (i >= 0)
			{
				return Message.Headers.GetReaderAtHeader(i);
			}

			return null;
		}

		/// <summary>
		/// Get the security header XML
		/// </summary>
		/// <returns>XML</returns>
		public XmlDictionaryReader SecurityHeader()
		{
			return Header("Security", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
		}

		private Message _Message;
		/// <summary>
		/// The WCF Message channel object
		/// </summary>
		public Message Message { get { return _Message; } set { _Message = value; } }

		private OperationContext _Context;
		/// <summary>
		/// The WCF operation context
		/// </summary>
		public OperationContext Context { get { return _Context; } set { _Context = value; } }

		private RemoteEndpointMessageProperty _RemoteEndpoint;
		/// <summary>
		/// The remote requesting agent
		/// </summary>
		public RemoteEndpointMessageProperty RemoteEndpoint { get { return _RemoteEndpoint; } set { _RemoteEndpoint = value; } }
	}
}
