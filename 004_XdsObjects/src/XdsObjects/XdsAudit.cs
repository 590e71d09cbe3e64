/*
 * Static helpers, each of which records one kind of audit event. Every method creates a new Audit
 * for the given domain, fills it through builder calls with participants, a patient, documents or
 * a query payload, and ends with one final call on that Audit whose Int32 result it returns
 * unchanged. The transfer, query and document methods first check their arguments and throw a
 * plain Exception on null or empty strings and null objects. The lifecycle, PHI and alert methods
 * pass their input through without checks. No state is shared between calls, because each call
 * builds and uses its own Audit instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects.Enums;

namespace XdsObjects
{
    public static class XdsAudit
    {
        /// <summary>
        /// Mutable holder for one study's details, which callers pass in a list to the DICOM
        /// transfer methods. The setters store references as given, so SOPClassUIDs keeps whatever
        /// list the caller assigns.
        /// </summary>
        public class ParticipatingObject
        {
            private string mStudyUID;
            /// <summary>
            /// Null until a caller assigns a list.
            /// </summary>
            private List<string> sopClassIds;
            /// <summary>
            /// Defaults to 0 when never set.
            /// </summary>
            private int numberofInstances;
            private string mAccession;

            public string StudyUID
            {
                get { return mStudyUID; }
                set { mStudyUID = value; }
            }
            
            public List<string> SOPClassUIDs
            {
                get { return sopClassIds; }
                set { sopClassIds = value; }
            }

            public string Accession
            {
                get { return mAccession; }
                set { mAccession = value; }
            }

            public int NumberOfInstances
            {
                get { return numberofInstances; }
                set { numberofInstances = value; }
            }
        }

        /// <summary>
        /// No checks are made here; Login goes straight to PerformUserAuth, with true and false
        /// choosing between the two variants of the same event.
        /// </summary>
        public static Int32 UserAuthentication(XdsDomain Domain, bool Login)
        {
            #region Do Work
            return new Audit(Domain).PerformUserAuth(Login);
            #endregion
        }

        /// <summary>
        /// ActorStart and ActorStop share PerformActorStartStop and differ only in the flag: true
        /// for start, false for stop.
        /// </summary>
        public static Int32 ActorStart(XdsDomain Domain)
        {
            #region Do Work
            return new Audit(Domain).PerformActorStartStop(true);
            #endregion
        }
        public static Int32 ActorStop(XdsDomain Domain)
        {
            #region Do Work
            return new Audit(Domain).PerformActorStartStop(false);
            #endregion
        }
        /// <summary>
        /// Records the start of a DICOM transfer between two network peers for one patient and a
        /// set of studies. Its setup matches DICOMInstancesTransferred line for line, so a change
        /// to one usually belongs in both.
        /// </summary>
        public static Int32 BeginTransferringDICOMInstances(XdsDomain Domain, string Sender, string Receiver, string PatientID, IEnumerable<ParticipatingObject> Studies)
        {

            #region Precheck

            // Both null and "" are rejected here, but a whitespace-only string passes; the same
            // rule applies to every string check in this class.
            if (Sender == null || Sender == string.Empty)
            {
                throw new Exception("Sender cannot be null");
            }
            if (Receiver == null || Receiver == string.Empty)
            {
                throw new Exception("Receiver cannot be null");
            }
            if (PatientID == null || PatientID == string.Empty)
            {
                throw new Exception("PatientID cannot be null");
            }

            #endregion

            Audit auditing = new Audit(Domain);
            // Each peer string is used both as the participant's identifier and as its network
            // access point, recorded as an IP address. The sender is flagged true and the receiver
            // false.
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Sender, true, NetworkAccessPointTypeCode.IPAddress, Sender));
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(Receiver, false, NetworkAccessPointTypeCode.IPAddress, Receiver));
            // The patient is built only from the raw PatientID string as its CompositeId; no other
            // patient fields are set.
            auditing.AddPatient(new XdsPatient() { CompositeId = PatientID });
            // Studies is not checked above. ToList enumerates it once and throws
            // ArgumentNullException if it is null, while an empty sequence gives an empty list.
            auditing.AddParticipant(Studies.ToList());

            #region Do Work
            return auditing.BeginStorageTransfer();
            #endregion
        }
        /// <summary>
        /// Same validation and participants as BeginTransferringDICOMInstances; only the final call
        /// differs, closing the transfer with InstanceTransferCompleted.
        /// </summary>
        public static Int32 DICOMInstancesTransferred(XdsDomain Domain, string Sender, string Receiver, string PatientID, IEnumerable<ParticipatingObject> Studies)
        {

            #region Precheck

            if (Sender == null || Sender == string.Empty)
            {
                throw new Exception("Sender cannot be null");
            }
            if (Receiver == null || Receiver == string.Empty)
            {
                throw new Exception("Receiver cannot be null");
            }
            if (PatientID == null || PatientID == string.Empty)
            {
                throw new Exception("PatientID cannot be null");
            }

            #endregion

            Audit auditing = new Audit(Domain);
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Sender, true, NetworkAccessPointTypeCode.IPAddress, Sender));
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(Receiver, false, NetworkAccessPointTypeCode.IPAddress, Receiver));
            auditing.AddPatient(new XdsPatient() { CompositeId = PatientID });
            auditing.AddParticipant(Studies.ToList());

            #region Do Work
            return auditing.InstanceTransferCompleted();
            #endregion
        }

        /// <summary>
        /// Records a DICOM query between two peers. There is no patient; instead the SOP class, the
        /// transfer syntax and the raw query bytes are attached.
        /// </summary>
        public static Int32 DICOMQuery(XdsDomain Domain, string Sender, string Receiver, string SOPClassUID, string TransferSyntax, Byte[] RawQuery)
        {

            #region Precheck

            if (Sender == null || Sender == string.Empty)
            {
                throw new Exception("Sender cannot be null");
            }
            if (Receiver == null || Receiver == string.Empty)
            {
                throw new Exception("Receiver cannot be null");
            }
            if (SOPClassUID == null || SOPClassUID == string.Empty)
            {
                throw new Exception("SOPClassUID cannot be null");
            }
            if (TransferSyntax == null || TransferSyntax == string.Empty)
            {
                throw new Exception("TransferSyntax cannot be null");
            }
            // Only null is rejected, so an empty byte array is accepted as a query.
            if (RawQuery == null)
            {
                throw new Exception("RawQuery cannot be null");
            }

            #endregion

            Audit auditing = new Audit(Domain);
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Sender, true, NetworkAccessPointTypeCode.IPAddress, Sender));
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(Receiver, false, NetworkAccessPointTypeCode.IPAddress, Receiver));
            // All three setters run before PerformDICOMQuery, so the query event is built from
            // these values.
            auditing.SetSOPClassUID(SOPClassUID);
            auditing.SetTransferSyntax(TransferSyntax);
            auditing.AddQuery(RawQuery);

            #region Do Work
            return auditing.PerformDICOMQuery();
            #endregion
        }
        /// <summary>
        /// Records a PIX query. Unlike the DICOM methods, the caller passes a complete XdsPatient
        /// instead of an id string.
        /// </summary>
        public static Int32 PIXQuery(XdsDomain Domain, string SenderIP, string ReceiverIP, 
            XdsPatient Patient, Byte[] RawQuery)
        {

            #region Precheck

            if (SenderIP == null || SenderIP == string.Empty)
            {
                throw new Exception("SenderIP cannot be null");
            }
            if (ReceiverIP == null || ReceiverIP == string.Empty)
            {
                throw new Exception("ReceiverIP cannot be null");
            }

            if (Patient == null)
            {
                throw new Exception("Patient cannot be null");
            }
            if (RawQuery == null)
            {
                throw new Exception("RawQuery cannot be null");
            }

            #endregion

            Audit auditing = new Audit(Domain);

            // The source uses the five-argument form, which adds this machine's address from
            // GetLocalAddress as the third value. The receiver uses the four-argument form without
            // it.
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(SenderIP, true, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, SenderIP));
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(ReceiverIP, false, NetworkAccessPointTypeCode.IPAddress, ReceiverIP));
            auditing.AddPatient(Patient);
            auditing.AddQuery(RawQuery);

            #region Do Work
            return auditing.PerformPIX();
            #endregion
        }

        /// <summary>
        /// Records a provide-and-register submission. Patient is optional, while Source,
        /// DestinationURI and SubmissionSet are required. SourceAudit is passed through to the
        /// final call.
        /// </summary>
        public static Int32 ProvideAndRegister(XdsDomain Domain,  string Source, Uri DestinationURI, XdsPatient Patient, XdsSubmissionSet SubmissionSet, XdsRegistryResponse Response, Boolean SourceAudit)
        {
            #region Precheck

            if (Source == null || Source == string.Empty)
            {
                throw new Exception("Source cannot be null");
            }
            if (DestinationURI == null)
            {
                throw new Exception("DestinationURI cannot be null");
            }
            if (SubmissionSet == null)
            {
                throw new Exception("SubmissionSet cannot be null");
            }

            #endregion

            #region Do Work
            Audit auditing = new Audit(Domain);

            // A null Patient is skipped here but is still handed to PerformProvideAndRegister
            // below.
            if (Patient != null)
            {
                auditing.AddPatient(Patient);
            }
            // The destination's AbsoluteUri serves as both identifier and access point, and the
            // local address fills the third argument.
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.AbsoluteUri, false, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, DestinationURI.AbsoluteUri));
            // The caller's Source string is only the identifier; the local address supplies both
            // the third argument and the access point.
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Source, true, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, Audit.Utilities.GetLocalAddress()));
            // Only the submission set's UUID is recorded, not the set itself.
            auditing.SetSubmissionSet(SubmissionSet.UUID);
            
            // GetOutcome maps the response status to the outcome value that the final call needs.
            // For this to work, the response has to be complete before auditing.
            return auditing.PerformProvideAndRegister(DestinationURI, Audit.Utilities.GetOutcome(Response.GetStatus()), Patient, SourceAudit);
            #endregion
        }
        /// <summary>
        /// Records a document-set retrieval. Response is required because its documents and its
        /// status are both read below.
        /// </summary>
        public static Int32 RetrieveDocumentSet(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, XdsPatient Patient, 
            XdsRetrieveResponse Response, bool SourceAudit)
        {
            #region Precheck

            if (Source == null || Source == string.Empty)
            {
                throw new Exception("Source cannot be null");
            }
            if (DestinationURI == null)
            {
                throw new Exception("DestinationURI cannot be null");
            }

            if (Response == null)
            {
                throw new Exception("Response cannot be null");
            }

            #endregion
            
            
            #region Do Work

            Audit auditing = new Audit(Domain);

            // Each returned document is wrapped in an XdsRetrieveItem so AddDocument gets one
            // list. A response with no documents yields an empty list, which is still added.
            List<XdsRetrieveItem> RetrieveList = new List<XdsRetrieveItem>();
            foreach (XdsDocument document in Response.Documents)
            {
                RetrieveList.Add(new XdsRetrieveItem(document));
            }
            auditing.AddDocument(RetrieveList);
            if (Patient != null)
            {
                auditing.AddPatient(Patient);
            }

            // SourceAudit swaps which side is registered as the source. When true, the endpoint is
            // added with AddParticipant (flag true) and the local Source with AddSourceParticipant
            // (flag false). When false, the endpoint becomes the source participant (flag false)
            // and the local side the other participant (flag true). In both branches the local
            // side carries Source and the local address, and the remote side carries the endpoint
            // URI.
            if (SourceAudit)
            {
                auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.Uri.AbsoluteUri, true, NetworkAccessPointTypeCode.IPAddress, DestinationURI.Uri.AbsoluteUri));
                auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Source, false, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, Audit.Utilities.GetLocalAddress()));
            }
            else
            {
                auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.Uri.AbsoluteUri, false, NetworkAccessPointTypeCode.IPAddress, DestinationURI.Uri.AbsoluteUri));
                auditing.AddParticipant(new Audit.traceHumanParticipantInformation(Source, true, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, Audit.Utilities.GetLocalAddress()));
            }
            

            // The endpoint's Uri, not the WebServiceEndpoint itself, is what the final call
            // receives.
            return auditing.PerformRetrieveDocumentSet(DestinationURI.Uri, Audit.Utilities.GetOutcome(Response.GetStatus()), Patient, SourceAudit);

            #endregion
        }
        /// <summary>
        /// Records a document update. Unlike ProvideAndRegister, the Patient is mandatory here.
        /// </summary>
        public static Int32 UpdateDocument(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, XdsPatient Patient, XdsSubmissionSet SubmissionSet, 
            XdsRegistryResponse Response, bool SourceAudit)
        {
            #region Precheck

            if (Source == null || Source == string.Empty)
            {
                throw new Exception("Source cannot be null");
            }
            if (DestinationURI == null)
            {
                throw new Exception("DestinationURI cannot be null");
            }
            if (Patient == null)
            {
                throw new Exception("Patient cannot be null");
            }
            if (SubmissionSet == null)
            {
                throw new Exception("SubmissionSet cannot be null");
            }

            #endregion


            #region Do Work
            Audit auditing = new Audit(Domain);

            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Source, true, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, Audit.Utilities.GetLocalAddress()));
            // The endpoint's AbsoluteUri is its identifier and access point, and the local address
            // fills the third argument.
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.Uri.AbsoluteUri, false, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, DestinationURI.Uri.AbsoluteUri));
            auditing.AddPatient(Patient);
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.Uri.AbsoluteUri, false, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, DestinationURI.Uri.AbsoluteUri));
            // As in ProvideAndRegister, only the submission set's UUID is recorded.
            auditing.SetSubmissionSet(SubmissionSet.UUID);

            return auditing.PerformUpdateDocumentSet(DestinationURI.Uri, Audit.Utilities.GetOutcome(Response.GetStatus()), Patient, SourceAudit);
            #endregion
        }
        /// <summary>
        /// Records a registry stored query. The query is attached as serialized XML text, together
        /// with details drawn from the registry response.
        /// </summary>
        public static Int32 RegistryStoredQuery(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, XdsPatient Patient, XdsQueryRequest Query, XdsQueryResponse Response)
        {
            #region Precheck

            if (Source == null || Source == string.Empty)
            {
                throw new Exception("Source cannot be null");
            }
            if (DestinationURI == null)
            {
                throw new Exception("DestinationURI cannot be null");
            }
            if (Query == null)
            {
                throw new Exception("Query cannot be null");
            }
            if (Response == null)
            {
                throw new Exception("Response cannot be null");
            }

            #endregion


            #region Do Work
            Audit auditing = new Audit(Domain);

            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Source, true, Audit.Utilities.GetLocalAddress(), NetworkAccessPointTypeCode.IPAddress, Audit.Utilities.GetLocalAddress()));
            // Unlike the other methods, the endpoint URI fills all three address values here,
            // including the third argument.
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.Uri.AbsoluteUri, false, DestinationURI.Uri.AbsoluteUri, NetworkAccessPointTypeCode.IPAddress, DestinationURI.Uri.AbsoluteUri));
            if (Patient != null)
            {
                auditing.AddPatient(Patient);
            }
            
            // Query.toXML(Domain) produces the request object that XmlSerializer writes into the
            // string writer. The serializer's type must match that object's type, or Serialize
            // throws InvalidOperationException. The text is read before the using block disposes
            // the writer.
            using (var stringwriter = new XmlStringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(XML_InnerObjects.AdhocQueryRequest));
                serializer.Serialize(stringwriter, Query.toXML(Domain));

                auditing.AddQuery(stringwriter.ToString());
            }

            // The response details come from the underlying registry response, while the outcome
            // below comes from the query response's own status.
            auditing.AddResponseDetails(Audit.Utilities.GetResponseDetails(Response.GetRegistryResponse()));

            // No SourceAudit flag exists for this event, so the final call takes only the URI, the
            // outcome and the patient.
            return auditing.PerformRegistryStoredQuery(DestinationURI.Uri, Audit.Utilities.GetOutcome(Response.GetStatus()), Patient);
            #endregion
        }
        
        /// <summary>
        /// Records an export of patient data to a destination. No arguments are checked, and this
        /// machine's address serves as the source's identifier and its access point.
        /// </summary>
        public static Int32 PHIExport(XdsDomain Domain, Uri DestinationURI, IEnumerable<String> StudyUIDList, XdsPatient Patient)
        {
            #region Do Work
            Audit auditing = new Audit(Domain);
            String SourceIP = Audit.Utilities.GetLocalAddress();
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(SourceIP, true, NetworkAccessPointTypeCode.IPAddress, SourceIP));
            auditing.AddDestination(DestinationURI);
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(DestinationURI.LocalPath, false, NetworkAccessPointTypeCode.IPAddress, DestinationURI.AbsoluteUri));
            // Study UIDs are passed as a list of strings, using a different AddParticipant
            // overload from the ParticipatingObject lists in the transfer methods.
            auditing.AddParticipant(StudyUIDList.ToList());
            auditing.AddPatient(Patient);
            return auditing.PHIExport();
            #endregion
        }
        /// <summary>
        /// Records an import of patient data from Source. The remote Source is registered as the
        /// source participant, flagged false.
        /// </summary>
        public static Int32 PHIImport(XdsDomain Domain, string Source, IEnumerable<String> StudyUIDList, XdsPatient Patient)
        {
            #region Do Work
            Audit auditing = new Audit(Domain);
            // Despite the variable name, this holds the local host name rather than an address,
            // which matches the machine-name type code used for it on the next participant.
            String SourceIP = Audit.Utilities.GetLocalHostName();
            auditing.AddSourceParticipant(new Audit.traceHumanParticipantInformation(Source, false, NetworkAccessPointTypeCode.IPAddress, Source));
            // The local side is added as a participant flagged true, with
            // MachineNameIncludingDNSName as its address type.
            auditing.AddParticipant(new Audit.traceHumanParticipantInformation(SourceIP, true, NetworkAccessPointTypeCode.MachineNameIncludingDNSName, Source));
            auditing.AddParticipant(StudyUIDList.ToList());
            auditing.AddPatient(Patient);
            return auditing.PHIImport();
            #endregion
        }

        /// <summary>
        /// Records a security alert with no participants or patient: only the outcome indicator and
        /// the description are set before PerformSecurityAlert runs. The description is not
        /// checked.
        /// </summary>
        public static Int32 SecurityAlert(XdsDomain Domain, Enums.EventOutcomeIndicator outcomeIndicator, string alertDescription)
        {
            #region Do Work
            Audit auditing = new Audit(Domain);
            auditing.setMessageOutcomeIndicator(outcomeIndicator);
            auditing.setMessageAlertDescription(alertDescription);
            return auditing.PerformSecurityAlert();

            #endregion
        }
    }
}
