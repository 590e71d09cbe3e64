/*
 * Builds a registry package's external identifiers and classifications. The package kind, fixed by
 * the internal constructor, decides which identifier scheme patient and unique IDs use.
 */
using System.Xml.Serialization;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects
{
	[XmlSerializerFormat]
	public class RegistryPackage : RegistryObject
	{
		internal ap packageKind;

		internal RegistryPackage(ap kind)
		{
			this.packageKind = kind;
		}

		public RegistryPackage()
		{
		}

		public ExternalIdentifier AddPatientID(string PatientID)
		{
			// Kind ap.b selects a different identification scheme from every other kind;
			// AddUniqueID branches on the same test.
			if (this.packageKind == ap.b)
			{
				return this.a(@as.t, PatientID);
			}
			return this.a(@as.d, PatientID);
		}

		public ExternalIdentifier AddUniqueID(string UniqueUD)
		{
			if (this.packageKind == ap.b)
			{
				return this.a(@as.u, UniqueUD);
			}
			return this.a(@as.f, UniqueUD);
		}

		public ExternalIdentifier AddSourceID(string SourceUD)
		{
			return this.a(@as.e, SourceUD);
		}

		public Classification AddContentTypeCode(XdsCode Code)
		{
			return this.a(@as.c, Code);
		}

		public Classification AddAuthor(XdsAuthor a)
		{
			return this.a(@as.ev, a);
		}
	}
}
