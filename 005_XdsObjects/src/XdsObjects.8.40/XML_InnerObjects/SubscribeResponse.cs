/*
 * Defines XmlSerializer shapes for a subscribe request and its response. Root elements sit in the
 * b-2 namespace, addresses in the WS-Addressing namespace, and the query filter in the rim
 * namespace. The constructors pre-build the nested objects and namespace prefixes, so a fresh
 * instance serializes with its child elements and chosen prefixes. Subscribe converts itself into
 * an XdsSubscriptionRequest by wrapping its filter query in an AdhocQueryRequest and reusing that
 * request's conversion.
 */
using System;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

using s = XdsObjects.Net.IhexdsNet;
using xdsdsub = XdsObjects.Dsub;
using x = XdsObjects.XML_InnerObjects;

namespace XdsObjects.XML_InnerObjects
{
    public class SubscriptionReference
    {
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address = null;
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2"), XmlSerializerFormat]
    public class SubscribeResponse
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public SubscribeResponse()
        {
            // The declared prefixes make the serializer write wsnt and ihe instead of generated
            // prefixes.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
            // Created up front so a caller can set Address directly.
            SubscriptionReference = new SubscriptionReference();
        }

        SubscriptionReference subscriptionReference = null;

        public SubscriptionReference SubscriptionReference
        {
            get { return subscriptionReference; }
            set { subscriptionReference = value; }
        }

        /// <summary>
        /// This is a non-nullable DateTime, so it is always serialized, as DateTime.MinValue when
        /// never set.
        /// </summary>
        DateTime terminationTime;

        public DateTime TerminationTime
        {
            get { return terminationTime; }
            set { terminationTime = value; }
        }
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2"), XmlSerializerFormat]
    public class Subscribe
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public Subscribe()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
            // Filter, its AdhocQuery and its TopicExpression are created here. ConsumerReference
            // is not, so it stays null until it is set or deserialized.
            Filter = new SubscriptionRequestFilter();
            Filter.AdhocQuery = new AdhocQuery();
            Filter.TopicExpression = new Topic();
        }

        AddressReference consumerReference = null;

        public AddressReference ConsumerReference
        {
            get { return consumerReference; }
            set { consumerReference = value; }
        }

        SubscriptionRequestFilter filter = null;

        public SubscriptionRequestFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public DateTime InitialTerminationTime;

        internal xdsdsub.XdsSubscriptionRequest ToXdsSubscriptionRequest()
        {
            xdsdsub.XdsSubscriptionRequest result = new xdsdsub.XdsSubscriptionRequest();
            // ConsumerReference and Filter must be non-null here. A message without them throws
            // NullReferenceException.
            result.ConsumerReferenceAddress = ConsumerReference.Address;
            result.Query = ToXdsQueryRequest(Filter.AdhocQuery);
            // The query type is taken from the AdhocQuery ID, and the topic dialect is copied,
            // only when the converted query reports that it needs a type. Otherwise TopicDialect
            // is never assigned.
            if (result.Query.NeedsQueryType())
            {
                result.Query.QueryType = XdsQueryRequest.QueryTypeFromId(Filter.AdhocQuery.ID);
                result.TopicDialect = Filter.TopicExpression.Dialect;
            }
            result.InitialTerminationTime = InitialTerminationTime;
            return result;
        }

        internal XdsQueryRequest ToXdsQueryRequest(AdhocQuery query)
        {
            AdhocQueryRequest request = new AdhocQueryRequest();
            request.AdhocQuery = query;
            return request.ToXdsQueryRequest();
        }
    }

    public class SubscriptionRequestFilter
    {
        Topic topicExpression = null;

        public Topic TopicExpression
        {
            get { return topicExpression; }
            set { topicExpression = value; }
        }

        AdhocQuery adhocQuery = null;

        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public AdhocQuery AdhocQuery
        {
            get { return adhocQuery; }
            set { adhocQuery = value; }
        }
    }

    public class Topic
    {
        [XmlText]
        public string Type = null;
        [XmlAttribute]
        public string Dialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple";
    }

    public class AddressReference
    {
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address = null;
    }
}
