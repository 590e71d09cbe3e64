/*
 * Models a WS-Notification Notify message for XmlSerializer and converts it into an
 * XdsNotifyRequest. Notify holds one NotificationMessage, which carries the subscription and
 * producer references, the topic, and a payload that is either a SubmitObjectsRequest or a
 * RetrieveDocumentSetRequest. The constructors build the whole object graph up front, so a new
 * Notify can be filled in without null checks. ToXdsNotifyRequest reads the two addresses and the
 * topic, then uses the topic to choose which part of the payload to read.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.Dsub;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// Makes WCF use XmlSerializer for this type, so the Xml* attributes here shape the message
    /// body.
    /// </summary>
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class Notify
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        private NotificationMessage notificationMessage;
        public NotificationMessage NotificationMessage { get { return notificationMessage; } set { notificationMessage = value; } }

        public Notify()
        {
            this.xmlns = new XmlSerializerNamespaces();

            this.xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            NotificationMessage = new NotificationMessage();
        }

        public XdsNotifyRequest ToXdsNotifyRequest()
        {
            XdsNotifyRequest xdsNotifyRequest = new XdsNotifyRequest();
            xdsNotifyRequest.Address = NotificationMessage.SubscriptionReference.Address;
            xdsNotifyRequest.ProducerReference = NotificationMessage.ProducerReference.Address;
            xdsNotifyRequest.SubscriptionId = xdsNotifyRequest.Address.Substring(xdsNotifyRequest.Address.LastIndexOf("/") + 1, xdsNotifyRequest.Address.Length - xdsNotifyRequest.Address.LastIndexOf("/") - 1);
            // The parsed topic selects the payload branch in the switch below.
            xdsNotifyRequest.Topic = XdsQueryRequest.GetTopicFromString(this.NotificationMessage.Topic.Type);
            xdsNotifyRequest.Message = new DSUBNotificationMessage();

            // Full-document topics read ExtrinsicObjects from the SubmitObjectsRequest. Minimal
            // topics read only identifiers from the RetrieveDocumentSetRequest. Folder and
            // submission-set topics build from the first RegistryPackage plus all Classifications.
            // A topic with no case leaves Message as a new, empty DSUBNotificationMessage.
            switch (xdsNotifyRequest.Topic)
            {
                case QueryType.SubsriptionFullDocument:
                case QueryType.Patient_Independent_SubscriptionFullDocument:
                    {
                        foreach (var item in NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.ExtrinsicObjects)
                        {
                            xdsNotifyRequest.Message.DocumentsToNotify.Add(new XdsDocument(item));
                        }
                    }
                    break;
                case QueryType.SubscriptionMinimalDocument:
                case QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    {
                        // Minimal notifications carry only three identifiers per document, so
                        // every other XdsDocument member keeps what the parameterless constructor
                        // sets.
                        foreach (var item in NotificationMessage.Message.RetrieveDocumentSetRequest.documentRequests)
                        {
                            XdsDocument xdsDocument = new XdsDocument();
                            xdsDocument.HomeCommunityID = item.HomeCommunityID;
                            xdsDocument.RepositoryUniqueId = item.RepositoryUniqueID;
                            xdsDocument.UniqueID = item.DocumentUniqueID;
                            xdsNotifyRequest.Message.DocumentsToNotify.Add(xdsDocument);

                        }
                    }
                    break;
                case QueryType.SubsriptionFolder:
                    {
                        // Only RegistryPackages[0] is used. An empty list makes the indexer throw
                        // ArgumentOutOfRangeException, and any further packages are ignored. The
                        // whole Classifications list is passed along.
                        XdsFolder xdsFolder = new XdsFolder(NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0], NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                        xdsNotifyRequest.Message.ForderToNotify = xdsFolder;
                    }
                    break;
                case QueryType.SubscriptionSubmissionSet:
                case QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    {
                        XdsSubmissionSet xdsSubmissionSet = new XdsSubmissionSet(NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0], NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                        xdsNotifyRequest.Message.SubmissionSetToNotify = xdsSubmissionSet;
                    }
                    break;
            }
            return xdsNotifyRequest;
        }
    }

    public class NotificationMessage
    {
        private SubscriptionReference subscriptionReference;
        private Topic topic;
        private ProducerReference producerReference;
        private NotifyMessage message;
        public SubscriptionReference SubscriptionReference { get { return subscriptionReference; } set { subscriptionReference = value; } }
        public Topic Topic { get { return topic; } set { topic = value; } }
        public ProducerReference ProducerReference { get { return producerReference; } set { producerReference = value; } }
        public NotifyMessage Message { get { return message; } set { message = value; } }

        public NotificationMessage()
        {
            this.SubscriptionReference = new SubscriptionReference();
            this.Topic = new Topic(); ;
            this.ProducerReference = new ProducerReference();
            Message = new NotifyMessage();
        }
    }

    /// <summary>
    /// Holds the producer's endpoint address, written as an Address element in the WS-Addressing
    /// namespace.
    /// </summary>
    public class ProducerReference
    {
        private string address;
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address { get { return address; } set { address = value; } }
    }

    /// <summary>
    /// Serialized under the element name Message. Both payload children are created non-null, so
    /// both are written unless one is set to null.
    /// </summary>
    [XmlType(TypeName = "Message")]
    public class NotifyMessage
    {
        private SubmitObjectsRequest submitObjectsRequest;
        private RetrieveDocumentSetRequest retrieveDocumentSetRequest;
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
        public SubmitObjectsRequest SubmitObjectsRequest { get { return submitObjectsRequest; } set { submitObjectsRequest = value; } }
        [XmlElement(Namespace = "urn:ihe:iti:xds-b:2007")]
        public RetrieveDocumentSetRequest RetrieveDocumentSetRequest { get { return retrieveDocumentSetRequest; } set { retrieveDocumentSetRequest = value; } }

        public NotifyMessage()
        {
            this.SubmitObjectsRequest = new SubmitObjectsRequest();
            this.RetrieveDocumentSetRequest = new RetrieveDocumentSetRequest();
        }
    }

}
