/*
 * Holds the shared helpers the XDS objects use to move between ebXML registry wire values and the
 * library's own types, and to build and carry WCF SOAP traffic. Status codes, response statuses,
 * multi-strings, MIME types and composite ids are converted with fixed string tables or by
 * splitting on delimiters. GetBinding builds a custom binding from an encoding and a transport
 * element. WriteMessage and ReadMessage wrap bodies in SOAP 1.2 messages and buffer them so they
 * can be logged and still be used. BuildLists sorts a registry query result into submission sets,
 * folders, documents, associations and object references, filling lists the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using XdsObjects;
using XdsObjects.Enums;
using System.ServiceModel.Channels;
using System.Xml;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.IO;
using System.Linq;
using System.Text;
using XdsObjects.Internal;
using XdsObjects.XML_InnerObjects;
using XdsObjects.XsdCode;
using XdsObjects.EventArguments;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ValreTix.Security.EventArguments;
using Binding = System.ServiceModel.Channels.Binding;
using Message = System.ServiceModel.Channels.Message;
using HttpProvider = ValreTix.Security.Enums.HttpProvider;

/// <summary>
/// Stateless static helpers; the shared settings they read, such as the HTTP provider, the timeout
/// and logging, come from XdsGlobal.
/// </summary>
internal static class XdsObjectsExtensions
{
    internal static int DateTimeToMinutes()
    {
        // Counts whole minutes since midnight on 1 January 2000, local time, truncated to int; for
        // example, exactly one day after that instant gives 1440.
        return (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalMinutes;
    }

    internal static AvailabilityStatusCode GetAvailabilityStatusCode(string documentStatusCode)
    {
        // Valid Enum Values
        switch (documentStatusCode)
        {
            // A null code is treated as "no status" without logging, while any unrecognised
            // non-null text is logged as a warning and also maps to None.
            case null:
                return AvailabilityStatusCode.None;
            case "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved":
                return AvailabilityStatusCode.Approved;
            case "urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated":
                return AvailabilityStatusCode.Deprecated;
            case "urn:oasis:names:tc:ebxml-regrep:StatusType:Submitted":
                return AvailabilityStatusCode.Submitted;
            default:
                XdsGlobal.Log(LogLevel.Warnings, "========= Unknown DocumentStatusCode: " + documentStatusCode + "=========");
                return AvailabilityStatusCode.None;
        }
    }

    internal static AvailabilityStatusCode GetAvailabilityStatusCode(List<string> documentStatusCodes)
    {
        // The codes are combined with bitwise OR, so a list holding both the Approved and
        // Deprecated URNs yields a single value carrying both flags.
        AvailabilityStatusCode retVal = AvailabilityStatusCode.None;
        foreach (string dsc in documentStatusCodes)
        {
            // Blank or whitespace-only entries are skipped, so they neither add a flag nor trigger
            // the unknown-code warning.
            if (String.IsNullOrEmpty(dsc.Trim())) continue;
            retVal |= GetAvailabilityStatusCode(dsc);
        }
        return retVal;
    }

    internal static string GetAvailabilityStatusCode(AvailabilityStatusCode s)
    {
        // Only a single status maps to a URN; All, None and any combined flag value fall through
        // to the empty string.
        switch (s)
        {
            case AvailabilityStatusCode.Deprecated:
                return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated");
            case AvailabilityStatusCode.Approved:
                return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Approved");
            case AvailabilityStatusCode.Submitted:
                return ("urn:oasis:names:tc:ebxml-regrep:StatusType:Submitted");
            case AvailabilityStatusCode.All:
            default:
                return "";
        }
    }


    internal static Binding GetBinding(bool useMtom, WebServiceEndpoint endpoint)
    {
        // Fails before any binding element is created, so a missing endpoint never yields a
        // half-built binding.
        if (endpoint == null) throw new Exception("Endpoint Address cannot be null");
        // The global HTTP provider is the default; a provider set on the endpoint's security
        // settings overrides it for this binding only.
        var func = XdsGlobal.HttpProvider;
        if (endpoint.Security != null && endpoint.Security.HttpProvider.HasValue)
        {
            func = endpoint.Security.HttpProvider.Value;
        }
        bool isHttps = endpoint.Uri.Scheme == Uri.UriSchemeHttps;

        MessageEncodingBindingElement encoding;
        if (useMtom)
        {
            // Reader quotas are raised to Int32.MaxValue so large documents are not rejected when
            // read; the buffer size limit is raised only for MTOM.
            encoding = new MtomMessageEncodingBindingElement
            {
                ReaderQuotas = {
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue
                },
                MaxBufferSize = Int32.MaxValue
            };
        }
        else
        {
            encoding = new TextMessageEncodingBindingElement
            {
                ReaderQuotas = {
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue
                }
            };
        }

        TransportBindingElement transport;
        // The DotNet provider uses the standard WCF HTTP or HTTPS transport chosen from the URI
        // scheme, while Internal hands the whole endpoint to MyTransportBindingElement; any other
        // provider value throws.
        if (func == HttpProvider.DotNet)
        {
            if (isHttps)
            {
                transport = new HttpsTransportBindingElement();
            }
            else
            {
                transport = new HttpTransportBindingElement();
            }
        }
        else if (func == HttpProvider.Internal)
        {
            transport = new MyTransportBindingElement(endpoint);
        }
        else
        {
            throw new Exception("Internal error");
        }
        transport.MaxReceivedMessageSize = Int32.MaxValue;

        // Encoding comes before transport because a WCF binding stack must end with its transport
        // element.
        var arg = new ModifyBindingsArgs
        {
            Bindings = new BindingElement[] { encoding, transport },
            Endpoint = endpoint
        };
        // The security settings may change or replace arg.Bindings; the CustomBinding is built
        // from whatever array is left there afterwards.
        if (endpoint.Security != null)
        {
            endpoint.Security.ModifyBindings(arg);
        }

        var newBinding = new CustomBinding(arg.Bindings);
        return newBinding;
    }

    internal static Message WriteMessage<T>(this WebServiceEndpoint endpoint, ServiceEndpoint serviceEndpoint, T body, string actionElement, XdsDomain domain)
    {
        if (serviceEndpoint != null)
        {
            // Logging the destination needs the service endpoint, but the message is built even
            // when it is null.
            XdsGlobal.Log(LogLevel.ContentSummary, "Outgoing " + actionElement + " to: " + serviceEndpoint.Address);
        }

        var serializer = new MySerializer<T>();

        // The message uses SOAP 1.2 with WS-Addressing 1.0 and the given action, and
        // MySerializer<T> writes the body.
        var message =
            Message.CreateMessage(MessageVersion.Soap12WSAddressing10,
                                  actionElement,
                                  body,
                                  serializer);

        // Set the message ID
        message.Headers.MessageId = new UniqueId(Guid.NewGuid());

        // The endpoint's header hook gets the message together with the WCF service endpoint and
        // action, and may add headers before the message is buffered.
        if (endpoint != null)
        {
            var args = new ModifyHeadersArgs();
            args.Message = message;
            args.Endpoint = serviceEndpoint;
            args.Action = actionElement;
            endpoint.ModifyHeaders(args);
        }

        // A WCF Message can be read or written only once, so it is buffered: one copy is used for
        // the full-XML log and a fresh copy is returned to the caller.
        var buffer = message.CreateBufferedCopy(Int32.MaxValue);

        XdsGlobal.Log(LogLevel.FullXmlOut, $"=== Outgoing Message for {actionElement}===");
        XdsGlobal.Log(LogLevel.FullXmlOut, buffer.CreateMessage());

        // A global timeout, when set, is written onto the service endpoint's binding, so it
        // applies to every later send through that binding too.
        if (XdsGlobal.Timeout.HasValue && serviceEndpoint != null)
        {
            serviceEndpoint.Binding.SendTimeout = XdsGlobal.Timeout.Value;
        }

        return buffer.CreateMessage();
    }

    internal static T ReadMessage<T>(this Message message, string messageGuid, XdsDomain domain)
    {
        var serializer = new MySerializer<T>();
        // The summary line with the sender's address is written only when there is a current WCF
        // operation context.
        LogInComingMessage(messageGuid);
        XdsGlobal.Log(LogLevel.FullXmlIn, $"=== Incoming Message: {messageGuid}===");

        // Ensure we can read multiple times
        var buffer = message.CreateBufferedCopy(int.MaxValue);
        XdsGlobal.Log(LogLevel.FullXmlIn, buffer.CreateMessage());
        return buffer.CreateMessage().GetBody<T>(serializer);
    }

    internal static string GetResponseStatus(RegistryResponseStatus responseStatus)
    {
        // Valid Enum Values
        switch (responseStatus)
        {
            // PartialSuccess uses the IHE URN and the other three use the ebXML URNs; Unknown or
            // any other value throws instead of sending a status.
            case RegistryResponseStatus.PartialSuccess:
                return ("urn:ihe:iti:2007:ResponseStatusType:PartialSuccess");
            case RegistryResponseStatus.Failure:
                return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure");
            case RegistryResponseStatus.Fault:
                return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Fault");
            case RegistryResponseStatus.Success:
                return ("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success");
            default:
                throw new Exception("Unknown Response Status");
        }
    }

    internal static RegistryResponseStatus GetResponseStatus(String status)
    {
        // Only the text after the last colon is compared, so
        // "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure" becomes "Failure"; a string
        // with no colon is compared whole, because LastIndexOf returns -1 and the substring then
        // starts at 0.
        switch (status.Substring(status.LastIndexOf(":") + 1))
        {
            case "Success":
                return RegistryResponseStatus.Success;
            case "PartialSuccess":
                return RegistryResponseStatus.PartialSuccess;
            case "Failure":
                return RegistryResponseStatus.Failure;
            // Fault is not matched here, so a Fault URN read back comes out as Unknown.
            default:
                return RegistryResponseStatus.Unknown;
        }
    }

    internal static Uri GetRepositoryUri(Uri url)
    {
        // Get the Extension
        string segment = GetSegment(url);
        // Strip 
        return new Uri(url.OriginalString.Substring(0, url.OriginalString.Length - segment.Length - 1));
    }

    internal static string GetSegment(Uri url)
    {
        string[] segments = url.Segments;
        return segments[segments.Length - 1];
    }

    internal static bool IsHttps(Uri url)
    {
        return url.Scheme == Uri.UriSchemeHttps;
    }

    internal static void LogInComingMessage(string messageGuid)
    {
        OperationContext actx = OperationContext.Current;
        if (actx != null)
        {
            var props = actx.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            XdsGlobal.Log(LogLevel.ContentSummary, string.Concat("=== Incoming Message: ", messageGuid, " from ", props.Address, "==="));
        }
    }

    /// <summary>
    /// The output lists belong to the caller and are appended to, not cleared.
    /// </summary>
    internal static void BuildLists(RegistryObjectList objects, bool addToFolders,
                                  List<XdsSubmissionSet> submissionSetsOut, List<XdsDocument> documentsOut,
                                  List<XdsDocument> unfiledDocumentsOut, List<XdsFolder> foldersOut, List<XdsAssociation> associationsOut, List<XdsObjectRef> objectRefsOut)
    {
        // Folders and submission sets are found first because the document pass below looks up
        // documents' folders in foldersOut.
        foreach (var registryPackage in objects.RegistryPackages)
        {
            // Get the Classifications
            List<Classification> classifications = GetClassifications(objects, registryPackage);
            // Each matching classification causes a separate Add, so a package is added once per
            // folder or submission-set classification it carries.
            foreach (var classification in classifications)
            {
                if (classification.classificationNode == GuidConstants.GetXdsUuid(GuidConstants.IHE.IheFolder))
                {
                    foldersOut.Add(new XdsFolder(registryPackage, classifications));
                }
                else if (classification.classificationNode == GuidConstants.GetXdsUuid(GuidConstants.IHE.XdsSubmissionSet))
                {
                    submissionSetsOut.Add(new XdsSubmissionSet(registryPackage, classifications));
                }
            }
        }

        foreach (var extrinsicObject in objects.ExtrinsicObjects)
        {
            // Only stable and on-demand document entries become XdsDocuments; other extrinsic
            // objects are skipped.
            if (extrinsicObject.objectType != GuidConstants.GetXdsUuid(GuidConstants.IHE.DocumentEntry)
                && extrinsicObject.objectType != GuidConstants.GetXdsUuid(GuidConstants.IHE.OnDemandDocumentEntry)) continue;

            var doc = new XdsDocument(extrinsicObject);

            doc.IsOnDemand = extrinsicObject.objectType == GuidConstants.GetXdsUuid(GuidConstants.IHE.OnDemandDocumentEntry);

            bool isInFolder = false;
            if (addToFolders)
            {
                // Every folder in foldersOut is checked, including any the caller put there
                // earlier, and a document is added to a folder once for each association linking
                // that folder to it.
                foreach (var folder in foldersOut)
                {
                    foreach (var association in objects.Associations)
                    {
                        if (association.sourceObject != folder.UUID || association.targetObject != doc.UUID) continue;
                        folder.Documents.Add(doc);
                        isInFolder = true;
                    }
                }
            }

            foreach (var association in objects.Associations)
            {
                // Only the transform, append, replace and transform-and-replace association types
                // mark a document relationship, and only where this document is the source.
                if (association.associationType != "urn:ihe:iti:2007:AssociationType:XFRM"
                        && association.associationType != "urn:ihe:iti:2007:AssociationType:APND"
                        && association.associationType != "urn:ihe:iti:2007:AssociationType:RPLC"
                        && association.associationType != "urn:ihe:iti:2007:AssociationType:XFRM_RPLC") continue;

                if (association.sourceObject != doc.UUID) continue;

                // A new relationship is created for each match, so when several associations
                // qualify, the last one in the list wins.
                doc.DocumentRelationship = new XdsRelationship();
                doc.DocumentRelationship.DocumentRelation = XdsIdMap.IntendedToActual<AssociationType>(association.associationType);
                doc.DocumentRelationship.ParentUuid = association.targetObject;
                doc.DocumentRelationship.UUID = GuidConstants.GenerateGuid();

                // A reason code is attached only when the association carries exactly one
                // classification.
                if (association.Classifications.Count == 1)
                {
                    doc.DocumentRelationship.Reason = new XdsCode(association.Classifications[0]);
                }
            }

            // With addToFolders false no folder is checked, so every document counts as unfiled;
            // every document is always added to documentsOut.
            if (!isInFolder)
            {
                unfiledDocumentsOut.Add(doc);
            }
            documentsOut.Add(doc);
        }

        // All associations are copied, including the folder-membership ones already used above.
        foreach (var association in objects.Associations)
        {
            associationsOut.Add(new XdsAssociation(association));
        }

        foreach (var objectRef in objects.ObjectRefs)
        {
            // A null objectRefsOut means the caller does not want object references, so the loop
            // stops without reading them.
            if (objectRefsOut == null) break;
            objectRefsOut.Add(new XdsObjectRef(objectRef.id, objectRef.home));
        }
    }

    private static List<Classification> GetClassifications(RegistryObjectList objects, RegistryObject registryPackage)
    {
        // Classifications nested in the package count only if they point back to its id, and
        // top-level ones are added too, so one present in both places appears twice.
        List<Classification> retVal = new List<Classification>();
        foreach (Classification classification in registryPackage.Classifications)
        {
            if (classification.classifiedObject == registryPackage.id)
            {
                retVal.Add(classification);
            }
        }
        foreach (Classification classification in objects.Classifications)
        {
            if (classification.classifiedObject == registryPackage.id)
            {
                retVal.Add(classification);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Splits an id into its parts
    /// </summary>
    /// <param name="id"></param>
    public static void ParseXdsUri(string id, out string universalId, out string idNumber, out string namespaceId, out string extraComponent)
    {
        // The optional outputs are preset to empty so they hold a value on every return path.
        namespaceId = "";
        extraComponent = "";
        string[] idParts = id.Split('&');
        if (idParts.Length <= 1)
        {
            // This is just the ID
            idNumber = id;
            universalId = "";
            return;
        }
        // For "123^^^NS&1.2.3&ISO" the id number is "123", the universal id is "1.2.3" and the
        // fourth caret field "NS" becomes the namespace id.
        string[] parts = idParts[0].Split('^');
        idNumber = parts[0];
        universalId = idParts[1];
        if (parts.Length == 4)
        {
            namespaceId = parts[3];
        }
        if (idParts.Length == 2)
        {
            XdsGlobal.Log("WARNING: Possible Invalid Id: " + id);
            return;
        }
        // The extra component is the second caret field of the third ampersand part; "ISO" alone
        // has no caret, so it stays empty.
        string[] xdrParts = idParts[2].Split('^');
        if (xdrParts.Length > 1)
        {
            extraComponent = xdrParts[1];
        }
    }

    internal static string GetMultiString(XdsMultiString xdsMultiString)
    {
        // Entries of the form "index|text" are joined after a string sort, so "2|bar" and "1|foo"
        // yield "foobar"; the sort changes the order of the caller's Strings list in place.
        if (xdsMultiString.Strings[0].Contains('|'))
        {
            StringBuilder builder = new StringBuilder();
            xdsMultiString.Strings.Sort();
            foreach (string s in xdsMultiString.Strings)
            {
                // Only the text between the first and second pipe of each entry is kept.
                builder.Append(s.Split('|')[1]);
            }
            return builder.ToString();
        }
        return xdsMultiString.Strings[0];
    }

    internal static string GetExtension(string mimeType)
    {
        // Exact XML and PDF types are checked first, so "text/xml" gives ".XML" before the generic
        // text rule, which turns for example "text/html" into ".TXT".
        switch (mimeType)
        {
            case "application/xml":
                return ".XML";
            case "text/xml":
                return ".XML";
            case "application/pdf":
                return ".PDF";
        }
        if (mimeType.Contains("text"))
        {
            return ".TXT";
        }
        return "";
    }

    internal static string GetMimeType(string fileName)
    {
        string fileExtention = Path.GetExtension(fileName);
        // Matching is case-insensitive, and a file with no extension or an unlisted one gets an
        // empty MIME type.
        switch (fileExtention.ToUpper())
        {
            case ".XML":
                return "application/xml";
            case ".PDF":
                return "application/pdf";
            case ".TXT":
                return "text/plain";
            case ".DCM":
                return "application/dicom";
            default:
                return "";
        }
    }

    internal static List<MimeData> ParseMime(byte[] rawData)
    {
        List<MimeData> retVal = new List<MimeData>();
        var stream = new StreamReader(new MemoryStream(rawData));
        string nextLine = stream.ReadLine();
        // The boundary is read from the first line; for a first line ending "boundary=abc" it
        // becomes "--abc", and the rest of the line after "boundary=" is taken as is.
        string boundary = "--" + nextLine.Substring(nextLine.IndexOf("boundary=") + 9);

        // When the top-level headers are followed by an empty line and then the first boundary,
        // the first pass reads those headers, finds no content and is skipped, so real parts start
        // on the next pass.
        while (!stream.EndOfStream)
        {
            string nextHeading = "";
            bool hasContent = false;
            MimeData data = new MimeData();

            // Read the part headers, up to the empty line
            do
            {
                nextLine = stream.ReadLine();
                if (nextLine.StartsWith("Content-Type:"))
                {
                    // The fixed offsets 14 and 27 skip the header name, the colon and one space.
                    data.Type = nextLine.Substring(14);
                }
                if (nextLine.StartsWith("Content-Transfer-Encoding:"))
                {
                    nextHeading = nextLine.Substring(27);
                }
            } while (nextLine != "");

            // Then the content, until we reach our boundary
            StringBuilder builder = new StringBuilder();
            while (true)
            {
                string contentLine = stream.ReadLine();
                // Both the part boundary and the closing "--abc--" end a part, and running out of
                // input ends the last one.
                if (contentLine == boundary || contentLine == boundary + "--")
                {
                    break;
                }
                hasContent = true;
                // AppendLine adds a line ending after each content line, so ASCII payloads keep a
                // trailing newline, while base64 decoding ignores it.
                builder.AppendLine(contentLine);
                if (stream.EndOfStream)
                {
                    break;
                }
            }

            if (!hasContent)
            {
                continue;
            }
            if (nextHeading.ToUpperInvariant() == "BASE64")
            {
                data.Data = Convert.FromBase64String(builder.ToString());
            }
            else
            {
                data.Data = Encoding.ASCII.GetBytes(builder.ToString());
            }
            retVal.Add(data);
        }
        return retVal;
    }

    /// <summary>
    /// Read a stream
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    internal static byte[] ReadStream(Stream file)
    {
        // Copies the stream from its current position in 32 KB chunks until Read returns zero; the
        // stream is neither rewound nor closed here.
        byte[] memoryStream = new byte[32768];
        using (var newMemoryStream = new MemoryStream())
        {
            while (true)
            {
                var bytesRead = file.Read(memoryStream, 0, memoryStream.Length);
                if (bytesRead <= 0)
                {
                    return newMemoryStream.ToArray();
                }
                newMemoryStream.Write(memoryStream, 0, bytesRead);
            }
        }
    }

    internal static XdsMultiString ParseMultiString(String multiStringValue)
    {
        // For "('a','b''c', d)" the enclosing parentheses and spaces are trimmed, the text is
        // split on commas, and each item is trimmed and unquoted, giving "a", "b'c" and "d".
        return new XdsMultiString(multiStringValue.Trim(new char[] { '(', ')', ' ' }).Split(',').Select(s => RemoveSingleQuotes(s.Trim())));
    }

    internal static string RemoveSingleQuotes(string s)
    {
        if (s.StartsWith("'"))
        {
            if (s.EndsWith("'"))
            {
                // Quotes are removed only when both ends have one, and doubled single quotes
                // inside become one.
                return s.Substring(1, s.Length - 2).Replace("''", "'");
            }
        }
        return s;
    }

    internal static void MsgBox(string message, string caption, MessageBoxIcon icon)
    {
        try
        {
            // ServiceNotification shows the box on the active desktop even from a non-interactive
            // process; if showing it fails, the text goes to the console instead.
            MessageBox.Show(message, caption, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }
        catch
        {
            Console.WriteLine(caption + " - " + message);
        }
    }
}
