/*
 * Maps the WS-Notification Notify element and its nested NotificationMessage for XML
 * serialization, and turns it into an XdsNotifyRequest. The constructors build the whole chain
 * (Notify, NotificationMessage, its subscription, topic and producer references, and a message
 * holding both a SubmitObjectsRequest and a RetrieveDocumentSetRequest), so a default-built object
 * has no null links at those levels. ToXdsNotifyRequest copies the two addresses, derives the
 * subscription id and topic, and then uses the topic to choose which payload to read.
 */
using System.Xml.Serialization;
using XdsObjects.Dsub;

namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// This is the Notify Element from
    /// Document Metadata Notification
    /// </summary>
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    [System.ServiceModel.XmlSerializerFormat]
    public class Notify
    {
        private NotificationMessage _NotificationMessage;

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public NotificationMessage NotificationMessage
        {
            get { return _NotificationMessage; }
            set { _NotificationMessage = value; }
        }

        public Notify()
        {
            // Declares the wsnt prefix for the b-2 namespace so serialized output writes that
            // prefix on the Notify element and its children.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            NotificationMessage = new NotificationMessage();
        }

        public XdsNotifyRequest ToXdsNotifyRequest()
        {
            XdsNotifyRequest notifyRequest = new XdsNotifyRequest();
            // SubscriptionReference.Address must be non-null, because the next line calls
            // Substring on the copied value.
            notifyRequest.Address = NotificationMessage.SubscriptionReference.Address;
            notifyRequest.ProducerReference = NotificationMessage.ProducerReference.Address;
            notifyRequest.SubscriptionId = notifyRequest.Address.Substring(notifyRequest.Address.LastIndexOf("/") + 1, notifyRequest.Address.Length - notifyRequest.Address.LastIndexOf("/") - 1);
            notifyRequest.Topic = XdsQueryRequest.PatientIndependentQueryTypeForString(NotificationMessage.Topic.Type);            
            notifyRequest.Message = new XdsObjects.Dsub.DSUBNotificationMessage();
            // Topics not listed below leave Message as a new, empty DSUBNotificationMessage.
            switch (notifyRequest.Topic)
            {
                case XdsObjects.Enums.QueryType.SubsriptionFullDocument:
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionFullDocument:
                    // Full-document topics convert each ExtrinsicObject in the submitted registry
                    // object list into a full XdsDocument.
                    foreach (var doc in NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.ExtrinsicObjects)
                    {
                        notifyRequest.Message.DocumentsToNotify.Add(new XdsDocument(doc));
                    }
                    break;
                case XdsObjects.Enums.QueryType.SubscriptionMinimalDocument:
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    // Minimal-document topics have no metadata, so each document request gives
                    // only its home community, repository and document unique ids.
                    foreach (var docRequest in NotificationMessage.Message.RetrieveDocumentSetRequest.documentRequests)
                    {
                        XdsDocument doc = new XdsDocument();
                        doc.HomeCommunityID = docRequest.HomeCommunityID;
                        doc.RepositoryUniqueId = docRequest.RepositoryUniqueID;
                        doc.UniqueID = docRequest.DocumentUniqueID;
                        notifyRequest.Message.DocumentsToNotify.Add(doc);
                    }
                    break;
                case XdsObjects.Enums.QueryType.SubsriptionFolder:                    
                    // Needs at least one RegistryPackage; only the first is used, and it is passed
                    // together with the list's whole Classifications collection.
                    XdsFolder folder = new XdsFolder(NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0], NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                    notifyRequest.Message.ForderToNotify = folder;
                    break;
                case XdsObjects.Enums.QueryType.SubscriptionSubmissionSet:
                case XdsObjects.Enums.QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    // As with folders, needs at least one RegistryPackage and builds the
                    // submission set from the first one plus all classifications.
                    XdsSubmissionSet sset = new XdsSubmissionSet(NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0], NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                    notifyRequest.Message.SubmissionSetToNotify = sset;
                    break;
            }            
            return notifyRequest;
        }
    }

    public class NotificationMessage
    {
        private SubscriptionReference _SubscriptionReference;
        private Topic _Topic;
        private ProducerReference _ProducerReference;
        private NotifyMessage _Message;

        public SubscriptionReference SubscriptionReference
        {
            get { return _SubscriptionReference; }
            set { _SubscriptionReference = value; }
        }
        public Topic Topic
        {
            get { return _Topic; }
            set { _Topic = value; }
        }
        public ProducerReference ProducerReference
        {
            get { return _ProducerReference; }
            set { _ProducerReference = value; }
        }
        public NotifyMessage Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        /// <summary>
        /// Creates every part up front, so ToXdsNotifyRequest can navigate them on a default-built
        /// message.
        /// </summary>
        public NotificationMessage()
        {
            this.SubscriptionReference = new SubscriptionReference();
            this.Topic = new Topic();
            this.ProducerReference = new ProducerReference();
            Message = new NotifyMessage();
        }
    }

    public class ProducerReference
    {
        private string _Address;

        [System.Xml.Serialization.XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
    }

    /// <summary>
    /// The XML type is named Message while the C# class is NotifyMessage.
    /// </summary>
    [XmlType(TypeName = "Message")]
    public class NotifyMessage
    {
        private SubmitObjectsRequest _SubmitObjectsRequest;
        private RetrieveDocumentSetRequest _RetrieveDocumentSetRequest;

        [System.Xml.Serialization.XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
        public SubmitObjectsRequest SubmitObjectsRequest
        {
            get { return _SubmitObjectsRequest; }
            set { _SubmitObjectsRequest = value; }
        }

        [System.Xml.Serialization.XmlElement(Namespace = "urn:ihe:iti:xds-b:2007")]
        public RetrieveDocumentSetRequest RetrieveDocumentSetRequest
        {
            get { return _RetrieveDocumentSetRequest; }
            set { _RetrieveDocumentSetRequest = value; }
        }

        /// <summary>
        /// Both payloads are always allocated, whatever the topic; the topic decides which one
        /// ToXdsNotifyRequest reads.
        /// </summary>
        public NotifyMessage()
        {
            SubmitObjectsRequest = new SubmitObjectsRequest();
            RetrieveDocumentSetRequest = new RetrieveDocumentSetRequest();
        }
    }
}
