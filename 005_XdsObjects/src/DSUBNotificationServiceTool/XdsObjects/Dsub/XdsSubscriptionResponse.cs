using System;
using System.Linq;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    /// <summary>
    /// This class is used to encapsulate SM Response 
    /// </summary>
    public class XdsSubscriptionResponse : XdsRegistryResponse
    {
        public XdsSubscriptionResponse() { }

        internal static XdsSubscriptionResponse FromSubscibeResponseTransaction(SubscribeResponse transaction)
        {
            XdsSubscriptionResponse response = new XdsSubscriptionResponse { Address = transaction.SubscriptionReference.Address, TerminationTime = transaction.TerminationTime };
            try
            {
                string temp = response.Address;
                if (temp.EndsWith("/"))
                    temp = temp.Substring(0, temp.Length - 1);
                int lat = temp.LastIndexOf("/") + 1;
                response.SubscriptionId = temp.Substring(lat, temp.Length - lat);
            }
            catch
            {
                response.SubscriptionId = "Unknown";
            }
            return response;
        }
        internal SubscribeResponse ToSubscibeResponseTransaction()
        {
            return new SubscribeResponse { SubscriptionReference = new SubscriptionReference { Address = Address }, TerminationTime = TerminationTime };
        }

        public XdsSubscriptionResponse(Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode) { }

        /// <summary>
        /// This is the tracking URI which will can be used to track the information about subscription.
        /// For example This can be used #to unsubscribe the consumer from notificaion
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// This is the Timespan for subscription request its must be in following format
        /// YYYY-MM-DDThh:mm:ss(.sss)?
        /// According to XDS specifications this must be of 10 years. if this is in past
        /// it will be rejected.
        /// Example "2015-08-08T14:09:42.4021167-04:00"
        /// </summary>
        public DateTime TerminationTime { get; set; }
        
        /// <summary>
        /// SID
        /// </summary>
      
        public string SubscriptionId { get; set; }
    }

}
