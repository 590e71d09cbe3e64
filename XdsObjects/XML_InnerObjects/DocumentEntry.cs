/*
 * Defines the serializable registry objects for a document entry and for a retrieved document.
 * DocumentEntry fixes its objectType to the document-entry scheme and offers one Add method per
 * metadata kind. Each method hands a scheme target to the shared helpers in RegistryObject, which
 * append the new identifier or classification to this entry and return it for further changes.
 * DocumentResponse carries the identifiers, MIME type and raw bytes of one returned document.
 */
using System.Text;
using System.Xml.Serialization;
using XdsObjects;
using XdsObjects.Enums;
using System.Web;

namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// Lets XmlSerializer recognise a DocumentEntry wherever an ExtrinsicObject is declared.
    /// </summary>
    [XmlInclude(typeof(DocumentEntry))]
    public class ExtrinsicObject : RegistryObject
    {
        [XmlAttribute]
        public string mimeType;
        [XmlAttribute]
        public string objectType;
    }
    public class DocumentEntry : ExtrinsicObject
    {
        public DocumentEntry()
        {
            objectType = XdsInternal.wsDocumentEntryObjectType.Scheme;
        }
        /// <summary>
        /// The base constructor first generates an id, which is then replaced by the given one; set
        /// the id before adding identifiers or classifications, since they copy it.
        /// </summary>
        public DocumentEntry(string Id)
        {
            id = Id;
            objectType = XdsInternal.wsDocumentEntryObjectType.Scheme;
        }
        public ExternalIdentifier AddPatientID(string PatientID)
        {
            return xIdent(XdsInternal.wsXDSDocumentEntryPatientId, PatientID);
        }
        public ExternalIdentifier AddUniqueID(string UniqueUD)
        {
            return xIdent(XdsInternal.wsXDSDocumentEntryUniqueId, UniqueUD);
        }
        /// <summary>
        /// Author classifications carry an empty node representation and hold the author details in
        /// slots.
        /// </summary>
        public Classification AddAuthor(XdsAuthor a)
        {
            return Cls(XdsInternal.wsAuthor, a);
        }
        /// <summary>
        /// Each code-based Add needs a non-null code, because the helper reads its value, scheme
        /// and meaning directly.
        /// </summary>
        public Classification AddClassCode(XdsCode c)
        {
            return Cls(XdsInternal.wsClassCode, c);
        }
        public Classification AddConfidentialityCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsConfidentialityCode, Code);
        }

        public Classification AddEventCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsEventCode, Code);
        }
        public Classification AddFormatCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsFormatCode, Code);
        }
        public Classification AddHealthCareFacilityTypeCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsHealthCareFacilityTypeCode, Code);
        }
        public Classification AddPracticeSettingCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsPracticeSettingCode, Code);
        }
        public Classification AddTypeCode(XdsCode Code)
        {
            return Cls(XdsInternal.wsDocumentEntryTypeCode, Code);
        }
    }

    public class DocumentResponse
    {
        private static System.Text.UTF8Encoding utf8;
        private static System.Text.Decoder utf8Decoder;

        [XmlElement("HomeCommunityId")]
        public string HomeCommunityID;
        [XmlElement("RepositoryUniqueId")]
        public string RepositoryUniqueID;
        [XmlElement("DocumentUniqueId")]
        public string DocumentUniqueID;
        [XmlElement("mimeType")]
        public string MimeType;
        /// <summary>
        /// XmlSerializer writes this byte array as base64 text inside the Document element.
        /// </summary>
        [XmlElement("Document")]
        public byte[] DocumentData;

        static DocumentResponse()
        {
            utf8 = new System.Text.UTF8Encoding();
            utf8Decoder = utf8.GetDecoder();
        }
    }
}
