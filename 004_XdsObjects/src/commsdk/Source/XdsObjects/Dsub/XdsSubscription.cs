/*
 * Describes a subscription and turns it into the schema Subscribe message. The constructor sets a
 * full-document query type and the simple topic dialect, and each instance gets a new Guid as Id.
 * ConvertToSchemaObject accepts only the four subscription topics, then copies the consumer
 * reference, the ad hoc query, the dialect, the topic path and the termination time.
 */
using System;
using System.Xml.Serialization;

using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    public class XdsSubscriptionRequest 
    {
        #region Fields
        private string _consumerReferenceAddress;
        private XdsQueryRequest _query;
        private string _topicDialect;
        private DateTime _initialTerminationTime;

        private Guid _id = Guid.NewGuid();
        #endregion

        #region Properties
        /// <summary>
        /// Consumer Reference Address
        /// </summary>
        public string ConsumerReferenceAddress { get { return _consumerReferenceAddress; } set { _consumerReferenceAddress = value; } }
        /// <summary>
        ///  XdsQueryRequest to be executedin the server in this subscription
        /// </summary>
        public XdsQueryRequest Query { get { return _query; } set { _query = value; } }
        /// <summary>
        /// Topic Dialect
        /// </summary>
        public string TopicDialect { get { return _topicDialect; } set { _topicDialect = value; } }
        /// <summary>
        /// Initial Termination Time to be applied to this subscription
        /// </summary>
        public DateTime InitialTerminationTime { get { return _initialTerminationTime; } set { _initialTerminationTime = value; } }

        /// <summary>
        /// Identifier that identify the consumer
        /// </summary>
        public Guid Id { get { return _id; } set { _id = value; } }
        #endregion

        public XdsSubscriptionRequest()
        {
            Query = new XdsQueryRequest();
            Query.QueryType = Enums.QueryType.SubsriptionFullDocument; 
            TopicDialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple"; 
        }

        internal Subscribe ConvertToSchemaObject(XdsDomain d)
        {
            // Any query type other than the four subscription topics is refused here, before any
            // schema object is created.
            switch (Query.QueryType)
            {
                case Enums.QueryType.SubsriptionFullDocument:
                case Enums.QueryType.SubscriptionMinimalDocument:
                case Enums.QueryType.SubscriptionSubmissionSet:
                case Enums.QueryType.SubsriptionFolder:
                    break;
                default:
                    throw new Exception("Invalid Query type for subscription : " + Query.QueryType.ToString() + " (only valid for registry queries");
            }
            Subscribe conn = new Subscribe();
            conn.ConsumerReference = new AddressReference() { Address = this.ConsumerReferenceAddress };
            // Runs the query's own conversion and keeps only its AdhocQuery part as the
            // subscription filter.
            conn.Filter.AdhocQuery = Query.ConvertToSchemaObject(d).AdhocQuery;
            conn.Filter.TopicExpression.Dialect = this.TopicDialect;
            conn.Filter.TopicExpression.Type = XdsQueryRequest.GetPath(this.Query.QueryType);
            // If never set, this is DateTime.MinValue, the default for the field.
            conn.InitialTerminationTime = this.InitialTerminationTime;
            return conn;
        }

    }
}
