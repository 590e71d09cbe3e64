/*
 * Holds the address of a created subscription, serialized as an element in the WS-Addressing
 * namespace.
 */
using System.Xml.Serialization;
namespace XdsObjects.XML_InnerObjects
{
    public class SubscriptionReference
    {
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address;


        public SubscriptionReference()
        {
            
        }
    }
}
