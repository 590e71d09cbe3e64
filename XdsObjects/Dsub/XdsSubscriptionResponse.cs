using System;
using System.Linq;
using System.Xml.Schema;

using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    /// <summary>
    /// Result from Subscription activity
    /// </summary>
    public class XdsSubscriptionResponse : XdsRegistryResponse
    {
        /// <summary>
        /// Builds the response from the schema object; SubscriptionId is taken from the last path
        /// segment of Address.
        /// </summary>
        internal static XdsSubscriptionResponse FromSchemaObject(SubscribeResponse subsResp)
        {
            XdsSubscriptionResponse qr = new XdsSubscriptionResponse();

            qr.Address = subsResp.SubscriptionReference.Address;
            qr.TerminationTime = subsResp.TerminationTime; 

            // A null Address makes EndsWith throw, and the catch then sets SubscriptionId to
            // "Unknown".
            try
            {
                // The trailing slash is dropped first, so "a/subs/abc/" and "a/subs/abc" both give
                // "abc". With no slash, LastIndexOf returns -1 and the whole address becomes the
                // id.
                string value = qr.Address;
                if (value.EndsWith("/"))
                    value = value.Substring(0, value.Length - 1);
                int index = value.LastIndexOf("/") + 1;
                qr.SubscriptionId = value.Substring(index, value.Length - index);
            }
            catch { qr.SubscriptionId = "Unknown"; }

            return qr;
        }

        /// <summary>
        /// Only Address and TerminationTime are written back. SubscriptionId is not, so it travels
        /// only inside Address.
        /// </summary>
        internal SubscribeResponse ConvertToSchemaObject()
        {
            SubscribeResponse sr = new SubscribeResponse();
            sr.SubscriptionReference = new SubscriptionReference();
            sr.SubscriptionReference.Address = this.Address;
            sr.TerminationTime = this.TerminationTime;
            return sr;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public XdsSubscriptionResponse() {}
        /// <summary>
        /// Constructor with user specified exception and error code
        /// </summary>
        /// <param name="e"></param>
        /// <param name="ErrorCode"></param>
        public XdsSubscriptionResponse(Exception e, Enums.XdsErrorCode ErrorCode) :
			base(e, ErrorCode) { }

        #region Fields
        private string _address;
        private DateTime _time;
        private string _id;
        #endregion

        #region Properties
        /// <summary>
		/// Subscription Address returned by Endpoint, it may contain the SubscriptionId
		/// </summary>
		public string Address { get { return _address; } set { _address = value; } }

        /// <summary>
        /// Initial Termination Time upon which the subscripiton result will become unknown if it was not renevaled
        /// </summary>
        public DateTime TerminationTime { get { return _time; } set { _time = value; } }

        /// <summary>
        /// Identifies the Subscription
        /// </summary>
        public string SubscriptionId { get { return _id; } set { _id = value; } }
        #endregion
   }
}
