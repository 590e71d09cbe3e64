using System.ServiceModel;

namespace XdsObjects.Dsub
{
    public class XdsCreatePullPointRequest
    {
        internal XML_InnerObjects.CreatePullPoint CreateMessage(XdsDomain domain)
        {
            return new XML_InnerObjects.CreatePullPoint();
        }

    }
}
