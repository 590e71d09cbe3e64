/*
 * Response to a document-set retrieval: a registry status plus one DocumentResponse element per
 * returned document, each list item written as a sibling element with no wrapper.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
  [XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
  [XmlSerializerFormat]
  public class RetrieveDocumentSetResponse
  {
    [XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0", Type=typeof(RegistryResponse))]
    public RegistryResponse RegistryResponse = new RegistryResponse();

    [XmlElement("DocumentResponse")]
    public List<DocumentResponse> DocumentResponseList = new List<DocumentResponse>();
  }

}
