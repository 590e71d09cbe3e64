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

        // The registry reads a register request and a stored query, then stops at its licence checks: each refusal comes
        // back as the registry error, and no handler runs. With the library's own HTTP stack as the provider (whose
        // listener cannot answer requests), the server still listens.
        [Theory]
        [InlineData(ValreTix.Security.Enums.HttpProvider.Windows)]
        [InlineData(ValreTix.Security.Enums.HttpProvider.ValreTix)]
        public void RegistryRefusesWithoutALicence(ValreTix.Security.Enums.HttpProvider provider)
        {
            string url = Url("registry");
            var server = new XdsSoapServer();
            bool handled = false;
            server.RegisterReceived += (s, i) => { handled = true; return new XdsRegistryResponse(); };
            server.RegistryStoredQueryReceived += (q, i) => { handled = true; return new XdsQueryResponse(); };
            XdsGlobal.HttpProvider = provider;
            try
            {
                server.Listen(url);
                var register = Post<SubmitObjectsRequest, RegistryResponse>(url, Submission(new byte[] { 1 }).ToSubmitObjectsRequest(Patient, null, true, null), "urn:ihe:iti:2007:RegisterDocumentSet-b", false);
                Assert.EndsWith(":Failure", register.Status);
                var error = Assert.Single(register.RegistryErrorList.RegistryErrors);
                Assert.Equal("Registry Operations are not Licensed", error.CodeContext);
                Assert.Equal("XDSRegistryError", error.ErrorCode);

                var query = new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved };
                var refused = Post<AdhocQueryRequest, AdhocQueryResponse>(url, query.StructureOutgoingXdsQuery(new XdsDomain()), "urn:ihe:iti:2007:RegistryStoredQuery", false);
                Assert.EndsWith(":Failure", refused.Status);
                Assert.Equal("Query Server Operations are not Licensed", Assert.Single(refused.RegistryErrorList.RegistryErrors).CodeContext);
                Assert.False(handled);
            }
            finally
            {
                XdsGlobal.HttpProvider = ValreTix.Security.Enums.HttpProvider.Windows;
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
