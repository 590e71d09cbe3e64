using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml.Linq;
using ValreTix.Security.Enums;
using XdsObjects;
using XdsObjects.Dsub;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using Xunit;
using static Tests.ServerTests;

namespace Tests
{
    /// <summary>
    /// Document subscription (DSUB): the XdsDomain client calls, after their licence check, against the
    /// library's registry server on 127.0.0.1 behind its licence check (ServerBehindTheGuard), whose DSUB
    /// handlers play the broker, recipient and pull point.
    /// </summary>
    public class DsubTests : IDisposable
    {
        const string SubscribeAction = "http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest";
        const string UnsubscribeAction = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest";
        const string NotifyAction = "http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify";
        const string CreatePullPointAction = "http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest";
        static readonly XNamespace Wsnt = "http://docs.oasis-open.org/wsn/b-2", Wsa = "http://www.w3.org/2005/08/addressing", Rim = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0", Lcm = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0";

        readonly string url = $"http://127.0.0.1:{SecurityTests.FreePort()}/dsub";
        readonly ServerBehindTheGuard server = new ServerBehindTheGuard(new XdsSoapServer());
        readonly XdsDomain domain;

        public DsubTests()
        {
            server.Listen(url, false);
            var endpoint = new WebServiceEndpoint(url, HttpProvider.WCF);
            domain = new XdsDomain { SubscriptionBrokerEndpoint = endpoint, NotificationRecipientEndpoint = endpoint, CreatePullPointRecipientEndpoint = endpoint };
        }

        public void Dispose() => server.UnListenAll();

        // the SOAP envelope the client sends for a message object
        static XElement Body<T>(T body, string action) =>
            XElement.Parse(Packaging.ToMessage(null, null, body, action, null).ToString()).Elements().Last().Elements().Single();

        static XdsSubscriptionRequest Subscription() => new XdsSubscriptionRequest
        {
            ConsumerReferenceAddress = "http://127.0.0.1:1/consumer",
            InitialTerminationTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc),
            Query = new XdsQueryRequest { QueryType = QueryType.SubsriptionFullDocument, PatientId = Patient, DocumentEntryStatus = AvailabilityStatusCode.Approved }
        };

        // XdsDomain.Subscribe after the check (WebServicesClient.Subscribe's send path)
        XdsSubscriptionResponse Subscribe(XdsSubscriptionRequest request)
        {
            var client = domain.SubscriptionBroker;
            Message message = Packaging.ToMessage(domain.SubscriptionBrokerEndpoint, client.Endpoint, request.toRaw(domain), SubscribeAction, domain);
            return XdsSubscriptionResponse.FromSchemaObject(Packaging.FromMessage<SubscribeResponse>(client.GetChannel().SubscriptionRequest(message), SubscribeAction, domain));
        }

        [Fact]
        public void SubscribeBringsTheRequestToTheBrokerAndItsReferenceBack()
        {
            XdsSubscriptionRequest received = null;
            var terminates = new DateTime(2030, 6, 7, 8, 9, 10, DateTimeKind.Utc);
            server.SubscriptionRequestReceived = (r, i) => { received = r; return new XdsSubscriptionResponse { Address = url + "/subscriptions/s-17", TerminationTime = terminates }; };

            var response = Subscribe(Subscription());

            Assert.Equal("http://127.0.0.1:1/consumer", received.ConsumerReferenceAddress);
            Assert.Equal(QueryType.SubsriptionFullDocument, received.Query.QueryType);
            Assert.Equal(Patient, received.Query.PatientId);
            Assert.Equal("http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple", received.TopicDialect);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), received.InitialTerminationTime.ToUniversalTime());
            Assert.Equal(url + "/subscriptions/s-17", response.Address);
            Assert.Equal("s-17", response.SubscriptionId);
            Assert.Equal(terminates, response.TerminationTime.ToUniversalTime());
        }

        [Fact]
        public void UnsubscribeReachesTheSubscriptionItNames()
        {
            XdsUnsubscriptionRequest received = null;
            server.UnsubscriptionRequestReceived = (r, i) => { received = r; return new XdsUnsubscriptionResponse { Status = RegistryResponseStatus.Success }; };
            var request = new XdsUnsubscriptionRequest { SubscriptionId = new Uri(url + "/subscriptions/s-17") };

            // XdsDomain.UnSubscribe after the check: the message goes to the subscription's address, via the broker's
            var client = domain.SubscriptionBroker;
            var raw = request.ToUnsubscribe(domain);
            Message message = Packaging.ToMessage(domain.SubscriptionBrokerEndpoint, client.Endpoint, raw, UnsubscribeAction, domain);
            client.Endpoint.Address = new EndpointAddress(raw.SubscriptionId, new AddressHeader[0]);
            client.Endpoint.Behaviors.Add(new ClientVia(domain.SubscriptionBrokerEndpoint.Uri));
            var response = Packaging.FromMessage<UnsubscribeResponse>(client.GetChannel().UnsubscriptionRequest(message), UnsubscribeAction, domain).ToXdsUnsubscriptionResponse();

            Assert.NotNull(response); // an UnsubscribeResponse carries nothing more
            Assert.Equal(request.SubscriptionId, received.SubscriptionId);
        }

        [Fact]
        public void NotifyBringsTheSubmissionSetsMetadataToTheRecipient()
        {
            XdsNotifyRequest received = null;
            var done = new ManualResetEventSlim();
            server.NotifyRequestReceived = (r, i) => { received = r; done.Set(); };
            var request = new XdsNotifyRequest { SubscriptionId = "s-17", Topic = QueryType.SubscriptionSubmissionSet, ProducerReference = "http://127.0.0.1:1/broker" };
            request.Message.SubmissionSetToNotify = Submission(new byte[] { 1 });
            request.Message.SubmissionSetToNotify.UniqueID = "1.2.3.9";

            // XdsDomain.Notify after the check (one way)
            var client = domain.NotificationRecipient;
            client.GetChannel().NotifyRequest(Packaging.ToMessage(domain.NotificationRecipientEndpoint, client.Endpoint, request.ToNotify(domain), NotifyAction, domain));

            Assert.True(done.Wait(10000));
            Assert.Equal("s-17", received.SubscriptionId);
            Assert.Equal("http://127.0.0.1:1/broker", received.ProducerReference);
            Assert.Equal(QueryType.SubscriptionSubmissionSet, received.Topic);
            Assert.Equal("1.2.3.9", received.Message.SubmissionSetToNotify.UniqueID);
            Assert.Equal("1.2.3", received.Message.SubmissionSetToNotify.SourceID);
            Assert.Equal(Patient, received.Message.SubmissionSetToNotify.PatientID);
        }

        [Fact]
        public void CreatePullPointBringsThePullPointsAddressBack()
        {
            XdsCreatePullPointRequest received = null;
            server.CreatePullPointRequestReceived = (r, i) => { received = r; return new XdsCreatePullPointResponse { Address = url + "/pullpoints/p-3" }; };

            // XdsDomain.CreatePullPoint after the check
            var client = domain.CreatePullPointRecipient;
            Message message = Packaging.ToMessage(domain.CreatePullPointRecipientEndpoint, client.Endpoint, new XdsCreatePullPointRequest().CreateMessage(domain), CreatePullPointAction, domain);
            var response = XdsCreatePullPointResponse.FromCreatePullPoint(Packaging.FromMessage<CreatePullPointResponse>(client.GetChannel().CreatePullPointRequest(message), CreatePullPointAction, domain));

            Assert.NotNull(received);
            Assert.Equal(url + "/pullpoints/p-3", response.Address);
        }

        [Fact]
        public void FullAndMinimalDocumentSubscriptionsStayApartAtTheBroker()
        {
            var received = new List<QueryType>();
            server.SubscriptionRequestReceived = (r, i) => { received.Add(r.Query.QueryType); return new XdsSubscriptionResponse { Address = url + "/s" }; };
            var types = new[] { QueryType.SubsriptionFullDocument, QueryType.SubscriptionMinimalDocument, QueryType.Patient_Independent_SubscriptionFullDocument, QueryType.Patient_Independent_SubscriptionMinimalDocument };
            foreach (QueryType type in types)
            {
                var request = Subscription();
                request.Query = new XdsQueryRequest { QueryType = type, PatientId = Patient };
                request.Query.DocumentEntryClassCodes.Add(new XdsCode("LOINC", "11488-4", "Consultation"));
                Subscribe(request);
            }
            Assert.Equal(types, received.ToArray());
        }

        [Fact]
        public void TheMessagesAreInTheWsBaseNotificationAndWsAddressingForm()
        {
            Message message = Packaging.ToMessage(null, null, Subscription().toRaw(domain), SubscribeAction, null);
            Assert.Equal(SubscribeAction, message.Headers.Action);
            XElement subscribe = Body(Subscription().toRaw(domain), SubscribeAction);
            Assert.Equal(Wsnt + "Subscribe", subscribe.Name);
            Assert.Equal("http://127.0.0.1:1/consumer", (string)subscribe.Element(Wsnt + "ConsumerReference").Element(Wsa + "Address"));
            XElement topic = subscribe.Element(Wsnt + "Filter").Element(Wsnt + "TopicExpression");
            Assert.Equal("http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple", (string)topic.Attribute("Dialect"));
            Assert.Equal("ihe:FullDocumentEntry", topic.Value);
            Assert.Equal("urn:uuid:aa2332d0-f8fe-11e0-be50-0800200c9a66", (string)subscribe.Element(Wsnt + "Filter").Element(Rim + "AdhocQuery").Attribute("id"));
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), ((DateTime)subscribe.Element(Wsnt + "InitialTerminationTime")).ToUniversalTime());

            XElement subscribed = Body(new XdsSubscriptionResponse { Address = "http://127.0.0.1:1/s-1", TerminationTime = new DateTime(2030, 1, 1) }.ConvertToSchemaObject(), SubscribeAction);
            Assert.Equal(Wsnt + "SubscribeResponse", subscribed.Name);
            Assert.Equal("http://127.0.0.1:1/s-1", (string)subscribed.Element(Wsnt + "SubscriptionReference").Element(Wsa + "Address"));
            Assert.Equal(new DateTime(2030, 1, 1), (DateTime)subscribed.Element(Wsnt + "TerminationTime"));

            // the subscription an Unsubscribe ends is named by the message's address (wsa:To), not in its body
            XElement unsubscribe = Body(new XdsUnsubscriptionRequest { SubscriptionId = new Uri("http://127.0.0.1:1/s-1") }.ToUnsubscribe(domain), UnsubscribeAction);
            Assert.Equal(Wsnt + "Unsubscribe", unsubscribe.Name);
            Assert.Empty(unsubscribe.Elements());
            Assert.Equal(Wsnt + "UnsubscribeResponse", Body(new XdsUnsubscriptionResponse().ConvertToSchemaObject(), UnsubscribeAction).Name);

            var notification = new XdsNotifyRequest { SubscriptionId = "s-1", Topic = QueryType.SubscriptionSubmissionSet, ProducerReference = "http://127.0.0.1:1/broker" };
            notification.Message.SubmissionSetToNotify = Submission(new byte[] { 1 });
            XElement notify = Body(notification.ToNotify(domain), NotifyAction);
            Assert.Equal(Wsnt + "Notify", notify.Name);
            XElement notificationMessage = notify.Element(Wsnt + "NotificationMessage");
            Assert.Equal(url + "/s-1", (string)notificationMessage.Element(Wsnt + "SubscriptionReference").Element(Wsa + "Address"));
            Assert.Equal("ihe:SubmissionSetMetadata", notificationMessage.Element(Wsnt + "Topic").Value);
            Assert.Equal("http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple", (string)notificationMessage.Element(Wsnt + "Topic").Attribute("Dialect"));
            Assert.Equal("http://127.0.0.1:1/broker", (string)notificationMessage.Element(Wsnt + "ProducerReference").Element(Wsa + "Address"));
            Assert.Single(notificationMessage.Element(Wsnt + "Message").Element(Lcm + "SubmitObjectsRequest").Element(Rim + "RegistryObjectList").Elements(Rim + "RegistryPackage"));
            // a patient-independent full-document notification carries its document entries too
            var independent = new XdsNotifyRequest { SubscriptionId = "s-2", Topic = QueryType.Patient_Independent_SubscriptionFullDocument };
            independent.Message.DocumentsToNotify.AddRange(Submission(new byte[] { 1 }).Documents);
            Assert.Single(Body(independent.ToNotify(domain), NotifyAction).Element(Wsnt + "NotificationMessage").Element(Wsnt + "Message").Element(Lcm + "SubmitObjectsRequest").Element(Rim + "RegistryObjectList").Elements(Rim + "ExtrinsicObject"));

            Assert.Equal(Wsnt + "CreatePullPoint", Body(new XdsCreatePullPointRequest().CreateMessage(domain), CreatePullPointAction).Name);
            XElement pullPoint = Body(new XdsCreatePullPointResponse { Address = "http://127.0.0.1:1/p-1" }.ToCreatePullPointResponse(), CreatePullPointAction);
            Assert.Equal(Wsnt + "CreatePullPointResponse", pullPoint.Name);
            Assert.Equal("http://127.0.0.1:1/p-1", (string)pullPoint.Element(Wsnt + "PullPoint").Element(Wsa + "Address"));
        }

        [Fact]
        public void SubscriptionsAndNotificationsTheCodeRefusesAndABrokerWithoutHandler()
        {
            var stored = Subscription();
            stored.Query.QueryType = QueryType.FindDocuments;
            Assert.StartsWith("Invalid Query type for subscription : FindDocuments", Assert.Throws<Exception>(() => stored.toRaw(domain)).Message);
            var independent = Subscription();
            independent.Query = new XdsQueryRequest { QueryType = QueryType.Patient_Independent_SubscriptionFullDocument };
            Assert.Throws<EntryPointNotFoundException>(() => independent.toRaw(domain));
            Assert.Equal("SubscriptionId cannot be null", Assert.Throws<Exception>(() => new XdsNotifyRequest().ToNotify(domain)).Message);

            // the broker's refusal (XdsSoapServer without a licence) does not travel in a SubscribeResponse: the reply names no subscription
            var broker = new XdsSoapServer();
            bool reached = false;
            broker.SubscriptionRequestReceived += (r, i) => { reached = true; return new XdsSubscriptionResponse(); };
            string brokerUrl = $"http://127.0.0.1:{SecurityTests.FreePort()}/broker";
            broker.Listen(brokerUrl);
            try
            {
                domain.SubscriptionBrokerEndpoint = new WebServiceEndpoint(brokerUrl, HttpProvider.WCF);
                var response = Subscribe(Subscription());
                Assert.Null(response.Address);
                Assert.Equal("Unknown", response.SubscriptionId);
                Assert.False(reached);
            }
            finally
            {
                broker.UnListenAll();
            }
        }

        [Fact]
        public void ThePublicDsubCallsStopAtTheLicenceGuard()
        {
            bool reached = false;
            server.SubscriptionRequestReceived = (r, i) => { reached = true; return new XdsSubscriptionResponse(); };
            server.UnsubscriptionRequestReceived = (r, i) => { reached = true; return new XdsUnsubscriptionResponse(); };
            server.NotifyRequestReceived = (r, i) => reached = true;
            server.CreatePullPointRequestReceived = (r, i) => { reached = true; return new XdsCreatePullPointResponse(); };
            var notification = new XdsNotifyRequest { SubscriptionId = "s-1", Topic = QueryType.SubscriptionSubmissionSet };
            notification.Message.SubmissionSetToNotify = Submission(new byte[] { 1 });

            foreach (Action call in new Action[] { () => domain.Subscribe(Subscription()), () => domain.UnSubscribe(new XdsUnsubscriptionRequest { SubscriptionId = new Uri(url + "/s-1") }),
                                                   () => domain.Notify(notification), () => domain.CreatePullPoint(new XdsCreatePullPointRequest()) })
                Assert.Equal("StoredQuery and Retrieve Client Operations are not Licensed", Assert.Throws<Exception>(call).Message);
            Assert.False(reached);
        }
    }
}
