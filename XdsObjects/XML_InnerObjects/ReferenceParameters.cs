/*
 * Holds a subscription identifier, serialized as an element in the IHE DSUB namespace.
 */
using System.Xml.Serialization;
namespace XdsObjects.XML_InnerObjects
{
    public class ReferenceParameters
    {
        [XmlElement(Namespace = "urn:ihe:iti:dsub:2009")]
        public string SubscriptionId;

        public ReferenceParameters()
        {
            
        }
    }
}
