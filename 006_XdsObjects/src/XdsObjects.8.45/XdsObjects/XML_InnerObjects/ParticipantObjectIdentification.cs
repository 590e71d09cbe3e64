/*
 * Holds one participant object's audit data as a property bag that XmlSerializer maps to XML.
 * ParticipantObjectID, the type code, the role, the life cycle and the sensitivity become
 * attributes; the ID type code, name, query, details, transfer syntax and DICOM-related values
 * become child elements. Most properties just read and write a backing field. The exceptions are
 * the life-cycle setter, which also raises its Specified flag, and Accession, a string facade over
 * a nested element object. MPPS, Encrypted and Anonymized are marked XmlIgnore, so they stay in
 * memory and never reach the XML.
 */
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects.Enums;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class ParticipantObjectIdentification
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading;
        /// every field keeps its default except the detail list.
        /// </summary>
        public ParticipantObjectIdentification()
        {
        }

        /// <summary>
        /// Sets only the ID type code; every other value keeps its default.
        /// </summary>
        public ParticipantObjectIdentification(CodedValueParticipantObjectIDType ParticipantObjectIDType)
        {
            m_ParticipantObjectIDTypeCode = ParticipantObjectIDType;
        }

        private CodedValueParticipantObjectIDType m_ParticipantObjectIDTypeCode;
        [XmlElement("ParticipantObjectIDTypeCode")]
        public CodedValueParticipantObjectIDType ParticipantObjectIDTypeCode
        {
            get { return m_ParticipantObjectIDTypeCode; }
            set { m_ParticipantObjectIDTypeCode = value; }
        }

        private string m_ParticipantObjectName;
        [XmlElement("ParticipantObjectName")]
        public string ParticipantObjectName
        {
            get { return m_ParticipantObjectName; }
            set { m_ParticipantObjectName = value; }
        }

        private byte[] m_ParticipantObjectQuery;
        /// <summary>
        /// XmlSerializer writes a byte array as base64 text, so the query travels encoded rather
        /// than as raw XML.
        /// </summary>
        [XmlElement("ParticipantObjectQuery")]
        public byte[] ParticipantObjectQuery
        {
            get { return m_ParticipantObjectQuery; }
            set { m_ParticipantObjectQuery = value; }
        }

        /// <summary>
        /// Starts as an empty list so callers can Add without a null check. Because XmlElement is
        /// on a list, each entry becomes its own repeated ParticipantObjectDetail element with no
        /// wrapper, and an empty list writes nothing.
        /// </summary>
        private List<TypeValuePair> m_ParticipantObjectDetail = new List<TypeValuePair>();
        [XmlElement("ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return m_ParticipantObjectDetail; }
            set { m_ParticipantObjectDetail = value; }
        }

        private string m_TransferSyntax;
        [XmlElement("TransferSyntax")]
        public string TransferSyntax
        {
            get { return m_TransferSyntax; }
            set { m_TransferSyntax = value; }
        }

        private string m_ParticipantObjectID;
        [XmlAttribute("ParticipantObjectID")]
        public string ParticipantObjectID
        {
            get { return m_ParticipantObjectID; }
            set { m_ParticipantObjectID = value; }
        }

        private ParticipantObjectTypeCode m_ParticipantObjectTypeCode;
        /// <summary>
        /// This attribute and the role below have no Specified flag, so XmlSerializer writes them
        /// even when never assigned, using the enum's default value.
        /// </summary>
        [XmlAttribute("ParticipantObjectTypeCode")]
        public ParticipantObjectTypeCode ParticipantObjectTypeCode
        {
            get { return m_ParticipantObjectTypeCode; }
            set { m_ParticipantObjectTypeCode = value; }
        }

        private ParticipantObjectTypeCodeRole m_ParticipantObjectTypeCodeRole;
        [XmlAttribute("ParticipantObjectTypeCodeRole")]
        public ParticipantObjectTypeCodeRole ParticipantObjectTypeCodeRole
        {
            get { return m_ParticipantObjectTypeCodeRole; }
            set { m_ParticipantObjectTypeCodeRole = value; }
        }

        /// <summary>
        /// XmlSerializer's Specified convention: the life-cycle attribute is written only while
        /// this is true. It starts false, so an unassigned life cycle is left out.
        /// </summary>
        [XmlIgnore]
        public bool ParticipantObjectDataLifeCycleSpecified;
        private ParticipantObjectDataLifeCycle m_ParticipantObjectDataLifeCycle;
        [XmlAttribute("ParticipantObjectDataLifeCycle")]
        public ParticipantObjectDataLifeCycle ParticipantObjectDataLifeCycle
        {
            get { return m_ParticipantObjectDataLifeCycle; }
            set
            {
                // Any assignment marks the attribute for output, even of the enum's default value;
                // nothing here sets the flag back to false.
                ParticipantObjectDataLifeCycleSpecified = true;
                m_ParticipantObjectDataLifeCycle = value;
            }
        }

        private string m_ParticipantObjectSensitivity;
        [XmlAttribute("ParticipantObjectSensitivity")]
        public string ParticipantObjectSensitivity
        {
            get { return m_ParticipantObjectSensitivity; }
            set { m_ParticipantObjectSensitivity = value; }
        }

        private DICOMObjectDescriptionContents m_DICOMObjectDescriptionContents;
        [XmlElement("DICOMObjectDescriptionContents")]
        public DICOMObjectDescriptionContents DICOMObjectDescriptionContents
        {
            get { return m_DICOMObjectDescriptionContents; }
            set { m_DICOMObjectDescriptionContents = value; }
        }

        private string m_MPPS;
        [XmlIgnore]
        public string MPPS
        {
            get { return m_MPPS; }
            set { m_MPPS = value; }
        }

        /// <summary>
        /// Gives the Accession element a Number attribute; for example, setting Accession to "A1"
        /// serializes as &lt;Accession Number="A1"/&gt;.
        /// </summary>
        public class AccessionNumber
        { 
            private string m_Number;
            [XmlAttribute()]
            public string Number
            {
                get { return m_Number; }
                set { m_Number = value; }
            }
        }
        /// <summary>
        /// Public so XmlSerializer can reach it; the XmlIgnore Accession property below wraps it as
        /// a plain string.
        /// </summary>
        [XmlElement("Accession")]
        public AccessionNumber m_Accession;
        [XmlIgnore]
        public string Accession
        {
            get 
            {
                // A missing element reads as a null accession.
                if (m_Accession == null)
                    return null;
                else
                    return m_Accession.Number; 
            }
            set 
            {
                // Each non-null assignment builds a fresh element object instead of editing the
                // old one; null removes the element, so nothing is written.
                if (value != null)
                {
                    m_Accession = new AccessionNumber();
                    m_Accession.Number = value;
                }
                else
                {
                    m_Accession = null;
                }
            }
        }

        private SOPClass m_SOPClass;
        [XmlElement("SOPClass")]
        public SOPClass SOPClass
        {
            get { return m_SOPClass; }
            set { m_SOPClass = value; }
        }

        private ParticipantObjectContainsStudy m_ParticipantObjectContainsStudy;
        [XmlElement("ParticipantObjectContainsStudy")]
        public ParticipantObjectContainsStudy ParticipantObjectContainsStudy
        {
            get { return m_ParticipantObjectContainsStudy; }
            set { m_ParticipantObjectContainsStudy = value; }
        }

        private bool m_Encrypted;
        [XmlIgnore]
        public bool Encrypted
        {
            get { return m_Encrypted; }
            set { m_Encrypted = value; }
        }

        private bool m_Anonymized;
        [XmlIgnore]
        public bool Anonymized
        {
            get { return m_Anonymized; }
            set { m_Anonymized = value; }
        }
    }
}
