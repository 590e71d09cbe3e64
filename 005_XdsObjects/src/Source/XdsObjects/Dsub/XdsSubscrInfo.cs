/*
 * Builds a DSUB subscribe message from a consumer address, a registry query, a topic dialect and
 * an initial termination time. ToSubscription checks the query before anything is built: it must
 * be a find query, and a patient-independent query must carry at least one narrowing criterion. It
 * then copies the address, the AdhocQuery of the query converted for the given domain, the dialect
 * and a topic type derived from the query type into a Subscribe object. Defaults set in the
 * constructor stay in force unless the caller overrides them.
 */
using System;
using System.Xml.Serialization;
using XdsObjects.BaseClasses;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    public class XdsSubscriptionRequest
    {
        public XdsSubscriptionRequest()
        {            
            // A new request starts as SubsriptionFullDocument, so the caller only has to fill in
            // filter values.
            Query = new XdsQueryRequest() { QueryType = Enums.QueryType.SubsriptionFullDocument };
            // Default dialect, copied unchanged into the topic expression; callers may replace it.
            TopicDialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple";
        }

        /// <summary>
        /// Copied as-is into ConsumerReference.Address; it is not checked for null or empty here.
        /// </summary>
        public string ConsumerReferenceAddress { get; set; }
        public XdsQueryRequest Query { get; set; }

        public string TopicDialect { get; set; }

        /// <summary>
        /// Passed straight through; if never set it stays at DateTime.MinValue.
        /// </summary>
        public DateTime InitialTerminationTime { get; set; }

        /// <summary>
        /// Identification for the subscription
        /// </summary>        
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Domain is used only for the query conversion; any validation failure throws before a
        /// Subscribe object is created.
        /// </summary>
        internal XML_InnerObjects.Subscribe ToSubscription(XdsDomain Domain)
        {
            // Rejects query types that are not find queries with a plain Exception that names the
            // offending type.
            if (Query.IsFindQuery() == false)
                throw new Exception("Invalid Query type for subscription : " + Query.QueryType.ToString() + " (only valid for registry queries");

            if (Query.QueryType == QueryType.Patient_Independent_SubscriptionFullDocument
                || Query.QueryType == QueryType.Patient_Independent_SubscriptionMinimalDocument)
            {
                // Passes if any one of the four code lists is non-empty, for example one ClassCode
                // and nothing else.
                if (Query.DocumentEntryClassCodes.Count == 0 && Query.DocumentEntryTypeCodes.Count == 0
                  && Query.DocumentEntryPracticeSettingCodes.Count == 0 && Query.DocumentEntryHealthcareFacilityTypeCodes.Count == 0)
                    throw new EntryPointNotFoundException("For patient-independent DSUB document metadata subscribe request, at least ClassCode, TypeCode, PracticeSettingCode or HealthcareFacilityTypeCode shall be specified");

            }

            if (Query.QueryType == QueryType.Patient_Independent_SubscriptionSubmissionSet)
            {
                // Source id and recipients are checked only for null, while the author must be a
                // non-empty string, so an empty but non-null recipients collection satisfies the
                // rule.
                if (Query.SubmissionSetSourceId == null
                    && string.IsNullOrEmpty(Query.SubmissionSetAuthorPerson)
                    && Query.SubmissionSetIntendedRecipients == null)
                    throw new EntryPointNotFoundException("For patient-independent DSUB SubmissionSet metadata subscribe request, at least SourceId, Author or IntendedRecipient shall be specified");

            }


            XML_InnerObjects.Subscribe subscription = new XML_InnerObjects.Subscribe()
            {
                ConsumerReference = new XML_InnerObjects.AddressReference()
                {
                    Address = ConsumerReferenceAddress
                }
            };
            // Of the converted request, only its AdhocQuery is kept as the filter.
            subscription.Filter.AdhocQuery = Query.ToRequest(Domain).AdhocQuery;
            subscription.Filter.TopicExpression.Dialect = TopicDialect;
            // The topic type is chosen by a static helper from the query type alone, independent
            // of the dialect.
            subscription.Filter.TopicExpression.Type = XdsQueryRequest.GetTopicExpressionType(Query.QueryType);
            subscription.InitialTerminationTime = InitialTerminationTime;
            return subscription;
        }         
    }
}
