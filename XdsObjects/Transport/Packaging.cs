using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.Enums;
using Message = System.ServiceModel.Channels.Message;

namespace XdsObjects
{
    /// <summary>
    /// Packs an XML message object into a SOAP 1.2 / WS-Addressing 1.0 WCF Message, and unpacks
    /// the body of a received Message into an XML message object.
    /// Every name the parts use for this job (l.a, SoapMessageConverter, SoapMessageHelper,
    /// GlobalHelpers.CreateMessage, XdsObjectsExtensions.WriteMessage) is served by this class;
    /// the work itself is done by Utilities.BuildRawMessage / Utilities.ProcessMessage.
    /// </summary>
    internal static class Packaging
    {
        /// <summary>
        /// Build an outgoing message (request from a client, or a server's response)
        /// </summary>
        /// <param name="ep">the client endpoint whose ModifyHeaders hook is raised (null on the server side)</param>
        /// <param name="sep">the WCF endpoint the message goes to (null on the server side)</param>
        /// <param name="body">the XmlSerializer object that makes the SOAP body</param>
        /// <param name="action">the WS-Addressing action</param>
        /// <param name="domain">the domain the transaction belongs to</param>
        internal static Message ToMessage<T>(WebServiceEndpoint ep, System.ServiceModel.Description.ServiceEndpoint sep, T body, string action, XdsDomain domain)
        {
            return Utilities.BuildRawMessage<T>(ep, sep, body, action, domain);
        }

        /// <summary>
        /// Read the body of an incoming message (a request on the server side, or the reply a client received).
        /// A SOAP fault is thrown as a FaultException carrying the fault's code and reason.
        /// </summary>
        /// <param name="message">the received message</param>
        /// <param name="action">the action of the transaction (for the log)</param>
        /// <param name="domain">the domain the transaction belongs to</param>
        internal static T FromMessage<T>(Message message, string action, XdsDomain domain)
        {
            if (message == null)
                throw new ArgumentNullException("message", "No message received for " + action);

            if (message.IsFault)
            {
                MessageBuffer buffer = message.CreateBufferedCopy(int.MaxValue);
                XdsGlobal.Log(LogLevel.FullXmlIn, "=== Incoming Fault: " + action + "===");
                XdsGlobal.Log(LogLevel.FullXmlIn, buffer.CreateMessage());

                Message faultMessage = buffer.CreateMessage();
                MessageFault fault = MessageFault.CreateFault(faultMessage, int.MaxValue);
                string reason = fault.Reason != null ? fault.Reason.GetMatchingTranslation().Text : "";
                XdsGlobal.Log(LogLevel.Warnings, "SOAP Fault received for " + action + ": " + fault.Code.Name + " - " + reason);
                throw new FaultException(fault, faultMessage.Headers.Action);
            }

            return Utilities.ProcessMessage<T>(message, action, domain);
        }
    }
}
