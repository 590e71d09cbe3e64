/*
 * Wraps an incoming WCF message together with the operation context and the caller's remote
 * endpoint, both captured when the object is built, and returns readers positioned at named SOAP
 * headers. The constructor reads OperationContext.Current, so it must run inside a service
 * operation. Header returns null when no matching header exists, and SecurityHeader does the same
 * lookup for the WS-Security header.
 */
using System.IdentityModel.Tokens;
using System.ServiceModel.Channels;
using System.Xml;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Windows.Forms;
using System.Security.Principal;
using System.ServiceModel.Description;
using System.ServiceModel.Security.Tokens;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
	public class XdsRequestInfo
	{
		private Message message;

		public Message Message {
			get { return message; }
			set { message = value; }
		}

        private OperationContext context;

        public OperationContext Context
        {
            get { return context; }
            set { context = value; }
        }

        private RemoteEndpointMessageProperty remoteEndpoint;

        public RemoteEndpointMessageProperty RemoteEndpoint
        {
            get { return remoteEndpoint; }
            set { remoteEndpoint = value; }
        }

		public XdsRequestInfo (Message message)
		{
			Message = message;
			// Outside a service operation Current is null, and the next line would then throw.
			Context = OperationContext.Current;
			MessageProperties properties = Context.IncomingMessageProperties;
			// The "as" cast leaves RemoteEndpoint null if the property is absent or of another
			// type.
			RemoteEndpoint = properties [RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
		}

		public XmlDictionaryReader Header (string Name, string Namespace)
		{
			// A negative index means no header matches both name and namespace.
			int headerIdx = Message.Headers.FindHeader (Name, Namespace);
			if (headerIdx >= 0)
				return Message.Headers.GetReaderAtHeader (headerIdx);
			else
				return null;
		}

        public XmlDictionaryReader SecurityHeader()
        {
            return Header("Security", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
        }
	}
}
