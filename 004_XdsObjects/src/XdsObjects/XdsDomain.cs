/*
 * Holds the settings of one XDS domain, which are service endpoints, a repository map, audit
 * identity and behaviour flags, and runs that domain's operations. Each operation converts a
 * request object to its XML message, passing this domain for context. It sends the message through
 * a RegistryClient built from the matching endpoint and wraps the reply. Every client property
 * builds a new RegistryClient on each read, so endpoint changes apply to the next call. The
 * endpoint an operation needs must be set before that operation is called.
 */
using System;
using System.Collections.Generic;
using XdsObjects.Enums;
using System.Net;
using System.ServiceModel;
using System.Net.Security;
using XdsObjects.XML_InnerObjects;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using XdsObjects.Dsub;
using System.ServiceModel.Configuration;
using System.ServiceModel.Security;
//using XdsObjects.Audit;
using System.Net.Sockets;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace XdsObjects
{
	/// <summary>
	/// Defines one XDSB domain
	/// </summary>
	public class XdsDomain
	{
		/// <summary>
		/// Audit identity defaults to the host name, with the address set to the first resolved
		/// host address, or to the host name when the lookup returns none. TreatErrorsAsExceptions
		/// is copied from XdsGlobal here, so later changes to the global flag do not reach an
		/// existing domain.
		/// </summary>
		public XdsDomain()
		{
			AuditSourceID = Dns.GetHostName();
			// Dns.GetHostAddresses does a DNS lookup and throws SocketException if the host name
			// cannot be resolved, so construction can fail on a host without name resolution.
			IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
			AuditSourceAddress = addresses.Length > 0 ? addresses[0].ToString() : AuditSourceID;
			TreatErrorsAsExceptions = XdsGlobal.TreatErrorsAsExceptions;
			ValidateOnSending = true;
			AuditSchema = AuditSchemaType.RFC_3881;
		}

		private WebServiceEndpoint subscriptionBrokerEndpoint;
		public WebServiceEndpoint SubscriptionBrokerEndpoint 
		{ 
			get { return subscriptionBrokerEndpoint; }
			set { subscriptionBrokerEndpoint = value;  }
		}

		/// <summary>
		/// Each read returns a new client passing false as the second argument, the same as the
		/// Registry property does; only SubmissionRepository passes true.
		/// </summary>
		internal RegistryClient SubscriptionBroker
		{
			get { return new RegistryClient(SubscriptionBrokerEndpoint, false, this); }
		}


		private WebServiceEndpoint notificationRecipientEndpoint;
		public WebServiceEndpoint NotificationRecipientEndpoint
		{
			get { return notificationRecipientEndpoint; }
			set { notificationRecipientEndpoint = value; }
		}

		internal RegistryClient NotificationRecipient
		{
			get { return new RegistryClient(NotificationRecipientEndpoint, false, this); }
		}

		private WebServiceEndpoint createPullPointRecipientEndpoint;
		public WebServiceEndpoint CreatePullPointRecipientEndpoint
		{
			get { return createPullPointRecipientEndpoint; }
			set { createPullPointRecipientEndpoint = value; }
		}

		internal RegistryClient CreatePullPointRecipient
		{
			get { return new RegistryClient(CreatePullPointRecipientEndpoint, false, this); }
		}

		private WebServiceEndpoint destroyPullPointRecipientEndpoint;
		public WebServiceEndpoint DestroyPullPointRecipientEndpoint
		{
			get { return destroyPullPointRecipientEndpoint; }
			set { destroyPullPointRecipientEndpoint = value; }
		}

		internal RegistryClient DestroyPullPointRecipient
		{
			get { return new RegistryClient(DestroyPullPointRecipientEndpoint, false, this); }
		}


		/// <summary>
		/// The request is serialized with this domain's context, sent to the subscription broker,
		/// and the reply is turned back into an object by the static
		/// XdsSubscriptionResponse.FromXML.
		/// </summary>
		public XdsSubscriptionResponse Subscribe(XdsSubscriptionRequest Request)
		{
			Subscribe request = Request.ToXML(this);
			SubscribeResponse response = SubscriptionBroker.Subscribe(request);
		
			
			XdsSubscriptionResponse result = XdsSubscriptionResponse.FromXML(response);

			return result;
		}

		/// <summary>
		/// Same route as Subscribe, except the reply is converted by the response's own
		/// ToXdsUnsubscriptionResponse method.
		/// </summary>
		public XdsUnsubscriptionResponse UnSubscribe(XdsUnsubscriptionRequest Request)
		{
			Unsubscribe request = Request.ToXML(this);
			UnsubscribeResponse response = SubscriptionBroker.Unsubscribe(request);
			XdsUnsubscriptionResponse result = response.ToXdsUnsubscriptionResponse();

			return result;
		}

		/// <summary>
		/// Nothing is returned, so the caller gets no reply object from the notification recipient.
		/// </summary>
		public void Notify(XdsNotifyRequest Request)
		{
			Notify request = Request.ToXML(this);

			NotificationRecipient.Notify(request);
		
		}


		public XdsCreatePullPointResponse CreatePullPoint(XdsCreatePullPointRequest Request)
		{
			CreatePullPoint request = Request.ToXML(this);
			CreatePullPointResponse response = CreatePullPointRecipient.CreatePullPoint(request);	
			XdsCreatePullPointResponse result = XdsCreatePullPointResponse.FromXML(response);

			return result;
		}



		/// <summary>
		/// Maps repository unique IDs to repository endpoints; RetrieveDocumentSet looks up
		/// Requests[0].RepositoryUniqueID here when no home community is given.
		/// </summary>
		private Dictionary<string, WebServiceEndpoint> repositoryAddresses = new Dictionary<string, WebServiceEndpoint>();
		public Dictionary<string, WebServiceEndpoint> RepositoryAddresses
		{
			get { return repositoryAddresses; }
			set { repositoryAddresses = value; }
		}
		public enum AuditSchemaType { RFC_3881 = 0, DICOM };
		
		
		private AuditSchemaType auditSchema = AuditSchemaType.RFC_3881;
		public AuditSchemaType AuditSchema
		{
			get { return auditSchema; }
			set { auditSchema = value; }
		}

		private WebServiceEndpoint pixManager;
		/// <summary>
		/// "If true", XdsSubmissionSet.Patient.CompositeId is expected to have a root in XdsDomain.DomainId.RootID . Its PanID must then be registed at 'this' PixManager before submitting a submission set to Domain.ProvideAndRegisterDocumentSet or Domain.UpdateDocumentSet.
		/// </summary>
		public WebServiceEndpoint PixManager
		{ 
			get { return pixManager; }
			set { pixManager = value; }
		}


		string xdsDomainRoot;
		public string XdsDomainRoot
		{
			get { return xdsDomainRoot; }
			set { xdsDomainRoot = value; }
		}

		/// <summary>
		/// Returns Patient.WithRoot(XdsDomainRoot, Domain) only when a domain with a PixManager is
		/// supplied; a null domain or a null PixManager returns the patient's CompositeId
		/// unchanged.
		/// </summary>
		internal static string SetOrGetCompositeUIDPatientId(XdsDomain Domain, XdsPatient Patient)
		{
			if (Domain != null && Domain.PixManager != null)
			{
				return Patient.WithRoot(Domain.XdsDomainRoot, Domain);
			}
			else
				return Patient.CompositeId;
		}


		List<AuditEndpoint> auditRepositories = new List<AuditEndpoint>();

		public List<AuditEndpoint> AuditRepositories
		{
			get { return auditRepositories; }
			set { auditRepositories = value; }
		}

		string auditSourceAddress;
		public string AuditSourceAddress
		{
			get { return auditSourceAddress; }
			set { auditSourceAddress = value; }
		}

		string auditEnterpriseSiteID;
		public string AuditEnterpriseSiteID
		{
			get { return auditEnterpriseSiteID; }
			set { auditEnterpriseSiteID = value; }
		}

		string auditSourceID;
		public string AuditSourceID
		{
			get { return auditSourceID; }
			set { auditSourceID = value; }
		}

		AuditSourceTypeCode auditSourceTypeCode = AuditSourceTypeCode.Undefined;
		public AuditSourceTypeCode AuditSourceTypeCode
		{
			get { return auditSourceTypeCode; }
			set { auditSourceTypeCode = value; }
		}
		


		private WebServiceEndpoint registryEndpoint;
		public WebServiceEndpoint RegistryEndpoint
		{
			get { return registryEndpoint; }
			set { registryEndpoint = value; }
		}

		/// <summary>
		/// Used by RegisterDocumentSet, UpdateDocumentSet and DeleteDocumentSet.
		/// </summary>
		internal RegistryClient Registry
		{
			get { 
				RegistryClient client = new RegistryClient(RegistryEndpoint, false, this);
				return client;
			}
		}

		/// <summary>
		/// Built from SubmissionRepositoryEndpoint, not RegistryEndpoint;
		/// ProvideAndRegisterDocumentSet is the only caller shown.
		/// </summary>
		internal RegistryClient SubmissionRepository
		{
			get
			{
				return new RegistryClient(SubmissionRepositoryEndpoint, true, this);
			}
		}


		public System.Net.Security.RemoteCertificateValidationCallback ValidateServerCertificate
		{
			get { return validateServerCertificate; }
			set { validateServerCertificate = value; }
		}

		/// <summary>
		/// Null by default; the property only stores the callback.
		/// </summary>
		RemoteCertificateValidationCallback validateServerCertificate = null;

		private WebServiceEndpoint submissionRepositoryEndpoint;
		public WebServiceEndpoint SubmissionRepositoryEndpoint
		{
			get { return submissionRepositoryEndpoint; }
			set { submissionRepositoryEndpoint = value;}
		}


		private WebServiceEndpoint retrieveGateway;
		/// <summary>
		/// Endpoint exposing cross-gateway retrieve. Used if the target home community is given.
		/// </summary>
		public WebServiceEndpoint RetrieveGateway
		{
			get { return retrieveGateway; }
			set { retrieveGateway = value; }
		}


		#region Retrieve
		/// <summary>
		/// Only the first request entry chooses the endpoint, and the whole request is sent there.
		/// Example: Requests[0] has repository "R1" and no home community, and RepositoryAddresses
		/// holds "R1", so that mapped endpoint is used.
		/// </summary>
		public XdsRetrieveResponse RetrieveDocumentSet(XdsRetrieveRequest Retrieve, XdsPatient Patient)
		{
			WebServiceEndpoint endpoint;

			// An empty repository ID is rejected before any routing, even for gateway requests.
			if (string.IsNullOrEmpty(Retrieve.Requests[0].RepositoryUniqueID))
				throw new Exception("RepositoryUniqueId cannot be null");

			// A home community ID takes priority over the repository map, and the request goes to
			// RetrieveGateway instead.
			if (!string.IsNullOrEmpty(Retrieve.Requests[0].HomeCommunityID))
			{
				if (RetrieveGateway == null)
					throw new Exception("If HomeCommunityID is not null, then RetrieveGateway must be set");

				// A gateway whose URI has an empty original string counts as unset and gets the
				// same error as a null gateway.
				if (!string.IsNullOrEmpty(RetrieveGateway.Uri.OriginalString))
					endpoint = RetrieveGateway;
				else
					throw new Exception("If HomeCommunityID is not null, then RetrieveGateway must be set");
			}
			else
			{
				// An unknown ID throws here rather than falling back to any other endpoint.
				if (!RepositoryAddresses.ContainsKey(Retrieve.Requests[0].RepositoryUniqueID))
					throw new Exception("Unknown Repository Unique ID");

				endpoint = RepositoryAddresses[Retrieve.Requests[0].RepositoryUniqueID];
			}

			// The request object performs the send to the chosen endpoint and returns the
			// response.
			XdsRetrieveResponse response = Retrieve.ToRetrieveDocumentSet(endpoint, this);

			RegistryResponse res = response.ToQueryRegistryResponse().RegistryResponse;
			return response;
		}

		/// <summary>
		/// Passes RetrieveGateway straight through, without the repository ID and gateway checks
		/// that RetrieveDocumentSet performs.
		/// </summary>
		public XdsRetrieveResponse CrossGatewayRetrieve(XdsRetrieveRequest Retrieve)
		{
			return Retrieve.ToCrossGatewayRetrieve(RetrieveGateway, this);
		}
		#endregion


		#region Submission
		/// <summary>
		/// The patient ID is resolved first through SetOrGetCompositeUIDPatientId, so a configured
		/// PixManager changes the ID written into the message.
		/// </summary>
		public XdsRegistryResponse RegisterDocumentSet(XdsSubmissionSet SubmissionSet)
		{
			SubmitObjectsRequest request = SubmissionSet.ToXML(SetOrGetCompositeUIDPatientId(this, SubmissionSet.PatientInfo), null, true, this);

			RegistryResponse response = Registry.Register(request);
			return new XdsRegistryResponse(response, this);
		}

		/// <summary>
		/// Uses the single-argument ToXML overload and sends to the submission repository, not the
		/// registry.
		/// </summary>
		public XdsRegistryResponse ProvideAndRegisterDocumentSet(XdsSubmissionSet SubmissionSet)
		{
			ProvideAndRegisterDocumentSetRequest request = SubmissionSet.ToXML(this);

			RegistryResponse response = SubmissionRepository.ProvideAndRegisterDocument(request);

			XdsRegistryResponse r = new XdsRegistryResponse(response, this);

			return r;
		}

		/// <summary>
		/// Builds the message the same way as RegisterDocumentSet but calls Registry.Update instead
		/// of Register.
		/// </summary>
		public XdsRegistryResponse UpdateDocumentSet(XdsSubmissionSet SubmissionSet)
		{
			SubmitObjectsRequest request = SubmissionSet.ToXML(SetOrGetCompositeUIDPatientId(this, SubmissionSet.PatientInfo), null, true, this);

			RegistryResponse response = Registry.Update(request);

			return new XdsRegistryResponse(response, this);
		}

		/// <summary>
		/// The remove request is serialized without domain context, unlike the submission
		/// operations.
		/// </summary>
		public XdsRegistryResponse DeleteDocumentSet(XdsDeleteDocumentSetRequest request)
		{
			RemoveObjectsRequest xmlr = request.ToXML();
			RegistryResponse response = Registry.Remove(xmlr);

			return new XdsRegistryResponse(response, this);
		}


		#endregion

		#region Query
		/// <summary>
		/// Both query operations hand this domain to the request object, which builds, sends and
		/// converts the query itself.
		/// </summary>
		public XdsQueryResponse RegistryStoredQuery(XdsQueryRequest query)
		{
			return query.ToXdsQueryResponse(this);
		}

		public XdsQueryResponse CrossGatewayQuery(XdsQueryRequest query)
		{
			return query.ToCrossGatewayXdsQueryResponse(this);
		}
		#endregion


		private bool structureIncomingSubmissionSet;
		public bool StructureIncomingSubmissionSet
		{
			get { return this.structureIncomingSubmissionSet; }
			set { this.structureIncomingSubmissionSet = value; }
		}

		/// <summary>
		/// Initialised in the constructor from XdsGlobal.TreatErrorsAsExceptions, not from a field
		/// initializer.
		/// </summary>
		bool treatErrorsAsExceptions;
		public bool TreatErrorsAsExceptions
		{
			get { return this.treatErrorsAsExceptions; }
			set { this.treatErrorsAsExceptions = value; }
		}

		/// <summary>
		/// The constructor sets this to true, overriding the bool default of false.
		/// </summary>
		bool validateOnSending;
		public bool ValidateOnSending
		{
			get { return validateOnSending; }
			set { this.validateOnSending = value; }
		}
	}
}
