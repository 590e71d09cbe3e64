/*
 * Defines the pull-point destruction response as a type with no fields or methods.
 */
using XdsObjects;

namespace XdsObjects.Dsub
{
    public class XdsDestroyPullPointResponse
    {
    }
}
