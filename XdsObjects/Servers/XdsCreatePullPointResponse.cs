using System;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    /// <summary>
    /// Result of a Create Pull Point request: the address of the pull point created
    /// </summary>
    public class XdsCreatePullPointResponse : XdsRegistryResponse
    {
        #region Fields
        private string _address;
        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public XdsCreatePullPointResponse() { }

        /// <summary>
        /// Constructor with user specified exception and error code
        /// </summary>
        /// <param name="e"></param>
        /// <param name="ErrorCode"></param>
        public XdsCreatePullPointResponse(Exception e, Enums.XdsErrorCode ErrorCode) :
            base(e, ErrorCode) { }
        #endregion

        #region Properties
        /// <summary>
        /// Address of the pull point created, from which the notifications are retrieved
        /// </summary>
        public string Address { get { return _address; } set { _address = value; } }
        #endregion

        #region Conversions
        /// <summary>
        /// Builds the response from the CreatePullPointResponse received from a notification broker
        /// </summary>
        internal static XdsCreatePullPointResponse FromCreatePullPoint(CreatePullPointResponse response)
        {
            XdsCreatePullPointResponse result = new XdsCreatePullPointResponse();
            if (response != null && response.PullPoint != null)
                result.Address = response.PullPoint.Address;
            return result;
        }

        /// <summary>
        /// Builds the CreatePullPointResponse a server sends back
        /// </summary>
        internal CreatePullPointResponse ToCreatePullPointResponse()
        {
            CreatePullPointResponse response = new CreatePullPointResponse();
            response.PullPoint = new AddressReference();
            response.PullPoint.Address = this.Address;
            return response;
        }
        #endregion
    }
}
