using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using PixManager;
using XdsObjects;
using XdsObjects.XML_InnerObjects;
using Xunit;
using Client = XdsObjects.WebServicesClient;

namespace Tests
{
    // PIX V3: the query (ITI-45) of PixQuery and the patient identity feed (ITI-44) of PixPatientFeed, against the PIX manager
    // stand-in. Both client operations check the PIX licence first: the tests run their bodies after that check.
    public class PixTests
    {
        const string Query = "urn:hl7-org:v3:PRPA_IN201309UV02", Feed = "urn:hl7-org:v3:PRPA_IN201301UV02";
        static readonly XNamespace V = "urn:hl7-org:v3";

        static PRPA_IN201309UV02 QueryIn(XdsPatient current, params string[] wanted) =>
            (PRPA_IN201309UV02)typeof(PixQuery).GetMethod("GenerateQueryIn", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { wanted, current, wanted.ToList() });

        // WebServicesClient.PatientIdentifierQuery and PatientIdentityFeed after their licence check
        static PRPA_IN201310UV02 Send(XdsDomain domain, PRPA_IN201309UV02 request)
        {
            var client = new Client(domain.PixManager, false, domain);
            var message = Packaging.ToMessage(domain.PixManager, client.Endpoint, request, Query, domain);
            return Packaging.FromMessage<PRPA_IN201310UV02>(client.GetChannel().PRPA_IN201309UV02(message), Query, domain);
        }

        static void Send(XdsDomain domain, PRPA_IN201301UV02 request)
        {
            var client = new Client(domain.PixManager, false, domain);
            client.GetChannel().PRPA_IN201301UV02(Packaging.ToMessage(domain.PixManager, client.Endpoint, request, Feed, domain));
        }

        static XdsPatient Patient(string compositeId, string family, string given, string sex, DateTime? dob) =>
            new XdsPatient { CompositeId = compositeId, FamilyName = family, GivenName = given, Sex = sex, DOB = dob, Address = "1 Main Street" };

        [Fact]
        public void PatientFeedSendsIdNameGenderAndBirthTime()
        {
            using (var pix = new PixManagerStandIn(SecurityTests.FreePort()))
            {
                var domain = new XdsDomain { PixManager = new WebServiceEndpoint(pix.Url) };
                Send(domain, PixPatientFeed.PatientAdd(Patient("A1^^^&1.1.1&ISO", "Smith", "John", "M", new DateTime(1980, 1, 2))));

                XElement sent = pix.Received.Single();
                Assert.Equal("PRPA_IN201301UV02", (string)sent.Element(V + "interactionId").Attribute("extension"));
                XElement patient = sent.Descendants(V + "patient").Single(), person = patient.Element(V + "patientPerson");
                Assert.Equal(new[] { "1.1.1", "A1" }, new[] { (string)patient.Element(V + "id").Attribute("root"), (string)patient.Element(V + "id").Attribute("extension") });
                Assert.Equal(new[] { "Smith", "John" }, new[] { (string)person.Element(V + "name").Element(V + "family"), (string)person.Element(V + "name").Element(V + "given") });
                Assert.Equal("M", (string)person.Element(V + "administrativeGenderCode").Attribute("code"));
                Assert.Equal("19800102", (string)person.Element(V + "birthTime").Attribute("value"));
                Assert.Equal("1 Main Street", (string)person.Element(V + "addr").Element(V + "streetAddressLine"));
            }
        }

        // Two domains' identifiers of one person (same demographics), and another person: the query for the first domain's
        // id, wanting the second domain, brings back that person's id there.
        [Fact]
        public void QueryReturnsTheIdentifierFedInTheOtherDomain()
        {
            using (var pix = new PixManagerStandIn(SecurityTests.FreePort()))
            {
                var domain = new XdsDomain { PixManager = new WebServiceEndpoint(pix.Url) };
                var dob = new DateTime(1970, 5, 6);
                Send(domain, PixPatientFeed.PatientAdd(Patient("A1^^^&1.1.1&ISO", "Doe", "Jane", "F", dob)));
                Send(domain, PixPatientFeed.PatientAdd(Patient("C9^^^&2.2.2&ISO", "Roe", "Richard", "M", dob)));
                Send(domain, PixPatientFeed.PatientAdd(Patient("B7^^^&2.2.2&ISO", "Doe", "Jane", "F", dob)));
                PixQuery.FacilityName = "1.9.1";
                PixQuery.ReceivingApplicationName = "1.9.2";

                var result = PixQuery.ExtractQueryResult(Send(domain, QueryIn(new XdsPatient { CompositeId = "A1^^^&1.1.1&ISO" }, "2.2.2")), new[] { "2.2.2" }, new List<string> { "2.2.2" });

                Assert.Equal("B7^^^&2.2.2&ISO", result.Single().CompositeId);
                XElement query = pix.Received.Last();
                Assert.Equal("PRPA_IN201309UV02", (string)query.Element(V + "interactionId").Attribute("extension"));
                Assert.Equal("1.9.1", (string)query.Element(V + "sender").Element(V + "device").Element(V + "id").Attribute("root"));
                Assert.Equal("1.9.2", (string)query.Element(V + "receiver").Element(V + "device").Element(V + "id").Attribute("root"));
                Assert.InRange(DateTime.ParseExact((string)query.Element(V + "creationTime").Attribute("value"), "yyyyMMddHHmmss", null), DateTime.Now.AddMinutes(-1), DateTime.Now);
            }
        }

        [Fact]
        public void QueryForAnUnknownIdentifierFindsNothing()
        {
            using (var pix = new PixManagerStandIn(SecurityTests.FreePort()))
            {
                var domain = new XdsDomain { PixManager = new WebServiceEndpoint(pix.Url) };
                Send(domain, PixPatientFeed.PatientAdd(Patient("A1^^^&1.1.1&ISO", "Doe", "Jane", "F", null)));

                var response = Send(domain, QueryIn(new XdsPatient { CompositeId = "X5^^^&1.1.1&ISO" }, "2.2.2"));

                Assert.Empty(PixQuery.ExtractQueryResult(response, new[] { "2.2.2" }, new List<string> { "2.2.2" }));
            }
        }

        // The raw query: the query parameters, serialized
        [Fact]
        public void RawQueryHoldsThePatientIdentifierAndTheWantedDomains()
        {
            var current = new XdsPatient { CompositeId = "A1^^^&1.1.1&ISO", ID_Root_Name = "HOSP" };

            byte[] raw = PixQuery.GetRawQuery(new XdsDomain(), new[] { "2.2.2", "3.3.3" }, current);

            var query = (PRPA_MT201307UV02QueryByParameter)new BinaryFormatter().Deserialize(new MemoryStream(raw));
            II id = query.parameterList.patientIdentifier.Single().value.Single();
            Assert.Equal(new[] { "1.1.1", "A1", "HOSP" }, new[] { id.root, id.extension, id.assigningAuthorityName });
            Assert.Equal(new[] { "2.2.2", "3.3.3" }, query.parameterList.dataSource.Select(d => d.value.Single().root));
            Assert.Equal("new", query.statusCode.code);
        }

        // A cross-reference put in the cache answers GetID both ways without asking the PIX manager; an id already in the
        // wanted domain comes back as it is.
        [Fact]
        public void CacheAnswersGetIdBothWays()
        {
            var domain = new XdsDomain { PixManager = new WebServiceEndpoint("http://127.0.0.1:1/pixmanager") };
            PixQuery.AddCache("1.7.1", "A1", "2.7.2", "B7");

            Assert.Equal("B7^^^&2.7.2&ISO", PixQuery.GetID(domain, "2.7.2", "A1^^^&1.7.1&ISO"));
            Assert.Equal("A1^^^&1.7.1&ISO", PixQuery.GetID(domain, "1.7.1", "B7^^^&2.7.2&ISO"));
            Assert.Equal("Q3^^^&3.7.3&ISO", PixQuery.GetID(domain, "3.7.3", "Q3^^^&3.7.3&ISO"));

            // the patient asked about keeps its own id
            var patient = new XdsPatient { CompositeId = "A1^^^&1.7.1&ISO" };
            Assert.Equal("B7^^^&2.7.2&ISO", patient.WithRoot("2.7.2", domain));
            Assert.Equal("A1^^^&1.7.1&ISO", patient.CompositeId);
        }

        [Fact]
        public void QueryAndFeedStopAtThePixLicenceCheck()
        {
            var domain = new XdsDomain { PixManager = new WebServiceEndpoint("http://127.0.0.1:1/pixmanager") };

            Assert.Equal("Pix Client Operations are not Licensed", Assert.Throws<Exception>(() => PixQuery.GetID(domain, "2.8.2", "A1^^^&1.8.1&ISO")).Message);
            Assert.Equal("Pix Client Operations are not Licensed", Assert.Throws<Exception>(() => PixPatientFeed.SendPatientAdd(domain, Patient("A1^^^&1.8.1&ISO", "Doe", "Jane", "F", null))).Message);
        }
    }
}
