/*
 * Plain data holders that XmlSerializer maps to and from audit-message XML. Each class pairs
 * private backing fields with public properties, and the XmlAttribute and XmlElement markings on
 * those properties fix the XML names. ParticipantObjectIdentification is the largest node: it
 * nests SOPClass (with its Instance list), ParticipantObjectContainsStudy,
 * DICOMObjectDescriptionContents and lists of TypeValuePair details. CodedValueString decides in
 * its constructor which of its attributes receive the display text and the code, based on the
 * audit schema type. Each class can be built without arguments, so XmlSerializer can create it
 * when reading XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
 
namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// All four values serialize as attributes of one element, and a null string attribute is left
    /// out of the output, so only the values that were set appear.
    /// </summary>
    public class AuditSourceIdentification
    {
        private string _AuditEnterpriseSiteID;
        private string _AuditSourceID;
        private string _CSDCode;
        private string _Code;
 
        [XmlAttribute]
        public string AuditEnterpriseSiteID
        {
            get { return _AuditEnterpriseSiteID; }
            set { _AuditEnterpriseSiteID = value; }
        }
 
        [XmlAttribute]
        public string AuditSourceID
        {
            get { return _AuditSourceID; }
            set { _AuditSourceID = value; }
        }
 
        /// <summary>
        /// The XML names "csd-code" and "code" are fixed here, so renaming the C# property does not
        /// change the XML.
        /// </summary>
        [XmlAttribute(AttributeName="csd-code")]
        public string CSDCode
        {
            get { return _CSDCode; }
            set { _CSDCode = value; }
        }
 
        [XmlAttribute(AttributeName="code")]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
 
        public AuditSourceIdentification()
        {
        }
 
        /// <summary>
        /// Sets only the source ID; the site ID and both codes stay null and are omitted when
        /// serialized.
        /// </summary>
        public AuditSourceIdentification(string AuditSourceID)
        {
            _AuditSourceID = AuditSourceID;
        }
    }
 
    public class SOPClass
    {
        private string _UID;
        private int _NumberOfInstances;
 
        [XmlAttribute]
        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }
 
        /// <summary>
        /// Written as an attribute every time, as 0 when never set. Nothing here computes it from
        /// the Instance list, so a caller must keep it in step with the list.
        /// </summary>
        [XmlAttribute]
        public int NumberOfInstances
        {
            get { return _NumberOfInstances; }
            set { _NumberOfInstances = value; }
        }
 
        /// <summary>
        /// XmlElement on a list writes each item as a sibling &lt;Instance UID="..."/&gt; with no
        /// wrapping element. The list starts empty, so Add works at once and an empty list writes
        /// nothing.
        /// </summary>
        [XmlElement(ElementName="Instance")]
        public List<Instance> Instance = new List<Instance>();
    }
 
    public class Instance
    {
        private string _UID;
 
        [XmlAttribute]
        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }
    }
 
    public class ParticipantObjectContainsStudy
    {
        private string _StudyInstanceUID;
 
        /// <summary>
        /// Reuses Instance, so each study ID becomes &lt;StudyIDs UID="..."/&gt;. The list is not
        /// created here, so it is null until assigned, and a null list writes no elements.
        /// </summary>
        [XmlElement(ElementName="StudyIDs")]
        public List<Instance> StudyIDs;
    }

    /// <summary>
    /// Unlike ParticipantObjectIdentification, this class writes MPPS, Accession, Encrypted and
    /// Anonymized as child elements.
    /// </summary>
    public class DICOMObjectDescriptionContents
    {
        private string _MPPS;
        private string _Accession;
        private SOPClass _SOPClass;
        private  List<TypeValuePair> _ParticipantObjectDetail = new List<TypeValuePair>();
        private ParticipantObjectContainsStudy _ParticipantObjectContainsStudy;
        private bool _Encrypted;
        private bool _Anonymized;
 
        [XmlElement(ElementName="MPPS")]
        public string MPPS
        {
            get { return _MPPS; }
            set { _MPPS = value; }
        }
 
        /// <summary>
        /// Here the accession number is element text, &lt;Accession&gt;A1&lt;/Accession&gt;, not
        /// the &lt;Accession Number="A1"/&gt; form that ParticipantObjectIdentification writes.
        /// </summary>
        [XmlElement(ElementName = "Accession")]
        public string Accession
        {
            get { return _Accession; }
            set { _Accession = value; }
        }

        [XmlElement(ElementName="SOPClass")]
        public SOPClass SOPClass
        {
            get { return _SOPClass; }
            set { _SOPClass = value; }
        }
 
        [XmlElement(ElementName="ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return _ParticipantObjectDetail; }
            set { _ParticipantObjectDetail = value; }
        }
 
        [XmlElement(ElementName="ParticipantObjectContainsStudy")]
        public ParticipantObjectContainsStudy ParticipantObjectContainsStudy
        {
            get { return _ParticipantObjectContainsStudy; }
            set { _ParticipantObjectContainsStudy = value; }
        }
 
        /// <summary>
        /// With no Specified companion, both flags are always written as true or false elements,
        /// including false when never set.
        /// </summary>
        [XmlElement(ElementName="Encrypted")]
        public bool Encrypted
        {
            get { return _Encrypted; }
            set { _Encrypted = value; }
        }
 
        [XmlElement(ElementName="Anonymized")]
        public bool Anonymized
        {
            get { return _Anonymized; }
            set { _Anonymized = value; }
        }
    }

    public class ParticipantObjectIdentification
    {
        private CodedValueParticipantObjectIDType _ParticipantObjectIDTypeCode;
        private string _ParticipantObjectName;
        private byte[] _ParticipantObjectQuery;
        private List<TypeValuePair> _ParticipantObjectDetail = new List<TypeValuePair>();
        private string _TransferSyntax; // dicom
        private string _ParticipantObjectID;
        private Enums.ParticipantObjectTypeCode _ParticipantObjectTypeCode;
        private Enums.ParticipantObjectTypeCodeRole _ParticipantObjectTypeCodeRole;
        /// <summary>
        /// Follows XmlSerializer's Specified naming pattern: this flag decides whether
        /// ParticipantObjectDataLifeCycle is written, and XmlIgnore keeps the flag itself out of
        /// the XML. It stays false until the property setter runs, so an unset enum is omitted
        /// instead of being written as its default member.
        /// </summary>
        [XmlIgnore]
        public bool ParticipantObjectDataLifeCycleSpecified;
        private Enums.ParticipantObjectDataLifeCycle _ParticipantObjectDataLifeCycle;
        private string _ParticipantObjectSensitivity;
        //DICOM
        private DICOMObjectDescriptionContents _DICOMObjectDescriptionContents;
        private string _MPPS;
        /// <summary>
        /// This is the form that gets serialized. The Accession string property below reads and
        /// replaces it.
        /// </summary>
        [XmlElement(ElementName="Accession")]
        public AccessionNumber m_Accession;

        /// <summary>
        /// MPPS, Encrypted and Anonymized are XmlIgnore on this class, so they are held in memory
        /// but not written with this element. Their serialized counterparts are on
        /// DICOMObjectDescriptionContents.
        /// </summary>
        [XmlIgnore]
        public string MPPS
        {
            get { return _MPPS; }
            set { _MPPS = value; }
        }

        /// <summary>
        /// Wraps the number so it is written as an attribute of the Accession element.
        /// </summary>
        public class AccessionNumber
        {
            [XmlAttribute]
            public string Number
            {
                get { return _Number; }
                set { _Number = value; }
            }
            string _Number;
        }
        /// <summary>
        /// Converts between a plain string and m_Accession. Setting "A1" creates a new wrapper,
        /// which writes &lt;Accession Number="A1"/&gt;. Setting null clears the wrapper, so the
        /// element is omitted and the getter returns null. Each non-null set replaces the wrapper
        /// instead of updating it.
        /// </summary>
        [XmlIgnore]
        public string Accession
        {
            get
            {
                if (m_Accession != null)
                    return m_Accession.Number;
                else
                    return default(string);
            }
            set
            {
                if (value != null)
                {
                    m_Accession = new AccessionNumber();
                    m_Accession.Number = value;
                }
                else
                    m_Accession = null; 
            }
        }
       
        private SOPClass _SOPClass;
        private ParticipantObjectContainsStudy _ParticipantObjectContainsStudy;
        private bool _Encrypted;
        private bool _Anonymized;
 
        [XmlElement(ElementName="SOPClass")]
        public SOPClass SOPClass
        {
            get { return _SOPClass; }
            set { _SOPClass = value; }
        }
 
        [XmlElement(ElementName="ParticipantObjectContainsStudy")]
        public ParticipantObjectContainsStudy ParticipantObjectContainsStudy
        {
            get { return _ParticipantObjectContainsStudy; }
            set { _ParticipantObjectContainsStudy = value; }
        }
 
        [XmlIgnore]
        public bool Encrypted
        {
            get { return _Encrypted; }
            set { _Encrypted = value; }
        }
 
        [XmlIgnore]
        public bool Anonymized
        {
            get { return _Anonymized; }
            set { _Anonymized = value; }
        }
        //DICOM

        [XmlElement(ElementName="ParticipantObjectIDTypeCode")]
        public CodedValueParticipantObjectIDType ParticipantObjectIDTypeCode
        {
            get { return _ParticipantObjectIDTypeCode; }
            set { _ParticipantObjectIDTypeCode = value; }
        }

        [XmlElement(ElementName="ParticipantObjectName")]
        public string ParticipantObjectName
        {
            get { return _ParticipantObjectName; }
            set { _ParticipantObjectName = value; }
        }

        /// <summary>
        /// XmlSerializer writes a byte array as base64 text inside this element.
        /// </summary>
        [XmlElement(ElementName="ParticipantObjectQuery")]
        public byte[] ParticipantObjectQuery
        {
            get { return _ParticipantObjectQuery; }
            set { _ParticipantObjectQuery = value; }
        }
 
        /// <summary>
        /// Each detail becomes its own repeated ParticipantObjectDetail element. The list starts
        /// empty, so callers can Add without a null check.
        /// </summary>
        [XmlElement(ElementName="ParticipantObjectDetail")]
        public List<TypeValuePair> ParticipantObjectDetail
        {
            get { return _ParticipantObjectDetail; }
            set { _ParticipantObjectDetail = value; }
        }

        // extra - dicom

        [XmlElement(ElementName="TransferSyntax")]
        public string TransferSyntax
        {
            get { return _TransferSyntax; }
            set { _TransferSyntax = value; }
        }

        [XmlAttribute(AttributeName="ParticipantObjectID")]
        public string ParticipantObjectID
        {
            get { return _ParticipantObjectID; }
            set { _ParticipantObjectID = value; }
        }

        /// <summary>
        /// Enum attributes without a Specified flag are always written, using the enum member name,
        /// even when left at the default value.
        /// </summary>
        [XmlAttribute]
        public Enums.ParticipantObjectTypeCode ParticipantObjectTypeCode
        {
            get { return _ParticipantObjectTypeCode; }
            set { _ParticipantObjectTypeCode = value; }
        }

        [XmlAttribute]
        public Enums.ParticipantObjectTypeCodeRole ParticipantObjectTypeCodeRole
        {
            get { return _ParticipantObjectTypeCodeRole; }
            set { _ParticipantObjectTypeCodeRole = value; }
        }

        [XmlAttribute]
        public Enums.ParticipantObjectDataLifeCycle ParticipantObjectDataLifeCycle
        {
            get { return _ParticipantObjectDataLifeCycle; }
            // Any assignment, including the one XmlSerializer makes when it reads this attribute,
            // sets the flag so the value is written out again.
            set { ParticipantObjectDataLifeCycleSpecified = true; _ParticipantObjectDataLifeCycle = value; }
        }

        [XmlAttribute]
        public string ParticipantObjectSensitivity
        {
            get { return _ParticipantObjectSensitivity; }
            set { _ParticipantObjectSensitivity = value; }
        }

        [XmlElement(ElementName = "DICOMObjectDescriptionContents")]
        public DICOMObjectDescriptionContents DICOMObjectDescriptionContents
        {
            get { return _DICOMObjectDescriptionContents; }
            set { _DICOMObjectDescriptionContents = value; }
        }

        public ParticipantObjectIdentification()
        {
        }

        /// <summary>
        /// Sets only the ID type code; every other member keeps its default until assigned.
        /// </summary>
        public ParticipantObjectIdentification(CodedValueParticipantObjectIDType ParticipantObjectIDType)
        {
            _ParticipantObjectIDTypeCode = ParticipantObjectIDType;
        }

    }
 
    public class CodedValueString
    {
        public CodedValueString()
        {
        }

        /// <summary>
        /// Places the arguments according to the schema. With UriCode, the display text goes to
        /// displayName; with any other schema, it goes to originalText. With DICOM, the code goes
        /// to csd-code, and the code attribute stays null and is omitted. With any other schema,
        /// the code goes to code. Example: ("Sys", "Login", "X1", DICOM) yields
        /// codeSystemName="Sys", originalText="Login" and csd-code="X1".
        /// </summary>
        public CodedValueString(string CodeSystemName, string DisplayName, string Code, XdsDomain.AuditSchemaType schemaType)
        {
            _CodeSystemName = CodeSystemName;

            if (schemaType == XdsDomain.AuditSchemaType.UriCode)
                _DisplayName = DisplayName;
            else
                _OriginalText = DisplayName;

            // The early return keeps DICOM codes out of _Code, so a DICOM instance never carries
            // both code attributes from this constructor.
            if (schemaType == XdsDomain.AuditSchemaType.DICOM)
            {
                _CSDCode = Code;
                return;
            }
            _Code = Code;
        }

        /// <summary>
        /// No constructor fills codeSystem; it is written only after a caller assigns CodeSystem.
        /// </summary>
        private string _CodeSystem;
        private string _CodeSystemName;
        private string _DisplayName;
        private string _OriginalText;
        
        // extra - dicom
        private string _CSDCode;
        private string _Code;

        [XmlAttribute(AttributeName="codeSystem")] 
        public string CodeSystem
        {
            get { return _CodeSystem; }
            set { _CodeSystem = value; }
        }
 
        [XmlAttribute(AttributeName="codeSystemName")]
        public string CodeSystemName
        {
            get { return _CodeSystemName; }
            set { _CodeSystemName = value; }
        }
 
        [XmlAttribute(AttributeName="displayName")]
        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        //extra
        [XmlAttribute(AttributeName="originalText")]
        public string OriginalText
        {
            get { return _OriginalText; }
            set { _OriginalText = value; }
        }

        //dicom
        [XmlAttribute(AttributeName="csd-code")]
        public string CSDCode
        {
            get { return _CSDCode; }
            set { _CSDCode = value; }
        }

        /// <summary>
        /// Under DICOM construction this stays null and is omitted; under any other schema it holds
        /// the code passed in.
        /// </summary>
        [XmlAttribute(AttributeName="code")]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
    }
}
