using System.ServiceModel;

namespace XdsObjects.Dsub
{
    public class XdsCreatePullPointRequest
    {
        internal x CreateMessage(XdsDomain domain)
        {
            return new x();
        }

    }
}
