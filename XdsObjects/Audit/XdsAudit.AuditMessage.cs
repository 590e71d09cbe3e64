using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects.Enums;

namespace XdsObjects
{
    public static partial class XdsAudit
    {
        /// <summary>
        /// One audit event of <see cref="XdsAudit"/>: collects the details of the event and sends them as an
        /// RFC 3881 / DICOM audit message, built by <c>AuditMessageBuilder</c> from the domain's template for
        /// the event, to the domain's audit repositories.
        /// </summary>
        /// <remarks>
        /// Nested and private so that it does not hide the XML <c>XML_InnerObjects.AuditMessage</c> in the
        /// files that import that namespace.
        /// </remarks>
        private sealed class AuditMessage
        {
            private readonly XdsDomain domain;
            private List<ParticipatingObject> studies = new List<ParticipatingObject>();
            private List<string> studyUIDs;
            private List<XdsRetrieveItem> retrieveItems = new List<XdsRetrieveItem>();

            internal AuditMessage(XdsDomain Domain)
            {
                if (Domain == null) throw new Exception("Domain cannot be null");
                domain = Domain;
            }

            /// <summary>Source of the transaction (DCM 110153 Source Role ID)</summary>
            public ActiveParticipant Source { get; set; }

            /// <summary>Destination of the transaction (DCM 110152 Destination Role ID)</summary>
            public ActiveParticipant Destination { get; set; }

            /// <summary>Patient the event relates to</summary>
            public string PatientID { get; set; }

            /// <summary>Studies with their SOP classes (Begin Transferring / Instances Transferred)</summary>
            public List<ParticipatingObject> Studies
            {
                get { return studies; }
                set { studies = value ?? new List<ParticipatingObject>(); }
            }

            /// <summary>Study instance UIDs (PHI Export / Import); taken from <see cref="Studies"/> when not set</summary>
            public List<string> StudyUIDs
            {
                get { return studyUIDs ?? studies.Where(s => s != null && !string.IsNullOrEmpty(s.StudyUID)).Select(s => s.StudyUID).ToList(); }
                set { studyUIDs = value; }
            }

            /// <summary>Unique ID of the submission set</summary>
            public string SubmissionSetUniqueId { get; set; }

            /// <summary>Query as text (stored query request)</summary>
            public string QueryText { get; set; }

            /// <summary>Query ID (stored query UUID)</summary>
            public string QueryID { get; set; }

            /// <summary>Raw query (DICOM data set, HL7 message)</summary>
            public byte[] RawQuery { get; set; }

            /// <summary>Serialized registry response of the query</summary>
            public string QueryResponse { get; set; }

            /// <summary>Documents retrieved</summary>
            public List<XdsRetrieveItem> RetrieveItems
            {
                get { return retrieveItems; }
                set { retrieveItems = value ?? new List<XdsRetrieveItem>(); }
            }

            /// <summary>SOP class UID of a DICOM query</summary>
            public string SOPClassUID { get; set; }

            /// <summary>Transfer syntax of a DICOM query</summary>
            public string TransferSyntax { get; set; }

            /// <summary>Destination (media) of an export</summary>
            public Uri DestinationUri { get; set; }

            /// <summary>Outcome of the event</summary>
            public EventOutcomeIndicator OutcomeIndicator { get; set; }

            /// <summary>Description of a security alert</summary>
            public string AlertDescription { get; set; }

            #region Events

            /// <summary>User Authentication: Login / Logout</summary>
            public int SendUserAuthentication(bool Login)
            {
                return Send(Login ? AuditEventKind.Login : AuditEventKind.Logout);
            }

            /// <summary>Application Activity: Application Start / Stop</summary>
            public int SendApplicationActivity(bool Start)
            {
                return Send(Start ? AuditEventKind.ApplicationStart : AuditEventKind.ApplicationStop);
            }

            /// <summary>Begin Transferring DICOM Instances</summary>
            public int SendBeginTransferringInstances()
            {
                return Send(AuditEventKind.BeginTransferringInstances);
            }

            /// <summary>DICOM Instances Transferred</summary>
            public int SendInstancesTransferred()
            {
                return Send(AuditEventKind.InstancesTransferred);
            }

            /// <summary>DICOM Query</summary>
            public int SendDicomQuery()
            {
                return Send(AuditEventKind.Query);
            }

            /// <summary>PIX Query (ITI-45)</summary>
            public int SendPixQuery()
            {
                return Send(AuditEventKind.PixQuery);
            }

            /// <summary>Provide and Register Document Set-b (ITI-41)</summary>
            /// <param name="SourceAudit">True for the document source's record (Export), false for the repository's (Import)</param>
            public int SendProvideAndRegister(Uri destination, EventOutcomeIndicator outcome, string patientID, bool SourceAudit)
            {
                return Send(SourceAudit ? AuditEventKind.ProvideAndRegisterSent : AuditEventKind.ProvideAndRegisterReceived, destination, outcome, patientID);
            }

            /// <summary>Register Document Set-b (ITI-42)</summary>
            /// <param name="SourceAudit">True for the repository's record (Export), false for the registry's (Import)</param>
            public int SendRegisterDocumentSet(Uri destination, EventOutcomeIndicator outcome, string patientID, bool SourceAudit)
            {
                return Send(SourceAudit ? AuditEventKind.RegisterSent : AuditEventKind.RegisterReceived, destination, outcome, patientID);
            }

            /// <summary>Retrieve Document Set (ITI-43)</summary>
            /// <param name="SourceAudit">True for the repository's record (Export), false for the consumer's (Import)</param>
            public int SendRetrieveDocumentSet(Uri destination, EventOutcomeIndicator outcome, string patientID, bool SourceAudit)
            {
                return Send(SourceAudit ? AuditEventKind.RetrieveSent : AuditEventKind.RetrieveReceived, destination, outcome, patientID);
            }

            /// <summary>Update Document Set (ITI-57)</summary>
            /// <param name="SourceAudit">True for the document source's record, false for the registry's</param>
            public int SendUpdateDocument(Uri destination, EventOutcomeIndicator outcome, string patientID, bool SourceAudit)
            {
                return Send(SourceAudit ? AuditEventKind.UpdateDocumentSetSent : AuditEventKind.UpdateDocumentSetReceived, destination, outcome, patientID);
            }

            /// <summary>Registry Stored Query (ITI-18)</summary>
            /// <param name="RegistryAudit">True for the registry's record, false for the document consumer's</param>
            public int SendRegistryStoredQuery(Uri destination, EventOutcomeIndicator outcome, string patientID, bool RegistryAudit)
            {
                return Send(RegistryAudit ? AuditEventKind.RegistryStoredQueryReceived : AuditEventKind.RegistryStoredQuerySent, destination, outcome, patientID);
            }

            /// <summary>Export (PHI export to media)</summary>
            public int SendPhiExport()
            {
                return Send(AuditEventKind.Export);
            }

            /// <summary>Import (PHI import from media)</summary>
            public int SendPhiImport()
            {
                return Send(AuditEventKind.Import);
            }

            /// <summary>Security Alert</summary>
            public int SendSecurityAlert()
            {
                return Send(AuditEventKind.SecurityAlert);
            }

            private int Send(AuditEventKind kind, Uri destination, EventOutcomeIndicator outcome, string patientID)
            {
                DestinationUri = destination;
                OutcomeIndicator = outcome;
                if (!string.IsNullOrEmpty(patientID))
                    PatientID = patientID;
                return Send(kind);
            }

            /// <summary>
            /// Hands the details to an <c>AuditMessageBuilder</c>, which applies the domain's template for the
            /// event and sends the message.
            /// </summary>
            /// <returns>Number of audit repositories the message was sent to</returns>
            private int Send(AuditEventKind kind)
            {
                AuditMessageBuilder builder = new AuditMessageBuilder(domain);

                if (Source != null)
                    builder.Source = Source.ToParticipant();
                if (Destination != null)
                    builder.Destination = Destination.ToParticipant();

                builder.DestinationUri = DestinationUri;
                builder.PatientID = PatientID;
                builder.EventOutcome = OutcomeIndicator;
                builder.QueryID = QueryID;
                builder.QueryText = QueryText;
                builder.QueryResponse = QueryResponse;
                builder.Payload = RawQuery;
                builder.ObjectID = SOPClassUID;
                builder.TransferSyntax = TransferSyntax;
                builder.SubmissionSetUID = SubmissionSetUniqueId;
                builder.RetrieveItems = RetrieveItems;
                builder.StudyInstanceUIDs = StudyUIDs;
                builder.AlertDescription = AlertDescription;

                // The study task lists the SOP classes of every study: give it a list even where the caller gave none
                List<ParticipatingObject> objects = new List<ParticipatingObject>();
                foreach (ParticipatingObject study in Studies)
                {
                    if (study == null)
                        continue;
                    objects.Add(new ParticipatingObject
                    {
                        StudyUID = study.StudyUID,
                        Accession = study.Accession,
                        NumberOfInstances = study.NumberOfInstances,
                        SOPClassUIDs = study.SOPClassUIDs ?? new List<string>()
                    });
                }
                builder.ParticipatingObjects = objects;

                return builder.LogEvent(kind);
            }

            #endregion

            /// <summary>
            /// Source or destination of the event
            /// </summary>
            internal class ActiveParticipant
            {
                public string UserID { get; set; }
                public string AlternativeUserID { get; set; }
                public string UserName { get; set; }
                public bool UserIsRequestor { get; set; }
                public NetworkAccessPointTypeCode NetworkAccessPointType { get; set; }
                public string NetworkAccessPointID { get; set; }

                internal AuditMessageBuilder.Participant ToParticipant()
                {
                    AuditMessageBuilder.Participant participant = new AuditMessageBuilder.Participant();
                    participant.UserID = UserID;
                    participant.AlternativeUserID = AlternativeUserID;
                    participant.UserName = UserName;
                    participant.UserIsRequestor = UserIsRequestor;
                    participant.NetworkAccessPointTypeCode = NetworkAccessPointType;
                    participant.NetworkAccessPointID = NetworkAccessPointID;
                    return participant;
                }
            }

            /// <summary>
            /// Helpers for the details of an event
            /// </summary>
            internal static class Utils
            {
                /// <summary>
                /// IPv4 address of this machine (not the loopback one where there is another)
                /// </summary>
                internal static string GetLocalIP()
                {
                    try
                    {
                        IPAddress loopback = null;
                        foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                        {
                            if (address.AddressFamily != AddressFamily.InterNetwork)
                                continue;
                            if (!IPAddress.IsLoopback(address))
                                return address.ToString();
                            if (loopback == null)
                                loopback = address;
                        }
                        if (loopback != null)
                            return loopback.ToString();
                    }
                    catch (SocketException)
                    {
                        // host name not resolvable: fall through to the loopback address
                    }
                    return IPAddress.Loopback.ToString();
                }

                /// <summary>
                /// Host name of this machine
                /// </summary>
                internal static string GetMachineName()
                {
                    try
                    {
                        return Dns.GetHostName();
                    }
                    catch (SocketException)
                    {
                        return Environment.MachineName;
                    }
                }

                /// <summary>
                /// Event outcome of a registry response status
                /// </summary>
                internal static EventOutcomeIndicator GetOutcome(RegistryResponseStatus Status)
                {
                    if (Status == RegistryResponseStatus.Unknown)
                        return AuditMessageBuilder.AuditHelper.OutcomeFromResponse(null);

                    XML_InnerObjects.RegistryResponse response = new XML_InnerObjects.RegistryResponse();
                    response.Status = Utilities.BuildResponseStatusString(Status);
                    return AuditMessageBuilder.AuditHelper.OutcomeFromResponse(response);
                }

                /// <summary>
                /// XML text of a registry response: its status and error list. A derived response (such as an
                /// AdhocQueryResponse) gives its registry response part only, not the objects it returns.
                /// </summary>
                internal static string SerializeResponse(XML_InnerObjects.RegistryResponse Response)
                {
                    if (Response == null)
                        return null;

                    XML_InnerObjects.RegistryResponse registryResponse = new XML_InnerObjects.RegistryResponse();
                    registryResponse.Status = Response.Status;
                    registryResponse.RegistryErrorList = Response.RegistryErrorList;

                    Utf8StringWriter writer = new Utf8StringWriter();
                    XmlSerializer serializer = new XmlSerializer(typeof(XML_InnerObjects.RegistryResponse));
                    serializer.Serialize(writer, registryResponse);
                    return writer.ToString();
                }
            }
        }
    }
}
