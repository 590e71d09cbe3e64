/*
 * Holds one DICOM object description as a plain data class for XmlSerializer, with each public
 * property mapped to a named child element and kept in a private backing field.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace XdsObjects.XML_InnerObjects
{
    public class DICOMObjectDescriptionContents
    {
        private string _mpps;
        private string _accession;
        private SOPClass _sopClass;
        /// <summary>
        /// Starts as an empty list, so callers can add details without creating it first; setting
        /// the property to null replaces it with null.
        /// </summary>
        private List<TypeValuePair> _objectDetail = new List<TypeValuePair>();
        private ParticipantObjectContainsStudy _objStudy;
        private bool _encrypted;
        private bool _anonymized;

        [XmlElement("MPPS")]
        public string MPPS
        {
            get { return _mpps; }
            set { _mpps = value; }
        }

        [XmlElement("Accession")]
        public string Accession
        {
            get { return _accession; }
            set { _accession = value; }
        }

        [XmlElement("SOPClass")]
        public SOPClass SOPClass
        {
            get { return _sopClass; }
            set { _sopClass = value; }
        }

        /// <summary>
        /// Each TypeValuePair is written as its own repeated ParticipantObjectDetail element, with
        /// no wrapping element.
        /// </summary>
        [XmlElement("ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return _objectDetail; }
            set { _objectDetail = value; }
        }

        [XmlElement("ParticipantObjectContainsStudy")]
        public ParticipantObjectContainsStudy ParticipantObjectContainsStudy
        {
            get { return _objStudy; }
            set { _objStudy = value; }
        }

        /// <summary>
        /// As a bool, this is written even when false, while XmlSerializer omits null string
        /// properties.
        /// </summary>
        [XmlElement("Encrypted")]
        public bool Encrypted
        {
            get { return _encrypted; }
            set { _encrypted = value; }
        }

        [XmlElement("Anonymized")]
        public bool Anonymized
        {
            get { return _anonymized; }
            set { _anonymized = value; }
        }
    }
}
