/*
 * Models a WS-Notification Subscribe message for XML serialization and turns it into an
 * XdsSubscriptionRequest. The constructor declares the wsnt and rim prefixes and builds an empty
 * filter holding an AdhocQuery and a Topic, so callers or the serializer only fill in values. get
 * passes the filter's query through getQuery, which wraps it in an AdhocQueryRequest for
 * conversion. For subscription queries, get then refines the query type from the query ID and the
 * topic, and copies the topic dialect.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.Dsub;
using QueryType = XdsObjects.Enums.QueryType;
namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class Subscribe
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        private AddressReference consumerReference;
        public AddressReference ConsumerReference
        {
            get { return consumerReference; }
            set { consumerReference = value; }
        }

        public DateTime InitialTerminationTime;
        private SubscriptionRequestFilter filter;
        public SubscriptionRequestFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Builds the filter, query and topic up front so get can read Filter.AdhocQuery and
        /// Filter.TopicExpression without null checks, unless a caller replaces them.
        /// </summary>
        public Subscribe()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");

            Filter = new SubscriptionRequestFilter();
            Filter.AdhocQuery = new AdhocQuery();

            Filter.TopicExpression = new Topic();
        }

        internal XdsSubscriptionRequest get()
        {
            XdsSubscriptionRequest xsr = new XdsSubscriptionRequest();
            // The constructor does not create ConsumerReference, so it must be set by the caller
            // or by deserialization before get runs, or this line throws.
            xsr.ConsumerReferenceAddress = ConsumerReference.Address;
            xsr.Query = getQuery(Filter.AdhocQuery);
            if (xsr.Query.IsSubscriptionQuery())
            {
                xsr.Query.QueryType = XdsQueryRequest.QueryTypeForQueryID(Filter.AdhocQuery.ID);
                // full and minimal document entry subscriptions share their query id: the topic tells them apart
                if (Filter.TopicExpression.Type == XdsQueryRequest.PatientIndependentQueryStringForQueryType(QueryType.SubsriptionFullDocument))
                    xsr.Query.QueryType = xsr.Query.QueryType == QueryType.Patient_Independent_SubscriptionMinimalDocument ? QueryType.Patient_Independent_SubscriptionFullDocument : QueryType.SubsriptionFullDocument;
                // Only subscription queries copy the dialect, so other queries leave TopicDialect
                // unset.
                xsr.TopicDialect = Filter.TopicExpression.Dialect;
            }
            xsr.InitialTerminationTime = InitialTerminationTime;
            return xsr;
        }
        internal XdsQueryRequest getQuery(AdhocQuery aq)
        {
            AdhocQueryRequest qr = new AdhocQueryRequest();
            qr.AdhocQuery = aq;
            XdsQueryRequest xqr = new XdsQueryRequest();
            return qr.ToXdsQueryRequest();
        }
    }
}
