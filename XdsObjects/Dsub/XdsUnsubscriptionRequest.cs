/*
 * Carries the Uri of a subscription to cancel. ToUnsubscribe copies that Uri unchanged into a new
 * Unsubscribe message without validating it, so a null SubscriptionId passes through as null.
 */
namespace XdsObjects.Dsub
{
    using System;
    using System.Runtime.CompilerServices;
    using XML_InnerObjects;

    public class XdsUnsubscriptionRequest
    {
        private Uri subScriptionId;

        internal XML_InnerObjects.Unsubscribe ToUnsubscribe(XdsDomain domain)
        {
            return new XML_InnerObjects.Unsubscribe { SubscriptionId = this.SubscriptionId };
        }

        public Uri SubscriptionId
        {
            get
            {

                return this.subScriptionId;
            }
            set
            {

                this.subScriptionId = value;
            }
        }
    }
}
