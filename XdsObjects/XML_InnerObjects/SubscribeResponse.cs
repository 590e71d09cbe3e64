/*
 * Models a WS-Notification SubscribeResponse for XML serialization, carrying the subscription's
 * reference address and termination time. The constructor declares the wsnt and ihe prefixes and
 * creates an empty SubscriptionReference.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;
namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace="http://docs.oasis-open.org/wsn/b-2")]
    public class SubscribeResponse
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        private SubscriptionReference subRef;
        public SubscriptionReference SubscriptionReference
        {
            get { return subRef; }
            set { subRef = value; }
        }

        private DateTime termTime;
        public DateTime TerminationTime
        {
            get { return termTime; }
            set { termTime = value; }
        }

        public SubscribeResponse()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
            // Creating the reference here lets callers assign SubscriptionReference.Address
            // without a null check.
            SubscriptionReference = new SubscriptionReference();
        }
    }
}
