/*
 * Groups the topic and the ad hoc query that together select what a subscription covers, with the
 * query serialized in the ebRIM 3.0 namespace.
 */
using System.Xml.Serialization;
namespace XdsObjects.XML_InnerObjects
{
    public class SubscriptionRequestFilter
    {
        private Topic topic;
        public Topic TopicExpression
        {
            get { return topic; }
            set { topic = value; }
        }

        private AdhocQuery aq;
        [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public AdhocQuery AdhocQuery
        {
            get { return aq; }
            set { aq = value; }
        }

        public SubscriptionRequestFilter()
        {
            
        }
    }
}
