/*
 * Imaging retrieval request that lists the studies wanted and the transfer syntaxes the caller
 * accepts. The constructor fills every collection, so callers can add to them at once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
  [XmlRoot(Namespace = "urn:ihe:rad:xdsi-b:2009")]
  [XmlSerializerFormat]
  public class RetrieveImagingDocumentSetRequest
  {
    /// <summary>
    /// Prefixes declared here are written on the root, so the output uses iherad and ihe instead of
    /// generated prefixes.
    /// </summary>
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces xmlns;
    private List<StudyRequest> _StudyRequests;
    private TransferSyntaxUIDList _TransferSyntaxUIDList;

    
    [XmlElement("StudyRequest",Namespace="urn:ihe:rad:xdsi-b:2009")]
    public List<StudyRequest> StudyRequests
    {
      get { return _StudyRequests; }
      set { _StudyRequests = value; }
    }

    [XmlElement("TransferSyntaxUIDList", Namespace = "urn:ihe:rad:xdsi-b:2009")]
    public TransferSyntaxUIDList TransferSyntaxUIDList
    {
      get { return _TransferSyntaxUIDList; }
      set { _TransferSyntaxUIDList = value; }
    }

    public RetrieveImagingDocumentSetRequest()
    {
      xmlns = new XmlSerializerNamespaces();
      xmlns.Add("iherad", "urn:ihe:rad:xdsi-b:2009");
      xmlns.Add("ihe", "urn:ihe:iti:xds-b:2007");
      // Starts both collections empty rather than null, so Add can be called without checks.
      StudyRequests = new List<StudyRequest>();
      this.TransferSyntaxUIDList = new TransferSyntaxUIDList();
    }
  }
}
