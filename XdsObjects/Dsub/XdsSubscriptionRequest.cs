using System;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub {
	/// <summary>
	/// <para>The subscription request object</para>
	/// <para>This class contains the query defining the subscription to fire notifications on</para>
	/// </summary>
	public class XdsSubscriptionRequest {
		/// <summary>
		/// The reference to the consumer
		/// </summary>
		public string ConsumerReferenceAddress {
			get {return _consumerReferenceAddress;}
			set {_consumerReferenceAddress = value;}
		}
		/// <summary>
		/// The query subscribed to
		/// </summary>
		public XdsQueryRequest Query {
			get {return _query;}
			set {_query = value;}
		}
		/// <summary>
		/// The dialect to use for the subscription topic
		/// </summary>
		public string TopicDialect {
			get {return _topicDialect;}
			set {_topicDialect = value;}
		}
		/// <summary>
		/// The id of this subscription. Not to be confused with channel id. Can be used in order to perform
		/// renew, unsubscribe or pause on this subscription
		/// </summary>
		public Guid Id {
			get {return _id;}
			set {_id = value;}
		}
		/// <summary>
		/// The initial termination time. Subscription is not kept after this time
		/// </summary>
		public DateTime InitialTerminationTime {
			get {return _initalTerminationTime;}
			set {_initalTerminationTime = value;}
		}
		/// <summary>
		/// Default constructor. Sets defaults for QueryType and TopicDialect
		/// </summary>
		public XdsSubscriptionRequest() {
			Query = new XdsQueryRequest {QueryType = QueryType.SubsriptionFullDocument};
			TopicDialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple";
		}

		private string _consumerReferenceAddress;
		private XdsQueryRequest _query;
		private string _topicDialect;
		private DateTime _initalTerminationTime;
		private Guid _id = Guid.NewGuid();

		internal Subscribe toRaw(XdsDomain d) {
			var ret = new Subscribe {ConsumerReference = new AddressReference(){Address = ConsumerReferenceAddress}};
			if (!Query.IsSubscriptionQuery())
				throw new Exception("Invalid Query type for subscription : " + Query.QueryType + " (only valid for registry queries");
			if (Query.QueryType == QueryType.Patient_Independent_SubscriptionFullDocument || Query.QueryType == QueryType.Patient_Independent_SubscriptionMinimalDocument) {
				if (Query.DocumentEntryClassCodes.Count == 0 && Query.DocumentEntryTypeCodes.Count == 0 &&
					 Query.DocumentEntryPracticeSettingCodes.Count == 0 &&
					 Query.DocumentEntryHealthcareFacilityTypeCodes.Count == 0)
					throw new EntryPointNotFoundException("For patient-independent DSUB document metadata subscribe request, at least ClassCode, " +
																					"TypeCode, PracticeSettingCode or HealthcareFacilityTypeCode shall be specified");
			}
			if (Query.QueryType == QueryType.Patient_Independent_SubscriptionSubmissionSet) {
				if (Query.SubmissionSetSourceId == null && string.IsNullOrEmpty(Query.SubmissionSetAuthorPerson) &&
					 Query.SubmissionSetIntendedRecipients == null)
					throw new EntryPointNotFoundException("For patient-independent DSUB SubmissionSet metadata subscribe request, " +
																					"at least SourceId, Author or IntendedRecipient shall be specified");
			}
			ret.Filter.AdhocQuery = Query.StructureOutgoingXdsQuery(d).AdhocQuery;
			ret.Filter.TopicExpression.Dialect = TopicDialect;
			ret.Filter.TopicExpression.Type = XdsQueryRequest.PatientIndependentQueryStringForQueryType(Query.QueryType);
			ret.InitialTerminationTime = InitialTerminationTime;
			return ret;
		}
	}
}
