/*
 * Submission request whose constructor declares the lcm prefix and seeds the object list with one
 * ObjectRef per id from XDSConstants. Packages are added later and then finalized by
 * PrepareRegistryPackages.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
  [XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
  [XmlSerializerFormat]
  public class SubmitObjectsRequest
  {
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces xmlns;

    public SubmitObjectsRequest()
    {
      this.xmlns = new XmlSerializerNamespaces();
      xmlns.Add("lcm","urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");

      // Depends on the RegistryObjectList field initializer below having already run, since C#
      // runs field initializers before the constructor body.
      foreach (string s in XDSConstants.GetObjectRefIds())
      {
        this.RegistryObjectList.ObjectRefs.Add(new ObjectRef(s));
      }
    }

    [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0", Type = typeof(RegistryObjectList))]
    public RegistryObjectList RegistryObjectList = new RegistryObjectList();

    internal void PrepareRegistryPackages()
    {
      foreach (RegistryPackage pkg in this.RegistryObjectList.RegistryPackages)
        pkg.Prepare();
    }
  }
}
