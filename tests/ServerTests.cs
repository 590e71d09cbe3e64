using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel.Channels;
using System.Text;
using XdsObjects;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using Xunit;

namespace Tests
{
    public class ServerTests
    {
        internal const string Patient = "P1^^^&1.2.3.4&ISO";

        // A document source's submission set: one document per content given
        internal static XdsSubmissionSet Submission(params byte[][] contents)
        {
            var set = new XdsSubmissionSet { SourceID = "1.2.3", PatientID = Patient };
            set.PatientInfo.CompositeId = Patient;
            for (int i = 0; i < contents.Length; i++)
                set.Documents.Add(new XdsDocument(contents[i]) { MimeType = "application/octet-stream", UniqueID = "1.2.3.4.5." + (i + 1) });
            return set;
        }

        internal static XdsQueryResponse Answer(string documentUniqueId)
        {
            var response = new XdsQueryResponse { Status = RegistryResponseStatus.Success };
            response.ReturnedDocuments.Add(new XdsDocument { UniqueID = documentUniqueId, UUID = "urn:uuid:" + Guid.NewGuid(), MimeType = "text/plain" });
            return response;
        }

        // A real HTTP request: the SOAP message is built by the library's message helper, encoded as text or
        // as MTOM by the framework's encoders, posted to the server, and its reply read back the same way.
        static TResp Post<TReq, TResp>(string url, TReq body, string action, bool mtom)
        {
            Message request = Packaging.ToMessage(null, null, body, action, null);
            request.Headers.To = new Uri(url);
            MessageEncoder encoder = (mtom
                ? (MessageEncodingBindingElement)new MtomMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, Encoding.UTF8)
                : new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, Encoding.UTF8)).CreateMessageEncoderFactory().Encoder;
            var data = new MemoryStream();
            encoder.WriteMessage(request, data);

            var http = (HttpWebRequest)WebRequest.Create(url);
            http.Method = "POST";
            http.ContentType = encoder.ContentType;
            using (Stream s = http.GetRequestStream())
                s.Write(data.ToArray(), 0, (int)data.Length);
            using (var response = (HttpWebResponse)http.GetResponse())
                return Packaging.FromMessage<TResp>(encoder.ReadMessage(response.GetResponseStream(), int.MaxValue, response.ContentType), action, null);
        }

        static string Url(string path) => $"http://127.0.0.1:{SecurityTests.FreePort()}/{path}";

        [Fact]
        public void RegistrySubmissionsRaiseTheirEventsAndTheHandlersAnswerComesBack()
        {
            string url = Url("registry");
            var server = new XdsSoapServer();
            var received = new Dictionary<string, object>();
            server.RegisterReceived += (s, i) => { received["register"] = s; return new XdsRegistryResponse { Status = RegistryResponseStatus.PartialSuccess }; };
            server.RegisterOnDemandReceived += (s, i) => { received["on-demand"] = s; return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            server.UpdateReceived += (s, i) => { received["update"] = s; return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            server.DeleteReceived += (d, i) => { received["delete"] = d; return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
            server.Listen(url);
            try
            {
                var register = Post<SubmitObjectsRequest, RegistryResponse>(url, Submission(new byte[] { 1 }).ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2007:RegisterDocumentSet-b", false);
                Assert.EndsWith(":PartialSuccess", register.Status);
                var registered = (XdsSubmissionSet)received["register"];
                Assert.Equal(Patient, registered.PatientID);
                Assert.Equal("1.2.3.4.5.1", Assert.Single(registered.Documents).UniqueID);

                var onDemand = Submission(new byte[] { 1 });
                onDemand.Documents[0].IsOnDemand = true;
                Assert.EndsWith(":Success", Post<SubmitObjectsRequest, RegistryResponse>(url, onDemand.ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", false).Status);
                Assert.True(Assert.Single(((XdsSubmissionSet)received["on-demand"]).Documents).IsOnDemand);

                Assert.EndsWith(":Success", Post<SubmitObjectsRequest, RegistryResponse>(url, Submission(new byte[] { 1 }, new byte[] { 2 }).ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2010:UpdateDocumentSet", false).Status);
                Assert.Equal(new[] { "1.2.3.4.5.1", "1.2.3.4.5.2" }, ((XdsSubmissionSet)received["update"]).Documents.ConvertAll(d => d.UniqueID));

                var ids = new List<string> { "urn:uuid:" + Guid.NewGuid(), "urn:uuid:" + Guid.NewGuid() };
                Assert.EndsWith(":Success", Post<RemoveObjectsRequest, RegistryResponse>(url, new XdsDeleteDocumentSetRequest(ids).Export(), "urn:ihe:iti:2010:DeleteDocumentSet", false).Status);
                Assert.Equal(ids, ((XdsDeleteDocumentSetRequest)received["delete"]).ObjectIDList);
            }
            finally
            {
                server.UnListenAll();
            }
        }

        [Fact]
        public void QueriesRaiseTheirEventsAndTheHandlersDocumentsComeBack()
        {
            string url = Url("registry");
            var server = new XdsSoapServer();
            var received = new Dictionary<string, XdsQueryRequest>();
            server.RegistryStoredQueryReceived += (q, i) => { received["stored"] = q; return Answer("1.1"); };
            server.RegistryMultiPatientQueryReceived += (q, i) => { received["multi"] = q; return Answer("2.2"); };
            server.CrossGatewayQueryReceived += (q, i) => { received["gateway"] = q; return Answer("3.3"); };
            server.Listen(url);
            try
            {
                var domain = new XdsDomain();
                string Query(XdsQueryRequest query, string action) =>
                    Assert.Single(new XdsQueryResponse(Post<AdhocQueryRequest, AdhocQueryResponse>(url, query.StructureOutgoingXdsQuery(domain), action, false), false, domain).ReturnedDocuments).UniqueID;

                Assert.Equal("1.1", Query(new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved }, "urn:ihe:iti:2007:RegistryStoredQuery"));
                Assert.Equal(QueryType.FindDocuments, received["stored"].QueryType);
                Assert.Equal(Patient, received["stored"].PatientId);

                var multi = new XdsQueryRequest { QueryType = QueryType.FindDocumentsForMultiplePatients, DocumentEntryStatus = AvailabilityStatusCode.Approved };
                Assert.Equal("2.2", Query(multi, "urn:ihe:iti:2009:MultiPatientStoredQuery"));
                Assert.Equal(QueryType.FindDocumentsForMultiplePatients, received["multi"].QueryType);

                Assert.Equal("3.3", Query(new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved }, "urn:ihe:iti:2007:CrossGatewayQuery"));
                Assert.Equal(Patient, received["gateway"].PatientId);
            }
            finally
            {
                server.UnListenAll();
            }
        }

        // With the library's own HTTP stack as the provider (whose listener cannot answer requests), a server still listens
        [Fact]
        public void ServersListenWhenTheOwnTransportIsTheHttpProvider()
        {
            string url = Url("registry");
            var server = new XdsSoapServer();
            server.RegisterReceived += (s, i) => new XdsRegistryResponse { Status = RegistryResponseStatus.Success };
            XdsGlobal.HttpProvider = ValreTix.Security.Enums.HttpProvider.ValreTix;
            try
            {
                server.Listen(url);
                Assert.EndsWith(":Success", Post<SubmitObjectsRequest, RegistryResponse>(url, Submission(new byte[] { 1 }).ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2007:RegisterDocumentSet-b", false).Status);
            }
            finally
            {
                XdsGlobal.HttpProvider = ValreTix.Security.Enums.HttpProvider.Windows;
                server.UnListenAll();
            }
        }

        // No handler, or a handler that fails: the answer is the registry error the server builds
        [Fact]
        public void ARequestWithoutHandlerOrWithAFailingHandlerGetsARegistryError()
        {
            string url = Url("registry");
            var server = new XdsSoapServer();
            server.RegisterReceived += (s, i) => throw new Exception("unknown patient");
            server.Listen(url);
            try
            {
                var failed = Post<SubmitObjectsRequest, RegistryResponse>(url, Submission(new byte[] { 1 }).ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2007:RegisterDocumentSet-b", false);
                Assert.EndsWith(":Failure", failed.Status);
                var error = Assert.Single(failed.RegistryErrorList.RegistryErrors);
                Assert.Equal("unknown patient", error.CodeContext);
                Assert.Equal("XDSRegistryError", error.ErrorCode);

                var query = new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved };
                var unhandled = Post<AdhocQueryRequest, AdhocQueryResponse>(url, query.StructureOutgoingXdsQuery(new XdsDomain()), "urn:ihe:iti:2007:RegistryStoredQuery", false);
                Assert.EndsWith(":Failure", unhandled.Status);
                Assert.Equal("No handler for RegistryStoredQueryReceived request", Assert.Single(unhandled.RegistryErrorList.RegistryErrors).CodeContext);
            }
            finally
            {
                server.UnListenAll();
            }
        }

        // The repository reads an MTOM provide-and-register request (one document travels as a binary MIME part)
        // and a retrieve request, then stops at its licence check: the refusal comes back as the registry error.
        // After UnListenAll nothing listens on the address.
        [Fact]
        public void RepositoryReadsMtomAndRefusesWithoutALicenceUntilItStopsListening()
        {
            string url = Url("repository");
            var server = new XdsMtomServer();
            bool handled = false;
            server.ProvideAndRegisterRequestReceived += (s, i) => { handled = true; return new XdsRegistryResponse(); };
            server.RetrieveRequestReceived += (r, i) => { handled = true; return new XdsRetrieveResponse(); };
            server.Listen(url);
            try
            {
                var provide = Post<ProvideAndRegisterDocumentSetRequest, RegistryResponse>(url, Submission(new byte[3000], Encoding.ASCII.GetBytes("second")).ToProvideAndRegisterRequest(null), "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", true);
                Assert.EndsWith(":Failure", provide.Status);
                Assert.Equal("ProvideAndRegister Server Operations are not Licensed", Assert.Single(provide.RegistryErrorList.RegistryErrors).CodeContext);

                var retrieve = new XdsRetrieveRequest();
                retrieve.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.4.5.1", RepositoryUniqueID = "1.1" });
                var retrieved = Post<RetrieveDocumentSetRequest, RetrieveDocumentSetResponse>(url, retrieve.ToXML(), "urn:ihe:iti:2007:RetrieveDocumentSet", true);
                Assert.Equal("Retrieve Server Operations are not Licensed", Assert.Single(retrieved.RegistryResponse.RegistryErrorList.RegistryErrors).CodeContext);
                Assert.False(handled);
            }
            finally
            {
                server.UnListenAll();
            }
            var gone = Assert.Throws<WebException>(() => Post<RetrieveDocumentSetRequest, RetrieveDocumentSetResponse>(url, new RetrieveDocumentSetRequest(), "urn:ihe:iti:2007:RetrieveDocumentSet", true));
            Assert.Equal(WebExceptionStatus.ConnectFailure, gone.Status);
        }
    }
}
