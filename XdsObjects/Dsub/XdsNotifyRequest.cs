/*
 * Builds the Notify message for a DSUB notification from a subscription id, a topic and a
 * DSUBNotificationMessage payload. Callers set the properties, then an internal caller passes an
 * XdsDomain to ToNotify. ToNotify checks the subscription id, fills in the producer and
 * subscription addresses and the topic, and converts the part of the payload that matches the
 * topic into a SubmitObjectsRequest. Full-document topics send complete document entries,
 * minimal-document topics send only references built from unique ids, and folder and
 * submission-set topics send one registry package. Invalid input is reported as a plain Exception.
 */
namespace XdsObjects.Dsub
{
    using Enums;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using XML_InnerObjects;

    public class XdsNotifyRequest
    {
        private string address;
        private string subId;
        private QueryType topic;
        private string producerReference;
        private DSUBNotificationMessage message;

        public XdsNotifyRequest()
        {
            // Defaults to the full-document topic, so a request left at its defaults needs at
            // least one document in Message before ToNotify can succeed.
            this.Topic = QueryType.SubsriptionFullDocument;
            this.Message = new DSUBNotificationMessage();
        }

        internal Notify ToNotify(XdsDomain domain)
        {
            // Checked before any other work, because the id becomes the last segment of the
            // subscription reference address built below.
            if (string.IsNullOrEmpty(this.SubscriptionId))
            {
                throw new Exception("SubscriptionId cannot be null");
            }

            Notify notify = new Notify();
            // The producer reference is optional; when it is empty, the address on the new Notify
            // keeps its initial value.
            if (!string.IsNullOrEmpty(this.ProducerReference))
            {
                notify.NotificationMessage.ProducerReference.Address = this.ProducerReference;
            }

            string relative = null;
            if (domain.NotificationRecipientEndpoint.Uri != null)
            {
                relative = domain.NotificationRecipientEndpoint.Uri.ToString();
            }
            notify.NotificationMessage.SubscriptionReference.Address = relative + "/" + this.SubscriptionId;
            // The topic string is derived from Topic by
            // XdsQueryRequest.PatientIndependentQueryStringForQueryType.
            notify.NotificationMessage.Topic.Type = XdsQueryRequest.PatientIndependentQueryStringForQueryType(this.Topic);

            switch (this.Topic)
            {
                case QueryType.SubsriptionFullDocument:
                case QueryType.Patient_Independent_SubscriptionFullDocument:
                    // Null and empty lists are checked separately but are rejected with the same
                    // message.
                    if (this.Message.DocumentsToNotify == null)
                    {
                        throw new Exception("At least one XdsDocument must be provided for Full Document Entry Notification");
                    }
                    if (this.Message.DocumentsToNotify.Count == 0)
                    {
                        throw new Exception("At least one XdsDocument must be provided for Full Document Entry Notification");
                    }

                    SubmitObjectsRequest request = new SubmitObjectsRequest();
                    using (List<XdsDocument>.Enumerator enumerator = this.Message.DocumentsToNotify.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            XdsDocument current = enumerator.Current;
                            request.RegistryObjectList.ExtrinsicObjects.Add(current.documentEntryFor(current.PatientInfo, false, domain));
                        }
                    }

                    // Clearing ObjectRefs leaves the extrinsic objects as the only registry
                    // content of a full-document notification.
                    request.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = request;
                    // Only the SubmitObjectsRequest form of the message is sent, so every topic
                    // handled here clears the retrieve form.
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;

                case QueryType.SubscriptionMinimalDocument:
                case QueryType.Patient_Independent_SubscriptionMinimalDocument:
                    if (this.Message.DocumentsToNotify == null)
                    {
                        throw new Exception("At least 1 XdsDocument must be provided for Minimal Document Entry Notification");
                    }
                    // A non-empty list enters this block and breaks out of the switch; an empty
                    // list skips the block and reaches the throw after it.
                    if (this.Message.DocumentsToNotify.Count != 0)
                    {
                        SubmitObjectsRequest request2 = new SubmitObjectsRequest();
                        using (List<XdsDocument>.Enumerator enumerator4 = this.Message.DocumentsToNotify.GetEnumerator())
                        {
                            while (enumerator4.MoveNext())
                            {
                                XdsDocument current3 = enumerator4.Current;
                                // Minimal notifications carry references only, so each document
                                // needs a UniqueID. The first document without one aborts the
                                // whole conversion.
                                if (string.IsNullOrEmpty(current3.UniqueID))
                                {
                                    throw new Exception("DocumentUniqueId cannot be null for Minimal Document Entry Notification");
                                }
                                request2.RegistryObjectList.ObjectRefs.Add(new ObjectRef(current3.UniqueID));
                            }
                        }

                        notify.NotificationMessage.Message.SubmitObjectsRequest = request2;
                        notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                        break;
                    }
                    throw new Exception("At least 1 XdsDocument must be provided for Minimal Document Entry Notification");

                // Only the patient-specific folder topic is handled here; any QueryType not listed
                // in this switch reaches the default branch.
                case QueryType.SubsriptionFolder:
                    if (this.Message.ForderToNotify == null)
                    {
                        throw new Exception("ForderToNotify cannot be null for Folder Notification");
                    }
                    // A folder without PatientInfo falls back to its PatientID, and a folder that
                    // has neither is rejected.
                    if (this.Message.ForderToNotify.PatientInfo == null)
                    {
                        if (string.IsNullOrEmpty(this.Message.ForderToNotify.PatientID))
                        {
                            throw new Exception("ForderToNotify cannot be null for Folder Notification");
                        }

                        // The new patient is written back onto the caller's folder, so the folder
                        // still holds this PatientInfo after ToNotify returns.
                        XdsPatient patient = new XdsPatient {
                            CompositeId = this.Message.ForderToNotify.PatientID
                        };
                        this.Message.ForderToNotify.PatientInfo = patient;
                    }

                    SubmitObjectsRequest request3 = new SubmitObjectsRequest();
                    RegistryPackage item = this.Message.ForderToNotify.ToRegistryPackageObject(this.Message.ForderToNotify.PatientInfo, domain);
                    request3.RegistryObjectList.RegistryPackages.Add(item);
                    request3.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = request3;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;

                case QueryType.SubscriptionSubmissionSet:
                case QueryType.Patient_Independent_SubscriptionSubmissionSet:
                    if (this.Message.SubmissionSetToNotify == null)
                    {
                        throw new Exception("SubmissionSetToNotify cannot be null for SubmissionSet Notification");
                    }
                    // Only the patient-specific submission-set topic requires a PatientID; the
                    // patient-independent topic passes the id through even when it is empty.
                    if (this.Topic == QueryType.SubscriptionSubmissionSet && string.IsNullOrEmpty(this.Message.SubmissionSetToNotify.PatientID))
                    {
                        throw new Exception("SubmissionSet.PatientID cannot be null for SubmissionSet Notification");
                    }

                    SubmitObjectsRequest request4 = new SubmitObjectsRequest();
                    // Unlike the folder case, the submission set is converted from its PatientID
                    // string rather than from an XdsPatient.
                    RegistryPackage package2 = this.Message.SubmissionSetToNotify.ToRegistryPackage(this.Message.SubmissionSetToNotify.PatientID, domain, true);
                    request4.RegistryObjectList.RegistryPackages.Add(package2);
                    request4.RegistryObjectList.ObjectRefs.Clear();
                    notify.NotificationMessage.Message.SubmitObjectsRequest = request4;
                    notify.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
                    break;

                // Any other topic returns the Notify with its addresses and topic set and its
                // message body left as the new Notify created it.
                default:
                    break;
            }
            return notify;
        }

        public string Address
        {
            get
            {

                return this.address;
            }
            set
            {

                this.address = value;
            }
        }

        public string SubscriptionId
        {
            get
            {

                return this.subId;
            }
            set
            {

                this.subId = value;
            }
        }

        public QueryType Topic
        {
            get
            {

                return this.topic;
            }
            set
            {

                this.topic = value;
            }
        }

        public string ProducerReference
        {
            get
            {

                return this.producerReference;
            }
            set
            {

                this.producerReference = value;
            }
        }

        public DSUBNotificationMessage Message
        {
            get
            {

                return this.message;
            }
            set
            {

                this.message = value;
            }
        }
    }
}
