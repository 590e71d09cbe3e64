using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace XdsObjects
{
    /// <summary>
    /// This class encapsulate information about a remote request such as SOAP Message, WCF Operation Context etc..
    /// </summary>
    public class XdsRequestInfo
    {
        private Message _Message;
        public Message Message
        {
            get
            {
                return this._Message;
            }
            set
            {
                this._Message = value;
            }
        }

        private OperationContext _Context;
        public OperationContext Context
        {
            get
            {
                return this._Context;
            }
            set
            {
                this._Context = value;
            }
        }

        private RemoteEndpointMessageProperty _RemoteEndpoint;
        public RemoteEndpointMessageProperty RemoteEndpoint
        {
            get
            {
                return this._RemoteEndpoint;
            }
            set
            {
                this._RemoteEndpoint = value;
            }
        }


        /// <summary>
        /// This must be built inside a WCF operation. OperationContext.Current is null outside one,
        /// and reading IncomingMessageProperties then throws. The as cast leaves RemoteEndpoint
        /// null when the property is not a RemoteEndpointMessageProperty.
        /// </summary>
        public XdsRequestInfo(Message message)
        {
            this.Message = message;
            this.Context = OperationContext.Current;
            MessageProperties properties = this.Context.IncomingMessageProperties;
            this.RemoteEndpoint = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

        }


        /// <summary>
        /// Read SOAP Message header by given name and namespace. Note that the reader is positioned at the header start tag so it is adviced to read child nodes to get the header content.
        /// </summary>
        /// <param name="Name">Header name</param>
        /// <param name="Namespace">Header namespace</param>
        /// <returns>SOAP Header reader</returns>
        public XmlDictionaryReader Header(string Name, string Namespace)
        {
            // FindHeader returns -1 when no header matches both name and namespace; null is
            // returned then.
            int headerIndex = this.Message.Headers.FindHeader(Name, Namespace);
            if (headerIndex >= 0)
                return this.Message.Headers.GetReaderAtHeader(headerIndex);
            return null;
        }



        /// <summary>
        /// Get security header reader positioned at the security SOAP Header start tag
        /// </summary>
        /// <returns>XmlDictionaryReader positioned at the head start tag</returns>
        public XmlDictionaryReader SecurityHeader()
        {
            // Only a Security header in the WS-Security 1.0 secext namespace matches; other
            // namespaces return null.
            return this.Header("Security", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
        }
    }
}
