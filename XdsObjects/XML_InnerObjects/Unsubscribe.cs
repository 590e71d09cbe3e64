/*
 * Maps the WS-Notification Unsubscribe request and its response between XML form and the library's
 * Dsub objects. Each class declares the wsnt and ihe prefixes in its constructor so serialized
 * elements use them. The request carries a subscription address into an XdsUnsubscriptionRequest,
 * while the response carries no data.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

using xdsdsub = XdsObjects.Dsub;
using x = XdsObjects.XML_InnerObjects;

namespace XdsObjects.XML_InnerObjects
{
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2"), XmlSerializerFormat]
    public class Unsubscribe
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public Unsubscribe()
        {
            // Set up in the constructor so an instance built in code serializes with these
            // prefixes and needs no extra setup.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        Uri subscriptionId = null;

        /// <summary>
        /// Internal, so XmlSerializer neither reads nor writes it; code must set it directly before
        /// calling ToXdsUnsubscriptionRequest.
        /// </summary>
        internal Uri SubscriptionId
        {
            get { return subscriptionId; }
            set { subscriptionId = value; }
        }

        internal xdsdsub.XdsUnsubscriptionRequest ToXdsUnsubscriptionRequest()
        {
            xdsdsub.XdsUnsubscriptionRequest result = new xdsdsub.XdsUnsubscriptionRequest();
            // A null id passes through unchanged.
            result.SubscriptionId = SubscriptionId;
            return result;
        }
    }

    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2"), XmlSerializerFormat]
    public class UnsubscribeResponse
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public UnsubscribeResponse()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        public xdsdsub.XdsUnsubscriptionResponse ToXdsUnsubscriptionResponse()
        {
            // Nothing is read from this instance, because the response body has no fields to map.
            return new xdsdsub.XdsUnsubscriptionResponse();
        }
    }
}
