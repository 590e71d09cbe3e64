/*
 * Defines the pull-point destruction request as a type with no fields or methods.
 */
using System.ServiceModel;
using XdsObjects;

namespace XdsObjects.Dsub
{
    public class XdsDestroyPullPointRequest
    {
    }
}
