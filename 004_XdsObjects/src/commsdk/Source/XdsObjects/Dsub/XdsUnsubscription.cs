/*
 * Holds the identifier of an existing subscription to cancel and copies it into the schema
 * Unsubscribe message.
 */
using System;

namespace XdsObjects.Dsub
{
    public class XdsUnsubscriptionRequest
    {
        #region Fields
        private Uri _subscriptionId;
	    #endregion

	    #region Properties
		/// <summary>
		/// Unique identified representing the existing subscripiton that should be discarded
		/// </summary>
		public Uri SubscriptionId { get { return _subscriptionId; } set { _subscriptionId = value; } }
	    #endregion

        internal XML_InnerObjects.Unsubscribe ConvertToSchemaObject(XdsDomain d)
        {
            XML_InnerObjects.Unsubscribe unsubs = new XML_InnerObjects.Unsubscribe();
            // No check is made, so a null SubscriptionId passes straight into the schema object.
            unsubs.SubscriptionId = this.SubscriptionId;
            return unsubs;
        }
    }

}
