/*
 * Supplies hand-built SOAP bodies for pull-point and notification requests. One serializer writes
 * a file's text verbatim as the message body. The XML-serializable classes each declare the "wsnt"
 * prefix for their root namespace, so their output uses that prefix instead of a generated one.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.ServiceModel.Dispatcher;
using System.IO;
using XdsObjects;
using XdsObjects.Enums;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using XdsObjects.Dsub;

/// <summary>
/// Only writing is supported. Both read methods throw, and the start and end hooks write nothing,
/// so no wrapper element surrounds the file text.
/// </summary>
internal class RawFileObjectSerializer : XmlObjectSerializer
{
    private string path;

    public RawFileObjectSerializer(string path)
    {
        this.path = path;
    }

    public override bool IsStartObject(XmlDictionaryReader reader)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    public override void WriteEndObject(XmlDictionaryWriter writer)
    {
    }

    /// <summary>
    /// The file is read again on every write, so edits between sends are picked up. A missing file
    /// makes ReadAllText throw. The graph argument is ignored, and the text is written unescaped,
    /// so it must already be well-formed XML.
    /// </summary>
    public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
    {
        string value = File.ReadAllText(this.path);
        writer.WriteRaw(value);
    }

    public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
    {
    }
}

[XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
[XmlSerializerFormat]
public class CreatePullPoint
{
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces Namespaces;

    public CreatePullPoint()
    {
        this.Namespaces = new XmlSerializerNamespaces();
        // Registering the prefix here makes XmlSerializer write the root as wsnt:CreatePullPoint
        // with that declaration.
        this.Namespaces.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
    }

    internal XdsCreatePullPointRequest CreateRequest()
    {
        return new XdsCreatePullPointRequest();
    }
}

[XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
[System.ServiceModel.XmlSerializerFormat]
internal class WsntRequestBody
{
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces Namespaces;

    public WsntRequest Request;

    /// <summary>
    /// Request is created up front so callers can set Request.Value without a null check.
    /// </summary>
    public WsntRequestBody()
    {
        this.Namespaces = new XmlSerializerNamespaces();
        this.Namespaces.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
        this.Request = new WsntRequest();
    }
}

internal class WsntRequest
{
    private string value;

    public string Value
    {
        get { return this.value; }
        set { this.value = value; }
    }
}

/// <summary>
/// Serializes to a root element that carries only the namespace declaration, for operations whose
/// body has no content.
/// </summary>
[XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
[System.ServiceModel.XmlSerializerFormat]
internal class WsntEmptyBody
{
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces Namespaces;

    public WsntEmptyBody()
    {
        this.Namespaces = new XmlSerializerNamespaces();
        this.Namespaces.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
    }
}
