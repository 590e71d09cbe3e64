/*
 * Holds the request for one series: its UID, serialized as an XML attribute, and a list of
 * document requests, serialized as repeated elements in a second namespace.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.XML_InnerObjects;
using XdsObjects;
using System.Xml;

namespace XdsObjects.XML_InnerObjects
{
  [XmlRoot(Namespace = "urn:ihe:rad:xdsi-b:2009")]
  public class SeriesRequest
  {
    [XmlAttribute("seriesInstanceUID")]
    public string SeriesInstanceUID
    {
      get { return _SeriesInstanceUID; }
      set { _SeriesInstanceUID = value; }
    }
    private string _SeriesInstanceUID;

    /// <summary>
    /// XmlElement on a list writes each item as a sibling DocumentRequest element, with no wrapping
    /// list element.
    /// </summary>
    [XmlElement("DocumentRequest", Namespace = "urn:ihe:iti:xds-b:2007")]
    public List<DocumentRequest> DocumentRequests;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor; both constructors create the list, so it
    /// is never null after construction.
    /// </summary>
    public SeriesRequest()
    {
      this.DocumentRequests = new List<DocumentRequest>();
    }

    public SeriesRequest(string SeriesUID)
    {
      this.DocumentRequests = new List<DocumentRequest>();
      this.SeriesInstanceUID = SeriesUID;
    }
  }
}
