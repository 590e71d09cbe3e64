// Stand-in for DicomUIDs and the DicomObjects.Enums namespace of DicomObjects (the product maker's own DICOM
// toolkit, not served and not to be fetched): only the UID and the enumeration values XdsObjects uses.
namespace DicomObjects.DicomUIDs
{
    public static class SOPClasses
    {
        /// <summary>Key Object Selection Document Storage (an XDS-I manifest).</summary>
        public const string KeyObjectSelectionDocument = "1.2.840.10008.5.1.4.1.1.88.59";
    }
}

namespace DicomObjects.Enums
{
    /// <summary>Query/Retrieve information model of <see cref="DicomAssociation.Move"/>.</summary>
    public enum QueryRoot
    {
        Study
    }

    /// <summary>Checks on added values; the stand-in only stores the setting and validates nothing.</summary>
    public enum ValidationTypes
    {
        None
    }
}
