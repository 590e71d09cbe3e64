/*
 * Describes one object taking part in an audited event, in a form XmlSerializer can read and
 * write. Identifying values are written as attributes, while the coded type, name, query, details
 * and DICOM data become child elements. Some members are marked XmlIgnore and exist only in
 * memory. The accession number is exposed as a plain string that wraps a nested element object.
 * The data lifecycle attribute is emitted only after its setter has run, through a companion
 * Specified flag.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class ParticipantObjectIdentification
    {

        /// <summary>
        /// XmlSerializer finds this flag by its name and uses it to decide whether to write the
        /// lifecycle attribute. It starts false and is set only by the lifecycle setter, so a
        /// default enum value is not emitted on its own.
        /// </summary>
        [XmlIgnore]
        public bool ParticipantObjectDataLifeCycleSpecified;

        private CodedValueParticipantObjectIDType _ParticipantObjectIDTypeCode;

        [XmlElement("ParticipantObjectIDTypeCode")]
        public CodedValueParticipantObjectIDType ParticipantObjectIDTypeCode
        {
            get { return _ParticipantObjectIDTypeCode; }
            set { _ParticipantObjectIDTypeCode = value; }
        }

        private string _ParticipantObjectName;

        [XmlElement("ParticipantObjectName")]
        public string ParticipantObjectName
        {
            get { return _ParticipantObjectName; }
            set { _ParticipantObjectName = value; }
        }

        private byte[] _ParticipantObjectQuery;

        /// <summary>
        /// XmlSerializer writes a byte array element as base64 text.
        /// </summary>
        [XmlElement("ParticipantObjectQuery")]
        public byte[] ParticipantObjectQuery
        {
            get { return _ParticipantObjectQuery; }
            set { _ParticipantObjectQuery = value; }
        }

        /// <summary>
        /// Empty from the start, so details can be added without a null check. Each entry becomes a
        /// repeated ParticipantObjectDetail element.
        /// </summary>
        private List<TypeValuePair> _ParticipantObjectDetail = new List<TypeValuePair>();

        [XmlElement("ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return _ParticipantObjectDetail; }
            set { _ParticipantObjectDetail = value; }
        }

        private string _TransferSyntax;

        [XmlElement("TransferSyntax")]
        public string TransferSyntax
        {
            get { return _TransferSyntax; }
            set { _TransferSyntax = value; }
        }

        private string _ParticipantObjectID;

        [XmlAttribute("ParticipantObjectID")]
        public string ParticipantObjectID
        {
            get { return _ParticipantObjectID; }
            set { _ParticipantObjectID = value; }
        }

        private ParticipantObjectTypeCode _ParticipantObjectTypeCode;

        /// <summary>
        /// Unlike the lifecycle attribute, this and the role have no Specified flag. They are
        /// therefore always written, using the enum's default member when never set.
        /// </summary>
        [XmlAttribute("ParticipantObjectTypeCode")]
        public ParticipantObjectTypeCode ParticipantObjectTypeCode
        {
            get { return _ParticipantObjectTypeCode; }
            set { _ParticipantObjectTypeCode = value; }
        }

        private ParticipantObjectTypeCodeRole _ParticipantObjectTypeCodeRole;

        [XmlAttribute("ParticipantObjectTypeCodeRole")]
        public ParticipantObjectTypeCodeRole ParticipantObjectTypeCodeRole
        {
            get { return _ParticipantObjectTypeCodeRole; }
            set { _ParticipantObjectTypeCodeRole = value; }
        }

        private ParticipantObjectDataLifeCycle _ParticipantObjectDataLifeCycle;

        [XmlAttribute("ParticipantObjectDataLifeCycle")]
        public ParticipantObjectDataLifeCycle ParticipantObjectDataLifeCycle
        {
            get { return _ParticipantObjectDataLifeCycle; }
            set 
            {
                // Setting the flag here, even for the enum's default value, is what makes the
                // attribute appear in the output.
                ParticipantObjectDataLifeCycleSpecified = true;
                _ParticipantObjectDataLifeCycle = value; 
            }
        }

        private string _ParticipantObjectSensitivity;

        [XmlAttribute("ParticipantObjectSensitivity")]
        public string ParticipantObjectSensitivity
        {
            get { return _ParticipantObjectSensitivity; }
            set { _ParticipantObjectSensitivity = value; }
        }

        private DICOMObjectDescriptionContents _DICOMObjectDescriptionContents;

        [XmlElement("DICOMObjectDescriptionContents")]
        public DICOMObjectDescriptionContents DICOMObjectDescriptionContents
        {
            get { return _DICOMObjectDescriptionContents; }
            set { _DICOMObjectDescriptionContents = value; }
        }

        private string _MPPS;

        /// <summary>
        /// Kept only in memory, because XmlIgnore leaves it out of both serialization and
        /// deserialization.
        /// </summary>
        [XmlIgnore]
        public string MPPS
        {
            get { return _MPPS; }
            set { _MPPS = value; }
        }


        /// <summary>
        /// This field is the serialized form of Accession. When it is null, no Accession element is
        /// written.
        /// </summary>
        [XmlElement("Accession")]
        public AccessionNumber m_Accession;

        [XmlIgnore]
        public string Accession
        {
            get { return m_Accession != null ? m_Accession.Number : null; }
            // Setting "A1" builds a new AccessionNumber and gives <Accession Number="A1"/>.
            // Setting null drops the element, and the getter then returns null.
            set
            {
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


        public class AccessionNumber
        {
            private string _Number;

            /// <summary>
            /// With no name given, XmlAttribute uses the property name, so the value is written as
            /// a Number attribute.
            /// </summary>
            [XmlAttribute]
            public string Number
            {
                get { return _Number; }
                set { _Number = value; }
            }
        }

        private SOPClass _SOPClass;

        [XmlElement("SOPClass")]
        public SOPClass SOPClass
        {
            get { return _SOPClass; }
            set { _SOPClass = value; }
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
        /// The same flags are serialized in DICOMObjectDescriptionContents, but here they are
        /// ignored and are neither read from nor written to this element.
        /// </summary>
        [XmlIgnore]
        public bool Encrypted
        {
            get { return _Encrypted; }
            set { _Encrypted = value; }
        }

        private bool _Anonymized;

        [XmlIgnore]
        public bool Anonymized
        {
            get { return _Anonymized; }
            set { _Anonymized = value; }
        }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public ParticipantObjectIdentification()
            : base()
        {
        }

        /// <summary>
        /// Sets only the ID type code. All other members keep their defaults, and the detail list
        /// is still created by its initializer.
        /// </summary>
        public ParticipantObjectIdentification(CodedValueParticipantObjectIDType ParticipantObjectIDType)
        {
            _ParticipantObjectIDTypeCode = ParticipantObjectIDType;
        }
    }
}
