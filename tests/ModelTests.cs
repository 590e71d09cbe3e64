using System;
using System.IO;
using System.Linq;
using System.Text;
using XdsObjects;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using Xunit;

namespace Tests
{
    // The metadata model <-> ebXML, as a document source writes it and a registry/repository reads it.
    public class ModelTests
    {
        const string Patient = "PAT-1^^^&1.2.3.4&ISO";

        static XdsCode Code(string scheme, string value, string meaning) => new XdsCode(scheme, value, meaning);

        static XdsAuthor Author(string name) =>
            new XdsAuthor(name, new XdsMultiString("General Hospital"), new XdsMultiString("Attending"), new XdsMultiString("Cardiology"), new XdsMultiString("^^Internet^dr@example.org"));

        static XdsDocument Document(string mime, string text, string typeCode)
        {
            var d = new XdsDocument(Encoding.UTF8.GetBytes(text))
            {
                MimeType = mime,
                PatientID = Patient,
                Title = "Title of " + typeCode,
                ClassCode = Code("2.16.840.1.113883.6.1", "11369-6", "History"),
                TypeCode = Code("2.16.840.1.113883.6.1", typeCode, "Type " + typeCode),
                FormatCode = Code("1.3.6.1.4.1.19376.1.2.3", "urn:ihe:iti:xds:2017:mimeTypeSufficient", "Format"),
                HealthCareFacilityTypeCode = Code("2.16.840.1.113883.5.11", "HOSP", "Hospital"),
                PracticeSettingCode = Code("2.16.840.1.113883.6.96", "394802001", "General medicine"),
                RepositoryUniqueId = "1.2.3.4.5.6",
            };
            d.ConfidentialityCodes.Add(Code("2.16.840.1.113883.5.25", "N", "Normal"));
            d.Authors.Add(Author("^Smith^John"));
            return d;
        }

        static XdsSubmissionSet SubmissionSet(out XdsDocument xml, out XdsDocument pdf)
        {
            var set = new XdsSubmissionSet { PatientID = Patient, SourceID = "1.3.6.1.4.1.21367.2010.1.2", Title = "Submission", ContentType = Code("2.16.840.1.113883.6.1", "34133-9", "Summary") };
            set.Authors.Add(Author("^Jones^Mary"));
            xml = Document("text/xml", "<doc>one</doc>", "34133-9");
            pdf = Document("application/pdf", "%PDF-1.4 two", "18842-5");
            xml.DocumentRelationship = new XdsRelationship { DocumentRelation = AssociationType.Replace, ParentUuid = "urn:uuid:0b4e9f5a-1c2d-4e6f-8a9b-0c1d2e3f4a5b" };
            set.Documents.Add(xml);
            var folder = new XdsFolder { PatientID = Patient, Title = "Folder" };
            folder.CodeList = new System.Collections.Generic.List<XdsCode> { Code("2.16.840.1.113883.6.1", "11488-4", "Consult") };
            folder.Documents.Add(pdf);
            set.Folders.Add(folder);
            return set;
        }

        // Serialized to XML and read back, with the library's own message serializer (XdsObjectSerializer).
        static T Wire<T>(T message) where T : class
        {
            var stream = new MemoryStream();
            XdsObjectSerializer.Serialize(message, stream);
            stream.Position = 0;
            return XdsObjectSerializer.Deserialize<T>(stream);
        }

        static void AssertDocument(XdsDocument sent, XdsDocument got)
        {
            Assert.Equal(sent.UUID, got.UUID);
            Assert.Equal(sent.UniqueID, got.UniqueID);
            Assert.Equal(sent.MimeType, got.MimeType);
            Assert.Equal(Patient, got.PatientID);
            Assert.Equal((string)sent.Title, (string)got.Title);
            Assert.Equal(sent.RepositoryUniqueId, got.RepositoryUniqueId);
            foreach (var (a, b) in new[] { (sent.ClassCode, got.ClassCode), (sent.TypeCode, got.TypeCode), (sent.FormatCode, got.FormatCode),
                                           (sent.HealthCareFacilityTypeCode, got.HealthCareFacilityTypeCode), (sent.PracticeSettingCode, got.PracticeSettingCode),
                                           (sent.ConfidentialityCodes[0], got.ConfidentialityCodes.Single()) })
                Assert.Equal(a, b);
            Assert.Equal(sent.Authors.Single().Name, got.Authors.Single().Name);
            Assert.Equal("General Hospital", got.Authors.Single().Institution.Strings.Single());
            Assert.Equal(sent.Data, got.Data);
        }

        static string Sha1(byte[] data) =>
            BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(data)).Replace("-", "").ToLower();

        // Provide and Register (ITI-41): the document source's request read back by the repository's conversion.
        [Fact]
        public void ProvideAndRegisterRoundTripsMetadataAndContent()
        {
            var set = SubmissionSet(out var xml, out var pdf);
            var request = Wire(set.ToProvideAndRegisterRequest(new XdsDomain()));

            var got = XdsSubmissionSet.FromProvideAndRegisterRequest(request.SubmitObjectsRequest, request, true, true);

            Assert.Equal(set.UUID, got.UUID);
            Assert.Equal(Patient, got.PatientID);
            Assert.Equal(set.SourceID, got.SourceID);
            Assert.Equal(set.UniqueID, got.UniqueID);
            Assert.Equal("Submission", (string)got.Title);
            Assert.Equal(set.ContentType, got.ContentType);
            Assert.Equal("^Jones^Mary", got.Authors.Single().Name);
            AssertDocument(xml, got.Documents.Single());
            var folder = got.Folders.Single();
            Assert.Equal(set.Folders[0].UUID, folder.UUID);
            Assert.Equal(Patient, folder.PatientID);
            Assert.Equal("Folder", (string)folder.Title);
            Assert.Equal(set.Folders[0].CodeList[0], folder.CodeList.Single());
            AssertDocument(pdf, folder.Documents.Single());
            var replaced = got.Documents.Single().DocumentRelationship;
            Assert.Equal(AssociationType.Replace, replaced.DocumentRelation);
            Assert.Equal(xml.DocumentRelationship.ParentUuid, replaced.ParentUuid);
        }

        // Register (ITI-42): metadata only, with size, hash and a replacement that carries a reason code.
        [Fact]
        public void RegisterRoundTripsMetadataHashAndAssociations()
        {
            var set = SubmissionSet(out var xml, out var pdf);
            xml.DocumentRelationship.Reason = Code("1.2.3.99", "CORR", "Correction");
            var domain = new XdsDomain();
            var request = Wire(set.ToSubmitObjectsRequest(Patient, null, true, domain));

            var got = XdsSubmissionSet.FromRegisterRequest(request, true);

            var doc = got.Documents.Single();
            Assert.Null(doc.Data);
            Assert.Equal(Sha1(xml.Data), doc.Hash);
            Assert.Equal(xml.Data.Length, doc.Size);
            Assert.Equal(Sha1(pdf.Data), got.Folders.Single().Documents.Single().Hash);
            var rplc = got.Associations.Single(a => a.Type == AssociationType.Replace);
            Assert.Equal(xml.UUID, rplc.SourceUUID);
            Assert.Equal(xml.DocumentRelationship.ParentUuid, rplc.TargetUUID);
            Assert.Equal(xml.DocumentRelationship.Reason, rplc.XdsRelationship.Reason);
            Assert.Equal(xml.DocumentRelationship.Reason, doc.DocumentRelationship.Reason);
            var members = got.Associations.Where(a => a.Type == AssociationType.HasMember).ToList();
            Assert.Contains(members, a => a.SourceUUID == set.UUID && a.TargetUUID == xml.UUID && a.SubmissionSetStatus == "Original");
            Assert.Contains(members, a => a.SourceUUID == set.Folders[0].UUID && a.TargetUUID == pdf.UUID);
            Assert.Contains(members, a => a.SourceUUID == set.UUID && a.TargetUUID == set.Folders[0].UUID);
        }

        static Slot QuerySlot(AdhocQueryRequest request, string name) => request.AdhocQuery.Slots.Single(s => s.name == name);

        // Registry Stored Query (ITI-18): the query the consumer writes, and the request the registry reads from it.
        [Fact]
        public void StoredQueriesCarryTheirIdAndSlotsBothWays()
        {
            var find = new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved | AvailabilityStatusCode.Deprecated };
            find.DocumentEntryClassCodes.Add(Code("2.16.840.1.113883.6.1", "11369-6", "History"));
            var written = Wire(find.StructureOutgoingXdsQuery(new XdsDomain()));

            Assert.Equal("urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d", written.AdhocQuery.ID);
            Assert.Equal("'" + Patient + "'", QuerySlot(written, "$XDSDocumentEntryPatientId").ValueList.Single());
            Assert.Equal("('urn:oasis:names:tc:ebxml-regrep:StatusType:Approved','urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated')",
                         string.Concat(QuerySlot(written, "$XDSDocumentEntryStatus").ValueList).Replace(")(", ","));
            Assert.Equal("('11369-6^^2.16.840.1.113883.6.1')", QuerySlot(written, "$XDSDocumentEntryClassCode").ValueList.Single());
            var read = written.ToXdsQueryRequest();
            Assert.Equal(QueryType.FindDocuments, read.QueryType);
            Assert.Equal(Patient, read.PatientId);
            Assert.Equal(find.DocumentEntryStatus, read.DocumentEntryStatus);
            Assert.Equal(("11369-6", "2.16.840.1.113883.6.1"), (read.DocumentEntryClassCodes.Single().CodeValue, read.DocumentEntryClassCodes.Single().CodingScheme));

            var get = new XdsQueryRequest { QueryType = QueryType.GetDocuments };
            get.DocumentEntryEntryUUID.Add(new[] { "urn:uuid:11111111-1111-1111-1111-111111111111", "urn:uuid:22222222-2222-2222-2222-222222222222" });
            written = Wire(get.StructureOutgoingXdsQuery(new XdsDomain()));

            Assert.Equal("urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4", written.AdhocQuery.ID);
            Assert.Equal("('urn:uuid:11111111-1111-1111-1111-111111111111','urn:uuid:22222222-2222-2222-2222-222222222222')",
                         QuerySlot(written, "$XDSDocumentEntryEntryUUID").ValueList.Single(), ignoreCase: true);
            read = written.ToXdsQueryRequest();
            Assert.Equal(QueryType.GetDocuments, read.QueryType);
            Assert.Equal(get.DocumentEntryEntryUUID.StringList(), read.DocumentEntryEntryUUID.StringList());
        }

        // The registry's answer to a query (server side) read back by the consumer.
        [Fact]
        public void QueryResponseRoundTripsDocumentsFoldersSubmissionSetsAndAssociations()
        {
            var set = SubmissionSet(out var xml, out var pdf);
            set.UUID = "urn:uuid:55555555-5555-5555-5555-555555555555"; // as stored by the registry
            xml.AvailabilityStatus = AvailabilityStatusCode.Deprecated;
            var answer = new XdsQueryResponse { Status = RegistryResponseStatus.Success };
            answer.ReturnedDocuments.Add(xml);
            answer.ReturnedFolders.Add(set.Folders[0]);
            answer.ReturnedSubmissionSets.Add(set);
            answer.ReturnedAssociations.Add(new XdsAssociation("urn:uuid:33333333-3333-3333-3333-333333333333", set.UUID, "Document_1", AssociationType.HasMember));
            answer.ReturnedObjectRefs.Add(new XdsObjectRef("urn:uuid:44444444-4444-4444-4444-444444444444", "urn:oid:1.2.3"));
            var wire = Wire(answer.ToAdhocQueryResponse());
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success", wire.Status);

            var got = new XdsQueryResponse(wire, false, new XdsDomain());

            Assert.Equal(RegistryResponseStatus.Success, got.Status);
            var doc = got.ReturnedDocuments.Single();
            Assert.Equal(xml.UUID, doc.UUID);
            Assert.Equal(xml.UniqueID, doc.UniqueID);
            Assert.Equal(Patient, doc.PatientID);
            Assert.Equal(AvailabilityStatusCode.Deprecated, doc.AvailabilityStatus);
            Assert.Equal(xml.TypeCode, doc.TypeCode);
            Assert.Equal(Sha1(xml.Data), doc.Hash);
            var folder = got.ReturnedFolders.Single();
            Assert.Equal(set.Folders[0].UUID, folder.UUID);
            Assert.Equal(Patient, folder.PatientID);
            Assert.Equal(AvailabilityStatusCode.Approved, folder.AvailabilityStatus);
            var subset = got.ReturnedSubmissionSets.Single();
            Assert.Equal(set.UUID, subset.UUID);
            Assert.Equal(set.SourceID, subset.SourceID);
            Assert.Equal(Patient, subset.PatientID);
            var assoc = got.ReturnedAssociations.Single();
            Assert.Equal(("urn:uuid:33333333-3333-3333-3333-333333333333", "Document_1", AssociationType.HasMember), (assoc.UUID, assoc.TargetUUID, assoc.Type));
            var objectRef = got.ReturnedObjectRefs.Single(r => r.UUID == "urn:uuid:44444444-4444-4444-4444-444444444444");
            Assert.Equal("urn:oid:1.2.3", objectRef.HomeCommunityID);
        }

        // Retrieve Document Set (ITI-43): the consumer's request as the repository reads it.
        [Fact]
        public void RetrieveRequestRoundTripsItsItems()
        {
            var request = new XdsRetrieveRequest();
            request.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.1", RepositoryUniqueID = "1.2.3.4.5.6" });
            request.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.2", RepositoryUniqueID = "1.2.3.4.5.7", HomeCommunityID = "urn:oid:1.9" });
            // RetrieveDocuments calls ToXML just before the guarded client call.
            var xml = request.ToXML();

            var got = new XdsRetrieveRequest(Wire(xml)).Requests;

            Assert.Equal(new[] { ("1.2.3.1", "1.2.3.4.5.6", (string)null), ("1.2.3.2", "1.2.3.4.5.7", "urn:oid:1.9") },
                         got.Select(i => (i.DocumentUniqueID, i.RepositoryUniqueID, i.HomeCommunityID)));
        }

        // The repository's retrieve response read back by the consumer: content, ids, and the status worked out from them.
        [Fact]
        public void RetrieveResponseRoundTripsDocumentsAndStatus()
        {
            var answer = new XdsRetrieveResponse();
            answer.Documents.Add(new XdsDocument(new byte[] { 1, 2, 3, 250 }) { MimeType = "application/pdf", UniqueID = "1.2.3.1", RepositoryUniqueId = "1.2.3.4.5.6", HomeCommunityID = "urn:oid:1.9" });
            answer.AddError(XdsErrorCode.XDSDocumentUniqueIdError, "no such document", "1.2.3.2");

            var got = new XdsRetrieveResponse(Wire(answer.ToRetrieveDocumentSetResponse()), new XdsDomain());

            Assert.Equal(RegistryResponseStatus.PartialSuccess, got.Status);
            var doc = got.Documents.Single();
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, doc.Data);
            Assert.Equal(("application/pdf", "1.2.3.1", "1.2.3.4.5.6", "urn:oid:1.9"), (doc.MimeType, doc.UniqueID, doc.RepositoryUniqueId, doc.HomeCommunityID));
            Assert.Equal(XdsErrorCode.XDSDocumentUniqueIdError, got.Errors.ErrorList.Single().ErrorCode);

            var empty = new XdsRetrieveResponse();
            empty.AddError(XdsErrorCode.XDSDocumentUniqueIdError, "no such document", "1.2.3.2");
            Assert.Equal(RegistryResponseStatus.Failure, new XdsRetrieveResponse(Wire(empty.ToRetrieveDocumentSetResponse()), new XdsDomain()).Status);
        }

        // RegistryResponse with a RegistryErrorList: status, error code, severity, location and context both ways.
        [Fact]
        public void RegistryResponseRoundTripsErrorList()
        {
            var answer = new XdsRegistryResponse(XdsErrorCode.XDSPatientIdDoesNotMatch, "Document_1", "patient differs");
            answer.AddError(XdsErrorCode.XDSRegistryMetadataError, "title too long", "SubmissionSet_1");
            answer.Errors.ErrorList[1].Severity = ErrorSeverityType.Warning;

            var wire = Wire(answer.ToRegistryResponse());
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure", wire.Status);
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Error", wire.RegistryErrorList.highestSeverity);
            var got = new XdsRegistryResponse(wire, new XdsDomain());

            Assert.Equal(RegistryResponseStatus.Failure, got.Status);
            Assert.Equal(new[] { (XdsErrorCode.XDSPatientIdDoesNotMatch, ErrorSeverityType.Error, "Document_1", "patient differs"),
                                 (XdsErrorCode.XDSRegistryMetadataError, ErrorSeverityType.Warning, "SubmissionSet_1", "title too long") },
                         got.Errors.ErrorList.Select(e => (e.ErrorCode, e.Severity, e.Location, e.CodeContext)));
        }

        // XDM (ITI-32): the submission set written to a folder and read back from its METADATA.XML and document files.
        [Fact]
        public void XdmRoundTripsThroughAFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xdm-" + Guid.NewGuid().ToString("N"));
            try
            {
                var set = SubmissionSet(out var xml, out var pdf);
                set.WriteXDM(dir, "METADATA.XSL", "CDA.XSL");

                Assert.StartsWith("<?xml-stylesheet type='text/xsl' href='METADATA.XSL'?>", File.ReadAllLines(Path.Combine(dir, "METADATA.XML"))[1]);
                var got = XdsSubmissionSet.ReadFromFile(Path.Combine(dir, "METADATA.XML"));

                Assert.Equal(set.UUID, got.UUID);
                Assert.Equal(Patient, got.PatientID);
                foreach (var (sent, back) in new[] { (xml, got.Documents.Single()), (pdf, got.Folders.Single().Documents.Single()) })
                {
                    Assert.Equal(sent.UniqueID, back.UniqueID);
                    Assert.Equal(sent.MimeType, back.MimeType);
                    Assert.Equal(Sha1(sent.Data), back.Hash);
                    Assert.Equal(sent.Data, File.ReadAllBytes(Path.Combine(dir, back.Uri)));
                }
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        // A multipart document goes into the XDM folder as a folder of its parts.
        [Fact]
        public void XdmWritesEachPartOfAMultipartDocument()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xdm-" + Guid.NewGuid().ToString("N"));
            try
            {
                var set = SubmissionSet(out _, out _);
                byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4 part");
                set.Documents.Add(Document("multipart/related", "Content-Type: multipart/related; boundary=\"part-b\"; type=\"text/plain\"\r\n\r\n" +
                    "--part-b\r\nContent-Type: text/plain\r\n\r\nfirst part\r\n" +
                    "--part-b\r\nContent-Type: application/pdf\r\nContent-Transfer-Encoding: base64\r\n\r\n" + Convert.ToBase64String(pdf) + "\r\n--part-b--\r\n", "34133-9"));
                set.WriteXDM(dir, "METADATA.XSL", "CDA.XSL");

                string parts = Assert.Single(Directory.GetDirectories(dir));
                Assert.Equal("first part", File.ReadAllText(Assert.Single(Directory.GetFiles(parts, "*.TXT"))).Trim());
                Assert.Equal(pdf, File.ReadAllBytes(Assert.Single(Directory.GetFiles(parts, "*.PDF"))));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        // Error paths the submission conversions check.
        [Fact]
        public void SubmissionErrorsAreRaised()
        {
            var set = SubmissionSet(out _, out _);
            set.IntendedRecipients = new XdsMultiString(new string('x', 257));
            var e = Assert.Throws<Exception>(() => set.ToSubmitObjectsRequest(Patient, null, true, new XdsDomain()));
            Assert.StartsWith("Slot too long: Name = intendedRecipient", e.Message);

            e = Assert.Throws<Exception>(() => XdsSubmissionSet.FromRegisterRequest(new SubmitObjectsRequest(), true));
            Assert.Equal("Only 1 submissionset allowed in register", e.Message);

            var provide = SubmissionSet(out _, out _).ToProvideAndRegisterRequest(new XdsDomain());
            provide.Documents.RemoveAt(0);
            e = Assert.Throws<Exception>(() => XdsSubmissionSet.FromProvideAndRegisterRequest(provide.SubmitObjectsRequest, provide, true, true));
            Assert.Equal("Missing document", e.Message);
        }

        // Error paths the query conversions check.
        [Fact]
        public void QueryErrorsAreRaised()
        {
            var e = Assert.Throws<Exception>(() => new XdsQueryRequest { QueryType = QueryType.FindDocuments }.StructureOutgoingXdsQuery(new XdsDomain()));
            Assert.Equal("Required parameter : DocumentEntryPatientId is missing for QueryType : FindDocuments", e.Message);

            var both = new XdsQueryRequest { QueryType = QueryType.GetDocuments };
            both.DocumentEntryEntryUUID.Add("urn:uuid:11111111-1111-1111-1111-111111111111");
            both.DocumentEntryUniqueId.Add("1.2.3");
            e = Assert.Throws<Exception>(() => both.StructureOutgoingXdsQuery(new XdsDomain()));
            Assert.Equal("Must have one and only 1 from DocumentEntryEntryUUID & DocumentEntryUniqueId in a GetDocuments query", e.Message);

            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new XdsQueryRequest { QueryType = QueryType.None }.StructureOutgoingXdsQuery(new XdsDomain()));
            var unknown = new AdhocQueryRequest();
            unknown.AdhocQuery.ID = "urn:uuid:00000000-0000-0000-0000-000000000000";
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => unknown.ToXdsQueryRequest());

            string logged = null;
            XdsGlobal.LogEventHandler handler = (level, text) => { if (text.Contains("Invalid Query type")) logged = text; };
            XdsGlobal.LogEvent += handler;
            try
            {
                Assert.Null(new XdsDomain().RegistryStoredQuery(new XdsQueryRequest { QueryType = QueryType.SubscriptionSubmissionSet, PatientId = Patient }));
            }
            finally
            {
                XdsGlobal.LogEvent -= handler;
            }
            Assert.EndsWith("Invalid Query type for standard query : SubscriptionSubmissionSet (only valid for Subscription", logged.TrimEnd());
        }

        // The public query call runs the conversion, then stops at the licence guard of the client (the domain logs it and
        // answers null); nothing is sent.
        [Fact]
        public void RegistryStoredQueryStopsAtTheLicenceGuard()
        {
            var domain = new XdsDomain { RegistryEndpoint = new WebServiceEndpoint("http://127.0.0.1:" + SecurityTests.FreePort() + "/registry") };
            string logged = null;
            XdsGlobal.LogEventHandler handler = (level, text) => logged = logged ?? (text.Contains("Licensed") ? text : null);
            XdsGlobal.LogEvent += handler;
            try
            {
                Assert.Null(domain.RegistryStoredQuery(new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = Patient }));
            }
            finally
            {
                XdsGlobal.LogEvent -= handler;
            }
            Assert.EndsWith("StoredQuery and Retrieve Client Operations are not Licensed", logged.TrimEnd());
        }

        // A failure status: thrown as XdsError when the domain treats errors as exceptions; an exception on the server side
        // becomes a failure response.
        [Fact]
        public void FailureStatusIsRaisedOrReturned()
        {
            var failure = new XdsRegistryResponse(XdsErrorCode.XDSRegistryError, "Registry", "registry down").ToRegistryResponse();
            var e = Assert.Throws<XdsError>(() => new XdsRegistryResponse(failure, new XdsDomain { TreatErrorsAsExceptions = true }));
            Assert.Equal(XdsErrorCode.XDSRegistryError, e.ErrorList.Single().ErrorCode);
            Assert.Contains("registry down", e.Message);

            var fromServer = new XdsQueryResponse(new InvalidOperationException("handler failed"), XdsErrorCode.GeneralException).ToAdhocQueryResponse();
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure", fromServer.Status);
            var error = fromServer.RegistryErrorList.RegistryErrors.Single();
            Assert.Equal(("GeneralException", "handler failed"), (error.ErrorCode, error.CodeContext));
        }

        // Retrieve requests the domain refuses before sending.
        [Fact]
        public void RetrieveRequestErrorsAreRaised()
        {
            var domain = new XdsDomain();
            var request = new XdsRetrieveRequest();
            request.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = "1.2.3.1" });
            Assert.Equal("RepositoryUniqueId cannot be null", Assert.Throws<Exception>(() => domain.RetrieveDocumentSet(request, null)).Message);
            request.Requests[0].RepositoryUniqueID = "1.2.3.4.5.6";
            Assert.Equal("Unknown Repository Unique ID", Assert.Throws<Exception>(() => domain.RetrieveDocumentSet(request, null)).Message);
            request.Requests[0].HomeCommunityID = "urn:oid:1.9";
            Assert.Equal("If HomeCommunityID is not null, then RetrieveGateway must be set", Assert.Throws<Exception>(() => domain.RetrieveDocumentSet(request, null)).Message);
        }
    }
}
