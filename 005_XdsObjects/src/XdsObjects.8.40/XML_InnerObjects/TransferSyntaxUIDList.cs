/*
 * Holds the accepted transfer syntax UIDs. Each string is written as its own TransferSyntaxUID
 * element, and the constructor starts the list empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
  public class TransferSyntaxUIDList
  {
    private List<String> _TransferSyntax;

    [XmlElement("TransferSyntaxUID", Namespace = "urn:ihe:rad:xdsi-b:2009")]
    public List<String> TransferSyntax
    {
      get { return _TransferSyntax; }
      set { _TransferSyntax = value; }
    }

    public TransferSyntaxUIDList()
    {
      TransferSyntax = new List<string>();
    }
  }
}
