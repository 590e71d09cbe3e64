using System.ServiceModel;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// WS-BaseNotification CreatePullPointResponse: the endpoint reference of the pull point created.
    /// The request is the CreatePullPoint class (wsnt:CreatePullPoint).
    /// </summary>
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class CreatePullPointResponse
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        private AddressReference pullPoint;

        /// <summary>
        /// The endpoint reference (wsa:Address) of the new pull point
        /// </summary>
        public AddressReference PullPoint
        {
            get { return pullPoint; }
            set { pullPoint = value; }
        }

        public CreatePullPointResponse()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("wsa", "http://www.w3.org/2005/08/addressing");
            PullPoint = new AddressReference();
        }
    }
}
