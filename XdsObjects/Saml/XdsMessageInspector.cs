using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Message interceptor that XdsBehaviorEndpointAttribute adds to every endpoint of an XdsServices host:
    /// logs each incoming request (action, address, whether it carries a WS-Security header) and each reply.
    /// </summary>
    internal class XdsMessageInspector : IDispatchMessageInspector
    {
        private const string WsSecurityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            bool secured = request.Headers.FindHeader("Security", WsSecurityNamespace) >= 0;
            XdsGlobal.Log(LogLevel.ContentSummary, "Incoming " + request.Headers.Action + " to " + request.Headers.To + (secured ? " (WS-Security header present)" : ""));
            return request.Headers.Action;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            if (reply != null)
                XdsGlobal.Log(LogLevel.ContentSummary, "Reply to " + correlationState + (reply.IsFault ? " is a fault" : ": " + reply.Headers.Action));
        }
    }
}
