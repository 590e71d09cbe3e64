/*
 * A registry package whose identifier helpers choose their scheme constant from PackageType, so
 * one class serves both folders and submission sets.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.XML_InnerObjects
{
  [XmlSerializerFormat]
  public class RegistryPackage : RegistryObject
  {
    /// <summary>
    /// Set only by the internal constructor; the public constructor leaves it at the enum default.
    /// Any value other than Folder takes the submission-set branches below.
    /// </summary>
    internal RegistryPackageType PackageType;

    internal RegistryPackage(RegistryPackageType packageType)
    {
      this.PackageType = packageType;
    }

    public RegistryPackage()
    {
    }

    public ExternalIdentifier AddPatientID(string PatientID)
    {
      if (this.PackageType == RegistryPackageType.Folder)
      {
        return this.AddExternalIdentifier(XDSConstants.FolderPatientId, PatientID);
      }

      return this.AddExternalIdentifier(XDSConstants.SubmissionSetPatientId, PatientID);
    }

    public ExternalIdentifier AddUniqueID(string UniqueUD)
    {
      if (this.PackageType == RegistryPackageType.Folder)
      {
        return this.AddExternalIdentifier(XDSConstants.FolderUniqueId, UniqueUD);
      }

      return this.AddExternalIdentifier(XDSConstants.SubmissionSetUniqueId, UniqueUD);
    }

    /// <summary>
    /// Unlike the two methods above, this always uses the submission-set scheme, even when the
    /// package is a folder.
    /// </summary>
    public ExternalIdentifier AddSourceID(string SourceUD)
    {
      return this.AddExternalIdentifier(XDSConstants.SubmissionSetSourceId, SourceUD);
    }

    public Classification AddContentTypeCode(XdsCode Code)
    {
      return this.AddClassification(XDSConstants.SubmissionSetContentTypeCode, Code);
    }

    public Classification AddAuthor(XdsAuthor author)
    {
      return this.AddClassification(XDSConstants.SubmissionSetAuthor, author);
    }
  }
}
