/*
 * One study in an imaging retrieval. Its UID is written as the studyInstanceUID attribute and its
 * series as repeated SeriesRequest elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects;
using System.Xml;

namespace XdsObjects.XML_InnerObjects
{
  public class StudyRequest
  {
    [XmlAttribute("studyInstanceUID")]
    public string StudyInstanceUID
    {
      get { return _StudyInstanceUID; }
      set { _StudyInstanceUID = value; }
    }
    private string _StudyInstanceUID;

    [XmlElement("SeriesRequest")]
    public List<SeriesRequest> SeriesRequests;

    public StudyRequest()
    {
      this.SeriesRequests = new List<SeriesRequest>();
    }

    /// <summary>
    /// Both constructors create the series list, so SeriesRequests stays non-null until a caller
    /// replaces it.
    /// </summary>
    public StudyRequest(string studyUID)
    {
      this.SeriesRequests = new List<SeriesRequest>();
      this._StudyInstanceUID = studyUID;
    }
  }
}
