/*
 * Holds an endpoint address, serialized as an element in the WS-Addressing namespace.
 */
using System.Xml.Serialization;
namespace XdsObjects.XML_InnerObjects
{
    public class AddressReference
    {
        [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
        public string Address;

        public AddressReference()
        { 
        }
        
    }
}
