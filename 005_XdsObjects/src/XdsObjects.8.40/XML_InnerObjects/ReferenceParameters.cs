/*
 * Carries a subscription identifier, serialized as a SubscriptionId element in its own fixed XML
 * namespace.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
  public class ReferenceParameters
  {
    [XmlElement("SubscriptionId", Namespace = "urn:ihe:iti:dsub:2009", Type = typeof(string))]
    public string SubscriptionId;
  }
}
