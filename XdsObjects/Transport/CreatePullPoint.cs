using System.ServiceModel;
using System.Xml.Serialization;
using XdsObjects.Dsub;

namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// WS-BaseNotification CreatePullPoint request (an empty wsnt:CreatePullPoint element).
    /// The response is <see cref="CreatePullPointResponse"/>.
    /// </summary>
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class CreatePullPoint
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public CreatePullPoint()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
        }

        /// <summary>
        /// The request as the server's handler receives it
        /// </summary>
        internal XdsCreatePullPointRequest ToXdsCreatePullPointRequest()
        {
            return new XdsCreatePullPointRequest();
        }
    }
}
