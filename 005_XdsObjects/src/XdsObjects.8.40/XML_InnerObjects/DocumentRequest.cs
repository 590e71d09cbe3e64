/*
 * Holds the three identifiers that locate one document to retrieve. XmlSerializer writes them
 * under the element names in the attributes, not the field names.
 */
using System.Xml.Serialization;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
  public class DocumentRequest
  {
    [XmlElement("HomeCommunityId")]
    public string HomeCommunityID;
    [XmlElement("RepositoryUniqueId")]
    public string RepositoryUniqueID;
    [XmlElement("DocumentUniqueId")]
    public string DocumentUniqueID;

    public DocumentRequest()
    { }

    /// <summary>
    /// Leaves HomeCommunityID null, so the serializer omits that element for a request that names
    /// no community.
    /// </summary>
    public DocumentRequest(string repositoryUniqueID,
                           string documentUniqueID)
    {
      RepositoryUniqueID = repositoryUniqueID;
      DocumentUniqueID = documentUniqueID;
    }

    public DocumentRequest(string repositoryUniqueID, 
                           string documentUniqueID,
                           string homeCommunityId)
    {
      RepositoryUniqueID = repositoryUniqueID;
      DocumentUniqueID = documentUniqueID;
      HomeCommunityID = homeCommunityId;
    }
  }
}
