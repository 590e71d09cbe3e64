/*
 * Converts registry status strings to and from enums, builds WCF bindings, and turns objects into
 * outgoing SOAP messages and incoming messages back into objects. GetBinding picks an MTOM or text
 * encoder from the mutual-TLS flag and a transport from the HTTP provider. It then lets the
 * endpoint's security object rewrite the element array before wrapping it in a CustomBinding.
 * CreateMessage and CreateObject both use MtomDataContractSerializer and buffer each message, so
 * one copy can be traced while another is sent or read. The URI helpers split an endpoint into its
 * last path segment and the base before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.ServiceModel.Description;
using System.IdentityModel.Selectors;
using System.ServiceModel.Channels;
using ValreTix.Security.Enums;
using XdsObjects;
using ValreTix.Security.EventArguments;
using XdsObjects.EventArguments;
using System.Runtime.Serialization;
using XdsObjects.Enums;
using XdsObjects.XDSb;
using MedicalDocuments.Validation;
using DicomObjects;
using ValreTix.Security.Certificates;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Internal;
namespace XdsObjects
{
    static partial class GlobalHelpers
    {
        /// <summary>
        /// Returns the number of whole minutes elapsed since 1 January 2000
        /// </summary>
        internal static int GetMinutesSince2000()
        {
            // DateTime.Now is local time and the cast truncates, so 90.98 elapsed minutes give 90.
            return (int)DateTime.Now.Subtract(new DateTime(2000, 1, 1)).TotalMinutes;
        }

        #region functions for status with AvailabilityStatusCode

        /// <summary>
        /// Parses a string received from the registry to extract the Status (DocumentStatusCode) enum value
        /// </summary>
        /// <param name="availabilityStatus">The string received from the registry</param>
        /// <returns>The DocumentStatusCode enum</returns>
        internal static AvailabilityStatusCode GetAvailabilityStatus(string availabilityStatus)
        {
            // Null maps to None, but any other unrecognised string throws instead of returning
            // None.
            if (availabilityStatus == null)
                return AvailabilityStatusCode.None;
            // Matching is exact and case-sensitive on the full ebXML URN.
            switch(availabilityStatus)
            {
                case "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved":
                    return AvailabilityStatusCode.Approved;
                case "urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated":
                    return AvailabilityStatusCode.Deprecated;
                case "urn:oasis:names:tc:ebxml-regrep:StatusType:Submitted":
                    return AvailabilityStatusCode.Submitted;
                default:
                    throw new Exception("Unknown DocumentStatusCode: " + availabilityStatus);
            }
        }

        /// <summary>
        /// Parses a list of status strings received from the registry into a combined Status (DocumentStatusCode) enum value
        /// </summary>
        /// <param name="availabilityStatuses">The status strings in a list</param>
        /// <returns>The ORed DocumentStatusCode enum values</returns>
        internal static AvailabilityStatusCode GetAvailabilityStatuses(List<string> availabilityStatuses)
        {
            // Statuses are combined as flags, so an empty list returns None and a null entry adds
            // no bit. One unknown string throws and discards the whole result.
            AvailabilityStatusCode statuses = AvailabilityStatusCode.None;
            foreach (string status in availabilityStatuses)
                statuses |= GlobalHelpers.GetAvailabilityStatus(status);
            return statuses;
        }
        #endregion

        #region Binding Methods
        /// <summary>
        /// The encoder depends only on useMutualTLS; the transport depends on the endpoint's URI
        /// scheme and on the resolved HttpProvider.
        /// </summary>
        internal static System.ServiceModel.Channels.Binding GetBinding(bool useMutualTLS, WebServiceEndpoint webServiceEndpoint)
        {
            HttpProvider httpProvider;
            MessageEncodingBindingElement meb;
            TransportBindingElement tbe;
            if (useMutualTLS)
            {
                // Reader quotas and buffer size are raised to Int32.MaxValue so large document
                // payloads are not rejected by the default limits.
                MtomMessageEncodingBindingElement mtomMsg = new MtomMessageEncodingBindingElement();
                mtomMsg.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                mtomMsg.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                mtomMsg.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                mtomMsg.MaxBufferSize = Int32.MaxValue;
                meb = mtomMsg;
            }
            else
            {
                // Unlike the MTOM branch, the text encoder has no MaxBufferSize setting here.
                TextMessageEncodingBindingElement textMsg = new TextMessageEncodingBindingElement();
                textMsg.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                textMsg.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                textMsg.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                meb = textMsg;
            }
            // The null check runs after the encoder is built, so a null endpoint throws before Uri
            // or Security are read.
            if (webServiceEndpoint == null) throw new Exception("Endpoint Address cannot be null");
            bool useHttps = webServiceEndpoint.Uri.Scheme == Uri.UriSchemeHttps;
            // The endpoint's own HttpProvider wins when Security is present and the value is set;
            // otherwise the global XdsGlobal.HttpProvider is used. The assignment also feeds the
            // else-if below.
            if ((httpProvider = webServiceEndpoint.Security != null
                ? webServiceEndpoint.Security.HttpProvider ?? XdsGlobal.HttpProvider
                : XdsGlobal.HttpProvider) == HttpProvider.WCF)
            {
                // With the WCF provider, an https scheme selects the HTTPS transport and any other
                // scheme selects plain HTTP. Any provider other than WCF or HttpWebRequest throws.
                if (useHttps)
                    tbe = new HttpsTransportBindingElement();
                else
                    tbe = new HttpTransportBindingElement();
            }
            else if (httpProvider == HttpProvider.HttpWebRequest)
                tbe = new MyTransportBindingElement(webServiceEndpoint);
            else
                throw new Exception("Internal error");
            // The size limit applies to whichever transport element was chosen.
            tbe.MaxReceivedMessageSize = Int32.MaxValue;

            ModifyBindingsArgs mbf = new ModifyBindingsArgs();
            // The encoder comes before the transport because WCF requires the transport element to
            // be last in a custom binding stack.
            mbf.Bindings = new BindingElement[] { meb, tbe };
            mbf.Endpoint = webServiceEndpoint;
            // The security hook may replace mbf.Bindings, and the binding is built from the array
            // after the hook runs, so its changes take effect.
            if (webServiceEndpoint.Security != null) webServiceEndpoint.Security.ModifyBindings(mbf);

            CustomBinding customBinding = new CustomBinding(mbf.Bindings);
            return customBinding;
        }
        #endregion

        #region CreateMessage
        /// <summary>
        /// Builds a SOAP 1.2 / WS-Addressing 1.0 message. When webServiceEndpoint is given, it lets
        /// that endpoint adjust headers before the message is traced.
        /// </summary>
        internal static Message CreateMessage<T>(WebServiceEndpoint webServiceEndpoint, ServiceEndpoint endpoint, T objectToSend, string action, XdsDomain parent)
        {
            Message message = null;
            // Create the message
            {
                if (endpoint != null)
                {
                    // Without a WCF endpoint, the summary log line is skipped.
                    Trace.Write(LogLevel.ContentSummary, "Outgoing " + action + " to: " + endpoint.Address.ToString());
                }

                // create message using DataContractSerializer
                message = Message.CreateMessage(MessageVersion.Soap12WSAddressing10, action, objectToSend, new MtomDataContractSerializer<T>());

                // ModifyHeaders receives the live message, so header changes appear in both the
                // trace and the returned copy.
                if (webServiceEndpoint != null)
                {
                    ModifyHeadersArgs mh = new ModifyHeadersArgs();
                    mh.Message = message;
                    mh.Endpoint = endpoint;
                    mh.Action = action;
                    webServiceEndpoint.ModifyHeaders(mh);
                }
            }

            // Show the full soap envelop
            MessageBuffer buffer;
            // A WCF Message can be read only once, so a buffered copy supplies one instance for
            // tracing and a separate one to return.
            buffer = message.CreateBufferedCopy(int.MaxValue);
            Trace.Write(LogLevel.FullXmlOut, "=== Outgoing Message for " + action + "===");
            Trace.Write(LogLevel.FullXmlOut, buffer.CreateMessage());

            // A configured global timeout overrides the binding's SendTimeout, but only when a WCF
            // endpoint is supplied.
            if (XdsGlobal.Timeout.HasValue && endpoint != null)
                endpoint.Binding.SendTimeout = XdsGlobal.Timeout.Value;

            return buffer.CreateMessage();
        }
        #endregion


        #region CreateObject
        /// <summary>
        /// Deserialises the body of an incoming message into T after tracing the sender and the
        /// full XML.
        /// </summary>
        internal static T CreateObject<T>(Message message, string action, XdsDomain parent)
        {
            // create message using DataContractSerializer
            XmlObjectSerializer serializar = new MtomDataContractSerializer<T>();

            // Show the full soap envelop
            TraceMessage(action);
            Trace.Write(LogLevel.FullXmlIn, "=== Incoming Message: " + action + "===");
            // Buffering consumes the original message, so the trace and the body read each get
            // their own copy from the buffer.
            MessageBuffer buffer = message.CreateBufferedCopy(int.MaxValue);
            Trace.Write(LogLevel.FullXmlIn, buffer.CreateMessage());

            T ret = buffer.CreateMessage().GetBody<T>(serializar);

            return ret;
        }
        #endregion

        #region Response StatusType
        /// <summary>
        /// Success and Failure use the ebXML namespace, while PartialSuccess uses the IHE
        /// namespace. Unknown values throw.
        /// </summary>
        internal static string GetResponseStatus(RegistryResponseStatus responseStatus)
        {
            switch (responseStatus)
            {
                case RegistryResponseStatus.Failure:
                    return "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure";
                case RegistryResponseStatus.Success:
                    return "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success";
                case RegistryResponseStatus.PartialSuccess:
                    return "urn:ihe:iti:2007:ResponseStatusType:PartialSuccess";
                default:
                    throw new Exception("Unknown Response Status");
            }

        }
        /// <summary>
        /// Only the text after the last colon is compared. For example,
        /// "urn:ihe:iti:2007:ResponseStatusType:PartialSuccess" yields "PartialSuccess", and a
        /// string with no colon is compared whole. Unrecognised text returns Unknown instead of
        /// throwing.
        /// </summary>
        internal static RegistryResponseStatus GetResponseStatus(string status)
        {
            switch (status.Substring(status.LastIndexOf(":") + 1))
            {
                case "Success":
                    return RegistryResponseStatus.Success;
                case "PartialSuccess":
                    return RegistryResponseStatus.PartialSuccess;
                case "Failure":
                    return RegistryResponseStatus.Failure;
            }
            return RegistryResponseStatus.Unknown;
        }
        #endregion

        internal static Uri GetBaseUri(Uri endpoint)
        {
            string lastSegment = GetLastUriItem(endpoint);
            return new Uri(endpoint.OriginalString.Substring(0, endpoint.OriginalString.Length - lastSegment.Length - 1));
        }

        internal static string GetLastUriItem(Uri endpoint)
        {
            string[] segments = endpoint.Segments;
            return segments[segments.Length - 1];
        }

        internal static bool IsSslConnection(Uri endpoint)
        {
            return endpoint.Scheme == Uri.UriSchemeHttps;
        }


        /// <summary>
        /// Runs only inside a WCF service operation, where OperationContext.Current is set, and
        /// logs the caller's remote address.
        /// </summary>
        internal static void TraceMessage(string action)
        {
            OperationContext context = System.ServiceModel.OperationContext.Current;
            if (context == null) return;
            MessageProperties messageProp = context.IncomingMessageProperties;
            RemoteEndpointMessageProperty endpointProp =
                messageProp[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            string endpoint = endpointProp.Address;
            Trace.Write(LogLevel.ContentSummary,"=== Incoming Message: " + action + " from " + endpointProp.Address + "===");
         
            return;
        }
    }
}
