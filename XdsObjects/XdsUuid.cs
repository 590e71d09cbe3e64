/*
 * Provides fixed metadata identifiers, syslog framing for audit messages, a UDP client that
 * exposes its connection state, and a generic bridge that lets XmlSerializer types act as message
 * serializers. XdsUuids fills its identifiers once in its static constructor, and GetUuids reads
 * them back by reflection. SyslogMessage.Build picks the header layout, byte-order mark and
 * framing from bit flags in the protocol argument. Together these produce the bytes that a caller
 * sends over UDP or a stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.ServiceModel.Dispatcher;
using System.Net;
using System.IO;
using XdsObjects;
using XdsObjects.Enums;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.ServiceModel.Description;
using System.Globalization;
using XdsObjects.Dsub;

/// <summary>
/// Pairs a readable name with its "urn:uuid:" identifier.
/// </summary>
internal class XdsUuid
{
    private string name;

    private string uuid;

    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    public string Uuid
    {
        get { return this.uuid; }
        set { this.uuid = value; }
    }

    internal XdsUuid(string name, string uuid)
    {
        this.name = name;
        this.uuid = uuid;
    }

    /// <summary>
    /// Lets an XdsUuid stand wherever a string is expected and yields only the Uuid part. A null
    /// reference throws NullReferenceException here instead of producing null.
    /// </summary>
    public static implicit operator string(XdsUuid value)
    {
        return value.Uuid;
    }
}

/// <summary>
/// Every public field must be an XdsUuid, because GetUuids casts each one with "as" and then
/// dereferences the result.
/// </summary>
internal static class XdsUuids
{
    public static readonly XdsUuid SubmissionSet;

    public static readonly XdsUuid SubmissionSetAuthor;

    public static readonly XdsUuid SubmissionSetContentTypeCode;

    public static readonly XdsUuid SubmissionSetPatientId;

    public static readonly XdsUuid SubmissionSetSourceId;

    public static readonly XdsUuid SubmissionSetUniqueId;

    public static readonly XdsUuid SubmissionSetLimitedMetadata;

    public static readonly XdsUuid DocumentEntry;

    public static readonly XdsUuid OnDemandDocumentEntry;

    public static readonly XdsUuid DocumentEntryAuthor;

    public static readonly XdsUuid DocumentEntryClassCode;

    public static readonly XdsUuid DocumentEntryConfidentialityCode;

    public static readonly XdsUuid DocumentEntryEventCodeList;

    public static readonly XdsUuid DocumentEntryFormatCode;

    public static readonly XdsUuid DocumentEntryHealthCareFacilityTypeCode;

    public static readonly XdsUuid DocumentEntryPatientId;

    public static readonly XdsUuid DocumentEntryPracticeSettingCode;

    public static readonly XdsUuid DocumentEntryTypeCode;

    public static readonly XdsUuid DocumentEntryUniqueId;

    public static readonly XdsUuid DocumentEntryLimitedMetadata;

    public static readonly XdsUuid Folder;

    public static readonly XdsUuid FolderCodeList;

    public static readonly XdsUuid FolderPatientId;

    public static readonly XdsUuid FolderUniqueId;

    public static readonly XdsUuid FolderLimitedMetadata;

    public static readonly XdsUuid DocumentEntryStub;

    public static readonly XdsUuid AssociationDocumentation;

    static XdsUuids()
    {
        SubmissionSet = new XdsUuid("XDSSubmissionSet", "urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd");
        SubmissionSetAuthor = new XdsUuid("XDSSubmissionSet.author", "urn:uuid:a7058bb9-b4e4-4307-ba5b-e3f0ab85e12d");
        SubmissionSetContentTypeCode = new XdsUuid("XDSSubmissionSet.contentTypeCode", "urn:uuid:aa543740-bdda-424e-8c96-df4873be8500");
        SubmissionSetPatientId = new XdsUuid("XDSSubmissionSet.patientId", "urn:uuid:6b5aea1a-874d-4603-a4bc-96a0a7b38446");
        SubmissionSetSourceId = new XdsUuid("XDSSubmissionSet.sourceId", "urn:uuid:554ac39e-e3fe-47fe-b233-965d2a147832");
        SubmissionSetUniqueId = new XdsUuid("XDSSubmissionSet.uniqueId", "urn:uuid:96fdda7c-d067-4183-912e-bf5ee74998a8");
        SubmissionSetLimitedMetadata = new XdsUuid("XDSSubmissionSet.limitedMetadata", "urn:uuid:5003a9db-8d8d-49e6-bf0c-990e34ac7707");
        DocumentEntry = new XdsUuid("XDSDocumentEntry", "urn:uuid:7edca82f-054d-47f2-a032-9b2a5b5186c1");
        OnDemandDocumentEntry = new XdsUuid("XDSDocumentEntry", "urn:uuid:34268e47-fdf5-41a6-ba33-82133c465248");
        DocumentEntryAuthor = new XdsUuid("XDSDocumentEntry.author", "urn:uuid:93606bcf-9494-43ec-9b4e-a7748d1a838d");
        DocumentEntryClassCode = new XdsUuid("XDSDocumentEntry.classCode", "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a");
        DocumentEntryConfidentialityCode = new XdsUuid("XDSDocumentEntry.confidentialityCode", "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f");
        DocumentEntryEventCodeList = new XdsUuid("XDSDocumentEntry.eventCodeList", "urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4");
        DocumentEntryFormatCode = new XdsUuid("XDSDocumentEntry.formatCode", "urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d");
        DocumentEntryHealthCareFacilityTypeCode = new XdsUuid("XDSDocumentEntry.healthCareFacilityTypeCode", "urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1");
        DocumentEntryPatientId = new XdsUuid("XDSDocumentEntry.patientId", "urn:uuid:58a6f841-87b3-4a3e-92fd-a8ffeff98427");
        DocumentEntryPracticeSettingCode = new XdsUuid("XDSDocumentEntry.practiceSettingCode", "urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead");
        DocumentEntryTypeCode = new XdsUuid("XDSDocumentEntry.typeCode", "urn:uuid:f0306f51-975f-434e-a61c-c59651d33983");
        DocumentEntryUniqueId = new XdsUuid("XDSDocumentEntry.uniqueId", "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab");
        DocumentEntryLimitedMetadata = new XdsUuid("XDSDocumentEntry.limitedMetadata", "urn:uuid:ab9b591b-83ab-4d03-8f5d-f93b1fb92e85");
        Folder = new XdsUuid("XDSFolder", "urn:uuid:d9d542f3-6cc4-48b6-8870-ea235fbc94c2");
        FolderCodeList = new XdsUuid("XDSFolder.codeList", "urn:uuid:1ba97051-7806-41a8-a48b-8fce7af683c5");
        FolderPatientId = new XdsUuid("XDSFolder.patientId", "urn:uuid:f64ffdf0-4b97-4e06-b79f-a52b38ec2f8a");
        FolderUniqueId = new XdsUuid("XDSFolder.uniqueId", "urn:uuid:75df8f67-9973-4fbe-a900-df66cefecc5a");
        FolderLimitedMetadata = new XdsUuid("XDSFolder.limitedMetadata", "urn:uuid:2c144a76-29a9-4b7c-af54-b25409fe7d03");
        DocumentEntryStub = new XdsUuid("XDSDocumentEntryStub", "urn:uuid:10aa1a4b-715a-4120-bfd0-9760414112c8");
        AssociationDocumentation = new XdsUuid("Association.Documentation", "urn:uuid:abd807a3-4432-4053-87b4-fd82c643d1f3");
    }

    /// <summary>
    /// Reflection does not guarantee field order, so callers should treat the list as a set. A
    /// public field added with another type, or left null, would make the as-cast return null, and
    /// item.Uuid would then throw.
    /// </summary>
    internal static List<string> GetUuids()
    {
        List<string> list = new List<string>();
        FieldInfo[] fields = typeof(XdsUuids).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            XdsUuid item = fields[i].GetValue(null) as XdsUuid;
            list.Add(item.Uuid);
        }
        return list;
    }

    /// <summary>
    /// Produces a fresh random GUID in the same "urn:uuid:" form as the constants above, lower-case
    /// with hyphens.
    /// </summary>
    internal static string NewUuid()
    {
        return "urn:uuid:" + Guid.NewGuid().ToString();
    }
}

internal class SyslogMessage
{
    /// <summary>
    /// Protocol is a set of bit flags. Bom adds a byte-order mark, OldSyntax picks the short
    /// header, and Udp skips the length prefix. Flags can be combined freely.
    /// </summary>
    internal static byte[] Build(int facility, int severity, string message, AuditProtocol protocol, string hostName)
    {
        string text;

        // Syslog priority packs facility and severity as facility times eight plus severity. For
        // example, facility 10 and severity 5 give 85, written as "<85>". No range check is made.
        int priority = facility * 8 + severity;
        if ((protocol & AuditProtocol.Bom) != 0)
        {
            // U+FEFF is encoded as three UTF-8 bytes, and those bytes count toward the length
            // prefix below.
            message = "\uFEFF" + message;
        }
        if ((protocol & AuditProtocol.OldSyntax) != 0)
        {
            // The short header uses local time without a year, followed only by host and message.
            text = string.Format("<{0}>{1} {2} {3}", new object[]
            {
                priority,
                DateTime.Now.ToString("MMM dd HH:mm:ss", CultureInfo.InvariantCulture),
                hostName,
                message
            });
        }
        else
        {
            // The versioned header uses UTC with a literal Z. The fixed application name, the
            // current managed thread id in the process-id slot, and the fixed message id fill
            // their fields, and "-" marks empty structured data.
            text = string.Format("<{0}>1 {1} {2} {3} {4} {5} - {6}", new object[]
            {
                priority,
                DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                hostName,
                "Appname",
                Thread.CurrentThread.ManagedThreadId,
                "IHE+RFC-3881",
                message
            });
        }
        byte[] array = Encoding.UTF8.GetBytes(text);
        // Datagrams carry exactly one message, so UDP needs no framing.
        if ((protocol & AuditProtocol.Udp) != 0)
        {
            return array;
        }
        MemoryStream memoryStream = new MemoryStream();
        // For stream transports, the frame is the decimal byte count, a space, then the message. A
        // 120-byte message is sent as "120 " followed by those 120 bytes. The count is of encoded
        // bytes, not characters.
        string temp = array.Length.ToString() + " ";
        byte[] bytes = Encoding.UTF8.GetBytes(temp);
        memoryStream.Write(bytes, 0, bytes.Length);
        memoryStream.Write(array, 0, array.Length);
        return memoryStream.ToArray();
    }
}

/// <summary>
/// UdpClient.Active is protected, so this subclass republishes it read-only so that callers can
/// check whether the client is connected.
/// </summary>
internal class AuditUdpClient : UdpClient
{
    public AuditUdpClient()
    {
    }

    public AuditUdpClient(IPEndPoint localEndPoint) : base(localEndPoint)
    {
    }

    public bool IsActive
    {
        get { return base.Active; }
    }
}

/// <summary>
/// The XmlSerializer for T0 is built once per instance and reused for every read and write. The
/// empty start and end hooks leave the element names to XmlSerializer itself.
/// </summary>
internal class XmlSerializerObjectSerializer<T0> : XmlObjectSerializer
{
    private XmlSerializer serializer;

    public XmlSerializerObjectSerializer()
    {
        this.serializer = new XmlSerializer(typeof(T0));
    }

    public override bool IsStartObject(XmlDictionaryReader reader)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
    {
        // When the reader is positioned on a SOAP Fault element, an exception is thrown instead of
        // an attempt to deserialize it as T0.
        if (reader.LocalName == "Fault")
        {
            throw new Exception("SOAP error:\n\r" + (reader));
        }
        // Otherwise the current element must be the root that XmlSerializer expects for T0, or
        // Deserialize throws.
        return this.serializer.Deserialize(reader);
    }

    public override void WriteEndObject(XmlDictionaryWriter writer)
    {
    }

    public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
    {
        // The graph must be a T0 or a type the serializer knows, or Serialize throws.
        this.serializer.Serialize(writer, graph);
    }

    public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
    {
    }
}
