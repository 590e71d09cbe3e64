using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using XdsObjects;
using XdsObjects.Enums;

// The host program's part: a small submission set, a registry and a repository on 127.0.0.1,
// and the document source/consumer transactions through XdsDomain.
//   dotnet run --project examples/Example [-- <port>]
class Program
{
    static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
        // the toolkit's log: errors, warnings and information are shown
        XdsGlobal.LogEventLevel = LogLevel.Errors | LogLevel.Warnings | LogLevel.Information;
        XdsGlobal.LogEvent += (level, text) => Console.WriteLine("  log: " + text.Trim());
        const string patient = "EX-1^^^&1.3.6.1.4.1.21367.2005.3.7&ISO";

        // 1. a submission set with one document, and the ebXML metadata it produces (XDM METADATA.XML)
        var document = new XdsDocument(Encoding.UTF8.GetBytes("<note>Hello XDS</note>"))
        {
            MimeType = "text/xml",
            PatientID = patient,
            Title = "Example note",
            ClassCode = new XdsCode("2.16.840.1.113883.6.1", "11488-4", "Consult note"),
            TypeCode = new XdsCode("2.16.840.1.113883.6.1", "11488-4", "Consult note"),
            FormatCode = new XdsCode("1.3.6.1.4.1.19376.1.2.3", "urn:ihe:iti:xds:2017:mimeTypeSufficient", "mimeType Sufficient"),
            HealthCareFacilityTypeCode = new XdsCode("2.16.840.1.113883.5.11", "HOSP", "Hospital"),
            PracticeSettingCode = new XdsCode("2.16.840.1.113883.6.96", "394802001", "General medicine"),
            RepositoryUniqueId = "1.3.6.1.4.1.21367.2010.1.2.1125"
        };
        document.ConfidentialityCodes.Add(new XdsCode("2.16.840.1.113883.5.25", "N", "Normal"));
        var set = new XdsSubmissionSet { PatientID = patient, SourceID = "1.3.6.1.4.1.21367.2010.1.2", Title = "Example submission", ContentType = new XdsCode("2.16.840.1.113883.6.1", "11488-4", "Consult note") };
        set.Documents.Add(document);

        string xdm = Path.Combine(Path.GetTempPath(), "xds-example-" + Guid.NewGuid().ToString("N"));
        set.WriteXDM(xdm, null, null);
        Console.WriteLine("== ebXML metadata of the submission set ==");
        Console.WriteLine(File.ReadAllText(Directory.GetFiles(xdm, "METADATA.XML", SearchOption.AllDirectories).Single()));
        Directory.Delete(xdm, true);

        // 2. a registry (XdsSoapServer) and a repository (XdsMtomServer) that keep what they receive
        var registered = new List<XdsSubmissionSet>();
        var stored = new Dictionary<string, XdsDocument>();
        var registry = new XdsSoapServer();
        registry.RegisterReceived += (s, info) => { registered.Add(s); return new XdsRegistryResponse { Status = RegistryResponseStatus.Success }; };
        registry.RegistryStoredQueryReceived += (q, info) =>
        {
            var answer = new XdsQueryResponse { Status = RegistryResponseStatus.Success };
            foreach (var s in registered) foreach (XdsDocument d in s.Documents) answer.ReturnedDocuments.Add(d);
            return answer;
        };
        var repository = new XdsMtomServer();
        repository.ProvideAndRegisterRequestReceived += (s, info) =>
        {
            foreach (XdsDocument d in s.Documents) stored[d.UniqueID] = d;
            return new XdsRegistryResponse { Status = RegistryResponseStatus.Success };
        };
        repository.RetrieveRequestReceived += (r, info) =>
        {
            var answer = new XdsRetrieveResponse();
            foreach (XdsRetrieveItem item in r.Requests)
                if (stored.TryGetValue(item.DocumentUniqueID, out var d)) answer.Documents.Add(d);
            return answer;
        };
        string registryUrl = $"http://127.0.0.1:{port}/registry", repositoryUrl = $"http://127.0.0.1:{port + 1}/repository";
        registry.Listen(registryUrl);
        repository.Listen(repositoryUrl);
        Console.WriteLine($"== registry on {registryUrl}, repository on {repositoryUrl} ==");

        // 3. the transactions, as a document source and consumer call them
        var domain = new XdsDomain
        {
            RegistryEndpoint = new WebServiceEndpoint(registryUrl),
            SubmissionRepositoryEndpoint = new WebServiceEndpoint(repositoryUrl)
        };
        domain.RepositoryAddresses[document.RepositoryUniqueId] = domain.SubmissionRepositoryEndpoint;

        Run("Provide and register (ITI-41)", () =>
        {
            var response = domain.ProvideAndRegisterDocumentSet(set);
            return "status " + response.Status;
        });
        Run("Registry stored query (ITI-18)", () =>
        {
            var query = new XdsQueryRequest { QueryType = QueryType.FindDocuments, PatientId = patient, DocumentEntryStatus = AvailabilityStatusCode.Approved };
            var response = domain.RegistryStoredQuery(query);
            return response == null ? "no answer" : $"status {response.Status}, {response.ReturnedDocuments.Count} document(s)";
        });
        Run("Retrieve document set (ITI-43)", () =>
        {
            var request = new XdsRetrieveRequest();
            request.Requests.Add(new XdsRetrieveItem { DocumentUniqueID = document.UniqueID, RepositoryUniqueID = document.RepositoryUniqueId });
            var response = domain.RetrieveDocumentSet(request, null);
            return $"status {response.Status}, " + string.Join(", ", response.Documents.Cast<XdsDocument>().Select(d => Encoding.UTF8.GetString(d.Data)));
        });

        registry.UnListenAll();
        repository.UnListenAll();
        Console.WriteLine($"== the registry kept {registered.Count} submission set(s), the repository {stored.Count} document(s) ==");
        return 0;
    }

    static void Run(string name, Func<string> transaction)
    {
        string result;
        try
        {
            result = transaction();
        }
        catch (Exception e)
        {
            // without a licence the guarded client calls stop at the licence check
            result = e.GetBaseException().Message;
        }
        Console.WriteLine(name + ": " + result);
    }
}
