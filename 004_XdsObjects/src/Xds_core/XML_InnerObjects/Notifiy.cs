/*
 * Maps a WS-Notification Notify message into an XdsNotifyRequest. The constructor sets the wsnt
 * prefix and an empty NotificationMessage, so a new object can be filled and serialized.
 * ToXdsNotifyRequest copies the subscription and producer addresses and takes the subscription id
 * from the address. It then reads the payload according to the topic type.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.Enums;
using XdsObjects;
using XdsObjects.Dsub;

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class Notify
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        NotificationMessage notificationMessage;
        public NotificationMessage NotificationMessage
        {
            get { return notificationMessage; }
            set { notificationMessage = value; }
        }

        public Notify()
        {
            // Declaring the prefix here makes the serializer write elements in the b-2 namespace
            // with the wsnt prefix.
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            this.NotificationMessage = new NotificationMessage();
        }

        public XdsNotifyRequest ToXdsNotifyRequest()
        {
            XdsNotifyRequest res = new XdsNotifyRequest();
            res.Address = this.NotificationMessage.SubscriptionReference.Address;
            res.ProducerReference = this.NotificationMessage.ProducerReference.Address;
            res.SubscriptionId = res.Address.Substring(res.Address.LastIndexOf("/") + 1, res.Address.Length - res.Address.LastIndexOf("/") - 1);
            // The topic type decides below which part of the message payload is read.
            res.Topic = XdsQueryRequest.GetQueryTypeFromTopicType(this.NotificationMessage.Topic.Type);
            res.Message = new XdsObjects.Dsub.NotificationMessage();
            XdsObjects.Enums.QueryType topic = res.Topic;

            switch (topic) 
            {
                    case  QueryType.SubsriptionFullDocument:
                        // Full-document notifications carry each document as an extrinsic object
                        // in a submit request.
                        foreach (var item in this.NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.ExtrinsicObjects)
                        {
                            res.Message.DocumentsToNotify.Add(new XdsDocument((ExtrinsicObject)item));
                        }
                        break;
                
                    // Minimal notifications carry only a retrieve request, so each document gets
                    // just its community, repository and unique ids.
                    case  XdsObjects.Enums.QueryType.SubscriptionMinimalDocument:
                        foreach (var item in this.NotificationMessage.Message.RetrieveDocumentSetRequest.documentRequests)
                        {
                            XdsDocument xdocument = new XdsDocument();
                            xdocument.HomeCommunityID =item.HomeCommunityID;
                            xdocument.RepositoryUniqueId = item.RepositoryUniqueID;
                            xdocument.UniqueID = item.DocumentUniqueID;
                            res.Message.DocumentsToNotify.Add(xdocument);
                        } 
                        break;

                    case QueryType.SubsriptionFolder:
                        // Only the first registry package is turned into the folder; the whole
                        // classification list is passed along for it.
                        XdsObjects.XdsFolder fold = new XdsFolder((RegistryObject)this.NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0],
                            this.NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                        res.Message.ForderToNotify = fold;
                        break;

                    case QueryType.SubscriptionSubmissionSet:
                        XdsSubmissionSet ss = new XdsSubmissionSet((RegistryObject)this.NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.RegistryPackages[0],this.NotificationMessage.Message.SubmitObjectsRequest.RegistryObjectList.Classifications);
                        res.Message.SubmissionSetToNotify = ss;
                        break;

                    // For any other topic, res.Message stays as the newly created object, with
                    // nothing added to it.
                    default:
                        break;
            }
           
            return res;
        }
    }
}
