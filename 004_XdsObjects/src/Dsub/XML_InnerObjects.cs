using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using System;
using XdsObjects.Dsub;

// ReSharper disable once CheckNamespace


namespace XdsObjects.XML_InnerObjects
{
    public class ReferenceParameters
    {
        /// <summary>
        /// A reference from the notification to the subscription it originated from
        /// </summary>
        [XmlElement(Namespace = "urn:ihe:iti:dsub:2009")]
        public string SubscriptionId;
    }

    /// <summary>
    /// Export Subscriber Service response
    /// </summary>
    public class SubscriptionReference
    {
        /// <summary>
        /// Address of the subscriber - must be a valid HTTP endpoint
        /// </summary>
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address;
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    [XmlSerializerFormat]
    public class SubscribeResponse
    {
        [XmlNamespaceDeclarations] 
        public XmlSerializerNamespaces xmlns;

        public SubscribeResponse()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            // special case for the IHE: namespace on SubscriptionId
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
            SubscriptionReference = new SubscriptionReference();
        }

        public SubscriptionReference SubscriptionReference
        {
            get { return r; }
            set { r = value; }
        }

        public System.DateTime TerminationTime
        {
            get { return ttime; }
            set { ttime = value; }
        }

        SubscriptionReference r;
        System.DateTime ttime;
    }

    // not really necessary since it's just a parsed version of the request, but...
    /// <summary>
    /// Subscription request
    /// </summary>
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    [XmlSerializerFormat]
    public class Subscribe
    {
        [XmlNamespaceDeclarations] 
        public XmlSerializerNamespaces xmlns;

        public Subscribe()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
            Filter = new SubscriptionRequestFilter();
            Filter.AdhocQuery = new AdhocQuery();
            Filter.TopicExpression = new Topic();
        }

        /// <summary>
        /// Address refereces which define where to send the notification
        /// </summary>
        public AddressReference ConsumerReference
        {
            get { return e; }
            set { e = value; }
        }

        public SubscriptionRequestFilter Filter
        {
            get { return f; }
            set { f = value; }
        }

        public System.DateTime InitialTerminationTime;

        internal XdsSubscriptionRequest ToXdsSubscriptionRequest()
        {
            var sr = new XdsSubscriptionRequest();
            sr.ConsumerReferenceAddress = ConsumerReference.Address;
            sr.Query = AdhocQueryToXdsQueryRequest(Filter.AdhocQuery);
            if (sr.Query.IsStored())
            {
                sr.Query.QueryType = XdsQueryRequest.ParseQueryType(Filter.TopicExpression.Type);
                sr.TopicDialect = Filter.TopicExpression.Dialect;
            }
            sr.InitialTerminationTime = InitialTerminationTime;
            return sr;
        }

        internal XdsQueryRequest AdhocQueryToXdsQueryRequest(AdhocQuery query)
        {
            var x = new AdhocQueryRequest();
            x.AdhocQuery = query;
            var y = new XdsQueryRequest();
            y = x.ToXdsQueryRequest();
            return y;
        }

        private AddressReference e;

        SubscriptionRequestFilter f;
    }

    public class SubscriptionRequestFilter
    {
        /// <summary>
        /// The type and dialect of topic filter. TopicExpression; indicate the type and dialect of the topic expression; whether the subscription is for the underlying XDS repository, or a stored query; and the format of the stored query.
        /// </summary>
        public Topic TopicExpression
        {
            get { return a; }
            set { a = value; }
        }

        /// <summary>
        /// The AdhocQueryRequest which defines the criteria for the messages derived from a query. This can be any valid AdhocQueryRequest including GetAll requests.
        /// </summary>
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public AdhocQuery AdhocQuery
        {
            get { return b; }
            set { b = value;  }
        }

        private Topic a;
        private AdhocQuery b;
    }

    public class Topic
    {
        /// <summary>
        /// The topic expression the client is interested in
        /// </summary>
        [XmlText]
        public string Type;
        
        /// <summary>
        /// The topic expression form the client is interested in (only the simple form is supported)
        /// </summary>
        [XmlAttribute] 
        public string Dialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple";
    }

    public class AddressReference
    {
        /// <summary>
        /// A URI giving the address of the notification consumer
        /// </summary>
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address;
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    [XmlSerializerFormat]
    public class Unsubscribe
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public Unsubscribe()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        internal Uri SubscriptionId
        {
            get { return subId; }
            set { subId = value; }
        }

        internal XdsObjects.Dsub.XdsUnsubscriptionRequest ToXdsUnsubscriptionRequest()
        {
            var x = new XdsObjects.Dsub.XdsUnsubscriptionRequest();
            x.SubscriptionId = SubscriptionId;
            return x;
        }

        // private fields
        Uri subId;
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    [XmlSerializerFormat]
    public class UnsubscribeResponse
    {
        [XmlNamespaceDeclarations] 
        public XmlSerializerNamespaces xmlns;

        public UnsubscribeResponse()
        {
            xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        public XdsObjects.Dsub.XdsUnsubscriptionResponse ToXdsUnsubscriptionResponse()
        {
            XdsUnsubscriptionResponse x = new XdsObjects.Dsub.XdsUnsubscriptionResponse();
            return x;
        }
    }
}
