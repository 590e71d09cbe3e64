/*
 * An XML-serializable object model for an audit message. The AuditMessage root holds source
 * identification, event identification, active participants and participant objects, and the Xml*
 * attributes map each member to an element or attribute. AuditMessage also has get-only helpers
 * that read its event identification or search its participants by role code. XmlSerializer writes
 * only public read/write members, so these helpers never appear in the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects.Enums;
using System.Linq;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
	[XmlRoot("AuditMessage")]
	public class AuditMessage
	{
		public AuditMessage() {
		}

		/// <summary>
		/// This has no initializer, so it stays null until assigned, and XmlSerializer then leaves
		/// the element out.
		/// </summary>
		[XmlElement("AuditSourceIdentification")]
		public AuditSourceIdentification AuditSourceIdentification;
		[XmlElement("EventIdentification")]
		public EventIdentification EventIdentification = new EventIdentification();
		/// <summary>
		/// With XmlElement on a list, each item is written as its own repeated ActiveParticipant
		/// element directly under the root, with no wrapper element.
		/// </summary>
		[XmlElement("ActiveParticipant")]
		public List<ActiveParticipant> ActiveParticipants = new List<ActiveParticipant>();
		[XmlElement("ParticipantObjectIdentification")]
		public List<ParticipantObjectIdentification> ParticipantObjectIdentification = new List<ParticipantObjectIdentification>();
		/// <summary>
		/// Gives the enum member name through ToString, for example the name of the action rather
		/// than its number.
		/// </summary>
		public string EventActionCode
		{
			get { return this.EventIdentification.EventActionCode.ToString(); }
		}
		/// <summary>
		/// Casts the enum to its underlying integer value.
		/// </summary>
		public int EventOutcomeIndicatorAsInt
		{
			get { return (int)this.EventIdentification.EventOutcomeIndicator; }
		}
		public string SourceID
		{
			get
			{
				// Returns the UserID of the first participant that has a role code whose Code or
				// CSDCode equals "110153", or null if there is none. A participant whose
				// RoleIDCodes was set to null makes Any throw.
				var AP = ActiveParticipants.Where(A =>
					A.RoleIDCodes.Any(A_ => A_.Code == "110153" || A_.CSDCode == "110153"));
				if (AP.Any())
				{
					return AP.First().UserID;
				}
				return null;
			}
		}
		public string DestinationID
		{
			get
			{
				// Works the same way as SourceID, but matches "110152".
				var AP = ActiveParticipants.Where(A =>
					A.RoleIDCodes.Any(A_ => A_.Code == "110152" || A_.CSDCode == "110152"));
				if (AP.Any())
				{
					return AP.First().UserID;
				}
				return null;
			}
		}

	}

	public class EventIdentification
	{
		public EventIdentification()
		{
		}

		[XmlAttribute("EventActionCode")]
		public EventActionCode EventActionCode;
		[XmlAttribute("EventDateTime")]
		public DateTime EventDateTime;
		[XmlAttribute("EventOutcomeIndicator")]
		public EventOutcomeIndicator EventOutcomeIndicator;
		[XmlElement("EventID")]
		public CodedValueString EventID;
		[XmlElement("EventTypeCode")]
		public CodedValueString EventTypeCode;
	}


	public class ActiveParticipant
	{
		public ActiveParticipant()
		{
		}
		public ActiveParticipant(string UserID)
		{
			this.UserID = UserID;
		}

		private string _UserID;
		[XmlAttribute("UserID")]
		public string UserID { get { return this._UserID; } set { this._UserID = value; } }
		private string _AlternativeUserID;
		[XmlAttribute("AlternativeUserID")]
		public string AlternativeUserID { get { return this._AlternativeUserID; } set { this._AlternativeUserID = value; } }
		private string _UserName;
		[XmlAttribute("UserName")]
		public string UserName { get { return this._UserName; } set { this._UserName = value; } }
		private bool _UserIsRequestor;
		[XmlAttribute("UserIsRequestor")]
		public bool UserIsRequestor { get { return this._UserIsRequestor; } set { this._UserIsRequestor = value; } }
		/// <summary>
		/// Starts as an empty list, so a new participant matches no role in the SourceID and
		/// DestinationID lookups instead of throwing.
		/// </summary>
		private List<CodedValueString> _RoleIDCodes = new List<CodedValueString>();
		[XmlElement("RoleIDCode")]
		public List<CodedValueString> RoleIDCodes { get { return this._RoleIDCodes; } set { this._RoleIDCodes = value; } }
		private NetworkAccessPointTypeCode _NetworkAccessPointTypeCode;
		/// <summary>
		/// XmlSerializer treats a bool named after a member plus "Specified" as whether to write
		/// that member. XmlIgnore keeps the flag itself out of the XML. The setter below sets the
		/// flag, so the attribute is written only once a value has been assigned.
		/// </summary>
		[XmlIgnore]
		public bool NetworkAccessPointTypeCodeSpecified;
		[XmlAttribute("NetworkAccessPointTypeCode")]
		public NetworkAccessPointTypeCode NetworkAccessPointTypeCode { get { return this._NetworkAccessPointTypeCode; } set { this.NetworkAccessPointTypeCodeSpecified = true; this._NetworkAccessPointTypeCode = value; } }
		private string _NetworkAccessPointID;
		[XmlAttribute("NetworkAccessPointID")]
		public string NetworkAccessPointID { get { return this._NetworkAccessPointID; } set { this._NetworkAccessPointID = value; } }
	}

	public class AuditSourceIdentification
	{
		public AuditSourceIdentification()
		{
		}
		/// <summary>
		/// Sets only the source ID; every other attribute stays null.
		/// </summary>
		public AuditSourceIdentification(string AuditSourceID)
		{
			this._AuditSourceID = AuditSourceID;
		}

		private string _AuditEnterpriseSiteID;
		[XmlAttribute("AuditEnterpriseSiteID")]
		public string AuditEnterpriseSiteID { get { return this._AuditEnterpriseSiteID; } set { this._AuditEnterpriseSiteID = value; } }
		private string _AuditSourceID;
		[XmlAttribute("AuditSourceID")]
		public string AuditSourceID { get { return this._AuditSourceID; } set { this._AuditSourceID = value; } }
		private string _CSDCode;
		[XmlAttribute("csd-code")]
		public string CSDCode { get { return this._CSDCode; } set { this._CSDCode = value; } }
		private string _Code;
		[XmlAttribute("code")]
		public string Code { get { return this._Code; } set { this._Code = value; } }
	}

	public class SOPClass
	{
		public SOPClass() { }

		private string _UID;
		[XmlAttribute("UID")]
		public string UID { get { return this._UID; } set { this._UID = value; } }
		/// <summary>
		/// This is stored separately and is not computed from the Instance list, so the two can
		/// differ.
		/// </summary>
		private int _NumberOfInstances;
		[XmlAttribute("NumberOfInstances")]
		public int NumberOfInstances { get { return this._NumberOfInstances; } set { this._NumberOfInstances = value; } }
		[XmlElement("Instance")]
		public List<Instance> Instance = new List<Instance>();
	}

	public class Instance
	{
		private string _UID;
		[XmlAttribute("UID")]
		public string UID { get { return this._UID; } set { this._UID = value; } }
	}


	/// <summary>
	/// StudyIDs has no initializer and starts null. Each entry is written as a StudyIDs element
	/// that carries a UID attribute.
	/// </summary>
	public class ParticipantObjectContainsStudy
	{
		[XmlElement("StudyIDs")]
		public List<Instance> StudyIDs;
	}
}
