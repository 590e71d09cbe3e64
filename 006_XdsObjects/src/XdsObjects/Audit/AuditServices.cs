/*
 * Builds audit records for events in an XDS domain and hands them to the domain to send. A caller
 * fills the AuditMessageMaker properties that an event needs, then calls one of its Log methods;
 * each one picks an AuditLoggingOptions value. SendMessageToAL uses that value to look up an
 * AuditDefinition in the domain and runs its AuditPart objects in array order. Each part reads
 * state from the maker and writes into the one AuditMessage the maker holds, adding event
 * identification, active participants, the audit source or participant objects. The domain
 * validates the finished message and sends it only if it passes; DestinationSystem carries a
 * remote system's details, and AuditUtils supplies user, process and outcome values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Text;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using XdsObjects.XML_InnerObjects.Enums;
using XdsObjects.XdsAudit;

namespace XdsObjects
{
    /// <summary>
    /// Class to make audit services easy to use.
    /// </summary>
    internal class AuditMessageMaker
    {
        /// <summary>
        /// Supplies the actor definitions, the audit schema and source settings that the parts
        /// read, and does the validating and sending.
        /// </summary>
        private XdsDomain Domain;
        /// <summary>
        /// Created once in the constructor and shared by every Log call on this instance. Parts
        /// append to its participant and object lists, and nothing in this class clears them, so
        /// entries from earlier sends on the same instance remain.
        /// </summary>
        private AuditMessage message;
        /// <summary>
        /// Read by DestinationMediaPart, which throws when it is null and the event's definition
        /// includes that part.
        /// </summary>
        private Uri Logger;
        private string Action;
        private string query;
        private EventOutcomeIndicator outcome;
        private List<XdsRetrieveItem> objectsList;
        private List<string> studyUIDs;
        private AuditLoggingOptions options;
        private string user;
        private DestinationSystem sourceSystem;
        private DestinationSystem destinationSystem;
        private string sopClassUID;
        /// <summary>
        /// Raw query bytes. QueryPart uses them only when Query is null or empty; SopClassPart
        /// always copies them.
        /// </summary>
        private byte[] queryData;
        private string transferSyntax;
        private string patientID;
        private string queryID;
        /// <summary>
        /// Read by StudiesPart, which adds one study entry per element.
        /// </summary>
        private List<ParticipatingObject> ParticipantsColl;
        private string submissionSetID;

        /// <summary>
        /// Read by SourceSystemPart. It must be set before a send whose definition includes that
        /// part, or reading its members throws a NullReferenceException.
        /// </summary>
        public DestinationSystem SSi
        {
            get { return sourceSystem; }
            set { sourceSystem = value; }
        }

        /// <summary>
        /// Read by DestinationSystemPart. Like SSi, it must be set before a send whose definition
        /// includes that part.
        /// </summary>
        public DestinationSystem DSi
        {
            get { return destinationSystem; }
            set { destinationSystem = value; }
        }

        public string SopClassUID
        {
            get { return sopClassUID; }
            set { sopClassUID = value; }
        }

        public byte[] QueryData
        {
            get { return queryData; }
            set { queryData = value; }
        }

        public string TransferSyntax
        {
            get { return transferSyntax; }
            set { transferSyntax = value; }
        }

        /// <summary>
        /// Key into the domain's ActorDefinitions, which picks the parts for the next send. Each
        /// Log method overwrites it, so setting it by hand has no effect on a Log call.
        /// </summary>
        public AuditLoggingOptions Options
        {
            get { return options; }
            set { options = value; }
        }

        /// <summary>
        /// Keeps the domain and creates the message that every later send fills in.
        /// </summary>
        public AuditMessageMaker(XdsDomain domain)
        {
            Domain = domain;
            // SendMessageToAL indexes ActorDefinitions by Options, so when the domain has no
            // definitions yet, Actors is called on it first.
            if (domain.ActorDefinitions == null || domain.ActorDefinitions.Count == 0) domain.Actors();
            message = new AuditMessage();
        }

        /// <summary>
        /// The audit logger's address. DestinationMediaPart records its original string as the user
        /// ID and its host as the network access point.
        /// </summary>
        public Uri auditLogger
        {
            get { return Logger; }
            set { Logger = value; }
        }

        public string PatientID
        {
            get { return patientID; }
            set { patientID = value; }
        }

        /// <summary>
        /// QueryPart takes this string over QueryData when it is not empty.
        /// </summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        public string ReqStr
        {
            get
            {
                return Action;
            }
            set
            {
                Action = value;
            }
        }

        public string QueryID
        {
            get { return queryID; }
            set { queryID = value; }
        }

        public EventOutcomeIndicator EventOut
        {
            get
            {
                return outcome;
            }
            set
            {
                outcome = value;
            }
        }

        /// <summary>
        /// Read by DocumentsPart, which adds one document entry per item. It must not be null when
        /// that part runs.
        /// </summary>
        public List<XdsRetrieveItem> objectsSent
        {
            get { return objectsList; }
            set { objectsList = value; }
        }

        /// <summary>
        /// Read by StudyUIDsPart, which adds one study entry per UID. It must not be null when that
        /// part runs.
        /// </summary>
        public List<string> StudyUIDs
        {
            get { return studyUIDs; }
            set { studyUIDs = value; }
        }

        public List<ParticipatingObject> ParticipantsInfo
        {
            get { return ParticipantsColl; }
            set { ParticipantsColl = value; }
        }

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public string SubmissionSetID
        {
            get { return submissionSetID; }
            set { submissionSetID = value; }
        }

        /// <summary>
        /// Stores the logger, patient ID and outcome, picks the Import option for the requesting or
        /// responding side, and sends. The return value is 0 when validation fails, or else
        /// whatever the domain's send returns.
        /// </summary>
        public int LogImport(Uri auditLogger, EventOutcomeIndicator Outcome, string PatientUID, bool requestor)
        {
            this.Logger = auditLogger;
            this.patientID = PatientUID;
            this.outcome = Outcome;
            // The outcome has to go on the current event identification before the parts run.
            // EventIdentificationPart builds a new identification and carries over only this value
            // from the old one.
            message.EventIdentification.EventOutcomeIndicator = Outcome;
            AuditLoggingOptions opt;
            // The flag picks the side: true selects Import_Requestor and false selects
            // Import_Responder. The two can map to different part lists.
            if (requestor) opt = AuditLoggingOptions.Import_Requestor; else opt = AuditLoggingOptions.Import_Responder;
            this.Options = opt;
            return SendMessageToAL();
        }

        /// <summary>
        /// Same steps as LogImport, but it uses the Export options.
        /// </summary>
        public int LogExport(Uri auditLogger, EventOutcomeIndicator Outcome, string PatientUID, bool requestor)
        {
            this.Logger = auditLogger;
            this.patientID = PatientUID;
            this.outcome = Outcome;
            message.EventIdentification.EventOutcomeIndicator = Outcome;
            AuditLoggingOptions opt;
            if (requestor) opt = AuditLoggingOptions.Export_Requestor; else opt = AuditLoggingOptions.Export_Responder;
            this.Options = opt;
            return SendMessageToAL();
        }

        /// <summary>
        /// Same steps as LogImport, but it uses the Query options. The definition's query part
        /// reads Query, QueryData and QueryID, so set those first.
        /// </summary>
        public int LogQuery(Uri auditLogger, EventOutcomeIndicator Outcome, string PatientUID, bool requestor)
        {
            this.Logger = auditLogger;
            this.patientID = PatientUID;
            this.outcome = Outcome;
            message.EventIdentification.EventOutcomeIndicator = Outcome;
            AuditLoggingOptions opt;
            if (requestor) opt = AuditLoggingOptions.Query_Requestor; else opt = AuditLoggingOptions.Query_Responder;
            this.Options = opt;
            return SendMessageToAL();
        }

        /// <summary>
        /// Same steps as LogImport, but it uses the Retrieve options. The outcome is stored only on
        /// the message's event identification, not in the field that EventOut returns.
        /// </summary>
        public int LogRetrieve(Uri auditLogger, EventOutcomeIndicator Outcome, string PatientUID, bool requestor)
        {
            AuditLoggingOptions opt;
            if (requestor) opt = AuditLoggingOptions.Retrieve_Requestor; else opt = AuditLoggingOptions.Retrieve_Responder;
            this.Options = opt;
            this.Logger = auditLogger;
            this.patientID = PatientUID;
            message.EventIdentification.EventOutcomeIndicator = Outcome;
            return SendMessageToAL();
        }

        /// <summary>
        /// Takes no logger, patient or outcome. The message keeps whatever outcome it already
        /// carries from earlier calls on this instance.
        /// </summary>
        public int LogUserAuthentication(bool login)
        {
            AuditLoggingOptions opt;
            if (login) opt = AuditLoggingOptions.UserLogin; else opt = AuditLoggingOptions.UserLogout;
            this.Options = opt;
            return SendMessageToAL();
        }

        /// <summary>
        /// Picks ApplicationStart when start is true and ApplicationStop otherwise, then sends with
        /// the message's current outcome.
        /// </summary>
        public int LogApplicationActivity(bool start)
        {
            AuditLoggingOptions opt;
            if (start) opt = AuditLoggingOptions.ApplicationStart; else opt = AuditLoggingOptions.ApplicationStop;
            this.Options = opt;
            return SendMessageToAL();
        }

        /// <summary>
        /// Like the other parameterless Log methods below, it only selects an option and sends. Any
        /// values its parts read, such as SSi, DSi or StudyUIDs, must be set on the maker
        /// beforehand.
        /// </summary>
        public int LogSecurityAlert()
        {
            this.Options = AuditLoggingOptions.SecurityAlert;
            return SendMessageToAL();
        }

        public int LogNodeAut()
        {
            this.Options = AuditLoggingOptions.NodeAuthentication;
            return SendMessageToAL();
        }

        public int LogStudyDeleted()
        {
            this.Options = AuditLoggingOptions.StudyDeleted;
            return SendMessageToAL();
        }

        public int LogBeginStoring()
        {
            this.Options = AuditLoggingOptions.BeginStoring;
            return SendMessageToAL();
        }

        public int LogInstancesTransferred()
        {
            this.Options = AuditLoggingOptions.InstancesTransferred;
            return SendMessageToAL();
        }

        public int LogInstanceAvailable()
        {
            this.Options = AuditLoggingOptions.InstanceAvailable;
            return SendMessageToAL();
        }

        public int LogAuditLogUsed()
        {
            this.Options = AuditLoggingOptions.AuditLogUsed;
            return SendMessageToAL();
        }

        /// <summary>
        /// Same steps as LogRetrieve, but it uses the PatientRecord options. The outcome goes only
        /// onto the message.
        /// </summary>
        public int LogPatientRecord(Uri auditLogger, EventOutcomeIndicator Outcome, string PatientUID, bool requestor)
        {
            AuditLoggingOptions opt;
            if (requestor) opt = AuditLoggingOptions.PatientRecord_Requestor; else opt = AuditLoggingOptions.PatientRecord_Responder;
            this.Options = opt;
            this.Logger = auditLogger;
            this.patientID = PatientUID;
            message.EventIdentification.EventOutcomeIndicator = Outcome;
            return SendMessageToAL();
        }

        /// <summary>
        /// Send the final audit meesage.
        /// </summary>
        private int SendMessageToAL()
        {
            // Looking up a key that the domain's definitions do not contain fails here, before any
            // part runs.
            AuditPart[] parts = Domain.ActorDefinitions[Options].Parts;
            // Parts run in array order, so participant and object entries appear in the message in
            // the order the definition lists them. A part that throws stops the send with the
            // message partly filled.
            for (int index = 0; index < parts.Length; index++)
                parts[index].Apply(this);
            // Returns 0 when validation fails, without sending.
            if (!Domain.ValidateAuditRecord(message))
                return 0;
            return Domain.SendAuditRecord(message);
        }

        /// <summary>
        /// Info about destination system
        /// </summary>
        public class DestinationSystem
        {
            /// <summary>
            /// Copied into an active participant's UserID by SourceSystemPart and
            /// DestinationSystemPart.
            /// </summary>
            private string name;
            private string ip;
            private string id;
            private bool requestor;
            /// <summary>
            /// Recorded as the participant's AlternativeUserID, not as a separate purpose field.
            /// </summary>
            private string purposeOfUse;
            /// <summary>
            /// Copied as is onto the participant, so it must agree with the kind of value held in
            /// IP.
            /// </summary>
            private XML_InnerObjects.Enums.NetworkAccessPointTypeCode networkAccessPointTypeCode;

            internal string Name
            {
                get { return name; }
                set { name = value; }
            }

            internal string IP
            {
                get { return ip; }
                set { ip = value; }
            }

            internal string ID
            {
                get { return id; }
                set { id = value; }
            }

            internal bool Requestor
            {
                get { return requestor; }
                set { requestor = value; }
            }

            internal string PurposeOfUse
            {
                get { return purposeOfUse; }
                set { purposeOfUse = value; }
            }
            internal XML_InnerObjects.Enums.NetworkAccessPointTypeCode NetworkAccessPointTypeCode
            {
                get { return networkAccessPointTypeCode; }
                set { networkAccessPointTypeCode = value; }
            }
        }

        internal static class AuditUtils
        {
            internal static string AuditEnvironmentUserID
            {
                // The name of the Windows identity the process runs under, usually in
                // domain-backslash-user form.
                get { return WindowsIdentity.GetCurrent().Name; }
            }

            internal static string ProcessSPN
            {
                get
                {
                    string prefix = "http://";
                    int processID = Process.GetCurrentProcess().Id;
                    return prefix + processID.ToString() + "@" + Dns.GetHostName();
                }
            }

            /// <summary>
            /// Maps an ebXML registry response to an audit outcome. A null response or the Failure
            /// status gives SeriousFailure, and the Success status gives Success. Any other status
            /// string, including null or empty, gives MajorFailure.
            /// </summary>
            internal static EventOutcomeIndicator GetOutcome(RegistryResponse response)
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
        /// One piece of an audit message, added to the message before it is sent.
        /// </summary>
        internal abstract class AuditPart
        {
            /// <summary>
            /// Adds this part's content to the maker's message, reading whatever maker state it
            /// needs. It is called once per part for each send.
            /// </summary>
            public abstract void Apply(AuditMessageMaker maker);
        }

        /// <summary>
        /// General Info about the audit entry.
        /// </summary>
        internal class EventIdentificationPart : AuditPart
        {
            /// <summary>
            /// Coded values that are set when the definition is built and reused for every message
            /// made from it.
            /// </summary>
            private CodedValueString eventID;
            private EventActionCode actionCode;
            private CodedValueString eventTypeCode;

            public EventIdentificationPart(CodedValueString eventID, EventActionCode actionCode, CodedValueString eventTypeCode)
            {
                this.eventID = eventID;
                this.actionCode = actionCode;
                this.eventTypeCode = eventTypeCode;
            }

            /// <summary>
            /// Replaces the message's event identification with a new one instead of editing it.
            /// Only the outcome set by the Log method survives from the old identification.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                EventIdentification identification = new EventIdentification();
                identification.EventID = eventID;
                identification.EventActionCode = actionCode;
                // The time is taken when the part runs, converted from local time to UTC.
                identification.EventDateTime = DateTime.Now.ToUniversalTime();
                identification.EventOutcomeIndicator = maker.message.EventIdentification.EventOutcomeIndicator;
                identification.EventTypeCode = eventTypeCode;
                maker.message.EventIdentification = identification;
            }
        }

        internal class UserParticipantPart : AuditPart
        {
            private UserIDSource source;
            private bool requestor;
            private CodedValueString role;

            public UserParticipantPart(UserIDSource source, bool requestor, CodedValueString role)
            {
                this.source = source;
                this.requestor = requestor;
                this.role = role;
            }

            /// <summary>
            /// Adds a participant for the local side, identified either by the process string or by
            /// the Windows user name.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                ActiveParticipant participant = new ActiveParticipant();
                switch (source)
                {
                    case UserIDSource.ProcessSPN:
                        participant.UserID = AuditUtils.ProcessSPN;
                        break;
                    case UserIDSource.EnvironmentUser:
                        participant.UserID = AuditUtils.AuditEnvironmentUserID;
                        break;
                    default:
                        // A UserIDSource value outside the two listed cases is rejected rather
                        // than leaving UserID unset.
                        throw new NotSupportedException();
                }
                participant.UserIsRequestor = requestor;
                // A new list, so the participant carries exactly the one role given to the
                // constructor.
                participant.RoleIDCodes = new List<CodedValueString>();
                participant.RoleIDCodes.Add(role);
                participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.MachineNameIncludingDNSName;
                // The local DNS host name, which matches the machine-name type set just above.
                participant.NetworkAccessPointID = Dns.GetHostName();
                maker.message.ActiveParticipants.Add(participant);
            }

            public enum UserIDSource
            {
                ProcessSPN = 0,
                EnvironmentUser = 1,
            }
        }

        internal class SourceSystemPart : AuditPart
        {
            /// <summary>
            /// Describes the remote source system from SSi, with a fixed source role code.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                ActiveParticipant participant = new ActiveParticipant();
                participant.AlternativeUserID = maker.SSi.PurposeOfUse;
                participant.UserID = maker.SSi.ID;
                participant.UserIsRequestor = maker.SSi.Requestor;
                participant.NetworkAccessPointID = maker.SSi.IP;
                participant.NetworkAccessPointTypeCode = maker.SSi.NetworkAccessPointTypeCode;
                // Unlike UserParticipantPart, this part adds to the participant's existing
                // RoleIDCodes list without creating one first.
                participant.RoleIDCodes.Add(new CodedValueString("DCM", "Source Role ID", "110153", maker.Domain.AuditSchema));
                maker.message.ActiveParticipants.Add(participant);
            }
        }

        internal class SourceMediaPart : AuditPart
        {
            private bool requestor;

            public SourceMediaPart(bool requestor)
            {
                this.requestor = requestor;
            }

            public override void Apply(AuditMessageMaker maker)
            {
                //Source is the current CPU
                ActiveParticipant participant = new ActiveParticipant();
                // The host name is used both as the alternative user ID and as the network access
                // point. The process string is the user ID.
                participant.AlternativeUserID = Dns.GetHostName();
                participant.UserID = AuditUtils.ProcessSPN;
                participant.UserIsRequestor = requestor;
                participant.RoleIDCodes.Add(new CodedValueString("DCM", "Source Media", "110155", maker.Domain.AuditSchema));
                participant.NetworkAccessPointID = Dns.GetHostName();
                participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.MachineNameIncludingDNSName;
                maker.message.ActiveParticipants.Add(participant);
            }
        }

        internal class LocalUserPart : AuditPart
        {
            /// <summary>
            /// Records the Windows user as the requestor, using the literal "localhost" under the
            /// IP address type.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                ActiveParticipant participant = new ActiveParticipant();
                participant.UserID = AuditUtils.AuditEnvironmentUserID;
                participant.UserIsRequestor = true;
                participant.NetworkAccessPointID = "localhost";
                participant.NetworkAccessPointTypeCode = NetworkAccessPointTypeCode.IPAddress;
                maker.message.ActiveParticipants.Add(participant);
            }
        }

        internal class DestinationSystemPart : AuditPart
        {
            /// <summary>
            /// Mirrors SourceSystemPart, but reads DSi and uses the destination role code.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                ActiveParticipant participant = new ActiveParticipant();
                participant.AlternativeUserID = maker.DSi.PurposeOfUse;
                participant.UserID = maker.DSi.ID;
                participant.UserIsRequestor = maker.DSi.Requestor;
                participant.NetworkAccessPointID = maker.DSi.IP;
                participant.NetworkAccessPointTypeCode = maker.DSi.NetworkAccessPointTypeCode;
                participant.RoleIDCodes.Add(new CodedValueString("DCM", "Destination Role ID", "110152", maker.Domain.AuditSchema));
                maker.message.ActiveParticipants.Add(participant);
            }
        }

        internal class DestinationMediaPart : AuditPart
        {
            private bool requestor;

            public DestinationMediaPart(bool requestor)
            {
                this.requestor = requestor;
            }

            public override void Apply(AuditMessageMaker maker)
            {
                //Required Destination
                ActiveParticipant participant = new ActiveParticipant();
                // The destination here is the audit logger address, so this part cannot run
                // without one.
                if (maker.auditLogger == null)
                    throw new Exception("Must have destination for this audit message");
                participant.UserID = maker.auditLogger.OriginalString;
                if (requestor)
                    participant.AlternativeUserID = AuditUtils.ProcessSPN;
                participant.UserIsRequestor = requestor;
                participant.RoleIDCodes.Add(new CodedValueString("DCM", "Destination Media", "110154", maker.Domain.AuditSchema));//Required for all destinations
                participant.NetworkAccessPointID = maker.auditLogger.Host;
                // A host that is a DNS name is recorded as a machine name. An IPv4 or IPv6
                // literal, or any other host type, is recorded as an IP address.
                participant.NetworkAccessPointTypeCode = (maker.auditLogger.HostNameType == UriHostNameType.Dns) ? NetworkAccessPointTypeCode.MachineNameIncludingDNSName : NetworkAccessPointTypeCode.IPAddress;
                maker.message.ActiveParticipants.Add(participant);
            }
        }

        internal class AuditSourcePart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                //Source
                AuditSourceIdentification ASI = new AuditSourceIdentification(maker.Domain.AuditSourceID);
                // The site ID is set only when the domain has a non-empty one, so an empty value
                // is left off the message.
                if (!string.IsNullOrEmpty(maker.Domain.AuditEnterpriseSiteID))
                    ASI.AuditEnterpriseSiteID = maker.Domain.AuditEnterpriseSiteID;
                // The source type code is written only for the DICOM schema and only when it is
                // defined. It is written as the enum's integer value in text, so a value of 4
                // becomes "4".
                if (maker.Domain.AuditSourceTypeCode != AuditSourceTypeCode.Undefined && maker.Domain.AuditSchema == XdsDomain.AuditSchemaType.DICOM)
                    ASI.Code = ((int)maker.Domain.AuditSourceTypeCode).ToString();
                maker.message.AuditSourceIdentification = ASI;
            }
        }

        internal class PatientPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                // Always adds one patient entry, even when no patient ID was given.
                ParticipantObjectIdentification ParticipantPatientInfo = new ParticipantObjectIdentification();
                ParticipantPatientInfo.ParticipantObjectTypeCode = ParticipantObjectTypeCode.Person;
                ParticipantPatientInfo.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Patient;
                ParticipantPatientInfo.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("RFC-3881", "", ParticipantObjectIDTypeCode.Patient_Number, maker.Domain.AuditSchema);//Required
                // With a null or empty PatientID, the entry keeps its ID type code but gets no
                // object ID, display name or original text.
                if (!String.IsNullOrEmpty(maker.PatientID))
                {
                    ParticipantPatientInfo.ParticipantObjectIDTypeCode.DisplayName = maker.PatientID;//Recommended
                    ParticipantPatientInfo.ParticipantObjectID = maker.PatientID;//Required
                    ParticipantPatientInfo.ParticipantObjectIDTypeCode.OriginalText = "Patient Number";
                }
                ParticipantPatientInfo.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                maker.message.ParticipantObjectIdentification.Add(ParticipantPatientInfo);
            }
        }

        internal class StudiesPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                // ParticipantsInfo must not be null when this part runs; an empty list adds no
                // study entries.
                foreach (ParticipatingObject item in maker.ParticipantsInfo)
                {
                    ParticipantObjectIdentification ParticipantUID = new ParticipantObjectIdentification();
                    ParticipantUID.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                    ParticipantUID.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                    ParticipantUID.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Study Instance UID", ParticipantObjectIDTypeCode.Code_110180, maker.Domain.AuditSchema);
                    ParticipantUID.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Report;
                    ParticipantUID.ParticipantObjectID = item.StudyUID;
                    ParticipantUID.Accession = item.Accession;

                    // The SOP class block and the contained-study block are added only under the
                    // DICOM schema and only when the item has a study UID.
                    if (!string.IsNullOrEmpty(item.StudyUID) && maker.Domain.AuditSchema == XdsDomain.AuditSchemaType.DICOM)
                    {
                        // The first SOP class UID becomes the class UID, and every UID then
                        // becomes an instance. For example, UIDs [a, b] give class UID a with two
                        // instances, a and b. An empty list gives a null class UID and no
                        // instances.
                        ParticipantUID.SOPClass = new SOPClass() { NumberOfInstances = item.NumberOfInstances, UID = item.SOPClassUIDs.FirstOrDefault() };
                        foreach (string uid in item.SOPClassUIDs)
                            ParticipantUID.SOPClass.Instance.Add(new Instance() { UID = uid });
                        ParticipantUID.ParticipantObjectContainsStudy = new ParticipantObjectContainsStudy();
                        ParticipantUID.ParticipantObjectContainsStudy.StudyIDs = new List<Instance>() { new Instance() { UID = item.StudyUID } };
                    }

                    ParticipantUID.ParticipantObjectDetail = new List<TypeValuePair>();
                    ParticipantUID.ParticipantObjectName = "Study";
                    // These details are added under either schema, one "ContainsSOPClass" pair per
                    // SOP class UID.
                    foreach (string uid in item.SOPClassUIDs)
                        ParticipantUID.ParticipantObjectDetail.Add(new TypeValuePair("ContainsSOPClass", uid));
                    maker.message.ParticipantObjectIdentification.Add(ParticipantUID);
                }
            }
        }

        internal class QueryPart : AuditPart
        {
            private CodedValueParticipantObjectIDType idTypeCode;

            public QueryPart(CodedValueParticipantObjectIDType idTypeCode)
            {
                this.idTypeCode = idTypeCode;
            }

            public override void Apply(AuditMessageMaker maker)
            {
                ParticipantObjectIdentification queryInfo = new ParticipantObjectIdentification();
                queryInfo.ParticipantObjectID = maker.QueryID;
                // A non-empty Query string wins and is encoded as ASCII, which turns characters
                // outside ASCII into '?'. Otherwise QueryData is used if present; with neither,
                // the entry has no query bytes.
                if (!string.IsNullOrEmpty(maker.Query))
                    queryInfo.ParticipantObjectQuery = Encoding.ASCII.GetBytes(maker.Query);
                else if (maker.QueryData != null)
                    queryInfo.ParticipantObjectQuery = maker.QueryData;
                queryInfo.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                queryInfo.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Query;
                queryInfo.ParticipantObjectIDTypeCode = idTypeCode;
                queryInfo.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                maker.message.ParticipantObjectIdentification.Add(queryInfo);
            }
        }

        internal class SopClassPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                ParticipantObjectIdentification sopClassInfo = new ParticipantObjectIdentification();
                sopClassInfo.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                sopClassInfo.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                sopClassInfo.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "SOP Class UID", ParticipantObjectIDTypeCode.Code_110181, maker.Domain.AuditSchema);
                // Takes SopClassUID, QueryData and TransferSyntax from the maker as they are. Null
                // values pass straight into the entry.
                sopClassInfo.ParticipantObjectID = maker.SopClassUID;
                sopClassInfo.ParticipantObjectQuery = maker.QueryData;
                sopClassInfo.ParticipantObjectDetail = new List<TypeValuePair>();
                sopClassInfo.ParticipantObjectDetail.Add(new TypeValuePair("TransferSyntax", maker.TransferSyntax));
                maker.message.ParticipantObjectIdentification.Add(sopClassInfo);
            }
        }

        internal class SubmissionSetPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                ParticipantObjectIdentification submissionSet = new ParticipantObjectIdentification();
                // SubmissionSetID is copied as is, so it must be set before a send whose
                // definition includes this part.
                submissionSet.ParticipantObjectID = maker.SubmissionSetID;
                submissionSet.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                submissionSet.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Job;
                submissionSet.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("IHE XDS Metadata", "submission set classificationNode", ParticipantObjectIDTypeCode.IHE_XDS_Metadata, maker.Domain.AuditSchema);
                submissionSet.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                maker.message.ParticipantObjectIdentification.Add(submissionSet);
            }
        }

        internal class DocumentsPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                // objectsSent must not be null when this part runs, and each retrieved item
                // becomes one document entry.
                foreach (XdsRetrieveItem item in maker.objectsSent)
                {
                    //Each submitRequest object requires a object identification
                    ParticipantObjectIdentification ParticipantDocInfoRetrieved = new ParticipantObjectIdentification();
                    ParticipantDocInfoRetrieved.ParticipantObjectID = item.DocumentUniqueID;
                    ParticipantDocInfoRetrieved.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                    ParticipantDocInfoRetrieved.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                    ParticipantDocInfoRetrieved.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("RFC-3881", "Report Number", ParticipantObjectIDTypeCode.Report_Number, maker.Domain.AuditSchema);
                    ParticipantDocInfoRetrieved.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                    ParticipantDocInfoRetrieved.ParticipantObjectDetail = new List<TypeValuePair>();
                    // The repository ID is always added, even when it is null or empty.
                    ParticipantDocInfoRetrieved.ParticipantObjectDetail.Add(new TypeValuePair("Repository Unique Id", item.RepositoryUniqueID));
                    // The home community pair is added only when the item has a non-empty ID.
                    if (!string.IsNullOrEmpty(item.HomeCommunityID))
                        ParticipantDocInfoRetrieved.ParticipantObjectDetail.Add(new TypeValuePair("ihe:homeCommunityID", item.HomeCommunityID));
                    maker.message.ParticipantObjectIdentification.Add(ParticipantDocInfoRetrieved);
                }
            }
        }

        internal class StudyUIDsPart : AuditPart
        {
            public override void Apply(AuditMessageMaker maker)
            {
                // StudyUIDs must not be null; an empty list adds nothing.
                foreach (string item in maker.StudyUIDs)
                {
                    ParticipantObjectIdentification ParticipantUID = new ParticipantObjectIdentification();
                    ParticipantUID.ParticipantObjectID = item;
                    ParticipantUID.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                    ParticipantUID.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Report;
                    ParticipantUID.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Study Instance UID", ParticipantObjectIDTypeCode.Code_110180, maker.Domain.AuditSchema);
                    ParticipantUID.ParticipantObjectDataLifeCycle = ParticipantObjectDataLifeCycle.Access_Or_Use;
                    maker.message.ParticipantObjectIdentification.Add(ParticipantUID);
                }
            }
        }

        internal class NodeAuthenticationPart : AuditPart
        {
            /// <summary>
            /// Adds two entries, a non-requesting participant and a security-resource object. Both
            /// are identified by the Windows user name.
            /// </summary>
            public override void Apply(AuditMessageMaker maker)
            {
                ActiveParticipant participant = new ActiveParticipant();
                participant.UserID = AuditUtils.AuditEnvironmentUserID;
                participant.UserIsRequestor = false;
                maker.message.ActiveParticipants.Add(participant);

                ParticipantObjectIdentification NodeIDPOI = new ParticipantObjectIdentification();
                // The node is identified by the same Windows identity name as the participant, not
                // by the host name.
                NodeIDPOI.ParticipantObjectID = AuditUtils.AuditEnvironmentUserID;
                NodeIDPOI.ParticipantObjectTypeCode = ParticipantObjectTypeCode.System_Object;
                NodeIDPOI.ParticipantObjectTypeCodeRole = ParticipantObjectTypeCodeRole.Security_Resource;
                NodeIDPOI.ParticipantObjectIDTypeCode = new CodedValueParticipantObjectIDType("DCM", "Node ID", ParticipantObjectIDTypeCode.Code_110182, maker.Domain.AuditSchema);
                maker.message.ParticipantObjectIdentification.Add(NodeIDPOI); //Required
            }
        }

        /// <summary>
        /// The parts that make up the audit message for one kind of event.
        /// </summary>
        internal class AuditDefinition
        {
            /// <summary>
            /// The parts that SendMessageToAL applies, in this order, for one logging option.
            /// </summary>
            internal AuditPart[] Parts;

            internal AuditDefinition(IEnumerable<AuditPart> parts)
            {
                // Copies the sequence once, so a lazily built sequence is enumerated here and
                // later changes to the source do not reach Parts.
                Parts = parts.ToArray();
            }
        }
    }
}
