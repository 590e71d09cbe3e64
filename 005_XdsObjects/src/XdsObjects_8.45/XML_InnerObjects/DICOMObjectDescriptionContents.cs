/*
 * Holds the DICOM-specific description of an audited object as a plain XML-serializable bag. Each
 * public property wraps a private backing field, and its XmlElement attribute maps it to a child
 * element of the same name, so XmlSerializer reads and writes it with no custom logic.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    public class DICOMObjectDescriptionContents
    {
        private string _MPPS;

        [XmlElement("MPPS")]
        public string MPPS
        {
            get { return _MPPS; }
            set { _MPPS = value; }
        }

        private string _Accession;

        [XmlElement("Accession")]
        public string Accession
        {
            get { return _Accession; }
            set { _Accession = value; }
        }

        private SOPClass _SOPClass;

        [XmlElement("SOPClass")]
        public SOPClass SOPClass
        {
            get { return _SOPClass; }
            set { _SOPClass = value; }
        }



        /// <summary>
        /// Starts as an empty list so callers can add details at once. Because XmlElement sits on a
        /// list, each entry is written as its own repeated ParticipantObjectDetail element with no
        /// wrapper, and an empty list writes none.
        /// </summary>
        private List<TypeValuePair> _ParticipantObjectDetail = new List<TypeValuePair>();

        [XmlElement("ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return _ParticipantObjectDetail; }
            set { _ParticipantObjectDetail = value; }
        }

        private ParticipantObjectContainsStudy _ParticipantObjectContainsStudy;

        [XmlElement("ParticipantObjectContainsStudy")]
        public ParticipantObjectContainsStudy ParticipantObjectContainsStudy
        {
            get { return _ParticipantObjectContainsStudy; }
            set { _ParticipantObjectContainsStudy = value; }
        }

        private bool _Encrypted;

        /// <summary>
        /// This and Anonymized are bools with no matching Specified member, so both are always
        /// written, as false when never set.
        /// </summary>
        [XmlElement("Encrypted")]
        public bool Encrypted
        {
            get { return _Encrypted; }
            set { _Encrypted = value; }
        }

        private bool _Anonymized;

        [XmlElement("Anonymized")]
        public bool Anonymized
        {
            get { return _Anonymized; }
            set { _Anonymized = value; }
        }
    }
}
