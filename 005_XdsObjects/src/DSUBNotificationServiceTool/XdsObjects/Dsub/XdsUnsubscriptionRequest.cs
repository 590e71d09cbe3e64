/*
 * Holds the subscription identifier to cancel and maps it into an Unsubscribe transaction, where
 * that identifier is the only value carried over.
 */
using System;

using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using XdsObjects.Authentication;
namespace XdsObjects.Dsub
{
    public class XdsUnsubscriptionRequest
    {
        private Uri subid;
        public Uri SubscriptionId { get { return subid; } set { subid = value; } }

        internal Unsubscribe ToUnsubscribeTransaction(XdsDomain domain)
        {
            return new Unsubscribe { SubscriptionId = SubscriptionId };
        }
    }
}
