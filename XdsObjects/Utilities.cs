/*
 * Shared static helpers for the XDS library. They convert between ebXML registry status and
 * response URNs and their enums, build WCF bindings and SOAP 1.2 messages for outgoing calls, and
 * read typed bodies from incoming replies. They also split registry query results into submission
 * sets, folders, documents and associations, parse ids and multi-value strings, map MIME types to
 * file extensions, and decode multipart MIME payloads. An outgoing call uses GetBinding and then
 * BuildRawMessage, each of which lets the endpoint's security settings adjust binding elements or
 * headers; incoming replies go through ProcessMessage. Global settings such as the HTTP provider
 * and timeout come from XdsGlobal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Binding = System.ServiceModel.Channels.Binding;
using Message = System.ServiceModel.Channels.Message;
using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;
using XdsObjects.Enums;
using XdsObjects.EventArguments;
using XdsObjects.Internal;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    internal static class Utilities
    {
        /// <summary>
        /// Returns the number of minutes since January 1, 2000
        /// </summary>
        internal static int GetTimeInMinutes()
        {
            // DateTime.Now is local time, so the result depends on the machine's time zone and
            // daylight saving.
            TimeSpan ts = DateTime.Now.Subtract(new DateTime(2000, 1, 1));

            // The cast truncates toward zero, so 90.9 elapsed minutes returns 90.
            return (int) ts.TotalMinutes;
        }


        /// <summary>
        /// Convert a string to an AvailabilityStatusCode
        /// </summary>
        internal static AvailabilityStatusCode BuildAvailabilityStatusCodeEnum(string statusString)
        {
            // Matching is exact and case-sensitive. A null string maps to None silently, while any
            // other unrecognised string is logged as a warning and also maps to None.
            switch (statusString)
            {
                case ("urn:oasis:names:tc:ebxml-regrep:StatusType:Approved"): return AvailabilityStatusCode.Approved;
                case null: return AvailabilityStatusCode.None;
                case ("urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated"): return AvailabilityStatusCode.Deprecated;
                case ("urn:oasis:names:tc:ebxml-regrep:StatusType:Submitted"): return AvailabilityStatusCode.Submitted;
                default: Logger.Write(LogLevel.Warnings, "========= Unknown DocumentStatusCode: " + statusString + "========="); return AvailabilityStatusCode.None;
            }
        }

        /// <summary>
        /// Each non-blank entry is converted and ORed into the result, so ["…:Approved",
        /// "…:Deprecated"] yields Approved|Deprecated. An empty list, or one holding only
        /// whitespace entries, yields None.
        /// </summary>
        internal static AvailabilityStatusCode BuildAvailabilityStatusCodeEnum(List<string> statusStrings)
        {
            AvailabilityStatusCode status = AvailabilityStatusCode.None;

            foreach (string s in statusStrings)
            {
                if (string.IsNullOrEmpty(s.Trim()))
                    continue;

                status = status | BuildAvailabilityStatusCodeEnum(s);
            }

            return status;
        }

        /// <summary>
        /// Convert an AvailabilityStatusCode to a string
        /// </summary>
        internal static string BuildAvailabilityStatusCodeString(AvailabilityStatusCode enum1)
        {
            // Approved, Deprecated and Submitted map back to their ebXML URNs; every other value,
            // including None, yields an empty string.
            switch (enum1)
            {
                case AvailabilityStatusCode.Deprecated:
                    return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated");
                case AvailabilityStatusCode.Approved:
                    return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Approved");
                case AvailabilityStatusCode.Submitted:
                    return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Submitted");
                // All breaks out of the switch and reaches the final return, so it produces the
                // same empty string as the default case.
                case AvailabilityStatusCode.All:
                    break;
                default:
                    return ("");
            }

            return ("");
        }

        /// <summary>
        /// Build the binding for a web service endpoint
        /// </summary>
        /// <param name="useMtom">use MTOM message encoding instead of plain text</param>
        /// <param name="ep">the client endpoint</param>
        /// <returns>the binding object</returns>
        internal static Binding GetBinding(bool useMtom, WebServiceEndpoint ep)
        {
            if (ep == null)
                throw new Exception("Endpoint Address cannot be null");

            // The global HTTP provider is the default; an endpoint whose Security sets a provider
            // overrides it for this binding only.
            HttpProvider httpProvider = XdsGlobal.HttpProvider;

            if (ep.Security != null && ep.Security.HttpProvider.HasValue)
                httpProvider = ep.Security.HttpProvider.Value;

            // The scheme is only consulted for the WCF provider, where it chooses between the
            // HTTPS and plain HTTP transport elements.
            bool isHttps = ep.Uri.Scheme == Uri.UriSchemeHttps;

            // MTOM encoding sends binary content as attachments instead of inline text. Both
            // encoders raise their reader quotas to int.MaxValue so that large documents are not
            // rejected by the default quotas.
            var encode = (useMtom)
                ? (MessageEncodingBindingElement)new MtomMessageEncodingBindingElement
                      {
                          ReaderQuotas = { MaxBytesPerRead = int.MaxValue, 
                                           MaxNameTableCharCount = int.MaxValue, 
                                           MaxStringContentLength = int.MaxValue }, 
                          MaxBufferSize = int.MaxValue
                      }
                : new TextMessageEncodingBindingElement
                        { ReaderQuotas = { MaxBytesPerRead = int.MaxValue, 
                                           MaxNameTableCharCount = int.MaxValue, 
                                           MaxStringContentLength = int.MaxValue } };

            TransportBindingElement http;

            // The ValreTix provider uses a custom transport element built from the endpoint
            // itself. Any other provider value throws rather than returning a binding without a
            // transport.
            switch (httpProvider)
            {
                case (HttpProvider.WCF):
                    http = isHttps
                        ? (TransportBindingElement) new HttpsTransportBindingElement()
                        : new HttpTransportBindingElement();
                    break;

                case (HttpProvider.ValreTix):
                    http = new MyTransportBindingElement(ep);
                    break;

                default:
                    throw new Exception("Internal error");
            }

            // The message size limit is set after the switch so that it applies to whichever
            // transport element was chosen.
            http.MaxReceivedMessageSize = int.MaxValue;

            // The encoder is placed before the transport because a CustomBinding expects the
            // transport element last. The endpoint's Security may replace or extend this array,
            // which is why the binding is built from auth.Bindings after ModifyBindings returns.
            var auth = new ModifyBindingsArgs { Bindings = new BindingElement[] { encode, http }, Endpoint = ep };

            if (ep.Security != null)
                ep.Security.ModifyBindings(auth);

            return new CustomBinding(auth.Bindings);
        }

        /// <summary>
        /// Build a message for a Xml serializable type
        /// </summary>
        internal static Message BuildRawMessage<T>(WebServiceEndpoint wse, ServiceEndpoint ep, T message, string action, XdsDomain domain)
        {
            // ep may be null. In that case the destination address is not logged and the send
            // timeout is not applied.
            if (ep != null)
                Logger.Write(LogLevel.ContentSummary, "Outgoing " + action + " to: " + ep.Address.ToString());

            var writer = new XmlSerializerObjectSerializer<T>();
            // The body is written through an XmlSerializer-based serializer into a SOAP 1.2
            // envelope with WS-Addressing 1.0 headers.
            Message output = Message.CreateMessage(MessageVersion.Soap12WSAddressing10, action, message, writer);
            // A fresh MessageId is assigned to each message so that replies can be correlated to
            // it.
            output.Headers.MessageId = new UniqueId(Guid.NewGuid());

            // Endpoint-specific headers are added before buffering, so the logged copy and the
            // returned copy both contain them.
            if (wse != null)
            {
                var args = new ModifyHeadersArgs
                               {
                                   Message = output,
                                   Endpoint = ep,
                                   Action = action
                               };

                wse.ModifyHeaders(args);
            }

            // A WCF Message can be read only once. Buffering it allows one copy to be written to
            // the log and a separate copy to be returned for sending.
            var buf = output.CreateBufferedCopy(int.MaxValue);
            Logger.Write(LogLevel.FullXmlOut, "=== Outgoing Message for " + action + "===");
            Logger.Write(LogLevel.FullXmlOut, buf.CreateMessage());

            // The timeout is set on the ServiceEndpoint's Binding object, so it also affects later
            // sends that use the same binding.
            if (XdsGlobal.Timeout != null && ep != null)
                ep.Binding.SendTimeout = XdsGlobal.Timeout.Value;

            return buf.CreateMessage();
        }

        /// <summary>
        /// Process a raw Message object and return a Xml serializer type
        /// </summary>
        internal static T ProcessMessage<T>(Message message, string action, XdsDomain domain)
        {
            var reader = new XmlSerializerObjectSerializer<T>();
            // The sender is logged first. The message is then buffered, so the full XML can be
            // logged and a second copy can still be deserialized into T.
            WriteEndpointMessageProperties(action);
            Logger.Write(LogLevel.FullXmlIn, "=== Incoming Message: " + action + "===");
            var buf = message.CreateBufferedCopy(int.MaxValue);
            Logger.Write(LogLevel.FullXmlIn, buf.CreateMessage());
            return buf.CreateMessage().GetBody<T>(reader);
        }

        /// <summary>
        /// Convert a response status string
        /// </summary>
        internal static string BuildResponseStatusString(RegistryResponseStatus response)
        {
            // PartialSuccess uses an IHE URN, while the other three statuses use ebXML URNs. Any
            // other enum value throws.
            switch (response)
            {
                case (RegistryResponseStatus.Failure): return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure");
                case (RegistryResponseStatus.Fault): return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Fault");
                case (RegistryResponseStatus.PartialSuccess): return ("urn:ihe:iti:2007:ResponseStatusType:PartialSuccess");
                case (RegistryResponseStatus.Success): return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success");
                default: throw new Exception("Unknown Response Status");
            }
        }

        /// <summary>
        /// Convert a string to a response status
        /// </summary>
        internal static RegistryResponseStatus BuildResponseStatusEnum(string response)
        {
            // Only the text after the last colon is compared, so the prefix is ignored:
            // "urn:oasis:…:ResponseStatusType:Success" becomes "Success". A string with no colon
            // is compared whole. A Fault URN, or any unlisted suffix, maps to Unknown.
            switch (response.Substring(response.LastIndexOf(":") + 1))
            {
                case "PartialSuccess": 
                    return RegistryResponseStatus.PartialSuccess;
                case "Success":
                    return RegistryResponseStatus.Success;
                case "Failure":
                    return RegistryResponseStatus.Failure;
                default:
                    return RegistryResponseStatus.Unknown;
            }
        }

        /// <summary>
        /// From a URI of the form http(s)://host:port/service1/service2/.../serviceN/ServiceName
        /// Return a URI of the form http(s)://host:port/service1/service2/.../serviceN
        /// </summary>
        internal static Uri GetBaseUri(Uri original)
        {
            string ServiceName = GetServiceName(original);
            return new Uri(original.OriginalString.Substring(0, original.OriginalString.Length - ServiceName.Length - 1));
        }

        /// <summary>
        /// From a URI of the form http(s)://host:port/service1/service2/.../serviceN/ServiceName
        /// Return ServiceName
        /// </summary>
        internal static string GetServiceName(Uri original)
        {
            // Segments keeps any trailing slash on the last segment, for example "Svc/" for a URI
            // that ends in a slash.
            return original.Segments[original.Segments.Length - 1];
        }

        /// <summary>
        /// Return true if the Uri to a web service uses TLS (https)
        /// Otherwise, return false
        /// </summary>
        internal static bool IsWebServiceTLS(Uri original)
        {
            return original.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Write the sender of the current incoming message to the log
        /// </summary>
        internal static void WriteEndpointMessageProperties(string action)
        {
            OperationContext oc = OperationContext.Current;

            // Outside a WCF service operation there is no current context, so nothing is logged.
            if (oc == null)
                return;

            var remote = oc.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            Logger.Write(LogLevel.ContentSummary, "=== Incoming Message: " + action + " from " + remote.Address + "===");
        }

        /// <summary>
        /// Populate XdsObjects from a RegistryObjectList
        /// </summary>
        internal static void LoadXdsDocuments(RegistryObjectList o, bool checkFolders, List<XdsSubmissionSet> subsetsWrite, List<XdsDocument> docsWrite, List<XdsDocument> docsOnly, List<XdsFolder> folsWrite, List<XdsAssociation> assocsWrite, List<XdsObjectRef> refs)
        {
            // refs is optional; when it is null, object references in the result are skipped. The
            // other output lists must be supplied.
            if (refs != null)
                foreach (ObjectRef oref in o.ObjectRefs)
                {
                    refs.Add(new XdsObjectRef(oref.id, oref.home));
                }

            // A package is added as a folder or as a submission set according to its
            // classification nodes. A package carrying several matching classifications is added
            // once for each match.
            foreach (RegistryPackage package in o.RegistryPackages)
            {
                var classifications = ClassificationsForObject(o, package);

                foreach (Classification clas in classifications)
                {
                    if (clas.classificationNode == UuidHelper.ToUrn(Uuid.FolderClassificationNode))
                        folsWrite.Add(new XdsFolder(package, classifications));
                    else if (clas.classificationNode == UuidHelper.ToUrn(Uuid.SubmissionSetClassificationNode))
                        subsetsWrite.Add(new XdsSubmissionSet(package, classifications));
                }
            }

            foreach (ExtrinsicObject eo in o.ExtrinsicObjects)
            {
                // Only stable and on-demand document entries become XdsDocuments; every other
                // extrinsic object is skipped.
                if (eo.objectType != UuidHelper.ToUrn(Uuid.StableDocumentEntry) && eo.objectType != UuidHelper.ToUrn(Uuid.OnDemandDocumentEntry))
                    continue;

                var doc = new XdsDocument(eo) { IsOnDemand = eo.objectType == UuidHelper.ToUrn(Uuid.OnDemandDocumentEntry) };
                bool has = false;

                // Any association from a folder in folsWrite to this document files the document
                // under that folder, regardless of the association type. folsWrite is a
                // caller-supplied list, so folders from earlier calls can match too. Documents
                // filed in at least one folder are left out of docsOnly.
                if (checkFolders)
                    foreach (XdsFolder fol in folsWrite)
                        foreach (Association asso in o.Associations)
                            if (asso.sourceObject == fol.UUID && asso.targetObject == doc.UUID)
                            {
                                fol.Documents.Add(doc);
                                has = true;
                            }

                // Only replace, transform, append and transform-and-replace associations whose
                // source is this document set its relationship. If several match, the last one
                // wins.
                foreach (Association asso in o.Associations)
                {
                    switch (asso.associationType)
                    {
                        case "urn:ihe:iti:2007:AssociationType:RPLC":
                        case "urn:ihe:iti:2007:AssociationType:XFRM":
                        case "urn:ihe:iti:2007:AssociationType:APND":
                        case "urn:ihe:iti:2007:AssociationType:XFRM_RPLC":
                            if (asso.sourceObject != doc.UUID)
                                break;

                            doc.DocumentRelationship = new XdsRelationship { DocumentRelation = EnumDescriptionExtensions.FromDescription<AssociationType>(asso.associationType), ParentUuid = asso.targetObject, UUID = XdsUuids.NewUuid() };

                            // The reason code is taken only when the association carries exactly
                            // one classification. A null collection is skipped through the
                            // null-conditional check.
                            if (asso.Classifications?.Count == 1)
                                doc.DocumentRelationship.Reason = new XdsCode(asso.Classifications[0]);
                            break;
                    }
                }

                if (!has)
                    docsOnly.Add(doc);

                docsWrite.Add(doc);
            }

            // Every association is copied to the output, including those already used above for
            // folder membership and relationships.
            foreach (Association asso in o.Associations)
                assocsWrite.Add(new XdsAssociation(asso));
        }

        /// <summary>
        /// Get the classification for a given registry object
        /// </summary>
        private static List<Classification> ClassificationsForObject(RegistryObjectList o, RegistryObject obj)
        {
            var output = new List<Classification>();

            // Classifications nested in the object are collected first, then top-level
            // classifications in the list that point at the same id. The same classification found
            // in both places appears twice.
            foreach (var clas in obj.Classifications)
            {
                if (clas.classifiedObject == obj.id)
                    output.Add(clas);
            }

            foreach (var clas in o.Classifications)
            {
                // The first case matches a non-null Classification aimed at this object, and the
                // second skips any other. A null entry matches neither case and is ignored.
                switch (clas)
                {
                    case Classification _ when clas.classifiedObject == obj.id:
                        output.Add(clas);
                        break;
                    case Classification _:
                        continue;
                }
            }

            return output;
        }

        /// <summary>
        /// Build a string based on a XdsMultiString containing delimited strings
        /// </summary>
        internal static string BuildMultiStringDelimited(XdsMultiString m)
        {
            // The first string alone decides the format. If it has no '|', it is returned as it
            // stands and the other strings are ignored.
            if (!m.Strings[0].Contains('|'))
                return m.Strings[0];

            var str = new StringBuilder();
            // Entries are expected in the form "n|text". Sorting modifies the caller's list in
            // place and compares the strings as text, so "10|x" sorts before "2|y". Example:
            // ["2|b", "1|a"] becomes "ab".
            m.Strings.Sort();

            foreach (string s in m.Strings)
            {
                string[] strs = s.Split('|');
                str.Append(strs[1]);
            }

            return str.ToString();
        }

        /// <summary>
        /// Break an Id into its components
        /// </summary>
        public static void BreakIdIntoComponents(string inId, out string inContent, out string inDomain, out string inType, out string inUniveral)
        {
            inType = "";
            inUniveral = "";

            // Example: "A^B^C^D&E&F^G" splits into "A^B^C^D", "E" and "F^G". That gives domain
            // "A", type "D", content "E" and universal "G".
            string[] parts = inId.Split('&');

            // An id without '&' is treated entirely as the domain, with empty content, type and
            // universal values.
            if (parts.Length <= 1)
            {
                inDomain = inId;
                inContent = "";
                return;
            }

            string[] dtType = parts[0].Split('^');
            inDomain = dtType[0];
            inContent = parts[1];

            // The type is set only when the first part has exactly four '^' fields; otherwise it
            // stays empty.
            if (dtType.Length == 4)
                inType = dtType[3];

            // With only two '&' parts, a warning is logged and the universal value stays empty.
            if (parts.Length == 2)
            {
                XdsGlobal.Log("WARNING: Possible Invalid Id: " + inId);
                return;
            }

            string[] pats = parts[2].Split('^');

            if (pats.Length > 1)
                inUniveral = pats[1];
        }

        /// <summary>
        /// Pick the file extension for a given mime type
        /// </summary>
        /// <param name="s">The mime type for which to determine its extension</param>
        internal static string ExtensionToMime(string s)
        {
            // Despite its name, this maps a MIME type to an extension. Any unlisted type
            // containing "text", such as "text/html", gives ".TXT"; anything else gives an empty
            // string.
            switch (s)
            {
                case ("application/xml"):
                    return (".XML");
                case ("text/xml"):
                    return (".XML");
                case ("application/pdf"):
                    return (".PDF");
                default:
                    if (s.Contains("text"))
                        return (".TXT");
                    else
                        return ("");
            }
        }
        
        /// <summary>
        /// Obtain the mime type for the extension
        /// of a given file name
        /// </summary>
        /// <param name="fileName">The file name to obtain a mime type for</param>
        internal static string ExtensionToUti(string fileName)
        {
            // The extension is upper-cased, so ".pdf" and ".PDF" both match. A name with no
            // extension yields an empty string.
            switch (Path.GetExtension(fileName).ToUpper())
            {
                case (".XML"):
                    return ("application/xml");
                case (".PDF"):
                    return ("application/pdf");
                case (".TXT"):
                    return ("text/plain");
                case (".DCM"):
                    return ("application/dicom");
                default:
                    return ("");
            }
        }

        /// <summary>
        /// Decode a mime message into BodyParts
        /// </summary>
        internal static List<BodyPart> DecodeMessage(byte[] message)
        {
            var output = new List<BodyPart>();
            var SR = new StreamReader(new MemoryStream(message));
            string s1 = SR.ReadLine();
            // The first line must carry the boundary parameter. Example: "Content-Type:
            // multipart/related; boundary=\"abc\"; type=…" gives the delimiter "--abc", with the
            // quotes and trailing parameters stripped.
            string b = "--" + s1.Substring(s1.IndexOf("boundary=") + 9).Split(';')[0].Trim().Trim('"');
            string current;
            string encoding;
            bool hasData;
            BodyPart part;
            StringBuilder data;

            while (!SR.EndOfStream)
            {
                encoding = "";
                hasData = false;
                part = new BodyPart();

                // Header lines are read up to the first blank line. Substring(14) and
                // Substring(27) also skip the single space after each header name.
                do
                {
                    current = SR.ReadLine();

                    if (current.StartsWith("Content-Type:"))
                        part.Type = current.Substring(14);

                    if (current.StartsWith("Content-Transfer-Encoding:"))
                        encoding = current.Substring(27);
                }
                while (current != "");

                data = new StringBuilder();

                // Body lines are collected until the delimiter or the closing delimiter
                // ("--abc--") appears. AppendLine rejoins them with Environment.NewLine, so text
                // parts end with a newline and do not keep their original line endings.
                do
                {
                    current = SR.ReadLine();

                    if (current == b || current == b + "--")
                        break;

                    hasData = true;
                    data.AppendLine(current);
                }
                while (!SR.EndOfStream);

                // A section with no body lines, such as one made of headers only, produces no
                // BodyPart.
                if (!hasData)
                    continue;

                // The encoding name is compared after trimming and ignoring case. Any encoding
                // other than base64 is stored as the UTF-8 bytes of the collected text.
                if (string.Equals(encoding.Trim(), "BASE64", StringComparison.OrdinalIgnoreCase))
                    part.Bytes = Convert.FromBase64String(data.ToString());
                else
                    part.Bytes = Encoding.UTF8.GetBytes(data.ToString());

                output.Add(part);
            }

            return output;
        }

        /// <summary>
        /// Read a stream into a byte[]
        /// </summary>
        internal static byte[] ReadStream(Stream input)
        {
            // The stream is copied in 32 KB chunks from its current position until Read returns 0.
            // The stream is neither rewound nor disposed.
            byte[] buffer = new byte[0x8000];
            using (var ms = new MemoryStream())
            {
                while (true)
                {
                    int read = input.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        return ms.ToArray();
                    ms.Write(buffer, 0, read);
                }
            }
        }

        /// <summary>
        /// Convert a string into an XdsMultiString
        /// </summary>
        internal static XdsMultiString BuildMultiString(string inString)
        {
            // Example: "('a','b''c')" is trimmed of parentheses and spaces, split on commas, and
            // unquoted to "a" and "b'c". Commas inside quotes still split the value. A space after
            // a comma stops that item's quotes from being removed.
            return new XdsMultiString(inString.Trim(new[] { '(', ')', ' ' }).Split(new[] { ',' }).Select(s => CheckForQuoteSingletons(s)));
        }

        /// <summary>
        /// Remove surrounding quotation marks (') from a string, unless it's a single quotation mark itself
        /// Convert two single quotation marks ('') to a literal '
        /// </summary>
        internal static string CheckForQuoteSingletons(string input)
        {
            // The length check keeps a lone "'" unchanged instead of stripping it to an empty
            // string.
            if (input.Length > 1 && input.StartsWith("'") && input.EndsWith("'"))
                input = input.Substring(1, input.Length - 2).Replace("''", "'");

            return input;
        }

        /// <summary>
        /// Show a popup message with a given caption and icon
        /// </summary>
        internal static void ShowMessageBox(string message, string caption, MessageBoxIcon icon)
        {
            // ServiceNotification asks Windows to show the box on the active desktop. If showing
            // it throws, the caption and message are written to the console instead.
            try
            {
                MessageBox.Show(message, caption, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            catch
            {
                Console.WriteLine(caption + " - " + message);
            }
        }
    }

}
