using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;
using XdsObjects.XML_InnerObjects.Enums;
using XdsObjects;
using XdsObjects.Enums;

partial class AuditMessageBuilder
{
    //used for building and modifying the log

    private XdsDomain domain;

    /// <summary>
    /// AuditMessage object to be populated
    /// </summary>
    private AuditMessage auditMessage;

    /// <summary>
    /// Destination URI
    /// </summary>
    private Uri destinationUri;

    /// <summary>
    /// Site ID
    /// </summary>
    private string siteID;

    /// <summary>
    /// Query text
    /// </summary>
    private string queryText;

    /// <summary>
    /// Event outcome
    /// </summary>
    private EventOutcomeIndicator eventOutcome;

    /// <summary>
    /// List of retrieved items
    /// </summary>
    private List<XdsRetrieveItem> retrieveItems;

    /// <summary>
    /// List of study instance UIDs
    /// </summary>
    private List<string> studyInstanceUIDs;

    /// <summary>
    /// Log kind
    /// </summary>
    private AuditEventKind logKind;

    private string referenceID;

    /// <summary>
    /// Source participant
    /// </summary>
    private Participant source;

    /// <summary>
    /// Destination participant
    /// </summary>
    private Participant destination;

    /// <summary>
    /// Object ID
    /// </summary>
    private string objectID;

    /// <summary>
    /// Message payload
    /// </summary>
    private byte[] payload;

    /// <summary>
    /// Transfer syntax
    /// </summary>
    private string transferSyntax;

    /// <summary>
    /// Patient ID
    /// </summary>
    private string patientID;

    /// <summary>
    /// Query ID
    /// </summary>
    private string queryID;

    /// <summary>
    /// List of participating objects (studies) for which the log will audit access
    /// </summary>
    private List<XdsAudit.ParticipatingObject> participatingObjects;

    /// <summary>
    /// Submission set UID
    /// </summary>
    private string submissionSetUID;

    /// <summary>
    /// Source participant
    /// </summary>
    public Participant Source
    {
        get { return source; }
        set { source = value; }
    }

    /// <summary>
    /// Destination participant
    /// </summary>
    public Participant Destination
    {
        get { return destination; }
        set { destination = value; }
    }

    /// <summary>
    /// Object ID
    /// </summary>
    public string ObjectID
    {
        get { return objectID; }
        set { objectID = value; }
    }

    /// <summary>
    /// Payload
    /// </summary>
    public byte[] Payload
    {
        get { return payload; }
        set { payload = value; }
    }

    /// <summary>
    /// Transfer syntax
    /// </summary>
    public string TransferSyntax
    {
        get { return transferSyntax; }
        set { transferSyntax = value; }
    }

    /// <summary>
    /// Log kind
    /// </summary>
    public AuditEventKind LogKind
    {
        get { return logKind; }
        set { logKind = value; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="domain">XdsDomain required to validate log messages</param>
    public AuditMessageBuilder(XdsDomain domain)
    {
        this.domain = domain;
        auditMessage = new AuditMessage();
    }

    /// <summary>
    /// Destination URI
    /// </summary>
    public Uri DestinationUri
    {
        get { return destinationUri; }
        set { destinationUri = value; }
    }

    /// <summary>
    /// Patient ID
    /// </summary>
    public string PatientID
    {
        get { return patientID; }
        set { patientID = value; }
    }

    /// <summary>
    /// Query text
    /// </summary>
    public string QueryText
    {
        get { return queryText; }
        set { queryText = value; }
    }

    /// <summary>
    /// Site ID
    /// </summary>
    public string SiteID
    {
        get { return siteID; }
        set { siteID = value; }
    }

    /// <summary>
    /// Query ID
    /// </summary>
    public string QueryID
    {
        get { return queryID; }
        set { queryID = value; }
    }

    /// <summary>
    /// Event outcome
    /// </summary>
    public EventOutcomeIndicator EventOutcome
    {
        get { return eventOutcome; }
        set { eventOutcome = value; }
    }

    /// <summary>
    /// List of retrieved items
    /// </summary>
    public List<XdsRetrieveItem> RetrieveItems
    {
        get { return retrieveItems; }
        set { retrieveItems = value; }
    }

    /// <summary>
    /// List of study instance UIDs
    /// </summary>
    public List<string> StudyInstanceUIDs
    {
        get { return studyInstanceUIDs; }
        set { studyInstanceUIDs = value; }
    }

    /// <summary>
    /// List of participating objects (studies) for which the log will audit access
    /// </summary>
    public List<XdsAudit.ParticipatingObject> ParticipatingObjects
    {
        get { return participatingObjects; }
        set { participatingObjects = value; }
    }

    public string ReferenceID
    {
        get { return referenceID; }
        set { referenceID = value; }
    }

    /// <summary>
    /// Submission set UID
    /// </summary>
    public string SubmissionSetUID
    {
        get { return submissionSetUID; }
        set { submissionSetUID = value; }
    }

    /// <summary>
    /// Log exported
    /// </summary>
    /// <param name="destination">Destination URI</param>
    /// <param name="eventOutcome">Event outcome</param>
    /// <param name="patientID">Patient ID</param>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogExported(Uri destination, EventOutcomeIndicator eventOutcome, string patientID, bool automatedDataCollection)
    {
        DestinationUri = destination;
        PatientID = patientID;
        EventOutcome = eventOutcome;
        auditMessage.EventIdentification.EventOutcomeIndicator = eventOutcome;
        LogKind = AuditEventKind.Export;
        return Process();
    }
    /// <summary>
    /// Log imported
    /// </summary>
    /// <param name="destination">Source URI</param>
    /// <param name="eventOutcome">Event outcome</param>
    /// <param name="patientID">Patient ID</param>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogImported(Uri destination, EventOutcomeIndicator eventOutcome, string patientID, bool automatedDataCollection)
    {
        DestinationUri = destination;
        PatientID = patientID;
        EventOutcome = eventOutcome;
        auditMessage.EventIdentification.EventOutcomeIndicator = eventOutcome;
        LogKind = AuditEventKind.Import;
        return Process();
    }
    /// <summary>
    /// Log retrieved
    /// </summary>
    /// <param name="destination">Destination URI</param>
    /// <param name="eventOutcome">Event outcome</param>
    /// <param name="patientID">Patient ID</param>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogRetrieved(Uri destination, EventOutcomeIndicator eventOutcome, string patientID, bool automatedDataCollection)
    {
        DestinationUri = destination;
        PatientID = patientID;
        EventOutcome = eventOutcome;
        auditMessage.EventIdentification.EventOutcomeIndicator = eventOutcome;
        LogKind = automatedDataCollection ? AuditEventKind.RetrieveSent : AuditEventKind.RetrieveReceived;
        return Process();
    }
    /// <summary>
    /// Log sent
    /// </summary>
    /// <param name="destination">Destination URI</param>
    /// <param name="eventOutcome">Event outcome</param>
    /// <param name="patientID">Patient ID</param>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogSent(Uri destination, EventOutcomeIndicator eventOutcome, string patientID, bool automatedDataCollection)
    {
        LogKind = automatedDataCollection ? AuditEventKind.InstancesSent : AuditEventKind.InstancesTransferred;
        DestinationUri = destination;
        PatientID = patientID;
        auditMessage.EventIdentification.EventOutcomeIndicator = eventOutcome;
        return Process();
    }
    /// <summary>
    /// Log registered
    /// </summary>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogRegistered(bool automatedDataCollection)
    {
        LogKind = automatedDataCollection ? AuditEventKind.RegisterSent : AuditEventKind.RegisterReceived;
        return Process();
    }
    /// <summary>
    /// Log deregistered
    /// </summary>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogDeregistered(bool automatedDataCollection)
    {
        LogKind = AuditEventKind.PatientRecordDelete;
        return Process();
    }
    /// <summary>
    /// Log PDQ query
    /// </summary>
    public int LogPdqQuery()
    {
        LogKind = AuditEventKind.Query;
        return Process();
    }
    /// <summary>
    /// Log PIX query
    /// </summary>
    public int LogPixQuery()
    {
        LogKind = AuditEventKind.PixQuery;
        return Process();
    }
    /// <summary>
    /// Log PIX update notification
    /// </summary>
    public int LogPixUpdateNotification()
    {
        LogKind = AuditEventKind.PatientRecordUpdate;
        return Process();
    }
    /// <summary>
    /// Log CSD document retrieval
    /// </summary>
    public int LogCsdRetrieval()
    {
        LogKind = AuditEventKind.Query;
        return Process();
    }
    /// <summary>
    /// Log CSD update notification
    /// </summary>
    public int LogCsdUpdateNotification()
    {
        LogKind = AuditEventKind.Query;
        return Process();
    }
    /// <summary>
    /// Log SVS document retrieval
    /// </summary>
    public int LogSvsRetrieval()
    {
        LogKind = AuditEventKind.Query;
        return Process();
    }
    /// <summary>
    /// Log SVS update notification
    /// </summary>
    public int LogSvsUpdateNotification()
    {
        LogKind = AuditEventKind.Query;
        return Process();
    }
    /// <summary>
    /// Log system event
    /// </summary>
    /// <param name="destination">Destination URI</param>
    /// <param name="eventOutcome">Event outcome</param>
    /// <param name="patientID">Patient ID</param>
    /// <param name="automatedDataCollection">Selects the log kind</param>
    public int LogSystemEvent(Uri destination, EventOutcomeIndicator eventOutcome, string patientID, bool automatedDataCollection)
    {
        LogKind = automatedDataCollection ? AuditEventKind.HardwareConfigurationAlert : AuditEventKind.SecurityAlert;
        DestinationUri = destination;
        PatientID = patientID;
        auditMessage.EventIdentification.EventOutcomeIndicator = eventOutcome;
        return Process();
    }

    private int Process()
    {
        foreach (AuditTask task in domain.AuditTemplates[LogKind].Tasks)
            task.Apply(this);

        return (domain.ValidateAuditRecord(auditMessage) ? domain.LogAudit(auditMessage) : 0);
    }
    /// <summary>
    /// Source or destination
    /// </summary>
    public class Participant
    {
        /// <summary>
        /// User ID
        /// </summary>
        string userID;
        /// <summary>
        /// Alternative user ID
        /// </summary>
        string alternativeUserID;
        /// <summary>
        /// User name
        /// </summary>
        string userName;
        /// <summary>
        /// True if requestor
        /// </summary>
        bool userIsRequestor;
        /// <summary>
        /// Network access point ID
        /// </summary>
        string networkAccessPointID;
        /// <summary>
        /// Network access point type
        /// </summary>
        NetworkAccessPointTypeCode networkAccessPointTypeCode;

        /// <summary>
        /// User ID
        /// </summary>
        internal string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        /// <summary>
        /// Alternative user ID
        /// </summary>
        internal string AlternativeUserID
        {
            get { return alternativeUserID; }
            set { alternativeUserID = value; }
        }

        /// <summary>
        /// User name
        /// </summary>
        internal string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// True if requestor
        /// </summary>
        internal bool UserIsRequestor
        {
            get { return userIsRequestor; }
            set { userIsRequestor = value; }
        }

        /// <summary>
        /// Network access point ID
        /// </summary>
        internal string NetworkAccessPointID
        {
            get { return networkAccessPointID; }
            set { networkAccessPointID = value; }
        }

        /// <summary>
        /// Network access point type
        /// </summary>
        internal NetworkAccessPointTypeCode NetworkAccessPointTypeCode
        {
            get { return networkAccessPointTypeCode; }
            set { networkAccessPointTypeCode = value; }
        }
    }

    /// <summary>
    /// Static class
    /// </summary>
    internal static class AuditHelper
    {
        /// <summary>
        /// User ID
        /// </summary>
        internal static string CurrentUserName
        {
            get { return System.Security.Principal.WindowsIdentity.GetCurrent().Name; }
        }

        /// <summary>
        /// Url
        /// </summary>
        internal static string ProcessUrl
        {
            get { return "http://"+System.Diagnostics.Process.GetCurrentProcess().Id.ToString()+"@"+System.Net.Dns.GetHostName(); }
        }

        /// <summary>
        /// Converts registry response message result to event outcome
        /// </summary>
        /// <param name="response">Registry response</param>
        /// <returns>Event outcome</returns>
        internal static EventOutcomeIndicator OutcomeFromResponse(RegistryResponse response)
        {
            if (response == null)
                return EventOutcomeIndicator.SeriousFailure;
            if (response.Status == "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure")
                return EventOutcomeIndicator.SeriousFailure;
            if (response.Status == "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success")
                return EventOutcomeIndicator.Success;
            return EventOutcomeIndicator.MajorFailure;
        }
    }

    /// <summary>
    /// Audit task
    /// </summary>
    internal abstract class AuditTask
    {
        /// <summary>
        /// Log task
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public abstract void Apply(AuditMessageBuilder builder);
    }

    /// <summary>
    /// Event identification
    /// </summary>
    internal class EventIdentificationTask : AuditTask
    {
        /// <summary>
        /// Event ID
        /// </summary>
        CodedValueString eventID;

        /// <summary>
        /// Event action
        /// </summary>
        EventActionCode actionCode;

        /// <summary>
        /// Event type code
        /// </summary>
        CodedValueString eventTypeCode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventID">Event ID</param>
        /// <param name="actionCode">Event action</param>
        /// <param name="eventTypeCode">Event type code</param>
        public EventIdentificationTask(CodedValueString eventID, EventActionCode actionCode, CodedValueString eventTypeCode)
        {
            this.eventID = eventID;
            this.actionCode = actionCode;
            this.eventTypeCode = eventTypeCode;
        }
        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            EventIdentification identification = new EventIdentification();
            identification.EventID = eventID;
            identification.EventActionCode = this.actionCode;
            identification.EventDateTime = DateTime.Now.ToUniversalTime();
            identification.EventOutcomeIndicator = builder.auditMessage.EventIdentification.EventOutcomeIndicator;
            identification.EventTypeCode = this.eventTypeCode;
            builder.auditMessage.EventIdentification = identification;
        }
    }

    /// <summary>
    /// Active participant
    /// </summary>
    internal class UserParticipantTask : AuditTask
    {
        /// <summary>
        /// Kind
        /// </summary>
        UserKind kind;

        /// <summary>
        /// True if requestor
        /// </summary>
        bool userIsRequestor;

        /// <summary>
        /// User role
        /// </summary>
        CodedValueString roleCode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kind">Kind</param>
        /// <param name="userIsRequestor">Bool</param>
        /// <param name="roleCode">User role</param>
        public UserParticipantTask(UserKind kind, bool userIsRequestor, CodedValueString roleCode)
        {
            this.kind = kind;
            this.userIsRequestor = userIsRequestor;
            this.roleCode = roleCode;
        }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            switch (kind)
            {
                case UserKind.Process:
                    participant.UserID = AuditHelper.ProcessUrl; break;
                case UserKind.User:
                    participant.UserID = AuditHelper.CurrentUserName; break;
                default:
                    throw new NotSupportedException();
            }
            participant.UserIsRequestor = this.userIsRequestor;
            participant.RoleIDCodes = new List<CodedValueString>();
            participant.RoleIDCodes.Add(this.roleCode);
            participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.MachineNameIncludingDNSName;
            participant.NetworkAccessPointID = System.Net.Dns.GetHostName();
            builder.auditMessage.ActiveParticipants.Add(participant);
        }

        /// <summary>
        /// Kind of user identity
        /// </summary>
        public enum UserKind
        {
            Process = 0,
            User = 1,
        }
    }

    /// <summary>
    /// Role: source
    /// </summary>
    internal class SourceTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SourceTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            participant.AlternativeUserID = builder.Source.AlternativeUserID;
            participant.UserID = builder.Source.UserID;
            participant.UserIsRequestor = builder.Source.UserIsRequestor;
            participant.NetworkAccessPointID = builder.Source.NetworkAccessPointID;
            participant.NetworkAccessPointTypeCode = builder.Source.NetworkAccessPointTypeCode;
            participant.RoleIDCodes.Add(new CodedValueString("DCM", "Source Role ID", "110153", builder.domain.AuditSchema));
            builder.auditMessage.ActiveParticipants.Add(participant);
        }
    }

    /// <summary>
    /// Role: media
    /// </summary>
    internal class SourceMediaTask : AuditTask
    {
        /// <summary>
        /// True if requestor
        /// </summary>
        bool userIsRequestor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userIsRequestor">True if requestor</param>
        public SourceMediaTask(bool userIsRequestor) { this.userIsRequestor = userIsRequestor; }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            participant.AlternativeUserID = System.Net.Dns.GetHostName();
            participant.UserID = AuditHelper.ProcessUrl;
            participant.UserIsRequestor = userIsRequestor;
            participant.RoleIDCodes.Add(new CodedValueString("DCM", "Source Media", "110155", builder.domain.AuditSchema));
            participant.NetworkAccessPointID = System.Net.Dns.GetHostName();
            participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.MachineNameIncludingDNSName;
            builder.auditMessage.ActiveParticipants.Add(participant);
        }
    }

    /// <summary>
    /// User requestor, src, url is localhost
    /// </summary>
    internal class LocalUserTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LocalUserTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            participant.UserID = AuditHelper.CurrentUserName;
            participant.UserIsRequestor = true;
            participant.NetworkAccessPointID = "localhost";
            participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.IPAddress;
            builder.auditMessage.ActiveParticipants.Add(participant);
        }
    }

    /// <summary>
    /// Role: destination
    /// </summary>
    internal class DestinationTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DestinationTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            participant.AlternativeUserID = builder.Destination.AlternativeUserID;
            participant.UserID = builder.Destination.UserID;
            participant.UserIsRequestor = builder.Destination.UserIsRequestor;
            participant.NetworkAccessPointID = builder.Destination.NetworkAccessPointID;
            participant.NetworkAccessPointTypeCode = builder.Destination.NetworkAccessPointTypeCode;
            participant.RoleIDCodes.Add(new CodedValueString("DCM", "Destination Role ID", "110152", builder.domain.AuditSchema));
            builder.auditMessage.ActiveParticipants.Add(participant);
        }
    }

    /// <summary>
    /// Role: destination media
    /// </summary>
    internal class DestinationMediaTask : AuditTask
    {
        /// <summary>
        /// True if requestor
        /// </summary>
        bool userIsRequestor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userIsRequestor">Bool</param>
        public DestinationMediaTask(bool userIsRequestor) { this.userIsRequestor = userIsRequestor; }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();

            if (builder.DestinationUri == null)
                throw new Exception("Must have destination for this audit message");
            participant.UserID = builder.DestinationUri.OriginalString;
            if (userIsRequestor)
                participant.AlternativeUserID = AuditHelper.ProcessUrl;
            participant.UserIsRequestor = userIsRequestor;
            participant.RoleIDCodes.Add(new CodedValueString("DCM", "Destination Media", "110154", builder.domain.AuditSchema));
            participant.NetworkAccessPointID = builder.DestinationUri.Host;
            participant.NetworkAccessPointTypeCode = builder.DestinationUri.HostNameType == System.UriHostNameType.Dns ? NetworkAccessPointTypeCode.MachineNameIncludingDNSName : NetworkAccessPointTypeCode.IPAddress;
            builder.auditMessage.ActiveParticipants.Add(participant);
        }
    }

    /// <summary>
    /// Audit source
    /// </summary>
    internal class AuditSourceTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AuditSourceTask() { }

        /// <summary>
        /// Update audit log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            AuditSourceIdentification identification = new AuditSourceIdentification(builder.domain.AuditSourceID);

            if (!string.IsNullOrEmpty(builder.domain.AuditEnterpriseSiteID))
                identification.AuditEnterpriseSiteID = builder.domain.AuditEnterpriseSiteID;

            if (builder.domain.AuditSchema == XdsDomain.AuditSchemaType.DICOM && builder.domain.AuditSourceTypeCode != AuditSourceTypeCode.Undefined)
                identification.Code = builder.domain.AuditSourceTypeCode.ToString("D");
            builder.auditMessage.AuditSourceIdentification = identification;
        }
    }

    /// <summary>
    /// Role: specify patient
    /// </summary>
    internal class PatientTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PatientTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
            identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.Person;
            identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Patient;
            identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("RFC-3881", "", ParticipantObjectIDTypeCode.Patient_Number, builder.domain.AuditSchema);
            if (!string.IsNullOrEmpty(builder.PatientID))
            {
                identification.ParticipantObjectIDTypeCode.DisplayName = builder.PatientID;
                identification.ParticipantObjectID = builder.PatientID;
                identification.ParticipantObjectIDTypeCode.OriginalText = "Patient Number";
            }
            identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
            builder.auditMessage.ParticipantObjectIdentification.Add(identification);
        }
    }

    /// <summary>
    /// Role: study
    /// </summary>
    internal class StudyTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StudyTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification = default(ParticipantObjectIdentification);

            foreach (XdsAudit.ParticipatingObject study in builder.ParticipatingObjects)
            {
                identification = new ParticipantObjectIdentification();
                identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Study Instance UID", ParticipantObjectIDTypeCode.Code_110180, builder.domain.AuditSchema);
                identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Report;
                identification.ParticipantObjectID = study.StudyUID;
                identification.Accession = study.Accession;

                if (builder.domain.AuditSchema == XdsDomain.AuditSchemaType.DICOM && !string.IsNullOrEmpty(study.StudyUID))
                {
                    identification.SOPClass = new SOPClass() { NumberOfInstances = study.NumberOfInstances, UID = study.SOPClassUIDs.FirstOrDefault() };

                    foreach (string sopClassUid in study.SOPClassUIDs)
                        identification.SOPClass.Instance.Add(new Instance() { UID = sopClassUid });

                    identification.ParticipantObjectContainsStudy = new ParticipantObjectContainsStudy();
                    identification.ParticipantObjectContainsStudy.StudyIDs = new List<Instance>();
                    identification.ParticipantObjectContainsStudy.StudyIDs.Add(new Instance() { UID = study.StudyUID });
                }

                identification.ParticipantObjectDetail = new List<TypeValuePair>();
                identification.ParticipantObjectName = "Study";
                foreach (string sopClassUid in study.SOPClassUIDs)
                    identification.ParticipantObjectDetail.Add(new TypeValuePair("ContainsSOPClass", sopClassUid));

                builder.auditMessage.ParticipantObjectIdentification.Add(identification);
            }
        }
    }

    /// <summary>
    /// Role: query
    /// </summary>
    internal class QueryTask : AuditTask
    {
        /// <summary>
        /// Profile code
        /// </summary>
        CodedValueParticipantObjectIDType profileCode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profileCode">Profile</param>
        public QueryTask(CodedValueParticipantObjectIDType profileCode) { this.profileCode = profileCode; }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
            identification.ParticipantObjectID = builder.QueryID;
            if (!string.IsNullOrEmpty(builder.QueryText))
            {
                identification.ParticipantObjectQuery = Encoding.ASCII.GetBytes(builder.QueryText);
            }
            else if (builder.Payload != null)
            {
                identification.ParticipantObjectQuery = builder.Payload;
            }
            identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
            identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Query;
            identification.ParticipantObjectIDTypeCode = profileCode;
            identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
            builder.auditMessage.ParticipantObjectIdentification.Add(identification);
        }
    }

    /// <summary>
    /// Role: document
    /// </summary>
    internal class DocumentTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
            identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
            identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
            identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "SOP Class UID", ParticipantObjectIDTypeCode.Code_110181, builder.domain.AuditSchema);
            identification.ParticipantObjectID = builder.ObjectID;
            identification.ParticipantObjectQuery = builder.Payload;

            identification.ParticipantObjectDetail = new List<TypeValuePair>();
            identification.ParticipantObjectDetail.Add(new TypeValuePair("TransferSyntax", builder.TransferSyntax));

            builder.auditMessage.ParticipantObjectIdentification.Add(identification);
        }
    }

    /// <summary>
    /// Role: job number
    /// </summary>
    internal class SubmissionSetTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SubmissionSetTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
            identification.ParticipantObjectID = builder.SubmissionSetUID;
            identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
            identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Job;
            identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("IHE XDS Metadata", "submission set classificationNode", ParticipantObjectIDTypeCode.IHE_XDS_Metadata, builder.domain.AuditSchema);
            identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
            builder.auditMessage.ParticipantObjectIdentification.Add(identification);
        }
    }

    /// <summary>
    /// Role report number
    /// </summary>
    internal class RetrievedDocumentsTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RetrievedDocumentsTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ParticipantObjectIdentification identification;

            foreach (XdsRetrieveItem item in builder.RetrieveItems)
            {
                identification = new ParticipantObjectIdentification();
                identification.ParticipantObjectID = item.DocumentUniqueID;
                identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("RFC-3881", "Report Number", ParticipantObjectIDTypeCode.Report_Number, builder.domain.AuditSchema);
                identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                identification.ParticipantObjectDetail = new List<TypeValuePair>();
                identification.ParticipantObjectDetail.Add(new TypeValuePair("Repository Unique Id", item.RepositoryUniqueID));

                if (!string.IsNullOrEmpty(item.HomeCommunityID))
                    identification.ParticipantObjectDetail.Add(new TypeValuePair("ihe:homeCommunityID", item.HomeCommunityID));

                builder.auditMessage.ParticipantObjectIdentification.Add(identification);
            }
        }
    }

    /// <summary>
    /// Role: study instance UIDs
    /// </summary>
    internal class StudyListTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StudyListTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            foreach (string studyUid in builder.StudyInstanceUIDs)
            {
                ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
                identification.ParticipantObjectID = studyUid;
                identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Study Instance UID", ParticipantObjectIDTypeCode.Code_110180, builder.domain.AuditSchema);
                identification.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                builder.auditMessage.ParticipantObjectIdentification.Add(identification);
            }
        }
    }

    /// <summary>
    /// Role node
    /// </summary>
    internal class NodeTask : AuditTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NodeTask() { }

        /// <summary>
        /// Update log
        /// </summary>
        /// <param name="builder">Builder whose message is updated</param>
        public override void Apply(AuditMessageBuilder builder)
        {
            ActiveParticipant participant = new ActiveParticipant();
            participant.UserID = AuditHelper.CurrentUserName;
            participant.UserIsRequestor = false;
            builder.auditMessage.ActiveParticipants.Add(participant);

            ParticipantObjectIdentification identification = new ParticipantObjectIdentification();
            identification.ParticipantObjectID = AuditHelper.CurrentUserName;
            identification.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
            identification.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Security_Resource;
            identification.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Node ID", ParticipantObjectIDTypeCode.Code_110182, builder.domain.AuditSchema);
            builder.auditMessage.ParticipantObjectIdentification.Add(identification);
        }
    }
    internal class TaskList
    {
        internal AuditTask[] Tasks;

        internal TaskList(IEnumerable<AuditTask> tasks)
        {
            this.Tasks = tasks.ToArray();
        }
    }
}
