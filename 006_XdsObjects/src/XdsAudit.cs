/*
 * Writes IHE/DICOM-style audit records for XDS and DICOM operations. Each public method creates a
 * new XdsAuditLogger for the given domain and registers its participants: the sending side through
 * ParticipantSend, the receiving side through ParticipantReceive. It then adds the participant
 * objects (patient ID, study lists, raw query bytes, submission set or serialized query) and ends
 * with one Send or Handle call, whose int audit event identifier it returns. No state is kept
 * between calls. Argument checks are spread through each method, so a bad later argument throws
 * after earlier participants are added but before the final Send or Handle call is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
using System.Xml.Serialization;
using System.Xml;
using XdsObjects.Enums;
using System.Diagnostics;
using System.ServiceModel;
using System.Net;
using NetworkAccessPointTypeCode = XdsObjects.XML_InnerObjects.Enums.NetworkAccessPointTypeCode;

namespace XdsObjects
{
    /// <summary>
    /// Stateless facade. Every method builds and uses its own local logger, so no logger object is
    /// shared between calls made through this class.
    /// </summary>
    public static class XdsAudit
    {
        /// <summary>
        /// Produces out a User Authentication Record.
        /// </summary>
        public static int UserAuthentication(XdsDomain Domain, bool Login)
        {
            // The Login flag goes unchanged to the logger's user authentication builder, which
            // picks the record content. No participants are added here.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            return Logger.BuildUserAuthenticationRecord(Login);
        }

        /// <summary>
        /// Process the Application Activity/Start event.
        /// </summary>
        /// <param name="Domain">The XdsDomain this event relates to.</param>
        /// <returns>An audit event identifier.</returns>
        /// <seealso cref="ActorStop"/>
        /// <seealso cref="RegistryStoredQuery"/>
        /// <seealso cref="PIXQuery"/>
        /// <seealso cref="ProvideAndRegister"/>
        /// <seealso cref="RegisterDocumentSet"/>
        /// <seealso cref="RetrieveDocumentSet"/>
        /// <seealso cref="UpdateDocument"/>
        /// <seealso cref="DICOMQuery"/>
        public static int ActorStart(XdsDomain Domain)
        {
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            // Start and stop records come from the same builder and differ only in this flag: true
            // here, false in ActorStop.
            return Logger.BuildActorStartRecord(true);
        }

        /// <summary>
        /// Process the Application Activity/Stop event.
        /// </summary>
        /// <param name="Domain">The XdsDomain this event relates to.</param>
        /// <returns>An audit event identifier.</returns>
        /// <seealso cref="ActorStart"/>
        /// <seealso cref="RegistryStoredQuery"/>
        /// <seealso cref="PIXQuery"/>
        /// <seealso cref="ProvideAndRegister"/>
        /// <seealso cref="RegisterDocumentSet"/>
        /// <seealso cref="RetrieveDocumentSet"/>
        /// <seealso cref="UpdateDocument"/>
        /// <seealso cref="DICOMQuery"/>
        public static int ActorStop(XdsDomain Domain)
        {
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            // The false flag is the only difference from ActorStart.
            return Logger.BuildActorStartRecord(false);
        }

        /// <summary>
        /// Process the DICOM Instance Transfer event.
        /// </summary>
        /// <param name="Domain">The XdsDomain this event relates to.</param>
        /// <param name="Sender">IP Address of the local system.</param>
        /// <param name="Receiver">IP Address of the receiver.</param>
        /// <param name="PatientID">PatientID associated with the transferred instances.</param>
        /// <param name="Studies">List of studies that were sent.</param>
        /// <returns>An audit event identifier.</returns>
        /// <exception cref="Exception"><paramref name="Sender"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="Receiver"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="PatientID"/> is <c>null</c> or empty</exception>
        /// <seealso cref="ActorStart"/>
        /// <seealso cref="ActorStop"/>
        /// <seealso cref="RegistryStoredQuery"/>
        /// <seealso cref="PIXQuery"/>
        /// <seealso cref="ProvideAndRegister"/>
        /// <seealso cref="RegisterDocumentSet"/>
        /// <seealso cref="RetrieveDocumentSet"/>
        /// <seealso cref="UpdateDocument"/>
        /// <seealso cref="DICOMQuery"/>
        /// <seealso cref="DICOMInstancesTransferred"/>
        public static int BeginTransferringDICOMInstances(XdsDomain Domain, string Sender, string Receiver, string PatientID, System.Collections.Generic.IEnumerable<ParticipatingObject> Studies)
        {
            // The logger is created before any argument is checked. A later throw leaves the
            // partly built logger unused, because SendDICOMInstanceTransferEvent is never reached.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            // IsNullOrEmpty also rejects "", even though the message mentions only null.
            if (string.IsNullOrEmpty(Sender))
                throw new Exception("Sender cannot be null");

            // The sender string is used both as the user ID and as the IP-type network access
            // point. It is marked as the requestor, so the receiver below must not be.
            XdsAuditLogger.ActiveParticipant SenderParticipant = new XdsAuditLogger.ActiveParticipant();
            SenderParticipant.SetUserID(Sender);
            SenderParticipant.SetUserIsRequestor(true);
            SenderParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SenderParticipant.SetNetworkAccessPointID(Sender);
            Logger.ParticipantSend(SenderParticipant);

            if (string.IsNullOrEmpty(Receiver))
                throw new Exception("Receiver cannot be null");

            // The receiver mirrors the sender but is marked as not the requestor and is registered
            // through ParticipantReceive.
            XdsAuditLogger.ActiveParticipant ReceiverParticipant = new XdsAuditLogger.ActiveParticipant();
            ReceiverParticipant.SetUserID(Receiver);
            ReceiverParticipant.SetUserIsRequestor(false);
            ReceiverParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            ReceiverParticipant.SetNetworkAccessPointID(Receiver);
            Logger.ParticipantReceive(ReceiverParticipant);

            if (string.IsNullOrEmpty(PatientID))
                throw new Exception("PatientID cannot be null");

            // The patient object is started before the study objects are added. Studies is
            // enumerated once by ToList here, and a null Studies throws ArgumentNullException from
            // LINQ.
            Logger.StartParticipantObject(PatientID);
            Logger.AddParticipatingObject(Studies.ToList());

            // The whole record is emitted only after both participants and all objects are
            // registered.
            return Logger.SendDICOMInstanceTransferEvent();
        }

        /// <summary>
        /// Process the DICOM Instance Transferred event.
        /// </summary>
        /// <param name="Domain">The XdsDomain this event relates to.</param>
        /// <param name="Sender">IP Address of the local system.</param>
        /// <param name="Receiver">IP Address of the receiver.</param>
        /// <param name="PatientID">PatientID associated with the transferred instances.</param>
        /// <param name="Studies">List of studies that were sent.</param>
        /// <returns>An audit event identifier.</returns>
        /// <exception cref="Exception"><paramref name="Sender"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="Receiver"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="PatientID"/> is <c>null</c> or empty</exception>
        /// <seealso cref="ActorStart"/>
        /// <seealso cref="ActorStop"/>
        /// <seealso cref="RegistryStoredQuery"/>
        /// <seealso cref="PIXQuery"/>
        /// <seealso cref="ProvideAndRegister"/>
        /// <seealso cref="RegisterDocumentSet"/>
        /// <seealso cref="RetrieveDocumentSet"/>
        /// <seealso cref="UpdateDocument"/>
        /// <seealso cref="DICOMQuery"/>
        /// <seealso cref="BeginTransferringDICOMInstances"/>
        public static int DICOMInstancesTransferred(XdsDomain Domain, string Sender, string Receiver, string PatientID, System.Collections.Generic.IEnumerable<ParticipatingObject> Studies)
        {
            // Builds the same record as BeginTransferringDICOMInstances, with the same checks in
            // the same order. Only the final send call differs.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Sender))
                throw new Exception("Sender cannot be null");

            XdsAuditLogger.ActiveParticipant SenderParticipant = new XdsAuditLogger.ActiveParticipant();
            SenderParticipant.SetUserID(Sender);
            SenderParticipant.SetUserIsRequestor(true);
            SenderParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SenderParticipant.SetNetworkAccessPointID(Sender);
            Logger.ParticipantSend(SenderParticipant);

            if (string.IsNullOrEmpty(Receiver))
                throw new Exception("Receiver cannot be null");

            XdsAuditLogger.ActiveParticipant ReceiverParticipant = new XdsAuditLogger.ActiveParticipant();
            ReceiverParticipant.SetUserID(Receiver);
            ReceiverParticipant.SetUserIsRequestor(false);
            ReceiverParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            ReceiverParticipant.SetNetworkAccessPointID(Receiver);
            Logger.ParticipantReceive(ReceiverParticipant);

            if (string.IsNullOrEmpty(PatientID))
                throw new Exception("PatientID cannot be null");

            Logger.StartParticipantObject(PatientID);
            Logger.AddParticipatingObject(Studies.ToList());

            // This send call, not the participant setup, is what separates the transferred event
            // from the begin-transfer event.
            return Logger.SendDICOMInstanceTransferredEvent();
        }

        /// <summary>
        /// Process the DICOM Query event.
        /// </summary>
        /// <param name="Domain">The XdsDomain this event relates to.</param>
        /// <param name="Sender">IP Address of the local system.</param>
        /// <param name="Receiver">IP Address of the receiver.</param>
        /// <param name="SOPClassUID">SOPClassUID associated with the query.</param>
        /// <param name="TransferSyntax">Transfer Syntax associated with the DICOM Query.</param>
        /// <param name="RawQuery">Raw data of the DICOM Query Request.</param>
        /// <returns>An audit event identifier.</returns>
        /// <exception cref="Exception"><paramref name="Sender"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="Receiver"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="RawQuery"/> is <c>null</c></exception>
        /// <exception cref="Exception"><paramref name="SOPClassUID"/> is <c>null</c> or empty</exception>
        /// <exception cref="Exception"><paramref name="TransferSyntax"/> is <c>null</c> or empty</exception>
        /// <seealso cref="ActorStart"/>
        /// <seealso cref="ActorStop"/>
        /// <seealso cref="RegistryStoredQuery"/>
        /// <seealso cref="PIXQuery"/>
        /// <seealso cref="ProvideAndRegister"/>
        /// <seealso cref="RegisterDocumentSet"/>
        /// <seealso cref="RetrieveDocumentSet"/>
        /// <seealso cref="UpdateDocument"/>
        /// <seealso cref="BeginTransferringDICOMInstances"/>
        /// <seealso cref="DICOMInstancesTransferred"/>
        public static int DICOMQuery(XdsDomain Domain, string Sender, string Receiver, string SOPClassUID, string TransferSyntax, byte[] RawQuery)
        {
            // Validation order is Sender, Receiver, SOPClassUID, TransferSyntax, RawQuery. The
            // first failing argument decides which exception message is raised.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Sender))
                throw new Exception("Sender cannot be null");

            XdsAuditLogger.ActiveParticipant SenderParticipant = new XdsAuditLogger.ActiveParticipant();
            SenderParticipant.SetUserID(Sender);
            SenderParticipant.SetUserIsRequestor(true);
            SenderParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SenderParticipant.SetNetworkAccessPointID(Sender);
            Logger.ParticipantSend(SenderParticipant);

            if (string.IsNullOrEmpty(Receiver))
                throw new Exception("Receiver cannot be null");

            XdsAuditLogger.ActiveParticipant ReceiverParticipant = new XdsAuditLogger.ActiveParticipant();
            ReceiverParticipant.SetUserID(Receiver);
            ReceiverParticipant.SetUserIsRequestor(false);
            ReceiverParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            ReceiverParticipant.SetNetworkAccessPointID(Receiver);
            Logger.ParticipantReceive(ReceiverParticipant);

            // SOPClassUID and TransferSyntax are each added to the logger right after their own
            // check, so the logger receives them in this order.
            if (string.IsNullOrEmpty(SOPClassUID))
                throw new Exception("SOPClassUID cannot be null");

            Logger.AddSOPClassUID(SOPClassUID);

            if (string.IsNullOrEmpty(TransferSyntax))
                throw new Exception("TransferSyntax cannot be null");

            Logger.AddTransferSyntax(TransferSyntax);

            // Only null is rejected. An empty byte array passes and is added as the query object.
            if (RawQuery == null)
                throw new Exception("RawQuery cannot be null");

            // The raw query bytes are handed over as the participating object through the
            // byte-array overload. No patient object is started for a DICOM query.
            Logger.AddParticipatingObject(RawQuery);

            return Logger.SendDICOMQueryEvent();
        }

        /// <summary>
        /// Same shape as DICOMQuery, except that the sender also carries the local IP as its
        /// alternative user ID, and a patient object replaces the SOP class and transfer syntax
        /// entries.
        /// </summary>
        public static int PIXQuery(XdsDomain Domain, string SenderIP, string ReceiverIP, string PatientID, byte[] RawQuery)
        {
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(SenderIP))
                throw new Exception("SenderIP cannot be null");

            XdsAuditLogger.ActiveParticipant SenderParticipant = new XdsAuditLogger.ActiveParticipant();
            SenderParticipant.SetUserID(SenderIP);
            SenderParticipant.SetUserIsRequestor(true);
            // The alternative user ID is the local machine's IP, while the user ID and access
            // point stay the caller-supplied SenderIP.
            SenderParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            SenderParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SenderParticipant.SetNetworkAccessPointID(SenderIP);
            Logger.ParticipantSend(SenderParticipant);

            if (string.IsNullOrEmpty(ReceiverIP))
                throw new Exception("ReceiverIP cannot be null");

            XdsAuditLogger.ActiveParticipant ReceiverParticipant = new XdsAuditLogger.ActiveParticipant();
            ReceiverParticipant.SetUserID(ReceiverIP);
            ReceiverParticipant.SetUserIsRequestor(false);
            ReceiverParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            ReceiverParticipant.SetNetworkAccessPointID(ReceiverIP);
            Logger.ParticipantReceive(ReceiverParticipant);

            if (string.IsNullOrEmpty(PatientID))
                throw new Exception("PatientID cannot be null");

            // The patient object is started before the raw query is checked, so a null RawQuery
            // throws after the patient has been registered.
            Logger.StartParticipantObject(PatientID);

            if (RawQuery == null)
                throw new Exception("RawQuery cannot be null");

            Logger.AddParticipatingObject(RawQuery);

            return Logger.SendPIXQueryEvent();
        }

        /// <summary>
        /// Logs a Provide And Register Document Set operation, from the point of view of the document repository.
        /// </summary>
        public static int ProvideAndRegister(XdsDomain Domain, string Source, System.Uri DestinationURI, string PatientID, string SubmissionSetUniqueId, XdsRegistryResponse Response, bool SourceAudit)
        {
            // Source is the only argument checked before the first participant is built.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Source))
                throw new Exception("Source cannot be null");

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            // Source is used only as the user ID. The network access point and the alternative
            // user ID both come from the local IP, not from Source.
            SourceParticipant.SetUserID(Source);
            SourceParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            SourceParticipant.SetUserIsRequestor(true);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SourceParticipant.SetNetworkAccessPointID(XdsAuditLogger.AuditHelper.LocalIP());
            Logger.ParticipantSend(SourceParticipant);

            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            DestinationParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            DestinationParticipant.SetUserID(DestinationURI.AbsoluteUri);
            DestinationParticipant.SetUserIsRequestor(false);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            DestinationParticipant.SetNetworkAccessPointID(DestinationURI.AbsoluteUri);
            Logger.ParticipantReceive(DestinationParticipant);

            // The patient is optional here. An empty or null PatientID skips the patient object,
            // but the same value is still passed to the handler below.
            if (!string.IsNullOrEmpty(PatientID))
                Logger.StartParticipantObject(PatientID);

            // The submission set ID is required, and it is the last argument checked before the
            // handler runs.
            if (string.IsNullOrEmpty(SubmissionSetUniqueId))
                throw new Exception("SubmissionSet cannot be null");

            Logger.AddParticipantSubmissionSet(SubmissionSetUniqueId);

            // Response is used here without a prior check, so a null Response raises
            // NullReferenceException at GetStatus. Its status is mapped to an outcome through
            // AuditHelper.Outcome, and SourceAudit is passed through to the handler.
            return Logger.HandleProvideAndRegisterEvent(DestinationURI, XdsAuditLogger.AuditHelper.Outcome(Response.GetStatus()), PatientID, SourceAudit);
        }
        /// <summary>
        /// Logs a Provide And Register Document Set operation, from the point of view of the Source.
        /// </summary>
        public static int RegisterDocumentSet(XdsDomain Domain, string Source, System.Uri DestinationURI, string PatientID, string SubmissionSetUniqueId, XdsRegistryResponse Response, bool SourceAudit)
        {
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            // Unlike ProvideAndRegister, both Source and DestinationURI are checked before any
            // participant is built.
            if (string.IsNullOrEmpty(Source))
                throw new Exception("Source cannot be null");
            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            if (SourceAudit)
            {
                SourceParticipant.SetUserID(DestinationURI.AbsolutePath);
                SourceParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
                SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
                SourceParticipant.SetNetworkAccessPointID(Source);
            }
            else
            {
                SourceParticipant.SetUserID(Source);
                SourceParticipant.SetUserIsRequestor(true);
                SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
                SourceParticipant.SetNetworkAccessPointID(Source);
            }
            Logger.ParticipantSend(SourceParticipant);

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            DestinationParticipant.SetUserID(DestinationURI.AbsoluteUri);
            // The local IP is added as the destination's alternative ID only when this is not a
            // source-side audit.
            if (!SourceAudit)
                DestinationParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            DestinationParticipant.SetUserIsRequestor(false);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            // In both branches the destination's network access point is the local IP, not the
            // destination URI.
            DestinationParticipant.SetNetworkAccessPointID(XdsAuditLogger.AuditHelper.LocalIP());
            Logger.ParticipantReceive(DestinationParticipant);

            // The patient is optional, and a missing one is still forwarded to the handler as
            // given.
            if (!string.IsNullOrEmpty(PatientID))
                Logger.StartParticipantObject(PatientID);

            if (string.IsNullOrEmpty(SubmissionSetUniqueId))
                throw new Exception("SubmissionSet.UniqueId cannot be null");

            Logger.AddParticipantSubmissionSet(SubmissionSetUniqueId);

            // As in ProvideAndRegister, Response is not null-checked before GetStatus.
            return Logger.HandleRegisterDocumentSetEvent(DestinationURI, XdsAuditLogger.AuditHelper.Outcome(Response.GetStatus()), PatientID, SourceAudit);
        }

        /// <summary>
        /// Logs a Retrieve Document Set operation, from the point of view of the document repository.
        /// </summary>
        public static int RetrieveDocumentSet(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, string patientID, XdsRetrieveResponse Response, bool SourceAudit)
        {
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Source))
                throw new Exception("Source cannot be null");

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            SourceParticipant.SetUserID(Source);
            SourceParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            // The requestor flag and the registration side both depend on SourceAudit. When true,
            // Source is the non-requesting sender and the destination is the requesting receiver.
            // When false, Source is registered as the requesting receiver and the destination as
            // the sender.
            SourceParticipant.SetUserIsRequestor(!SourceAudit);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            // The network access point is the local IP, not Source. Source supplies only the user
            // ID.
            SourceParticipant.SetNetworkAccessPointID(XdsAuditLogger.AuditHelper.LocalIP());
            if (SourceAudit)
                Logger.ParticipantSend(SourceParticipant);
            else
                Logger.ParticipantReceive(SourceParticipant);

            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            // The endpoint's Uri.AbsoluteUri is used as both the user ID and the access point.
            DestinationParticipant.SetUserID(DestinationURI.Uri.AbsoluteUri);
            DestinationParticipant.SetUserIsRequestor(SourceAudit);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            DestinationParticipant.SetNetworkAccessPointID(DestinationURI.Uri.AbsoluteUri);
            if (SourceAudit)
                Logger.ParticipantReceive(DestinationParticipant);
            else
                Logger.ParticipantSend(DestinationParticipant);

            if (!string.IsNullOrEmpty(patientID))
                Logger.StartParticipantObject(patientID);

            // Response is checked only after both participants and the optional patient are
            // registered.
            if (Response == null)
                throw new Exception("Response cannot be null");

            // Each document in the response becomes one XdsRetrieveItem, in the order the response
            // lists them. A response with no documents adds an empty list.
            List<XdsRetrieveItem> PartObjects = new List<XdsRetrieveItem>();

            foreach (XdsDocument Document in Response.Documents)
                PartObjects.Add(new XdsRetrieveItem(Document));

            Logger.AddParticipatingObject(PartObjects);

            // The handler gets the endpoint's Uri, not the WebServiceEndpoint itself.
            return Logger.HandleRetrieveEvent(DestinationURI.Uri, XdsAuditLogger.AuditHelper.Outcome(Response.GetStatus()), patientID, SourceAudit);
        }

        /// <summary>
        /// Logs an Update Document operation, from the point of view of the document repository.
        /// </summary>
        public static int UpdateDocument(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, string patientID, string SubmissionSetUniqueId, XdsRegistryResponse Response, bool SourceAudit)
        {
            // Participant setup matches ProvideAndRegister, except that the destination is a
            // WebServiceEndpoint and its Uri is used.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Source))
                throw new Exception("Source cannot be null");

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            SourceParticipant.SetUserID(Source);
            SourceParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            SourceParticipant.SetUserIsRequestor(true);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SourceParticipant.SetNetworkAccessPointID(XdsAuditLogger.AuditHelper.LocalIP());
            Logger.ParticipantSend(SourceParticipant);

            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            DestinationParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            DestinationParticipant.SetUserID(DestinationURI.Uri.AbsoluteUri);
            DestinationParticipant.SetUserIsRequestor(false);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            DestinationParticipant.SetNetworkAccessPointID(DestinationURI.Uri.AbsoluteUri);
            Logger.ParticipantReceive(DestinationParticipant);

            // Unlike the register and retrieve methods, a patient ID is required here.
            if (string.IsNullOrEmpty(patientID))
                throw new Exception("PatientID cannot be null");

            Logger.StartParticipantObject(patientID);

            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            // Another receiving participant with the same endpoint URI and local alternative ID as
            // the first is registered after the patient object.
            XdsAuditLogger.ActiveParticipant SecondDestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            SecondDestinationParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            SecondDestinationParticipant.SetUserID(DestinationURI.Uri.AbsoluteUri);
            SecondDestinationParticipant.SetUserIsRequestor(false);
            SecondDestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SecondDestinationParticipant.SetNetworkAccessPointID(DestinationURI.Uri.AbsoluteUri);
            Logger.ParticipantReceive(SecondDestinationParticipant);

            if (string.IsNullOrEmpty(SubmissionSetUniqueId))
                throw new Exception("SubmissionSet cannot be null");

            Logger.AddParticipantSubmissionSet(SubmissionSetUniqueId);

            // Response is used without a null check. SourceAudit is passed straight through to the
            // handler.
            return Logger.HandleUpdateDocumentEvent(DestinationURI.Uri, XdsAuditLogger.AuditHelper.Outcome(Response.GetStatus()), patientID, SourceAudit);
        }

        public static int RegistryStoredQuery(XdsDomain Domain, string Source, WebServiceEndpoint DestinationURI, string PatientID, XdsQueryRequest Query, XdsQueryResponse Response, bool consumer)
        {
            // The consumer flag chooses which side carries the local IP as its alternative user
            // ID, and it is inverted into the handler's final argument.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            if (string.IsNullOrEmpty(Source))
                throw new Exception("Source cannot be null");

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            SourceParticipant.SetUserID(Source);
            // Exactly one participant gets the local IP as its alternative ID: the source when
            // consumer is true, the destination otherwise.
            if (consumer)
                SourceParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            // The source is the requestor only for a consumer. The destination below is never
            // marked as the requestor.
            SourceParticipant.SetUserIsRequestor(consumer);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            // In both roles the source's network access point is the local IP, and Source supplies
            // only the user ID.
            SourceParticipant.SetNetworkAccessPointID(XdsAuditLogger.AuditHelper.LocalIP());
            Logger.ParticipantSend(SourceParticipant);

            if (DestinationURI == null)
                throw new Exception("DestinationURI cannot be null");

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            DestinationParticipant.SetUserID(DestinationURI.Uri.AbsoluteUri);
            if (!consumer)
                DestinationParticipant.SetAlternativeUserID(XdsAuditLogger.AuditHelper.LocalIP());
            DestinationParticipant.SetUserIsRequestor(false);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            DestinationParticipant.SetNetworkAccessPointID(DestinationURI.Uri.AbsoluteUri);
            Logger.ParticipantReceive(DestinationParticipant);

            // The patient is optional and is forwarded to the handler as given even when empty.
            if (!string.IsNullOrEmpty(PatientID))
                Logger.StartParticipantObject(PatientID);

            if (Query == null)
                throw new Exception("Query cannot be null");

            // The query is converted to its AdhocQueryRequest form for this domain and serialized
            // to an XML string with XmlSerializer. That XML text becomes the query participant
            // object, followed by the query ID.
            AdhocQueryRequest q = Query.ToAdhocQueryRequest(Domain);
            XmlStringWriter tr = new XmlStringWriter();
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(AdhocQueryRequest));
            s.Serialize(tr, q);
            Logger.AddQueryParticipant(tr.ToString());
            Logger.AddQueryID(Query.QueryID);

            // Response is checked only after the query object has been built and added.
            if (Response == null)
                throw new Exception("Response cannot be null");

            // Two outcomes are derived. EventOutcome receives one mapped from the response's
            // registry-response form, and the handler receives one mapped from GetStatus.
            Logger.EventOutcome(XdsAuditLogger.AuditHelper.Outcome(Response.AsRegistryResponse()));

            // Passing !consumer gives the handler the opposite of the consumer flag, so a consumer
            // call is handled as not source-side.
            return Logger.HandleRegistryStoredQuery(DestinationURI.Uri, XdsAuditLogger.AuditHelper.Outcome(Response.GetStatus()), PatientID, !consumer);
        }

        /// <summary>
        /// Logs a Media Export query from the point of view of the Application Server.
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <listItem><b>URI</b> is the URI of the remote node serving the DICOM Media.</listItem>
        /// <listItem><b>Study UID</b> is a list of Study UIDs (0020,000D) exported.</listItem>
        /// <listItem><b>PatientID</b> is the patient identifier used to request the DICOM video (0010,0020).</listItem>
        /// </list>
        /// </remarks>
        public static int PHIExport(XdsDomain Domain, System.Uri DestinationURI, System.Collections.Generic.IEnumerable<string> StudyUIDList, string PatientID)
        {
            // No argument is checked here. The source side is always this machine, identified by
            // its IP.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);
            // The local IP is read once and reused as both the user ID and the access point of the
            // sending participant.
            string SourceIP = XdsAuditLogger.AuditHelper.LocalIP();

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            SourceParticipant.SetUserID(SourceIP);
            SourceParticipant.SetUserIsRequestor(true);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SourceParticipant.SetNetworkAccessPointID(SourceIP);
            Logger.ParticipantSend(SourceParticipant);

            // The destination URI is stored on the logger before the receiving participant is
            // built from it.
            Logger.SetDestinationUri(DestinationURI);

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            DestinationParticipant.SetUserID(DestinationURI.LocalPath);
            DestinationParticipant.SetUserIsRequestor(false);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            DestinationParticipant.SetNetworkAccessPointID(DestinationURI.AbsoluteUri);
            Logger.ParticipantReceive(DestinationParticipant);

            // The study list is added before the patient object starts, which is the reverse of
            // the order in the DICOM transfer methods. A null StudyUIDList throws
            // ArgumentNullException from ToList.
            Logger.AddParticipatingObject(StudyUIDList.ToList());
            Logger.StartParticipantObject(PatientID);

            return Logger.HandlePHIExport();
        }
        /// <summary>
        /// Logs a Media Import from the point of view of the Imaging Document Consumer.
        /// </summary>
        public static int PHIImport(XdsDomain Domain, string Source, System.Collections.Generic.IEnumerable<string> StudyUIDList, string PatientID)
        {
            // The receiving side is this machine, identified by its host name rather than its IP.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);
            string DestinationName = XdsAuditLogger.AuditHelper.LocalHostName();

            XdsAuditLogger.ActiveParticipant SourceParticipant = new XdsAuditLogger.ActiveParticipant();
            // The remote Source is the sending participant and, unlike in most methods here, is
            // not the requestor. No check is made on Source.
            SourceParticipant.SetUserID(Source);
            SourceParticipant.SetUserIsRequestor(false);
            SourceParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.IPAddress);
            SourceParticipant.SetNetworkAccessPointID(Source);
            Logger.ParticipantSend(SourceParticipant);

            XdsAuditLogger.ActiveParticipant DestinationParticipant = new XdsAuditLogger.ActiveParticipant();
            // The local host is both the receiver and the requestor, with a machine-name type code
            // to match the host name used as its ID.
            DestinationParticipant.SetUserID(DestinationName);
            DestinationParticipant.SetUserIsRequestor(true);
            DestinationParticipant.SetNetworkAccessPointTypeCode(NetworkAccessPointTypeCode.MachineNameIncludingDNSName);
            DestinationParticipant.SetNetworkAccessPointID(DestinationName);
            Logger.ParticipantReceive(DestinationParticipant);

            // As in PHIExport, the studies are added before the patient object.
            Logger.AddParticipatingObject(StudyUIDList.ToList());
            Logger.StartParticipantObject(PatientID);

            return Logger.HandlePHIImport();
        }

        /// <summary>
        /// Logs a Security Alert message.
        /// </summary>
        public static int SecurityAlert(XdsDomain Domain, EventOutcomeIndicator outcomeIndicator, string alertDescription)
        {
            // No participants or objects are registered. The record carries only the given outcome
            // and the description text.
            XdsAuditLogger Logger = new XdsAuditLogger(Domain);

            Logger.EventOutcome(outcomeIndicator);
            // The alert description is stored through EventStatusType before the handler builds
            // the record.
            Logger.EventStatusType(alertDescription);

            return Logger.HandleSecurityAlert();
        }

        /// <summary>
        /// Plain data holder for one study passed to the DICOM transfer methods. All fields start
        /// at their defaults, so SOPClassUIDs is null until a caller assigns a list.
        /// </summary>
        public class ParticipatingObject
        {
            private string _StudyUID;
            private List<string> _SOPClassUIDs;
            private string _Accession;
            /// <summary>
            /// No range check is made, so any int, including zero or a negative number, is kept as
            /// given.
            /// </summary>
            private int _NumberOfInstances;

            public string StudyUID { get { return _StudyUID; } set { _StudyUID = value; } }
            public List<string> SOPClassUIDs { get { return _SOPClassUIDs; } set { _SOPClassUIDs = value; } }
            public string Accession { get { return _Accession; } set { _Accession = value; } }
            public int NumberOfInstances { get { return _NumberOfInstances; } set { _NumberOfInstances = value; } }
        }
    }
}
