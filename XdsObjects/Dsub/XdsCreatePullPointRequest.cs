/*
 * Builds the outgoing pull-point creation message, constructing a new CreatePullPoint object on
 * every call.
 */
using System.ServiceModel;

namespace XdsObjects.Dsub
{
    public class XdsCreatePullPointRequest
    {
        internal CreatePullPoint CreateMessage(XdsDomain domain)
        {
            return new CreatePullPoint();
        }

    }
}
