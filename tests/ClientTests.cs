using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using ValreTix.Security;
using ValreTix.Security.Enums;
using XdsObjects;
using XdsObjects.BaseClasses;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using Xunit;
using static Tests.ServerTests;

namespace Tests
{
    /// <summary>
    /// The registry and the repository (and gateway) the client tests send to, on 127.0.0.1, behind the servers'
    /// licence checks (ServerBehindTheGuard). The handlers keep what they receive.
    /// </summary>
    public class ClientServers : IDisposable
    {
        internal readonly string RegistryUrl = $"http://127.0.0.1:{SecurityTests.FreePort()}/registry";
        internal readonly string RepositoryUrl = $"http://127.0.0.1:{SecurityTests.FreePort()}/repository";
        internal readonly ServerBehindTheGuard Registry = new ServerBehindTheGuard(new XdsSoapServer());
        internal readonly ServerBehindTheGuard Repository = new ServerBehindTheGuard(new XdsMtomServer());
        internal readonly Dictionary<string, object> Received = new Dictionary<string, object>();
        internal readonly List<XdsSubmissionSet> Provided = new List<XdsSubmissionSet>();

        // the content the repository holds for a document unique id (over 1 KB: it travels as a MIME part)
        internal static byte[] Content(string uniqueId) => Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat(uniqueId + ";", 400)));

        XdsRegistryResponse Keep(string kind, XdsSubmissionSet set)
        {
            Received[kind] = set;
            return set.SourceID == "rejected"
                ? new XdsRegistryResponse(XdsErrorCode.XDSRegistryError, "the source is rejected")
                : new XdsRegistryResponse { Status = RegistryResponseStatus.Success };
        }

        static XdsRetrieveResponse Retrieve(XdsRetrieveRequest retrieve, XdsRequestInfo info)
        {
            var response = new XdsRetrieveResponse();
            foreach (XdsRetrieveItem item in retrieve.Requests)
                response.Documents.Add(new XdsDocument(Content(item.DocumentUniqueID)) { UniqueID = item.DocumentUniqueID, RepositoryUniqueId = item.RepositoryUniqueID, MimeType = "text/plain" });
            return response;
        }

        public ClientServers()
        {
            Registry.RegisterReceived = (s, i) => Keep("register", s);
            Registry.RegisterOnDemandReceived = (s, i) => Keep("on-demand", s);
            Registry.UpdateReceived = (s, i) => Keep("update", s);
            Registry.DeleteReceived = (d, i) => { Received["delete"] = d; return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            Registry.RegistryStoredQueryReceived = (q, i) => { Received["stored"] = q; return Answer(q.QueryType == QueryType.GetDocuments ? q.DocumentEntryEntryUUID[0].UUID : "1.1"); };
            Registry.RegistryMultiPatientQueryReceived = (q, i) => { Received["multi"] = q; return Answer("2.2"); };
            Registry.CrossGatewayQueryReceived = (q, i) => { Received["gateway"] = q; return Answer("3.3"); };
            Repository.ProvideAndRegisterReceived = (s, i) => { Provided.Add(s); return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            Repository.RetrieveReceived = Repository.CrossGatewayRetrieveReceived = Retrieve;
            Registry.Listen(RegistryUrl, false);
            Repository.Listen(RepositoryUrl, true);
        }

        public void Dispose()
        {
            Registry.UnListenAll();
            Repository.UnListenAll();
        }
    }

    public class ClientTests : IClassFixture<ClientServers>
    {
        readonly ClientServers servers;

        public ClientTests(ClientServers servers)
        {
            this.servers = servers;
        }

        XdsDomain Domain(HttpProvider provider)
        {
            var domain = new XdsDomain
            {
                RegistryEndpoint = new WebServiceEndpoint(servers.RegistryUrl, provider),
                SubmissionRepositoryEndpoint = new WebServiceEndpoint(servers.RepositoryUrl, provider),
                RetrieveGateway = new WebServiceEndpoint(servers.RepositoryUrl, provider)
            };
            domain.RepositoryAddresses["1.1"] = domain.SubmissionRepositoryEndpoint;
            return domain;
        }

        // The client's send path after its licence check (the body of every WebServicesClient operation):
        // pack the request, send it on the client's channel, unpack the reply
        static TResp Send<TReq, TResp>(ClientBase<IWebServices> client, IWebServices channel, XdsDomain domain, WebServiceEndpoint endpoint, TReq request, string action, Func<IWebServices, Message, Message> operation)
        {
            Message message = Packaging.ToMessage(endpoint, client.Endpoint, request, action, domain);
            return Packaging.FromMessage<TResp>(operation(channel, message), action, domain);
        }

        // XdsDomain.RegisterDocumentSet / RegisterOnDemandDocumentEntry / UpdateDocumentSet after the check
        static XdsRegistryResponse Submit(XdsDomain domain, XdsSubmissionSet set, string action, Func<IWebServices, Message, Message> operation)
        {
            SubmitObjectsRequest request = set.ToSubmitObjectsRequest(XdsDomain.AssigningAuthority(domain, set.PatientInfo), null, true, domain);
            var client = domain.Registry;
            return new XdsRegistryResponse(Send<SubmitObjectsRequest, RegistryResponse>(client, client.GetChannel(), domain, domain.RegistryEndpoint, request, action, operation), domain);
        }

        static XdsRegistryResponse Register(XdsDomain domain, XdsSubmissionSet set) =>
            Submit(domain, set, "urn:ihe:iti:2007:RegisterDocumentSet-b", (c, m) => c.RegisterDocumentSet(m));

        // XdsQueryRequest.ExecuteSourceQuery after the check
        static XdsQueryResponse StoredQuery(XdsDomain domain, XdsQueryRequest query, bool multiPatient)
        {
            var client = domain.Registry;
            AdhocQueryResponse response = multiPatient
                ? Send<AdhocQueryRequest, AdhocQueryResponse>(client, client.GetChannel(), domain, domain.RegistryEndpoint, query.StructureOutgoingXdsQuery(domain), "urn:ihe:iti:2009:MultiPatientStoredQuery", (c, m) => c.MultiPatientStoredQuery(m))
                : Send<AdhocQueryRequest, AdhocQueryResponse>(client, client.GetChannel(), domain, domain.RegistryEndpoint, query.StructureOutgoingXdsQuery(domain), "urn:ihe:iti:2007:RegistryStoredQuery", (c, m) => c.RegistryStoredQuery(m));
            return new XdsQueryResponse(response, domain.StructureIncomingSubmissionSet, domain);
        }

        static XdsQueryRequest FindDocuments() =>
            new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved };

        [Theory]
        [InlineData(HttpProvider.WCF)]
        [InlineData(HttpProvider.ValreTix)]
        public void ProvideAndRegisterDeliversBothDocumentsWithTheirBytes(HttpProvider provider)
        {
            var domain = Domain(provider);
            var set = Submission(ClientServers.Content("first"), Encoding.ASCII.GetBytes("second"));

            // XdsDomain.ProvideAndRegisterDocumentSet after the check
            var client = domain.SubmissionRepository;
            var response = new XdsRegistryResponse(Send<ProvideAndRegisterDocumentSetRequest, RegistryResponse>(client, client.GetChannel(), domain, domain.SubmissionRepositoryEndpoint,
                set.ToProvideAndRegisterRequest(domain), "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", (c, m) => c.ProvideAndRegisterDocumentSet(m)), domain);

            Assert.Equal(RegistryResponseStatus.Success, response.Status);
            var received = servers.Provided.Last().Documents.ToDictionary(d => d.UniqueID, d => d.Data);
            Assert.Equal(2, received.Count);
            foreach (XdsDocument sent in set.Documents)
                Assert.Equal(sent.Data, received[sent.UniqueID]);
        }

        [Theory]
        [InlineData(HttpProvider.WCF)]
        [InlineData(HttpProvider.ValreTix)]
        public void RegisterOnDemandUpdateAndDeleteReachTheRegistry(HttpProvider provider)
        {
            var domain = Domain(provider);

            Assert.Equal(RegistryResponseStatus.Success, Register(domain, Submission(new byte[] { 1 })).Status);
            var registered = (XdsSubmissionSet)servers.Received["register"];
            Assert.Equal(Patient, registered.PatientID);
            Assert.Equal("1.2.3.4.5.1", Assert.Single(registered.Documents).UniqueID);

            var onDemand = Submission(new byte[] { 1 });
            onDemand.Documents[0].IsOnDemand = true;
            Assert.Equal(RegistryResponseStatus.Success, Submit(domain, onDemand, "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", (c, m) => c.RegisterOnDemandDocumentEntry(m)).Status);
            Assert.True(Assert.Single(((XdsSubmissionSet)servers.Received["on-demand"]).Documents).IsOnDemand);

            var update = Submission(new byte[] { 1 });
            update.Documents[0].LogicalId = "urn:uuid:7d0b2c2e-1111-4c5b-9a0e-0a1b2c3d4e5f";
            update.Documents[0].VersionInfo = "2";
            Assert.Equal(RegistryResponseStatus.Success, Submit(domain, update, "urn:ihe:iti:2010:UpdateDocumentSet", (c, m) => c.UpdateDocumentSet(m)).Status);
            XdsDocument updated = Assert.Single(((XdsSubmissionSet)servers.Received["update"]).Documents);
            Assert.Equal(("urn:uuid:7d0b2c2e-1111-4c5b-9a0e-0a1b2c3d4e5f", "2"), (updated.LogicalId, updated.VersionInfo));

            // XdsDomain.DeleteDocumentSet after the check
            var ids = new List<string> { "urn:uuid:" + Guid.NewGuid() };
            var client = domain.Registry;
            var deleted = new XdsRegistryResponse(Send<RemoveObjectsRequest, RegistryResponse>(client, client.GetChannel(), domain, domain.RegistryEndpoint,
                new XdsDeleteDocumentSetRequest(ids).Export(), "urn:ihe:iti:2010:DeleteDocumentSet", (c, m) => c.DeleteDocumentSet(m)), domain);
            Assert.Equal(RegistryResponseStatus.Success, deleted.Status);
            Assert.Equal(ids, ((XdsDeleteDocumentSetRequest)servers.Received["delete"]).ObjectIDList);
        }

        [Theory]
        [InlineData(HttpProvider.WCF)]
        [InlineData(HttpProvider.ValreTix)]
        public void StoredMultiPatientAndCrossGatewayQueriesReturnTheHandlersDocuments(HttpProvider provider)
        {
            var domain = Domain(provider);

            Assert.Equal("1.1", Assert.Single(StoredQuery(domain, FindDocuments(), false).ReturnedDocuments).UniqueID);
            Assert.Equal(Patient, ((XdsQueryRequest)servers.Received["stored"]).PatientId);

            var getDocuments = new XdsQueryRequest { QueryType = QueryType.GetDocuments, DocumentEntryEntryUUID = new XdsObjectRefList { "urn:uuid:5cbbdb8a-0000-4f48-9aa3-5e4b4f1a2b3c" } };
            // the query sends the UUIDs upper-cased (XdsObjectRefList.StringList)
            Assert.Equal("urn:uuid:5cbbdb8a-0000-4f48-9aa3-5e4b4f1a2b3c", Assert.Single(StoredQuery(domain, getDocuments, false).ReturnedDocuments).UniqueID, ignoreCase: true);

            var multi = new XdsQueryRequest { QueryType = QueryType.FindDocumentsForMultiplePatients, DocumentEntryStatus = AvailabilityStatusCode.Approved, MultiPatientQueryPatientId = new[] { Patient, "P2^^^&1.2.3.4&ISO" } };
            Assert.Equal("2.2", Assert.Single(StoredQuery(domain, multi, true).ReturnedDocuments).UniqueID);
            var receivedMulti = (XdsQueryRequest)servers.Received["multi"];
            Assert.Equal(QueryType.FindDocumentsForMultiplePatients, receivedMulti.QueryType);
            Assert.Equal(new[] { Patient, "P2^^^&1.2.3.4&ISO" }, receivedMulti.MultiPatientQueryPatientId.Strings);

            // XdsQueryRequest.ManagePatientIdAndExecuteQuery after the check
            var gateway = new WebServicesClient(domain.RegistryEndpoint, false, domain);
            var crossGateway = new XdsQueryResponse(Send<AdhocQueryRequest, AdhocQueryResponse>(gateway, gateway.GetChannel(), domain, domain.RegistryEndpoint,
                FindDocuments().StructureOutgoingXdsQuery(domain), "urn:ihe:iti:2007:CrossGatewayQuery", (c, m) => c.CrossGatewayQuery(m)), domain.StructureIncomingSubmissionSet, domain);
            Assert.Equal("3.3", Assert.Single(crossGateway.ReturnedDocuments).UniqueID);
        }

        [Theory]
        [InlineData(HttpProvider.WCF)]
        [InlineData(HttpProvider.ValreTix)]
        public void RetrieveAndCrossGatewayRetrieveBringBackTheDocumentsBytes(HttpProvider provider)
        {
            var domain = Domain(provider);
            var retrieve = new XdsRetrieveRequest();
            retrieve.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.4.5.1", RepositoryUniqueID = "1.1" });
            retrieve.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.4.5.2", RepositoryUniqueID = "1.1" });

            // XdsDomain.RetrieveDocumentSet -> XdsRetrieveRequest.RetrieveDocuments after the check
            var client = new WebServicesClient(domain.RepositoryAddresses["1.1"], true, domain);
            var retrieved = new XdsRetrieveResponse(Send<RetrieveDocumentSetRequest, RetrieveDocumentSetResponse>(client, client.GetChannel(), domain, domain.RepositoryAddresses["1.1"],
                retrieve.ToXML(), "urn:ihe:iti:2007:RetrieveDocumentSet", (c, m) => c.RetrieveDocumentSet(m)), domain);
            Assert.Equal(RegistryResponseStatus.Success, retrieved.Status);
            Assert.Equal(new[] { "1.2.3.4.5.1", "1.2.3.4.5.2" }, retrieved.Documents.Select(d => d.UniqueID));
            Assert.All(retrieved.Documents, d => Assert.Equal(ClientServers.Content(d.UniqueID), d.Data));

            // XdsDomain.CrossGatewayRetrieve -> XdsRetrieveRequest.RetrieveDocuments_2007 after the check
            var gateway = new WebServicesClient(domain.RetrieveGateway, true, domain);
            var crossGateway = new XdsRetrieveResponse(Send<RetrieveDocumentSetRequest, RetrieveDocumentSetResponse>(gateway, gateway.GetChannel(), domain, domain.RetrieveGateway,
                retrieve.ToXML(), "urn:ihe:iti:2007:CrossGatewayRetrieve", (c, m) => c.CrossGatewayRetrieve(m)), domain);
            Assert.Equal(ClientServers.Content("1.2.3.4.5.2"), crossGateway.Documents[1].Data);
        }

        // Mono's HTTP listener serves https with the certificate and key it finds for the port under
        // ~/.config/.mono/httplistener (<port>.cer and <port>.pvk, the PVK file holding the private key blob):
        // the binding of a certificate to a port that netsh makes on Windows
        static IDisposable BindCertificate(int port)
        {
            var certificate = new X509Certificate2(SecurityTests.Data("server.pfx"), "test", X509KeyStorageFlags.Exportable);
            byte[] key = ((RSACryptoServiceProvider)certificate.PrivateKey).ExportCspBlob(true);
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            Directory.CreateDirectory(dir);
            string cer = Path.Combine(dir, port + ".cer"), pvk = Path.Combine(dir, port + ".pvk");
            File.WriteAllBytes(cer, certificate.RawData);
            using (var w = new BinaryWriter(File.Create(pvk)))
            {
                foreach (uint field in new uint[] { 0xb0b5f11e, 0, 1, 0, 0, (uint)key.Length })
                    w.Write(field);
                w.Write(key);
            }
            return new Removal(cer, pvk);
        }

        class Removal : IDisposable
        {
            readonly string[] files;
            public Removal(params string[] files) { this.files = files; }
            public void Dispose() { foreach (string f in files) File.Delete(f); }
        }

        // The registry server listens on https; the client connects through the library's own transport over a
        // TlsClientBouncyCastle stream (Mono's listener asks for a client certificate: the client has one)
        [Fact]
        public void RegisterReachesTheRegistryOverTls()
        {
            int port = SecurityTests.FreePort();
            string url = $"https://127.0.0.1:{port}/registry";
            var registry = new ServerBehindTheGuard(new XdsSoapServer());
            XdsSubmissionSet received = null;
            registry.RegisterReceived = (s, i) => { received = s; return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            using (BindCertificate(port))
            {
                registry.Listen(url, false);
                try
                {
                    var tls = new TlsClientBouncyCastle { RemoteHostName = "localhost", CheckHostName = true };
                    tls.AddTrustedRoot(SecurityTests.Data("ca.der"));
                    tls.SetCertificateFromByteArray(SecurityTests.Data("server.pem"), SecurityTests.Data("server.key"), null);
                    var domain = new XdsDomain { RegistryEndpoint = new WebServiceEndpoint(url, tls) };

                    Assert.Equal(RegistryResponseStatus.Success, Register(domain, Submission(new byte[] { 1 })).Status);
                    Assert.Equal("1.2.3.4.5.1", Assert.Single(received.Documents).UniqueID);
                }
                finally
                {
                    registry.UnListenAll();
                }
            }
        }

        [Fact]
        public void ARegistryFailureBecomesErrorsOrAnException()
        {
            var domain = Domain(HttpProvider.WCF);
            var set = Submission(new byte[] { 1 });
            set.SourceID = "rejected";

            var response = Register(domain, set);
            Assert.Equal(RegistryResponseStatus.Failure, response.Status);
            Assert.Equal("the source is rejected", Assert.Single(response.Errors.ErrorList).CodeContext);

            domain.TreatErrorsAsExceptions = true;
            var thrown = Assert.Throws<XdsError>(() => Register(domain, set));
            Assert.Equal("the source is rejected", Assert.Single(thrown.ErrorList).CodeContext);
        }

        [Fact]
        public void AnEndpointThatIsNotSetOrAServerThatIsNotThereFails()
        {
            var unset = new XdsDomain();
            Assert.Equal("Endpoint Address cannot be null", Assert.Throws<Exception>(() => unset.RegisterDocumentSet(Submission(new byte[] { 1 }))).Message);

            string nowhere = $"http://127.0.0.1:{SecurityTests.FreePort()}/registry";
            var framework = new XdsDomain { RegistryEndpoint = new WebServiceEndpoint(nowhere, HttpProvider.WCF) };
            Assert.Throws<EndpointNotFoundException>(() => Register(framework, Submission(new byte[] { 1 })));
            var own = new XdsDomain { RegistryEndpoint = new WebServiceEndpoint(nowhere, HttpProvider.ValreTix) };
            Assert.Throws<SocketException>(() => Register(own, Submission(new byte[] { 1 })));
        }

        [Fact]
        public void ThePublicTransactionStopsAtTheLicenceGuard()
        {
            var domain = Domain(HttpProvider.WCF);
            var e = Assert.Throws<Exception>(() => domain.ProvideAndRegisterDocumentSet(Submission(new byte[] { 1 })));
            Assert.Equal("Source Operations are not Licensed", e.Message);
        }
    }
}
