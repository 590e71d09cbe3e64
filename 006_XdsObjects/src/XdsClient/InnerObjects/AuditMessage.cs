/*
 * Defines the classes that XmlSerializer maps to and from an AuditMessage XML document. The root
 * holds one audit source, one event identification, and repeated active participant and
 * participant object elements. The XmlElement and XmlAttribute attributes fix the XML names, and a
 * List marked with XmlElement is written as repeated sibling elements with no wrapper element. The
 * get-only properties on AuditMessage are not serialized; they derive values from the data already
 * loaded. The smaller types (SOP class, instance, contained studies) hold nested data only.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace XdsObjects.XML_InnerObjects
{
    [XmlRoot(ElementName = "AuditMessage")]
    public class AuditMessage
    {
        #region Fields

        /// <summary>
        /// No initializer, so this stays null unless it is assigned or the XML supplies the
        /// element.
        /// </summary>
        [XmlElement(ElementName = "AuditSourceIdentification")]
        public AuditSourceIdentification AuditSourceIdentification;
        /// <summary>
        /// Created up front, so EventActionCode and EventOutcomeIndicatorAsInt can read it even
        /// when the XML has no EventIdentification element.
        /// </summary>
        [XmlElement(ElementName = "EventIdentification")]
        public EventIdentification EventIdentification = new EventIdentification();
        /// <summary>
        /// Each ActiveParticipant element becomes one entry; the list is empty, not null, when none
        /// are present.
        /// </summary>
        [XmlElement(ElementName = "ActiveParticipant")]
        public List<ActiveParticipant> ActiveParticipants = new List<ActiveParticipant>();
        [XmlElement(ElementName = "ParticipantObjectIdentification")]
        public List<ParticipantObjectIdentification> ParticipantObjectIdentification = new List<ParticipantObjectIdentification>();

        #endregion

        #region Properties

        /// <summary>
        /// Returns the enum member's name, not its underlying number.
        /// </summary>
        public string EventActionCode { get { return EventIdentification.EventActionCode.ToString(); } }
        /// <summary>
        /// Exposes the outcome enum as its underlying integer, e.g. for numeric comparison or
        /// storage.
        /// </summary>
        public int EventOutcomeIndicatorAsInt { get { return (int)EventIdentification.EventOutcomeIndicator; } }
        /// <summary>
        /// Scans ActiveParticipants in order and returns the UserID of the first one with a
        /// RoleIDCode whose Code is "110153", or null when none matches. It also returns null when
        /// the list is empty.
        /// </summary>
        public string SourceID
        {
            get
            {
                // The filter runs twice, once for Any and once for First; First cannot throw here
                // because Any has just confirmed a match.
                if (ActiveParticipants.Where(A => A.RoleIDCodes.Any(R => R.Code == "110153")).Any())
                    return ActiveParticipants.Where(A => A.RoleIDCodes.Any(R => R.Code == "110153")).First().UserID;
                else return null;
            }
        }
        /// <summary>
        /// Same lookup as SourceID but for role code "110152"; null when no participant carries it.
        /// </summary>
        public string DestinationID
        {
            get
            {
                if (ActiveParticipants.Where(A => A.RoleIDCodes.Any(R => R.Code == "110152")).Any())
                    return ActiveParticipants.Where(A => A.RoleIDCodes.Any(R => R.Code == "110152")).First().UserID;
                else return null;
            }
        }

        #endregion

        #region Constructors

        public AuditMessage()
        {
        }

        #endregion
    }

    /// <summary>
    /// Attributes of EventIdentification serialize as XML attributes, while EventID and
    /// EventTypeCode serialize as child elements.
    /// </summary>
    public class EventIdentification
    { 
        #region Fields

        [XmlAttribute(AttributeName = "EventActionCode")]
        public Enums.EventActionCode EventActionCode;
        [XmlAttribute(AttributeName = "EventDateTime")]
        public DateTime EventDateTime;
        [XmlAttribute(AttributeName = "EventOutcomeIndicator")]
        public XdsObjects.Enums.EventOutcomeIndicator EventOutcomeIndicator;
        [XmlElement(ElementName = "EventID")]
        public CodedValueString EventID;
        [XmlElement(ElementName = "EventTypeCode")]
        public CodedValueString EventTypeCode;

        #endregion
    }

    /// <summary>
    /// Properties wrap private fields; the RoleIDCodes backing list starts empty, so a new
    /// participant never returns a null list.
    /// </summary>
    public class ActiveParticipant
    {
        #region Properties
        [XmlAttribute(AttributeName = "UserID")]
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        [XmlAttribute(AttributeName = "AlternativeUserID")]
        public string AlternativeUserID
        {
            get { return _AlternativeUserID; }
            set { _AlternativeUserID = value; }
        }
        [XmlAttribute(AttributeName = "UserName")]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        /// <summary>
        /// A non-nullable bool, so it is always written, as false when never set.
        /// </summary>
        [XmlAttribute(AttributeName = "UserIsRequestor")]
        public bool UserIsRequestor
        {
            get { return _UserIsRequestor; }
            set { _UserIsRequestor = value; }
        }
        /// <summary>
        /// Each coded role becomes a repeated RoleIDCode child element.
        /// </summary>
        [XmlElement(ElementName = "RoleIDCode")]
        public List<CodedValueString> RoleIDCodes
        {
            get { return _RoleIDCodes; }
            set { _RoleIDCodes = value; }
        }
        /// <summary>
        /// Setting this also sets NetworkAccessPointTypeCodeSpecified. Without that flag the
        /// attribute is left out of the output, so a participant whose code was never set emits no
        /// NetworkAccessPointTypeCode.
        /// </summary>
        [XmlAttribute(AttributeName = "NetworkAccessPointTypeCode")]
        public Enums.NetworkAccessPointTypeCode NetworkAccessPointTypeCode
        {
            get { return _NetworkAccessPointTypeCode; }
            set { NetworkAccessPointTypeCodeSpecified = true; _NetworkAccessPointTypeCode = value; }
        }
        /// <summary>
        /// XmlSerializer reads a public bool named after a member plus "Specified" to decide
        /// whether to write that member. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool NetworkAccessPointTypeCodeSpecified;
        
        [XmlAttribute(AttributeName = "NetworkAccessPointID")]
        public string NetworkAccessPointID
        {
            get { return _NetworkAccessPointID; }
            set { _NetworkAccessPointID = value; }
        }
        #endregion
        #region Fields
        private string _UserID;
        private string _AlternativeUserID;
        private string _UserName;
        private bool _UserIsRequestor;
        private List<CodedValueString> _RoleIDCodes = new List<CodedValueString>();
        private Enums.NetworkAccessPointTypeCode _NetworkAccessPointTypeCode;
        private string _NetworkAccessPointID;
        #endregion

        public ActiveParticipant()
        {
        }

        /// <summary>
        /// Writes the backing field directly; all other members keep their defaults.
        /// </summary>
        public ActiveParticipant(string UserID)
        {
            this._UserID = UserID;
        }
    }

    /// <summary>
    /// "csd-code" and "code" are the literal XML attribute names for CSDCode and Code.
    /// </summary>
    public class AuditSourceIdentification
    {
        #region Fields

        private string _AuditEnterpriseSiteID;
        private string _AuditSourceID;
        private string _CSDCode;
        private string _Code;

        [XmlAttribute(AttributeName = "AuditEnterpriseSiteID")]
        public string AuditEnterpriseSiteID
        {
            get { return _AuditEnterpriseSiteID; }
            set { _AuditEnterpriseSiteID = value; }
        }
        [XmlAttribute(AttributeName = "AuditSourceID")]
        public string AuditSourceID
        {
            get { return _AuditSourceID; }
            set { _AuditSourceID = value; }
        }
        [XmlAttribute(AttributeName = "csd-code")]
        public string CSDCode
        {
            get { return _CSDCode; }
            set { _CSDCode = value; }
        }
        [XmlAttribute(AttributeName = "code")]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        #endregion

        #region Constructors

        public AuditSourceIdentification()
        {
        }

        public AuditSourceIdentification(string AuditSourceID)
        {
            this._AuditSourceID = AuditSourceID;
        }

        #endregion
    }

    /// <summary>
    /// NumberOfInstances is stored separately from the Instance list and is not computed from its
    /// Count.
    /// </summary>
    public class SOPClass
    {
        #region Fields

        private string _UID;
        private int _NumberOfInstances;

        [XmlAttribute(AttributeName = "UID")]
        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }
        [XmlAttribute(AttributeName = "NumberOfInstances")]
        public int NumberOfInstances
        {
            get { return _NumberOfInstances; }
            set { _NumberOfInstances = value; }
        }

        [XmlElement(ElementName = "Instance")]
        public List<Instance> Instance = new List<Instance>();

        #endregion
    }

    public class Instance
    {
        #region Fields

        private string _UID;

        [XmlAttribute(AttributeName = "UID")]
        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        #endregion
    }
    /// <summary>
    /// No initializer, so StudyIDs is null until it is assigned or deserialized.
    /// </summary>
    public class ParticipantObjectContainsStudy
    {
        [XmlElement(ElementName = "StudyIDs")]
        public List<Instance> StudyIDs;
    }
}
