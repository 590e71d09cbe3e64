// Stand-in for an IHE PIX manager (Patient Identifier Cross-reference Manager, PIX V3 over HL7 v3), which cannot be had
// here. The built XdsObjects client talks to one at XdsDomain.PixManager: the patient identity feed (ITI-44,
// PRPA_IN201301UV02, acknowledged with MCCI_IN000002UV01) and the PIX query (ITI-45, PRPA_IN201309UV02, answered with
// PRPA_IN201310UV02). This one listens on 127.0.0.1 only (SOAP 1.2, WS-Addressing 1.0, text), keeps in memory the patients
// it is fed and cross-references them: identifiers fed together, or fed with the same demographics (family and given name,
// birth time, gender), belong to one patient. A query is answered from them as ITI TF-2b 3.45.4.2.3 says: the patient's
// other identifiers in the requested domains (AA, queryResponseCode OK), none there (AA, NF), an identifier or a domain
// it does not know (AE, AE, error 204 Unknown Key Identifier).
// Run it:  mono PixManager.exe <port>   and set XdsDomain.PixManager to the URL it prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PixManager
{
    /// <summary>A patient as the manager knows it: its identifiers (root, extension) and its demographics</summary>
    public sealed class FedPatient
    {
        public List<(string Root, string Extension)> Ids { get; } = new List<(string, string)>();
        public string Family { get; internal set; }
        public string Given { get; internal set; }
        public string Gender { get; internal set; }
        public string BirthTime { get; internal set; }

        internal bool SamePerson(FedPatient other)
        {
            var mine = new[] { Family, Given, Gender, BirthTime };
            var theirs = new[] { other.Family, other.Given, other.Gender, other.BirthTime };
            return mine.All(v => !string.IsNullOrEmpty(v))
                && mine.Zip(theirs, (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase)).All(same => same);
        }
    }

    public sealed class PixManagerStandIn : IDisposable
    {
        public const string DeviceId = "1.2.840.114350.1.13.99999.4567";
        private const string FeedAction = "urn:hl7-org:v3:PRPA_IN201301UV02", QueryAction = "urn:hl7-org:v3:PRPA_IN201309UV02";
        private static readonly XNamespace S = "http://www.w3.org/2003/05/soap-envelope", A = "http://www.w3.org/2005/08/addressing", V = "urn:hl7-org:v3";

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly List<FedPatient> patients = new List<FedPatient>();
        private readonly List<XElement> received = new List<XElement>();
        private volatile bool stopping;

        public int Port { get; }

        /// <summary>The address to give XdsDomain.PixManager</summary>
        public string Url => "http://127.0.0.1:" + Port + "/pixmanager";

        /// <summary>The patients known so far (after cross-referencing)</summary>
        public FedPatient[] Patients
        {
            get { lock (patients) return patients.ToArray(); }
        }

        /// <summary>The HL7 messages received so far (the SOAP bodies)</summary>
        public XElement[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        /// <summary>Starts serving on 127.0.0.1:port</summary>
        public PixManagerStandIn(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "PixManager" };
            thread.Start();
        }

        private void Serve()
        {
            while (!stopping)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (stopping)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("PixManager: " + e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement envelope;
            try
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    envelope = XDocument.Load(reader).Root;
            }
            catch (Exception e)
            {
                Reply(context, 400, null, null, Fault("Sender", "Invalid SOAP 1.2 request: " + e.Message));
                return;
            }
            string action = (string)envelope.Element(S + "Header")?.Element(A + "Action") ?? "";
            string messageId = (string)envelope.Element(S + "Header")?.Element(A + "MessageID");
            XElement request = envelope.Element(S + "Body")?.Elements().FirstOrDefault();
            lock (received)
                if (request != null)
                    received.Add(request);

            if (action == FeedAction && request?.Name == V + "PRPA_IN201301UV02")
                Reply(context, 200, "urn:hl7-org:v3:MCCI_IN000002UV01", messageId, Feed(request));
            else if (action == QueryAction && request?.Name == V + "PRPA_IN201309UV02")
                Reply(context, 200, "urn:hl7-org:v3:PRPA_IN201310UV02", messageId, Query(request));
            else
                Reply(context, 500, null, messageId, Fault("Sender", "The PIX manager does not support the action '" + action + "'"));
        }

        // ITI-44 patient registry record added: the patient joins every known patient that shares an identifier or its demographics.
        private XElement Feed(XElement request)
        {
            XElement patient = request.Element(V + "controlActProcess")?.Element(V + "subject")?.Element(V + "registrationEvent")?.Element(V + "subject1")?.Element(V + "patient");
            XElement person = patient?.Element(V + "patientPerson");
            XElement name = person?.Element(V + "name");
            var fed = new FedPatient
            {
                Family = (string)name?.Element(V + "family"),
                Given = (string)name?.Element(V + "given"),
                Gender = (string)person?.Element(V + "administrativeGenderCode")?.Attribute("code"),
                BirthTime = (string)person?.Element(V + "birthTime")?.Attribute("value"),
            };
            fed.Ids.AddRange((patient?.Elements(V + "id") ?? Enumerable.Empty<XElement>())
                .Select(Id).Where(id => !string.IsNullOrEmpty(id.Root) && !string.IsNullOrEmpty(id.Extension)));
            if (fed.Ids.Count == 0)
                return Wrapper("MCCI_IN000002UV01", request, Error("AE", "Patient.id is missing", "/PRPA_IN201301UV02/controlActProcess/subject/registrationEvent/subject1/patient/id"));

            lock (patients)
            {
                foreach (FedPatient same in patients.Where(p => p.Ids.Intersect(fed.Ids).Any() || p.SamePerson(fed)).ToList())
                {
                    patients.Remove(same);
                    fed.Ids.AddRange(same.Ids.Except(fed.Ids));
                }
                patients.Add(fed);
            }
            Console.WriteLine("PixManager: fed " + string.Join(", ", fed.Ids.Select(i => i.Extension + "^^^&" + i.Root + "&ISO")));
            return Wrapper("MCCI_IN000002UV01", request, Ack("AA"));
        }

        // ITI-45 get corresponding identifiers.
        private XElement Query(XElement request)
        {
            XElement query = request.Element(V + "controlActProcess")?.Element(V + "queryByParameter");
            XElement parameters = query?.Element(V + "parameterList");
            var asked = Id(parameters?.Element(V + "patientIdentifier")?.Element(V + "value") ?? new XElement(V + "value"));
            var wanted = (parameters?.Elements(V + "dataSource") ?? Enumerable.Empty<XElement>()).Select(d => (string)d.Element(V + "value")?.Attribute("root")).ToList();
            const string At = "/PRPA_IN201309UV02/controlActProcess/queryByParameter/parameterList/";

            FedPatient patient;
            string unknownDomain;
            lock (patients)
            {
                patient = patients.FirstOrDefault(p => p.Ids.Contains(asked));
                unknownDomain = wanted.FirstOrDefault(root => !patients.Any(p => p.Ids.Any(i => i.Root == root)));
            }
            XElement ack, subject = null;
            string status;
            if (patient == null || unknownDomain != null)
            {
                ack = patient == null
                    ? Error("AE", "Unknown patient identifier " + asked.Extension + " in " + asked.Root, At + "patientIdentifier/value")
                    : Error("AE", "Unknown patient identifier domain " + unknownDomain, At + "dataSource/value");
                status = "AE";
            }
            else
            {
                var ids = patient.Ids.Where(i => i != asked && (wanted.Count == 0 || wanted.Contains(i.Root))).ToList();
                ack = Ack("AA");
                status = ids.Count > 0 ? "OK" : "NF";
                if (ids.Count > 0)
                    subject = new XElement(V + "subject", new XAttribute("typeCode", "SUBJ"),
                        new XElement(V + "registrationEvent", new XAttribute("classCode", "REG"), new XAttribute("moodCode", "EVN"),
                            new XElement(V + "statusCode", new XAttribute("code", "active")),
                            new XElement(V + "subject1", new XAttribute("typeCode", "SBJ"),
                                new XElement(V + "patient", new XAttribute("classCode", "PAT"),
                                    ids.Select(i => new XElement(V + "id", new XAttribute("root", i.Root), new XAttribute("extension", i.Extension))),
                                    new XElement(V + "statusCode", new XAttribute("code", "active")),
                                    new XElement(V + "patientPerson", new XAttribute("classCode", "PSN"), new XAttribute("determinerCode", "INSTANCE"),
                                        new XElement(V + "name", new XElement(V + "given", patient.Given), new XElement(V + "family", patient.Family))))),
                            new XElement(V + "custodian", new XAttribute("typeCode", "CST"),
                                new XElement(V + "assignedEntity", new XAttribute("classCode", "ASSIGNED"), new XElement(V + "id", new XAttribute("root", DeviceId))))));
            }
            return Wrapper("PRPA_IN201310UV02", request, ack,
                new XElement(V + "controlActProcess", new XAttribute("classCode", "CACT"), new XAttribute("moodCode", "EVN"),
                    new XElement(V + "code", new XAttribute("code", "PRPA_TE201310UV02"), new XAttribute("codeSystem", "2.16.840.1.113883.1.6")),
                    subject,
                    new XElement(V + "queryAck", query?.Element(V + "queryId"), new XElement(V + "queryResponseCode", new XAttribute("code", status))),
                    query));
        }

        private static (string Root, string Extension) Id(XElement ii) => ((string)ii.Attribute("root"), (string)ii.Attribute("extension"));

        private static XElement Ack(string code) => new XElement(V + "acknowledgement", new XElement(V + "typeCode", new XAttribute("code", code)));

        private static XElement Error(string code, string text, string location)
        {
            XElement ack = Ack(code);
            ack.Add(new XElement(V + "acknowledgementDetail", new XAttribute("typeCode", "E"),
                new XElement(V + "code", new XAttribute("code", "204"), new XAttribute("codeSystem", "2.16.840.1.113883.12.357"), new XAttribute("displayName", "Unknown Key Identifier")),
                new XElement(V + "text", text),
                new XElement(V + "location", location)));
            return ack;
        }

        // The HL7 v3 transmission wrapper of a reply; the acknowledgement names the request it answers.
        private static XElement Wrapper(string interaction, XElement request, XElement acknowledgement, XElement controlActProcess = null)
        {
            acknowledgement.Element(V + "typeCode").AddAfterSelf(new XElement(V + "targetMessage", request.Element(V + "id")));
            return new XElement(V + interaction, new XAttribute("ITSVersion", "XML_1.0"),
                new XElement(V + "id", new XAttribute("root", Guid.NewGuid())),
                new XElement(V + "creationTime", new XAttribute("value", DateTime.Now.ToString("yyyyMMddHHmmss"))),
                new XElement(V + "interactionId", new XAttribute("root", "2.16.840.1.113883.1.6"), new XAttribute("extension", interaction)),
                new XElement(V + "processingCode", new XAttribute("code", "P")),
                new XElement(V + "processingModeCode", new XAttribute("code", "T")),
                new XElement(V + "acceptAckCode", new XAttribute("code", "NE")),
                new XElement(V + "receiver", new XAttribute("typeCode", "RCV"), request.Element(V + "sender")?.Element(V + "device")),
                new XElement(V + "sender", new XAttribute("typeCode", "SND"),
                    new XElement(V + "device", new XAttribute("classCode", "DEV"), new XAttribute("determinerCode", "INSTANCE"), new XElement(V + "id", new XAttribute("root", DeviceId)))),
                acknowledgement,
                controlActProcess);
        }

        private static XElement Fault(string code, string text)
        {
            return new XElement(S + "Fault",
                new XElement(S + "Code", new XElement(S + "Value", "s:" + code)),
                new XElement(S + "Reason", new XElement(S + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), text)));
        }

        private static void Reply(HttpListenerContext context, int status, string action, string relatesTo, XElement body)
        {
            action = action ?? "http://www.w3.org/2005/08/addressing/soap/fault";
            var envelope = new XElement(S + "Envelope", new XAttribute(XNamespace.Xmlns + "s", S), new XAttribute(XNamespace.Xmlns + "a", A),
                new XElement(S + "Header", new XElement(A + "Action", action), relatesTo == null ? null : new XElement(A + "RelatesTo", relatesTo)),
                new XElement(S + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/soap+xml; charset=utf-8; action=\"" + action + "\"";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            stopping = true;
            listener.Close();
            thread.Join(5000);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: mono PixManager.exe <port>");
                return 2;
            }
            using (var server = new PixManagerStandIn(port))
            {
                Console.WriteLine("PIX manager stand-in (ITI-44 feed, ITI-45 query) at " + server.Url + " - Ctrl+C stops it");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
