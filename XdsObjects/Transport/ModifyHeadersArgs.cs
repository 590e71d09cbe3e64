using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace XdsObjects.EventArguments
{
    /// <summary>
    /// Passed to <see cref="WebServiceEndpoint.ModifyHeaders"/> for every outgoing message,
    /// so that a derived endpoint can add or change SOAP headers before the message is sent.
    /// </summary>
    public class ModifyHeadersArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Message message;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ServiceEndpoint endpoint;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string action;

        /// <summary>
        /// The outgoing message; its Headers may be changed
        /// </summary>
        public Message Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }

        /// <summary>
        /// The WCF endpoint the message is sent to (null when a server builds a response)
        /// </summary>
        public ServiceEndpoint Endpoint
        {
            get
            {
                return this.endpoint;
            }
            set
            {
                this.endpoint = value;
            }
        }

        /// <summary>
        /// The WS-Addressing action of the message
        /// </summary>
        public string Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }
    }
}
