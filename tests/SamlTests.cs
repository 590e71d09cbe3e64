using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Xml;
using ValreTix.Security.Enums;
using XdsObjects;
using XdsObjects.EventArguments;
using Xunit;

namespace Tests
{
    [ServiceContract]
    public interface IEcho
    {
        [OperationContract(Action = "urn:echo", ReplyAction = "*")]
        Message Echo(Message request);
    }

    public class SamlTests
    {
        const string WsSecurity = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        // A SAML 2 assertion as an STS issues it (XUA); format null: an Issuer without its Format attribute.
        static string Assertion(string issuer = "<saml2:Issuer Format='urn:oasis:names:tc:SAML:2.0:nameid-format:entity'>https://sts.test</saml2:Issuer>") =>
            "<saml2:Assertion xmlns:saml2='urn:oasis:names:tc:SAML:2.0:assertion' ID='_a1' IssueInstant='" + XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc) + "' Version='2.0'>" +
            issuer + "<saml2:Subject><saml2:NameID>dr.who</saml2:NameID></saml2:Subject></saml2:Assertion>";

        static XmlReader Reader(string xml)
        {
            var reader = XmlReader.Create(new StringReader(xml));
            reader.MoveToContent();
            return reader;
        }

        // The server side of the tests: a host of the code's service base serving IEcho, which keeps the
        // WS-Security header of the request it received.
        internal class EchoServices : XdsServices<IEcho>, IEcho
        {
            internal string Security;
            public Message Echo(Message request) { Security = SecurityHeader(request); return Message.CreateMessage(request.Version, "urn:echo-reply"); }
        }

        static string SecurityHeader(Message request)
        {
            int i = request.Headers.FindHeader("Security", WsSecurity);
            return i < 0 ? null : request.Headers.GetReaderAtHeader(i).ReadOuterXml();
        }

        // A client endpoint that puts the XUA assertion into every outgoing message (as 005's imaging web endpoint does).
        class XuaEndpoint : WebServiceEndpoint
        {
            public XuaEndpoint(string address) : base(address, HttpProvider.Windows) { }
            public override void ModifyHeaders(ModifyHeadersArgs args) => args.Message.Headers.Add(new XuaMessageHeader(() => Assertion()));
        }

        static Message Send(string address)
        {
            var endpoint = new XuaEndpoint(address);
            var factory = new ChannelFactory<IEcho>(Utilities.GetBinding(false, endpoint), endpoint);
            try
            {
                return factory.CreateChannel().Echo(Packaging.ToMessage(endpoint, factory.Endpoint, "ping", "urn:echo", new XdsDomain()));
            }
            finally
            {
                factory.Abort();
            }
        }

        static T WithProvider<T>(HttpProvider provider, Func<T> run)
        {
            HttpProvider before = XdsGlobal.HttpProvider;
            XdsGlobal.HttpProvider = provider;
            try { return run(); }
            finally { XdsGlobal.HttpProvider = before; }
        }

        // XdsServices<T>.CreateVisionXdsService hosts the service with the custom credentials and the behaviour that adds
        // XdsMessageInspector; a library client message carries the XUA header (XuaMessageHeader from ModifyHeaders),
        // the service receives it, and the inspector logs the request (with its WS-Security header) and the reply.
        [Fact]
        public void SecuredServiceHostReceivesTheXuaHeaderAndLogsRequestAndReply()
        {
            string address = "http://127.0.0.1:" + SecurityTests.FreePort() + "/xua";
            var service = new EchoServices();
            var log = new List<string>();
            XdsGlobal.LogEventHandler handler = (level, text) => { lock (log) log.Add(text); };
            XdsGlobal.LogEvent += handler;
            try
            {
                WithProvider(HttpProvider.VisionService, () => { service.CreateVisionXdsService(address, false, HttpProvider.Windows); return 0; });
                Message reply = Send(address);

                Assert.Equal("urn:echo-reply", reply.Headers.Action);
                var header = new XmlDocument();
                header.LoadXml(service.Security);
                Assert.Equal("wsse:Security", header.DocumentElement.Name);
                Assert.Equal("https://sts.test", header.GetElementsByTagName("Issuer", "urn:oasis:names:tc:SAML:2.0:assertion")[0].InnerText);
                lock (log)
                {
                    Assert.Contains(log, l => l.EndsWith("Incoming urn:echo to " + address + " (WS-Security header present)"));
                    Assert.Contains(log, l => l.EndsWith("Reply to urn:echo: urn:echo-reply"));
                }
            }
            finally
            {
                XdsGlobal.LogEvent -= handler;
                service.CloseXdsServices();
            }
        }

        // SamlTokenSerializer reads the assertion element: one without an Issuer, or whose Issuer has no Format,
        // is refused (and logged).
        [Fact]
        public void SamlTokenSerializerRefusesAnAssertionWithoutItsIssuer()
        {
            var serializer = new SamlTokenSerializer();
            var log = new List<string>();
            XdsGlobal.LogEventHandler handler = (level, text) => log.Add(text);
            XdsGlobal.LogEvent += handler;
            try
            {
                var noIssuer = Assert.Throws<MessageSecurityException>(() => serializer.ReadToken(Reader(Assertion("")), null));
                Assert.Equal("XML element Issuer could not be found", noIssuer.Message);
                var noFormat = Assert.Throws<MessageSecurityException>(() => serializer.ReadToken(Reader(Assertion("<saml2:Issuer>https://sts.test</saml2:Issuer>")), null));
                Assert.Equal("Missing attribute Format on element saml2:Issuer", noFormat.Message);
                Assert.Contains(log, l => l.EndsWith("Error reading Token - Missing attribute Format on element saml2:Issuer"));
            }
            finally
            {
                XdsGlobal.LogEvent -= handler;
            }
        }
    }
}
