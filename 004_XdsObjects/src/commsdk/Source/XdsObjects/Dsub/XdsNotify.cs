/*
 * Converts a notification request into the schema Notify message sent to a consumer. It rejects an
 * empty SubscriptionId, builds the subscription reference from the domain's notification recipient
 * endpoint plus that id, and sets the topic path. The body depends on Topic: full-document topics
 * carry converted extrinsic objects, minimal-document topics carry only object references by
 * unique id, and folder and submission set topics carry one registry package. Every filled branch
 * nulls RetrieveDocumentSetRequest, and missing required input throws.
 */
using System;

using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
	public class XdsNotifyRequest
	{
		private string _address;
		/// <summary>
		/// Consumer Reference Address
		/// Destination address of Notify Message
		/// </summary>
		public string Address { get { return _address; } set { _address = value; } }

		private string _id;
		/// <summary>
		/// Id for Notify Message
		/// </summary>
		public string SubscriptionId { get { return _id; } set { _id = value; } }

		private Enums.QueryType _queryType;
		/// <summary>
		/// Type of Notification Topic
		/// </summary>
		public Enums.QueryType Topic { get { return _queryType; } set { _queryType = value; } }
		
		private string _PRAddress;
		/// <summary>
		/// Producer Reference Address
		/// </summary>
		public string ProducerReference { get { return _PRAddress; } set { _PRAddress = value; } }

		private NotificationMessage _message;
		/// <summary>
		/// Notification Message
		/// </summary>
		public NotificationMessage Message { get { return _message; } set { _message = value; } }

		/// <summary>
		/// Defaults to the full-document topic with an empty message, so a caller only has to add
		/// documents and a SubscriptionId before converting.
		/// </summary>
		public XdsNotifyRequest()
		{
			Topic = Enums.QueryType.SubsriptionFullDocument;
			Message = new NotificationMessage();
		}

		
		internal Notify ConvertToSchemaObject(XdsDomain d)
		{
			// The id becomes the last segment of the subscription reference address, so an empty
			// id is rejected before anything is built.
			if (string.IsNullOrEmpty(SubscriptionId))
				throw new Exception("SubscriptionId cannot be null");

			Notify n = new Notify();

			// ProducerReference is optional; when it is empty the producer address is left as the
			// Notify constructor set it.
			if (!string.IsNullOrEmpty(ProducerReference))
				n.NotificationMessage.ProducerReference.Address = ProducerReference;

			// The address is the endpoint URI text, then "/", then the id.
			n.NotificationMessage.SubscriptionReference.Address = d.NotificationRecipientEndpoint.Uri.ToString() + "/" + SubscriptionId;
			// Uses the same topic path mapping as subscriptions, so a notification topic matches
			// the subscribed topic.
			n.NotificationMessage.Topic.Type = XdsQueryRequest.GetPath(this.Topic);

			switch (Topic)
			{
				case Enums.QueryType.SubsriptionFullDocument:
					if (Message.DocumentsToNotify != null && Message.DocumentsToNotify.Count > 0)
					{
						SubmitObjectsRequest md = new SubmitObjectsRequest();
						// Each document is converted with its own PatientInfo.
						foreach (XdsDocument doc in Message.DocumentsToNotify)
							md.RegistryObjectList.ExtrinsicObjects.Add(doc.CreateSubmitNotificationObject(doc.PatientInfo, false, d));

						// Leaves a full-document message with extrinsic objects only and no object
						// references.
						md.RegistryObjectList.ObjectRefs.Clear();

						n.NotificationMessage.Message.SubmitObjectsRequest = md;
						n.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
					}
					else
						throw new Exception("At least 1 XdsDocument must be provided for Full Document Entry Notification");
					break;
				case Enums.QueryType.SubscriptionMinimalDocument:
					if (Message.DocumentsToNotify != null && Message.DocumentsToNotify.Count > 0)
					{
						SubmitObjectsRequest md = new SubmitObjectsRequest();
						foreach (XdsDocument doc in Message.DocumentsToNotify)
						{
							// Minimal notifications identify documents only by UniqueID; one
							// document without it aborts the whole conversion, even after earlier
							// documents were added.
							if (!string.IsNullOrEmpty(doc.UniqueID))
								md.RegistryObjectList.ObjectRefs.Add(new ObjectRef(doc.UniqueID));
							else
								throw new Exception("DocumentUniqueId cannot be null for Minimal Document Entry Notification");
                        }

						n.NotificationMessage.Message.SubmitObjectsRequest = md;
						n.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
					}
					else
						throw new Exception("At least 1 XdsDocument must be provided for Minimal Document Entry Notification");
					break;
				case Enums.QueryType.SubsriptionFolder:
					if (Message.ForderToNotify != null)
					{
						SubmitObjectsRequest fd = new SubmitObjectsRequest();
						// When the folder has only a PatientID, a patient is created from it and
						// stored back on the caller's folder, so this call changes the message it
						// reads.
						if (Message.ForderToNotify.PatientInfo == null)
						{
							if (string.IsNullOrEmpty(Message.ForderToNotify.PatientID))
								throw new Exception("ForderToNotify cannot be null for Folder Notification");
							Message.ForderToNotify.PatientInfo = new XdsPatient();
							Message.ForderToNotify.PatientInfo.CompositeId = Message.ForderToNotify.PatientID;
						}
						RegistryPackage rep = Message.ForderToNotify.CreateSubmitNotificationObject(Message.ForderToNotify.PatientInfo, d);
						fd.RegistryObjectList.RegistryPackages.Add(rep);
						fd.RegistryObjectList.ObjectRefs.Clear();

						n.NotificationMessage.Message.SubmitObjectsRequest = fd;
						n.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
					}
					else
						throw new Exception("ForderToNotify cannot be null for Folder Notification");
					break;
				case Enums.QueryType.SubscriptionSubmissionSet:
					if (Message.SubmissionSetToNotify != null)
					{
						// The submission set is converted from its PatientID string, so an empty
						// PatientID throws before any request is built.
						if (!string.IsNullOrEmpty(Message.SubmissionSetToNotify.PatientID))
						{
							SubmitObjectsRequest s = new SubmitObjectsRequest();
							RegistryPackage rep = Message.SubmissionSetToNotify.CreateSubmitNotificationObject(Message.SubmissionSetToNotify.PatientID, d, true);
							s.RegistryObjectList.RegistryPackages.Add(rep);
							s.RegistryObjectList.ObjectRefs.Clear();


							n.NotificationMessage.Message.SubmitObjectsRequest = s;
							n.NotificationMessage.Message.RetrieveDocumentSetRequest = null;
						}
						else
							throw new Exception("SubmissionSet.PatientID cannot be null for SubmissionSet Notification");
					}
					else
						throw new Exception("SubmissionSetToNotify cannot be null for SubmissionSet Notification");
					break;
			}

			return n;
		}
	}
}
