using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ValreTix.Security;
using XdsObjects;
using XdsObjects.Enums;
using Xunit;

namespace Tests
{
    /// <summary>ATNA audit messages (XdsAudit events) sent as syslog frames to repositories on this machine.</summary>
    public class AuditTests
    {
        sealed class UdpRepository : IDisposable
        {
            readonly UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            public UdpRepository() { client.Client.ReceiveTimeout = 5000; }
            public AuditEndpoint Endpoint(AuditProtocol protocol = AuditProtocol.Rfc5426Udp) =>
                new AuditEndpoint { Host = "127.0.0.1", Port = ((IPEndPoint)client.Client.LocalEndPoint).Port, Protocol = protocol };
            public string Receive() { IPEndPoint from = null; return Encoding.UTF8.GetString(client.Receive(ref from)); }
            public bool Silent() { client.Client.ReceiveTimeout = 300; try { Receive(); return false; } catch (SocketException) { return true; } }
            public void Dispose() => client.Close();
        }

        static XdsDomain Domain(params AuditEndpoint[] repositories)
        {
            var domain = new XdsDomain { AuditSourceID = "audit-source", AuditEnterpriseSiteID = "site-7", AuditSourceAddress = "10.9.9.9" };
            domain.AuditRepositories.AddRange(repositories);
            return domain;
        }

        // RFC 5424 syslog frame (facility 10, severity 5) -> the audit message it carries
        static XElement Message(string frame)
        {
            Assert.StartsWith("<85>1 ", frame);
            Assert.Contains(" IHE+RFC-3881 - \uFEFF<?xml", frame);
            return XDocument.Parse(frame.Substring(frame.IndexOf("<?xml", StringComparison.Ordinal))).Root;
        }

        // TCP / TLS frame: "<octet count> <syslog message>"
        static string ReadFrame(Stream s)
        {
            var count = new StringBuilder();
            for (int b; (b = s.ReadByte()) != ' '; count.Append((char)b))
                Assert.InRange(b, '0', '9');
            var body = new byte[int.Parse(count.ToString())];
            for (int read = 0, n; read < body.Length; read += n)
                Assert.NotEqual(0, n = s.Read(body, read, body.Length - read));
            return Encoding.UTF8.GetString(body);
        }

        static XElement Send(Func<XdsDomain, int> audit, XdsDomain.AuditSchemaType schema = XdsDomain.AuditSchemaType.RFC_3881)
        {
            using (var udp = new UdpRepository())
            {
                var domain = Domain(udp.Endpoint());
                domain.AuditSchema = schema;
                Assert.Equal(1, audit(domain));
                return Message(udp.Receive());
            }
        }

        // "code" (or "csd-code" in the DICOM schema) of an element's coded value
        static string Code(XElement e) => (string)e.Attribute("code") ?? (string)e.Attribute("csd-code");
        static string Event(XElement m) => Code(m.Element("EventIdentification").Element("EventID")) + "/" + Code(m.Element("EventIdentification").Element("EventTypeCode") ?? new XElement("none"));
        static string Outcome(XElement m) => (string)m.Element("EventIdentification").Attribute("EventOutcomeIndicator");
        static string Action(XElement m) => (string)m.Element("EventIdentification").Attribute("EventActionCode");
        static XElement Role(XElement m, string code) => m.Elements("ActiveParticipant").Single(p => p.Elements("RoleIDCode").Any(r => Code(r) == code));
        static XElement Object(XElement m, string id) => m.Elements("ParticipantObjectIdentification").Single(o => (string)o.Attribute("ParticipantObjectID") == id);
        static string Base64(string value) => Encoding.UTF8.GetString(Convert.FromBase64String(value));
        static string Detail(XElement o, string type) => Base64((string)o.Elements("ParticipantObjectDetail").Single(d => (string)d.Attribute("type") == type).Attribute("value"));

        [Fact]
        public void ActorStartReachesUdpBsdAndTcpRepositories()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcpFrame = Task.Run(() => { using (var c = listener.AcceptTcpClient()) return ReadFrame(c.GetStream()); });
            using (var udp = new UdpRepository())
            using (var bsd = new UdpRepository())
            {
                var domain = Domain(udp.Endpoint(), bsd.Endpoint(AuditProtocol.Bsd),
                    new AuditEndpoint { Host = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port, Protocol = AuditProtocol.Tcp });
                Assert.Equal(3, XdsAudit.ActorStart(domain));

                Assert.True(tcpFrame.Wait(5000));
                listener.Stop();
                string bsdFrame = bsd.Receive();
                Assert.Matches(@"^<85>\w{3} [ \d]\d \d\d:\d\d:\d\d 10\.9\.9\.9 \uFEFF<\?xml", bsdFrame);

                foreach (var m in new[] { Message(udp.Receive()), Message(tcpFrame.Result), XDocument.Parse(bsdFrame.Substring(bsdFrame.IndexOf('<', 1))).Root })
                {
                    Assert.Equal("110100/110120", Event(m));
                    Assert.Equal("0", Outcome(m));
                    Assert.Equal("false", (string)Role(m, "110150").Attribute("UserIsRequestor"));
                    Assert.Equal("true", (string)Role(m, "110151").Attribute("UserIsRequestor"));
                    Assert.Equal("audit-source", (string)m.Element("AuditSourceIdentification").Attribute("AuditSourceID"));
                    Assert.Equal("site-7", (string)m.Element("AuditSourceIdentification").Attribute("AuditEnterpriseSiteID"));
                }
            }
        }

        [Fact]
        public void UserLoginOverTlsToAValreTixServer()
        {
            int port = SecurityTests.FreePort();
            var received = new TaskCompletionSource<string>();
            var server = new TlsServerWindows(new X509Certificate2(SecurityTests.Data("server.pfx"), "test"));
            server.OnConnect += e => { try { received.TrySetResult(ReadFrame(e.Stream)); } catch (Exception x) { received.TrySetException(x); } };
            server.Listen(IPAddress.Loopback, port);
            Thread.Sleep(200);

            var client = new TlsClientBouncyCastle { RemoteHostName = "localhost", CheckHostName = true };
            client.AddTrustedRoot(SecurityTests.Data("ca.der"));
            var domain = Domain(new AuditEndpoint { Host = "127.0.0.1", Port = port, Protocol = AuditProtocol.Rfc5425Tls, Security = client });

            Assert.Equal(1, XdsAudit.UserAuthentication(domain, true));
            Assert.True(received.Task.Wait(5000));
            var m = Message(received.Task.Result);
            Assert.Equal("110114/110122", Event(m));
            Assert.Equal("true", (string)Role(m, "110150").Attribute("UserIsRequestor"));
        }

        [Fact]
        public void DicomTransferNamesSenderReceiverStudyAndPatient()
        {
            var studies = new[] { new XdsAudit.ParticipatingObject { StudyUID = "1.2.3", SOPClassUIDs = new List<string> { "1.2.840.10008.5.1.4.1.1.2" }, Accession = "ACC1", NumberOfInstances = 3 } };
            var begin = Send(d => XdsAudit.BeginTransferringDICOMInstances(d, "10.0.0.1", "10.0.0.2", "PAT1", studies));
            var done = Send(d => XdsAudit.DICOMInstancesTransferred(d, "10.0.0.1", "10.0.0.2", "PAT1", studies));

            Assert.Equal("110102/", Event(begin));
            Assert.Equal("110104/", Event(done));
            foreach (var m in new[] { begin, done })
            {
                Assert.Equal("10.0.0.1", (string)Role(m, "110153").Attribute("UserID"));
                Assert.Equal("10.0.0.2", (string)Role(m, "110152").Attribute("UserID"));
                Assert.Equal("110180", Code(Object(m, "1.2.3").Element("ParticipantObjectIDTypeCode")));
                Assert.Equal("2", Code(Object(m, "PAT1").Element("ParticipantObjectIDTypeCode")));
            }
            Assert.Equal("1.2.840.10008.5.1.4.1.1.2", Detail(Object(begin, "1.2.3"), "ContainsSOPClass"));
            Assert.Equal("ACC1", (string)Object(begin, "1.2.3").Element("Accession").Attribute("Number"));
            Assert.Throws<Exception>(() => XdsAudit.DICOMInstancesTransferred(Domain(), "10.0.0.1", "10.0.0.2", null, studies));
        }

        [Fact]
        public void DicomAndPixQueriesCarryTheQuery()
        {
            var dicom = Send(d => XdsAudit.DICOMQuery(d, "10.0.0.1", "10.0.0.2", "1.2.840.10008.5.1.4.1.2.2.1", "1.2.840.10008.1.2", Encoding.ASCII.GetBytes("C-FIND")));
            Assert.Equal("110112/110112", Event(dicom));
            var sop = Object(dicom, "1.2.840.10008.5.1.4.1.2.2.1");
            Assert.Equal("C-FIND", Base64(sop.Element("ParticipantObjectQuery").Value));
            Assert.Equal("1.2.840.10008.1.2", Detail(sop, "TransferSyntax"));

            var pix = Send(d => XdsAudit.PIXQuery(d, "10.0.0.1", "10.0.0.2", "PAT1", Encoding.ASCII.GetBytes("<PRPA_IN201309UV02/>")));
            Assert.Equal("110112/ITI-45", Event(pix));
            Assert.Equal("10.0.0.2", (string)Role(pix, "110152").Attribute("NetworkAccessPointID"));
            Assert.Equal("ITI-45", Code(Object(pix, "PAT1").ElementsAfterSelf().Single().Element("ParticipantObjectIDTypeCode")));
            Assert.Equal("<PRPA_IN201309UV02/>", Base64(Object(pix, "PAT1").ElementsAfterSelf().Single().Element("ParticipantObjectQuery").Value));
        }

        [Fact]
        public void DocumentSetTransactionsTakeTheirOutcomeFromTheResponse()
        {
            var ok = new XdsRegistryResponse { Status = RegistryResponseStatus.Success };
            var failed = new XdsRegistryResponse(XdsErrorCode.XDSRegistryError, "refused");
            var repository = new WebServiceEndpoint("http://127.0.0.1:9/repository");

            var pnr = Send(d => XdsAudit.ProvideAndRegister(d, "source-1", repository.Uri, "PAT1", "1.2.3.4.5", ok, true));
            Assert.Equal("110106/ITI-41", Event(pnr));
            Assert.Equal("R", Action(pnr));
            Assert.Equal("0", Outcome(pnr));
            Assert.Equal("source-1", (string)Role(pnr, "110153").Attribute("UserID"));
            Assert.Equal(repository.Uri.AbsoluteUri, (string)Role(pnr, "110152").Attribute("UserID"));
            Assert.Equal("urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd", Code(Object(pnr, "1.2.3.4.5").Element("ParticipantObjectIDTypeCode")));
            Assert.NotNull(Object(pnr, "PAT1"));

            var register = Send(d => XdsAudit.RegisterDocumentSet(d, "repository-1", new Uri("http://127.0.0.1:9/registry"), "PAT1", "1.2.3.4.5", failed, false));
            Assert.Equal("110107/ITI-42", Event(register));
            Assert.Equal("C", Action(register));
            Assert.Equal("8", Outcome(register));

            var update = Send(d => XdsAudit.UpdateDocument(d, "source-1", repository, "PAT1", "1.2.3.4.5", ok, true));
            Assert.Equal("110106/ITI-57", Event(update));
            Assert.Equal("U", Action(update));
            Assert.NotNull(Object(update, "1.2.3.4.5"));
        }

        [Fact]
        public void RetrieveNamesEachDocumentAndItsRepository()
        {
            var response = new XdsRetrieveResponse();
            response.Documents.Add(new XdsDocument { UniqueID = "1.9.9", RepositoryUniqueId = "1.8.8", HomeCommunityID = "urn:oid:1.7" });
            var repository = new WebServiceEndpoint("http://127.0.0.1:9/repository");

            var consumer = Send(d => XdsAudit.RetrieveDocumentSet(d, "consumer-1", repository, "PAT1", response, false));
            Assert.Equal("110107/ITI-43", Event(consumer));
            Assert.Equal(repository.Uri.AbsoluteUri, (string)Role(consumer, "110153").Attribute("UserID"));
            Assert.Equal("consumer-1", (string)Role(consumer, "110152").Attribute("UserID"));
            var document = Object(consumer, "1.9.9");
            Assert.Equal("1.8.8", Detail(document, "Repository Unique Id"));
            Assert.Equal("urn:oid:1.7", Detail(document, "ihe:homeCommunityID"));

            var source = Send(d => XdsAudit.RetrieveDocumentSet(d, "repository-1", repository, "PAT1", response, true));
            Assert.Equal("110106/ITI-43", Event(source));
            Assert.Equal("repository-1", (string)Role(source, "110153").Attribute("UserID"));
        }

        // The audit a stored query makes: the request as the query goes out and the registry's answer
        [Fact]
        public void RegistryStoredQueryRecordsTheRequestAndResponse()
        {
            var query = new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = "PAT1^^^&1.2.3&ISO", QueryID = "urn:uuid:msg-1" };
            var response = new XdsQueryResponse { Status = RegistryResponseStatus.Failure };
            var registry = new WebServiceEndpoint("http://127.0.0.1:9/registry");

            var m = Send(d => XdsAudit.RegistryStoredQuery(d, "consumer-1", registry, "PAT1^^^&1.2.3&ISO", query, response, true));
            Assert.Equal("110112/ITI-18", Event(m));
            Assert.Equal("8", Outcome(m));
            var q = Object(m, "urn:uuid:msg-1");
            Assert.Equal("ITI-18", Code(q.Element("ParticipantObjectIDTypeCode")));
            var request = XDocument.Parse(Base64(q.Element("ParticipantObjectQuery").Value)).Root;
            Assert.Equal("AdhocQueryRequest", request.Name.LocalName);
            Assert.Equal("urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d", (string)request.Descendants().First(e => e.Name.LocalName == "AdhocQuery").Attribute("id"));
            Assert.Contains("PAT1^^^&1.2.3&ISO", request.ToString(SaveOptions.DisableFormatting).Replace("&amp;", "&"));
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure", (string)XDocument.Parse(Detail(q, "QueryResponse")).Root.Attribute("status"));
            Assert.NotNull(Object(m, "PAT1^^^&1.2.3&ISO"));
        }

        [Fact]
        public void PhiExportAndImportNameTheMediaAndStudies()
        {
            var export = Send(d => XdsAudit.PHIExport(d, new Uri("file:///media/cdrom"), new[] { "1.2.3", "1.2.4" }, "PAT1"));
            Assert.Equal("110106/", Event(export));
            Assert.Equal("file:///media/cdrom", (string)Role(export, "110154").Attribute("UserID"));
            Assert.NotNull(Object(export, "1.2.4"));

            var import = Send(d => XdsAudit.PHIImport(d, "10.0.0.1", new[] { "1.2.3" }, "PAT1"));
            Assert.Equal("110107/", Event(import));
            Assert.Equal("10.0.0.1", (string)Role(import, "110153").Attribute("UserID"));
            Assert.NotNull(Role(import, "110155"));
            Assert.NotNull(Object(import, "PAT1"));
        }

        [Fact]
        public void SecurityAlertCarriesOutcomeAndDescription()
        {
            var m = Send(d => XdsAudit.SecurityAlert(d, EventOutcomeIndicator.MinorFailure, "certificate refused"));
            Assert.Equal("110113/", Event(m));
            Assert.Equal("4", Outcome(m));
            var node = m.Elements("ParticipantObjectIdentification").Single(o => Code(o.Element("ParticipantObjectIDTypeCode")) == "110182");
            Assert.Equal("certificate refused", Detail(node, "Alert Description"));
            Assert.Equal("audit-source", (string)m.Element("AuditSourceIdentification").Attribute("AuditSourceID"));
        }

        [Fact]
        public void HostSeesEachMessageAndAHandlerReturningTrueKeepsIt()
        {
            using (var udp = new UdpRepository())
            {
                var domain = Domain(udp.Endpoint());
                var seen = new List<string>();
                bool handled = false;
                domain.AuditMessageGenerated += message => { seen.Add(message.EventIdentification.EventID.Code); return handled; };

                Assert.Equal(1, XdsAudit.ActorStop(domain));
                Assert.Equal("110100/110121", Event(Message(udp.Receive())));

                handled = true;
                Assert.Equal(0, XdsAudit.ActorStop(domain));
                Assert.True(udp.Silent());
                Assert.Equal(new[] { "110100", "110100" }, seen);
            }
        }

        [Fact]
        public void SchemaChoiceCodesTheMessage()
        {
            var studies = new[] { new XdsAudit.ParticipatingObject { StudyUID = "1.2.3", SOPClassUIDs = new List<string> { "1.2.840.10008.5.1.4.1.1.2" }, NumberOfInstances = 3 } };
            using (var udp = new UdpRepository())
            {
                var domain = Domain(udp.Endpoint());
                domain.AuditSourceTypeCode = AuditSourceTypeCode.Security_Server;

                XdsAudit.ActorStart(domain);
                var rfc = Message(udp.Receive());
                var eventId = rfc.Element("EventIdentification").Element("EventID");
                Assert.Equal("110100", (string)eventId.Attribute("code"));
                Assert.Equal("Application Activity", (string)eventId.Attribute("originalText"));
                Assert.Null(rfc.Element("AuditSourceIdentification").Attribute("code"));

                // the templates are made again when the schema changes
                domain.AuditSchema = XdsDomain.AuditSchemaType.DICOM;
                XdsAudit.BeginTransferringDICOMInstances(domain, "10.0.0.1", "10.0.0.2", "PAT1", studies);
                var dicom = Message(udp.Receive());
                eventId = dicom.Element("EventIdentification").Element("EventID");
                Assert.Equal("110102", (string)eventId.Attribute("csd-code"));
                Assert.Null(eventId.Attribute("code"));
                Assert.Equal("6", (string)dicom.Element("AuditSourceIdentification").Attribute("code"));
                Assert.Equal("3", (string)Object(dicom, "1.2.3").Element("SOPClass").Attribute("NumberOfInstances"));
                Assert.Equal("1.2.840.10008.5.1.4.1.1.2", (string)Object(dicom, "1.2.3").Element("SOPClass").Attribute("UID"));
                Assert.Equal("1.2.3", (string)Object(dicom, "1.2.3").Element("ParticipantObjectContainsStudy").Element("StudyIDs").Attribute("UID"));

                domain.AuditSchema = XdsDomain.AuditSchemaType.UriCode;
                XdsAudit.UserAuthentication(domain, false);
                eventId = Message(udp.Receive()).Element("EventIdentification").Element("EventID");
                Assert.Equal("User Authentication", (string)eventId.Attribute("displayName"));
                Assert.Equal("110114", (string)eventId.Attribute("code"));
            }
        }

        [Fact]
        public void UnreachableRepositoryDoesNotStopTheOthers()
        {
            string logged = null;
            XdsGlobal.LogEventHandler log = (level, text) => { if (text.Contains("Error during audit logging")) logged = text; };
            XdsGlobal.LogEvent += log;
            try
            {
                using (var udp = new UdpRepository())
                {
                    var closed = new AuditEndpoint { Host = "127.0.0.1", Port = SecurityTests.FreePort(), Protocol = AuditProtocol.Tcp };
                    var domain = Domain(closed, udp.Endpoint());
                    Assert.Equal(1, XdsAudit.UserAuthentication(domain, true));
                    Assert.Equal("110114/110122", Event(Message(udp.Receive())));
                    Assert.NotNull(logged);
                }
            }
            finally
            {
                XdsGlobal.LogEvent -= log;
            }
        }
    }
}
