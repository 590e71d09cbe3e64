/*
 * Converts a caller-built notification into a Notify transaction for a given domain.
 * XdsNotifyRequest holds the subscription id, topic and optional producer reference, and
 * DSUBNotificationMessage carries the documents, folder or submission set to send.
 * ToNotifyTransaction checks the payload the chosen topic needs and builds a SubmitObjectsRequest
 * from it. It also sets the subscription address, topic type and producer reference. Any failed
 * check throws, so no partial Notify is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Authentication;
namespace XdsObjects.Dsub
{
    public class XdsNotifyRequest
    {
        /// <summary>
        /// Address of Nofitication request which will be end point address of Web Service
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// An OID Which has been created from  Service Manager on the base of Patient and Parent OID
        /// </summary>
        public string SubscriptionId { get; set; }

        /// <summary>
        /// See QueryType Enumeration for Details
        /// </summary>
        public QueryType Topic { get; set; }

        /// <summary>
        /// Url that has been provided to SM during subscription via XdsSubscribeRequest. For best practice use any value 
        /// </summary>
        public string ProducerReference { get; set; }

        /// <summary>
        /// This object will be used to carry Documents/Submission Set/Folder to be notified
        /// </summary>
        public DSUBNotificationMessage Message { get; set; }

        /// <summary>
        /// With these defaults, a new request passes the folder and submission-set null checks. Its
        /// document list is empty, so the default full-document topic throws on conversion until
        /// documents are added.
        /// </summary>
        public XdsNotifyRequest()
        {
            Topic = QueryType.SubsriptionFullDocument;
            Message = new DSUBNotificationMessage();

        }

        /// <summary>
        /// Requires SubscriptionId to be set. The domain supplies the recipient endpoint and is
        /// passed on to each payload conversion.
        /// </summary>
        internal Notify ToNotifyTransaction(XdsDomain domain)
        {
            if (string.IsNullOrEmpty(SubscriptionId))
                throw new Exception("SubscriptionId cannot be null");
            Notify notify = new Notify();
            // The producer reference is only overwritten when given; otherwise Notify keeps
            // whatever value it starts with.
            if (!string.IsNullOrEmpty(ProducerReference))
                notify.NotificationMessage.ProducerReference.Address = ProducerReference;
            string uri = domain.NotificationRecipientEndpoint.Uri != null ? domain.NotificationRecipientEndpoint.Uri.ToString() : null;
            // The subscription address is the recipient endpoint URI joined to the id with a
            // slash, e.g. endpoint "U" and id "S" give "U/S". A null URI concatenates as empty,
            // giving "/S".
            notify.NotificationMessage.SubscriptionReference.Address = uri + "/" + SubscriptionId;
            // The topic type is derived by XdsQueryRequest.ToTopicType, so the Notify topic and
            // the payload chosen below both follow the same Topic value.
            notify.NotificationMessage.Topic.Type = XdsQueryRequest.ToTopicType(Topic);
            switch (Topic)
            {
                case QueryType.SubsriptionFullDocument:
                case QueryType.Patient_Independent_SubscriptionFullDocument:
                    // Both full-document topics need at least one document. Each one is converted
                    // with ToExtrinsicObject(false, domain).
                    if (Message.DocumentsToNotify == null || Message.DocumentsToNotify.Count == 0)
                        throw new Exception("At least one XdsDocument must be provided for Full Document Entry Notification");
                    var submitObjectsRequest1 = new SubmitObjectsRequest();
                    foreach (var document in Message.DocumentsToNotify)
                    {
                        submitObjectsRequest1.RegistryObjectList.ExtrinsicObjects.Add(document.ToExtrinsicObject(false, domain));
                    }
                    // Empties ObjectRefs so the full-document payload carries only the extrinsic
                    // objects added above.
                    submitObjectsRequest1.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = submitObjectsRequest1;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;
                case QueryType.SubscriptionMinimalDocument:
                case QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    // Minimal notifications send only document references, one ObjectRef per
                    // document UniqueID, instead of full metadata.
                    if (Message.DocumentsToNotify == null || Message.DocumentsToNotify.Count == 0)
                        throw new Exception("At least 1 XdsDocument must be provided for Minimal Document Entry Notification");
                    var submitObjectsReq11 = new SubmitObjectsRequest();
                    foreach (var document in Message.DocumentsToNotify)
                    {
                        // Only the patient-bound minimal topic rejects an empty UniqueID. The
                        // patient-independent topic adds the reference unchecked.
                        if (Topic != QueryType.SubscriptionMinimalDocument)
                            submitObjectsReq11.RegistryObjectList.ObjectRefs.Add(new ObjectRef(document.UniqueID));
                        else
                        {
                            if (string.IsNullOrEmpty(document.UniqueID))
                                throw new Exception("DocumentUniqueId cannot be null for Minimal Document Entry Notification");
                            submitObjectsReq11.RegistryObjectList.ObjectRefs.Add(new ObjectRef(document.UniqueID));
                        }
                    }
                    notify.NotificationMessage.Message.SubmitObjectsRequest = submitObjectsReq11;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;
                case QueryType.SubsriptionFolder:
                    if (Message.ForderToNotify == null)
                        throw new Exception("ForderToNotify cannot be null for Folder Notification");
                    // A folder needs either PatientInfo or a PatientID. When only the id is
                    // present, PatientInfo is filled in on the caller's folder object itself, so
                    // the change persists after the call.
                    if (Message.ForderToNotify.PatientInfo == null && string.IsNullOrEmpty(Message.ForderToNotify.PatientID))
                        throw new Exception("ForderToNotify cannot be null for Folder Notification");
                    if (Message.ForderToNotify.PatientInfo == null)
                    {
                        XdsPatient patient1 = new XdsPatient { CompositeId = Message.ForderToNotify.PatientID };
                        Message.ForderToNotify.PatientInfo = patient1;
                    }
                    var submitObjReq = new SubmitObjectsRequest();
                    var regPack1 = Message.ForderToNotify.ToRegistryPackage(domain);
                    submitObjReq.RegistryObjectList.RegistryPackages.Add(regPack1);
                    // Clears ObjectRefs so the folder payload holds only its registry package.
                    submitObjReq.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = submitObjReq;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;
                case QueryType.SubscriptionSubmissionSet:
                case QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    if (Message.SubmissionSetToNotify == null)
                        throw new Exception("SubmissionSetToNotify cannot be null for SubmissionSet Notification");
                    // The PatientID is required only for the patient-bound topic, yet it is still
                    // passed to ToRegistryPackage for the patient-independent one, where it may be
                    // empty.
                    if (Topic == QueryType.SubscriptionSubmissionSet && string.IsNullOrEmpty(Message.SubmissionSetToNotify.PatientID))
                        throw new Exception("SubmissionSet.PatientID cannot be null for SubmissionSet Notification");
                    var submitObjReq1 = new SubmitObjectsRequest();
                        var regPack = Message.SubmissionSetToNotify.ToRegistryPackage(Message.SubmissionSetToNotify.PatientID, domain, true);
                   submitObjReq1.RegistryObjectList.RegistryPackages.Add(regPack);
                    submitObjReq1.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = submitObjReq1;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;
                default:
                        
                    break;
            }
            return notify;
        }
    }

    /// <summary>
    /// Holds the payload for each notification kind. Only the member matching the request's Topic
    /// is read during conversion.
    /// </summary>
    public class DSUBNotificationMessage
    {
        private List<XdsDocument> docs;
        private XdsFolder folder;
        private XdsSubmissionSet submissionSet;
        /// <summary>
        /// List of Documents to notify in case of Full document/Minimal Document notification
        /// </summary>
        public List<XdsDocument> DocumentsToNotify { get { return docs; } set { docs = value; } }
        /// <summary>
        /// Fodler to notify in case of Folder Notification
        /// </summary>
        public XdsFolder ForderToNotify
        {

            get { return folder; }
            set
            {
                folder = value;
            }
        }
        /// <summary>
        /// Submission Set to notify in case of Submission Set Notification
        /// </summary>
        public XdsSubmissionSet SubmissionSetToNotify
        { get { return submissionSet; } set { submissionSet = value; } }

        /// <summary>
        /// Starts every member non-null: an empty document list, a blank folder and a blank
        /// submission set.
        /// </summary>
        public DSUBNotificationMessage()
        {
            DocumentsToNotify = new List<XdsDocument>();
            ForderToNotify = new XdsFolder();
            SubmissionSetToNotify = new XdsSubmissionSet();
        }
    }
}
