/*
 * Holds the endpoints and settings of one document-sharing domain and carries out its operations.
 * Most operations turn a request object into a raw message, send it through a new
 * WebServicesClient built for that call, and wrap the reply in a response object. Request objects
 * get this domain when they convert themselves, so they can read its patient root, PIX manager and
 * validation flags. Callers can supply the transport binding and a security token through events,
 * and can watch audit messages through a third event. Audit messages follow a per-event template
 * table that is rebuilt when the audit schema changes, and LogAudit sends each one as syslog to
 * every configured audit repository.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net;
using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;
using XdsObjects.Dsub;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using EventActionCode = XdsObjects.XML_InnerObjects.Enums.EventActionCode;
using ParticipantObjectIDTypeCode = XdsObjects.XML_InnerObjects.Enums.ParticipantObjectIDTypeCode;
namespace XdsObjects
{
    public partial class XdsDomain
    {
        /// <summary>
        /// Handlers receive a message passed to OnAuditMessageGenerated, and the bool they return
        /// becomes that method's result; with no subscriber the result is false.
        /// </summary>
        public delegate bool AuditMessageGeneratedEventHandler(AuditMessage message);
        /// <summary>
        /// Selects the coding style passed to every coded value in the audit templates. UriCode has
        /// the same underlying value as IHEYr5, so the two compare equal, and switching from one to
        /// the other does not rebuild the templates.
        /// </summary>
        public enum AuditSchemaType
        {
            RFC_3881,
            DICOM,
            IHEYr5,
            UriCode = IHEYr5
        }

        /// <summary>
        /// Null until the caller sets it. SubscriptionBroker reads it each time a client is built,
        /// so Subscribe and UnSubscribe need it set first.
        /// </summary>
        private WebServiceEndpoint _SubscriptionBrokerEndpoint = null;
        /// <summary>
        /// Subscription Broker Endpoint 
        /// </summary>
        /// <seealso cref="Subscribe"/>
        /// <seealso cref="UnSubscribe"/>
        public WebServiceEndpoint SubscriptionBrokerEndpoint
        {
            get { return _SubscriptionBrokerEndpoint; }
            set { _SubscriptionBrokerEndpoint = value; }
        }

        /// <summary>
        /// Each read builds a new client from the endpoint as it is at that moment. A changed
        /// SubscriptionBrokerEndpoint therefore takes effect on the next call, and no client is
        /// kept between calls.
        /// </summary>
        internal WebServicesClient SubscriptionBroker
        {
            get { return new WebServicesClient(SubscriptionBrokerEndpoint, false, this); }
        }
        

        /// <summary>
        /// Read by NotificationRecipient when Notify runs; null until set.
        /// </summary>
        private WebServiceEndpoint _NotificationRecipientEndpoint = null;
        /// <summary>
        /// Notification Recipient Endpoint 
        /// </summary>
        /// <seealso cref="Notify"/>
        public WebServiceEndpoint NotificationRecipientEndpoint
        {
            get { return _NotificationRecipientEndpoint; }
            set { _NotificationRecipientEndpoint = value; }
        }
        /// <summary>
        /// Builds a new client on every read, the same way as SubscriptionBroker, with false as its
        /// second argument.
        /// </summary>
        internal WebServicesClient NotificationRecipient
        {
            get { return new WebServicesClient(NotificationRecipientEndpoint, false, this); }
        }

        /// <summary>
        /// Read by CreatePullPointRecipient; CreatePullPoint needs it set first.
        /// </summary>
        private WebServiceEndpoint _CreatePullPointRecipientEndpoint = null;
        /// <summary>
        /// Create Pull Point Endpoint 
        /// </summary>
        /// <seealso cref="CreatePullPoint"/>
        public WebServiceEndpoint CreatePullPointRecipientEndpoint
        {
            get { return _CreatePullPointRecipientEndpoint; }
            set { _CreatePullPointRecipientEndpoint = value; }
        }
        /// <summary>
        /// Builds a new client on every read, so the endpoint can be swapped between calls.
        /// </summary>
        internal WebServicesClient CreatePullPointRecipient
        {
            get { return new WebServicesClient(CreatePullPointRecipientEndpoint, false, this); }
        }

        /// <summary>
        /// Read only through DestroyPullPointRecipient; nothing in this class calls that property.
        /// </summary>
        private WebServiceEndpoint _DestroyPullPointRecipientEndpoint = null;
        /// <summary>
        /// Destroy Pull Point Endpoint 
        /// </summary>
        public WebServiceEndpoint DestroyPullPointRecipientEndpoint
        {
            get { return _DestroyPullPointRecipientEndpoint; }
            set { _DestroyPullPointRecipientEndpoint = value; }
        }

        /// <summary>
        /// Builds a new client from DestroyPullPointRecipientEndpoint on every read, with false as
        /// the second argument.
        /// </summary>
        internal WebServicesClient DestroyPullPointRecipient
        {
            get { return new WebServicesClient(DestroyPullPointRecipientEndpoint, false, this); }
        }

        /// <summary>
        /// Create a new Subscription with the Subscription Broker
        /// </summary>
        /// <param name="Request">Subscription Request</param>
        /// <returns>Subscription Response with details for the new subscription</returns>
        public XdsSubscriptionResponse Subscribe(XdsSubscriptionRequest Request)
        {
            // The request converts itself with access to this domain's settings. The broker's raw
            // reply is then wrapped by the static FromSchemaObject factory.
            Subscribe toSubscribe = Request.toRaw(this);
            return XdsSubscriptionResponse.FromSchemaObject(SubscriptionBroker.Subscribe(toSubscribe));
        }

        /// <summary>
        /// Unsubscribe from a notification
        /// </summary>
        /// <param name="Request">Unsubscribe Request</param>
        /// <returns>Unsubscribe Response</returns>
        public XdsUnsubscriptionResponse UnSubscribe(XdsUnsubscriptionRequest Request)
        {
            // Unlike Subscribe, the raw reply is converted by a method called on the reply itself,
            // not by a static factory.
            XML_InnerObjects.Unsubscribe toUnsubscribe = Request.ToUnsubscribe(this);
            return SubscriptionBroker.Unsubscribe(toUnsubscribe).ToXdsUnsubscriptionResponse();
        }

        /// <summary>
        /// Notify
        /// </summary>
        /// <param name="Request">Notify Request</param>
        public void Notify(XdsNotifyRequest Request)
        {
            // Nothing is returned to the caller. The client is built from
            // NotificationRecipientEndpoint at this moment, so that endpoint must be set before
            // calling.
            Notify toNotify = Request.ToNotify(this);
            NotificationRecipient.Notify(toNotify);
        }

        /// <summary>
        /// Create Pull Point
        /// </summary>
        /// <param name="Request">Create Pull Point Request</param>
        /// <returns>Create Pull Point Response</returns>
        public XdsCreatePullPointResponse CreatePullPoint(XdsCreatePullPointRequest Request)
        {
            // The request builds its raw message with CreateMessage instead of a To... method, and
            // it also gets this domain.
            CreatePullPoint toCreatePullPointRequest = Request.CreateMessage(this);
            // The recipient's raw reply is wrapped by FromCreatePullPoint; the client is built
            // from CreatePullPointRecipientEndpoint at call time.
            return XdsCreatePullPointResponse.FromCreatePullPoint(CreatePullPointRecipient.CreatePullPoint(toCreatePullPointRequest));  
        }

        /// <summary>
        /// Callers supply a security token on demand; GetStsToken calls this.
        /// </summary>
        public delegate System.IdentityModel.Tokens.SecurityToken STSDelegate();

        /// <summary>
        /// Optional; GetStsToken returns null when nobody subscribes.
        /// </summary>
        public event STSDelegate GetSts;
        /// <summary>
        /// Returns null when no handler is attached. With several handlers, a multicast delegate
        /// returns only the last handler's token.
        /// </summary>
        internal SecurityToken GetStsToken()
        {
            if (GetSts != null)
                return GetSts();

            return null;
        }


        /// <summary>
        /// Lets the caller build the transport binding for an endpoint. GetBindingDelegate falls
        /// back to the library's own binding when no handler is attached or the handler returns
        /// null.
        /// </summary>
        public delegate System.ServiceModel.Channels.Binding BindingDelegate(bool useMTOM, WebServiceEndpoint Address);
        public event BindingDelegate GetBinding;

        /// <summary>
        /// Raised through OnAuditMessageGenerated; the returned bool is passed back to whoever
        /// raised it.
        /// </summary>
        public event AuditMessageGeneratedEventHandler AuditMessageGenerated;
        /// <summary>
        /// Returns the handler's verdict, or false when no handler is attached. With several
        /// handlers, only the last handler's return value counts.
        /// </summary>
        internal bool OnAuditMessageGenerated(AuditMessage message)
        {
            if (AuditMessageGenerated != null)
                return AuditMessageGenerated(message);

            return false;
        }

        /// <summary>
        /// Gives a subscribed handler the first chance to supply a binding. A null from the handler
        /// is treated the same as having no handler, so Utilities.GetBinding is always the
        /// fallback.
        /// </summary>
        internal Binding GetBindingDelegate(bool useMTOM, WebServiceEndpoint Address)
        {
            if (GetBinding != null)
            {
                Binding b = GetBinding(useMTOM, Address);
                if (b != null)
                    return b;
            }

            return Utilities.GetBinding(useMTOM, Address);
        }

        /// <summary>
        /// Starts at RFC_3881, the same value the constructor assigns. That is why the constructor
        /// must call setAuditCodes itself.
        /// </summary>
        private AuditSchemaType _AuditSchema = AuditSchemaType.RFC_3881;
        public AuditSchemaType AuditSchema
        {
            get
            {
                return _AuditSchema;
            }
            set
            {
                // The templates are rebuilt only when the value actually changes. Setting the
                // current value again, or its alias, keeps the existing table.
                if (value != _AuditSchema)
                {
                    _AuditSchema = value;
                    setAuditCodes();
                }
            }
        }

        /// <summary>
        /// Maps each audit event kind to an ordered list of builder tasks. setAuditCodes fills it,
        /// and it is rebuilt whenever AuditSchema changes.
        /// </summary>
        internal Dictionary<AuditEventKind, AuditMessageBuilder.TaskList> AuditTemplates = new Dictionary<AuditEventKind, AuditMessageBuilder.TaskList>();

        /// <summary>
        /// Rebuilds every template so that each coded value carries the current AuditSchema. Within
        /// each list, the event-identification task comes first and the participant and object
        /// tasks follow in the order written.
        /// </summary>
        internal void setAuditCodes()
        {
            // Dictionary.Add throws on an existing key, so the table must be emptied before it is
            // refilled on a schema change.
            AuditTemplates.Clear();

            // Application start records an event ID with a start type code, a process participant
            // with false and a launching user with true as the second argument, then the audit
            // source.
            AuditTemplates.Add(AuditEventKind.ApplicationStart, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Application Activity", "110100", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Application Start", "110120", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.Process, false, new CodedValueString("DCM", "Application", "110150", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.User, true, new CodedValueString("DCM", "Application Launcher", "110151", AuditSchema)),
                new AuditMessageBuilder.AuditSourceTask() }));

            // Identical to ApplicationStart except for the type code in the event-identification
            // task.
            AuditTemplates.Add(AuditEventKind.ApplicationStop, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Application Activity", "110100", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Application Stop", "110121", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.Process, false, new CodedValueString("DCM", "Application", "110150", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.User, true, new CodedValueString("DCM", "Application Launcher", "110151", AuditSchema)),
                new AuditMessageBuilder.AuditSourceTask() }));

            // A null third argument means this event carries no event type code.
            AuditTemplates.Add(AuditEventKind.BeginTransferringInstances, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Begin Transferring DICOM Instances", "110102", AuditSchema), EventActionCode.E, null),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.StudyTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Shares its event ID with InstancesTransferred but uses action R instead of E, and it
            // also includes the audit source and a single study.
            AuditTemplates.Add(AuditEventKind.InstancesSent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "DICOM Instances Transferred", "110104", AuditSchema), EventActionCode.R, null),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.StudyTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Unlike InstancesSent, this template has no audit source task, and it uses
            // StudyListTask instead of StudyTask.
            AuditTemplates.Add(AuditEventKind.InstancesTransferred, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "DICOM Instances Transferred", "110104", AuditSchema), EventActionCode.E, null),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.StudyListTask(),
                new AuditMessageBuilder.PatientTask() }));

            // A security alert records only the event ID, the local user and the node, with no
            // type code.
            AuditTemplates.Add(AuditEventKind.SecurityAlert, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Security Alert", "110113", AuditSchema), EventActionCode.E, null),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.NodeTask() }));

            // The four patient-record templates share the same event ID and tasks and differ only
            // in their action code: C, R, U and D.
            AuditTemplates.Add(AuditEventKind.PatientRecordCreate, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Patient Record", "110110", AuditSchema), EventActionCode.C, null),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Read access uses action code R.
            AuditTemplates.Add(AuditEventKind.PatientRecordRead, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Patient Record", "110110", AuditSchema), EventActionCode.R, null),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Update access uses action code U.
            AuditTemplates.Add(AuditEventKind.PatientRecordUpdate, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Patient Record", "110110", AuditSchema), EventActionCode.U, null),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Delete access uses action code D.
            AuditTemplates.Add(AuditEventKind.PatientRecordDelete, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Patient Record", "110110", AuditSchema), EventActionCode.D, null),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Export adds a process participant, with true as the second argument, and a
            // destination media task built with false.
            AuditTemplates.Add(AuditEventKind.Export, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Export", "110106", AuditSchema), EventActionCode.R, null),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.Process, true, new CodedValueString("DCM", "Source Role ID", "110153", AuditSchema)),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.DestinationMediaTask(false),
                new AuditMessageBuilder.StudyListTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Import puts DestinationTask before SourceTask and describes the source media instead
            // of the destination media.
            AuditTemplates.Add(AuditEventKind.Import, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Import", "110107", AuditSchema), EventActionCode.C, null),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.SourceMediaTask(false),
                new AuditMessageBuilder.StudyListTask(),
                new AuditMessageBuilder.PatientTask() }));

            // Reuses the Security Alert event ID and adds a Hardware Configuration type code, so
            // it differs from SecurityAlert by that code and by its audit source task.
            AuditTemplates.Add(AuditEventKind.HardwareConfigurationAlert, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Security Alert", "110113", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Hardware Configuration", "110130", AuditSchema)),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.AuditSourceTask() }));

            // Uses the same Query code for both the event ID and the type code, and ends with a
            // document task instead of a patient task.
            AuditTemplates.Add(AuditEventKind.Query, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Query", "110112", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Query", "110112", AuditSchema)),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.DocumentTask() }));

            // The sent and received stored-query templates are identical. Only the dictionary key
            // tells the direction apart, and both end with a query task coded ITI_18.
            AuditTemplates.Add(AuditEventKind.RegistryStoredQuerySent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Query", "110112", AuditSchema), EventActionCode.E, new CodedValueString("IHE Transactions", "Registry Stored Query", "ITI-18", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.QueryTask(new CodedValueParticipantObjectIDType("IHE Transactions", "Registry Stored Query", ParticipantObjectIDTypeCode.ITI_18, AuditSchema)) }));

            // Same tasks and codes as RegistryStoredQuerySent.
            AuditTemplates.Add(AuditEventKind.RegistryStoredQueryReceived, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Query", "110112", AuditSchema), EventActionCode.E, new CodedValueString("IHE Transactions", "Registry Stored Query", "ITI-18", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.QueryTask(new CodedValueParticipantObjectIDType("IHE Transactions", "Registry Stored Query", ParticipantObjectIDTypeCode.ITI_18, AuditSchema)) }));

            // Follows the stored-query layout, but both the type code and the query task use the
            // PIX Query code ITI_45.
            AuditTemplates.Add(AuditEventKind.PixQuery, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Query", "110112", AuditSchema), EventActionCode.E, new CodedValueString("IHE Transactions", "PIX Query", "ITI-45", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.QueryTask(new CodedValueParticipantObjectIDType("IHE Transactions", "PIX Query", ParticipantObjectIDTypeCode.ITI_45, AuditSchema)) }));

            // The Sent templates for document transactions use the Export event with action R;
            // their Received counterparts use Import with action C.
            AuditTemplates.Add(AuditEventKind.ProvideAndRegisterSent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Export", "110106", AuditSchema), EventActionCode.R, new CodedValueString("IHE Transactions", "Provide and Register Document Set-b", "ITI-41", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // The receiving side of ProvideAndRegisterSent: Import with action C, same tasks.
            AuditTemplates.Add(AuditEventKind.ProvideAndRegisterReceived, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Import", "110107", AuditSchema), EventActionCode.C, new CodedValueString("IHE Transactions", "Provide and Register Document Set-b", "ITI-41", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // Same layout as ProvideAndRegisterSent, with the ITI-42 type code.
            AuditTemplates.Add(AuditEventKind.RegisterSent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Export", "110106", AuditSchema), EventActionCode.R, new CodedValueString("IHE Transactions", "Register Document Set-b", "ITI-42", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // Receiving side of RegisterSent.
            AuditTemplates.Add(AuditEventKind.RegisterReceived, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Import", "110107", AuditSchema), EventActionCode.C, new CodedValueString("IHE Transactions", "Register Document Set-b", "ITI-42", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // Both update templates use action U, whether the event is Export on the sending side
            // or Import on the receiving side.
            AuditTemplates.Add(AuditEventKind.UpdateDocumentSetSent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Export", "110106", AuditSchema), EventActionCode.U, new CodedValueString("IHE Transactions", "Update Document Set", "ITI-57", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // Receiving side of UpdateDocumentSetSent.
            AuditTemplates.Add(AuditEventKind.UpdateDocumentSetReceived, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Import", "110107", AuditSchema), EventActionCode.U, new CodedValueString("IHE Transactions", "Update Document Set", "ITI-57", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.SubmissionSetTask() }));

            // RetrieveReceived is coded as Import with action C, and it ends with the
            // retrieved-documents task instead of a submission set.
            AuditTemplates.Add(AuditEventKind.RetrieveReceived, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Import", "110107", AuditSchema), EventActionCode.C, new CodedValueString("IHE Transactions", "Retrieve Document Set", "ITI-43", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.RetrievedDocumentsTask() }));

            // RetrieveSent is coded as Export with action R and uses the same tasks as
            // RetrieveReceived.
            AuditTemplates.Add(AuditEventKind.RetrieveSent, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "Export", "110106", AuditSchema), EventActionCode.R, new CodedValueString("IHE Transactions", "Retrieve Document Set", "ITI-43", AuditSchema)),
                new AuditMessageBuilder.SourceTask(),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.DestinationTask(),
                new AuditMessageBuilder.AuditSourceTask(),
                new AuditMessageBuilder.PatientTask(),
                new AuditMessageBuilder.RetrievedDocumentsTask() }));

            // Login and Logout share the same event ID and tasks and differ only in their type
            // code.
            AuditTemplates.Add(AuditEventKind.Login, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "User Authentication", "110114", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Login", "110122", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.Process, true, new CodedValueString("DCM", "Application", "110150", AuditSchema)),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.AuditSourceTask() }));

            // The counterpart of Login, with the Logout type code.
            AuditTemplates.Add(AuditEventKind.Logout, new AuditMessageBuilder.TaskList(new AuditMessageBuilder.AuditTask[] {
                new AuditMessageBuilder.EventIdentificationTask(new CodedValueString("DCM", "User Authentication", "110114", AuditSchema), EventActionCode.E, new CodedValueString("DCM", "Logout", "110123", AuditSchema)),
                new AuditMessageBuilder.UserParticipantTask(AuditMessageBuilder.UserParticipantTask.UserKind.Process, true, new CodedValueString("DCM", "Application", "110150", AuditSchema)),
                new AuditMessageBuilder.LocalUserTask(),
                new AuditMessageBuilder.AuditSourceTask() }));
        }


        #region Data Members
        /// <summary>
        /// When this is non-null, AssigningAuthority qualifies patient IDs with XdsDomainRoot
        /// instead of using the composite ID as it is.
        /// </summary>
        private WebServiceEndpoint _PixManager = null;
        /// <summary>
        /// Endpoint address of the PIX Manager
        /// </summary>
        public WebServiceEndpoint PixManager
        {
            get { return _PixManager; }
            set { _PixManager = value; }
        }

        /// <summary>
        /// Passed to XdsPatient.WithRoot, and only when PixManager is set.
        /// </summary>
        private string _XdsDomainRoot = null;
        /// <summary>
        /// Root of the domain's patient identifiers
        /// </summary>
        public string XdsDomainRoot
        {
            get { return _XdsDomainRoot; }
            set { _XdsDomainRoot = value; }
        }

        /// <summary>
        /// Each entry receives one syslog copy in LogAudit. Setting this to null is tolerated there
        /// and results in nothing being sent.
        /// </summary>
        private List<AuditEndpoint> _AuditRepositories = new List<AuditEndpoint>();
        /// <summary>
        /// Location of Syslog to receive Audit Messages
        /// </summary>
        public List<AuditEndpoint> AuditRepositories
        {
            get { return _AuditRepositories; }
            set { _AuditRepositories = value; }
        }

        /// <summary>
        /// Passed to SyslogMessage.Build as the sender address. The constructor sets it to the
        /// first local IP address, or to the host name when the host has no address.
        /// </summary>
        private string _AuditSourceAddress = null;
        /// <summary>
        /// Audit Event Source Address
        /// </summary>
        public string AuditSourceAddress
        {
            get { return _AuditSourceAddress; }
            set { _AuditSourceAddress = value; }
        }

        /// <summary>
        /// Null unless the caller sets it; nothing in this class reads it.
        /// </summary>
        private string _AuditEnterpriseSiteID = null;
        /// <summary>
        /// Audit Event Enterprise ID
        /// </summary>
        public string AuditEnterpriseSiteID
        {
            get { return _AuditEnterpriseSiteID; }
            set { _AuditEnterpriseSiteID = value; }
        }

        /// <summary>
        /// The constructor sets this to the local host name, so it is null only if the caller
        /// clears it.
        /// </summary>
        private string _AuditSourceID = null;
        /// <summary>
        /// Audit Event Source ID
        /// Default: Dns.GetHostName()
        /// </summary>
        public string AuditSourceID
        {
            get { return _AuditSourceID; }
            set { _AuditSourceID = value; }
        }

        /// <summary>
        /// Stays Undefined unless the caller chooses a type.
        /// </summary>
        private AuditSourceTypeCode _AuditSourceTypeCode= AuditSourceTypeCode.Undefined;
        /// <summary>
        /// Audit Event Source Type
        /// </summary>
        public AuditSourceTypeCode AuditSourceTypeCode
        {
            get { return _AuditSourceTypeCode; }
            set { _AuditSourceTypeCode = value; }
        }

        /// <summary>
        /// Registry builds a client from this for registration, update and delete calls.
        /// </summary>
        private WebServiceEndpoint _RegistryEndpoint = null;
        /// <summary>
        /// Registry Endpoint 
        /// </summary>
        public WebServiceEndpoint RegistryEndpoint
        {
            get { return _RegistryEndpoint; }
            set { _RegistryEndpoint = value; }
        }
        
        /// <summary>
        /// Has no explicit initializer, so it starts null like the other endpoints.
        /// ProvideAndRegisterDocumentSet needs it set.
        /// </summary>
        private WebServiceEndpoint _SubmissionRepositoryEndpoint;
        /// <summary>
        /// Submission Repository Endpoint
        /// </summary>
        public WebServiceEndpoint SubmissionRepositoryEndpoint
        {
            get {   return _SubmissionRepositoryEndpoint;   }
            set {   _SubmissionRepositoryEndpoint = value;  }
        }
        
        /// <summary>
        /// RetrieveDocumentSet requires this when the first request has a HomeCommunityID.
        /// CrossGatewayRetrieve passes it on without checking it.
        /// </summary>
        private WebServiceEndpoint _RetrieveGateway = null;
        /// <summary>
        /// Retrieve Gateway (X-Service Provider)
        /// Set when doing XDS cross communit retrieve.
        /// </summary>
        public WebServiceEndpoint RetrieveGateway
        {
            get { return _RetrieveGateway; }
            set { _RetrieveGateway = value; }
        }


        /// <summary>
        /// Keyed by repository unique ID. RetrieveDocumentSet looks up the first request's
        /// RepositoryUniqueID here, using the dictionary's default case-sensitive string
        /// comparison.
        /// </summary>
        private Dictionary<string, WebServiceEndpoint> _RepositoryAddresses = new Dictionary<string, WebServiceEndpoint>();
        /// <summary>
        /// Dictionary of Document Repository Endpoints used with Retrieve Document Set
        /// </summary>
        public Dictionary<string, WebServiceEndpoint> RepositoryAddresses
        {
            get { return _RepositoryAddresses; }
            set { _RepositoryAddresses = value; }
        }
        #endregion

        /// <summary>
        /// Chooses the patient ID form for outgoing submissions. Without a domain or a PIX manager,
        /// the patient's composite ID is used unchanged; otherwise it is rebuilt under
        /// XdsDomainRoot. Patient must be non-null in both branches.
        /// </summary>
        internal static string AssigningAuthority(XdsDomain Domain, XdsPatient Patient)
        {
            if (Domain == null || Domain.PixManager == null)
                return Patient.CompositeId;

            return Patient.WithRoot(Domain.XdsDomainRoot, Domain);
        }


        /// <summary>
        /// Builds a new client on each read, with false as the second argument, so RegistryEndpoint
        /// is read at call time.
        /// </summary>
        internal WebServicesClient Registry
        {
            get { return new WebServicesClient(RegistryEndpoint, false, this); }
        }

        /// <summary>
        /// The only client in this class built with true as its second argument. It targets the
        /// submission repository used by ProvideAndRegisterDocumentSet.
        /// </summary>
        internal WebServicesClient SubmissionRepository
        {
            get { return new WebServicesClient(SubmissionRepositoryEndpoint, true, this); }
        }


        /// <summary>
        /// The host name is looked up twice: once for AuditSourceID and once to resolve addresses.
        /// If either DNS call throws, construction fails.
        /// </summary>
        public XdsDomain()
        {
            AuditSourceID = System.Net.Dns.GetHostName();
            System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(Dns.GetHostName());
            // Uses the first resolved address, whatever its family. An empty result falls back to
            // the host name, so AuditSourceAddress is never left null here.
            AuditSourceAddress = (ips.Length > 0) ? ips[0].ToString() : AuditSourceID;
            // Copies the global default once; later changes to XdsGlobal do not affect this
            // instance.
            TreatErrorsAsExceptions = XdsGlobal.TreatErrorsAsExceptions;
            ValidateOnSending = true;
            // Because RFC_3881 equals the field's initial value, this assignment does not trigger
            // setAuditCodes. The explicit call on the next line is what fills AuditTemplates.
            AuditSchema = AuditSchemaType.RFC_3881;
            setAuditCodes();
        }

        /// <summary>
        /// Retrieve Document Set
        /// </summary>
        /// <param name="Retrieve">Documents to retrieve</param>
        /// <param name="Patient">Patient ID the required as a parameter</param>
        /// <returns>Digital Representation of the Retrieved Object</returns>
        /// <remarks>
        /// RetrieveDocumentSet is used to have a Document Repository provide documents.
        /// When a HomeCommunityID is given, the RetrieveGateway is used instead.
        /// </remarks>
        public XdsRetrieveResponse RetrieveDocumentSet(XdsRetrieveRequest Retrieve, XdsPatient Patient)
        {
            // Only the first request decides the endpoint, so every request in the set is sent to
            // the same place. Requests must hold at least one entry.
            XdsRetrieveResponse retVal = null;
            WebServiceEndpoint toUse = null;

            // A repository ID is required even when the call goes through the gateway.
            if (string.IsNullOrEmpty(Retrieve.Requests[0].RepositoryUniqueID))
                throw new Exception("RepositoryUniqueId cannot be null");

            // Example: a first request with a HomeCommunityID goes to RetrieveGateway. A request
            // with RepositoryUniqueID "1.2.3" and no HomeCommunityID goes to
            // RepositoryAddresses["1.2.3"].
            if (!string.IsNullOrEmpty(Retrieve.Requests[0].HomeCommunityID))
            {
                // A gateway whose Uri has an empty original string counts as unset. A gateway with
                // a null Uri would throw here instead.
                if (RetrieveGateway == null || string.IsNullOrEmpty(RetrieveGateway.Uri.OriginalString))
                    throw new Exception("If HomeCommunityID is not null, then RetrieveGateway must be set");

                toUse = RetrieveGateway;
            }
            else
            {
                // Checked first so that an unknown ID produces this message instead of a
                // KeyNotFoundException.
                if (!RepositoryAddresses.ContainsKey(Retrieve.Requests[0].RepositoryUniqueID))
                    throw new Exception("Unknown Repository Unique ID");

                toUse = RepositoryAddresses[Retrieve.Requests[0].RepositoryUniqueID];
            }

            // The request object performs the actual call and builds the response; this method
            // only chooses the endpoint.
            retVal = Retrieve.RetrieveDocuments(toUse, this);

            return retVal;
        }

        /// <summary>
        /// Cross Gateway Retrieve Document Set
        /// </summary>
        /// <param name="Retrieve">Documents to Retrieve</param>
        /// <returns>Digital Representaion of the retrieved object</returns>
        /// <remarks>
        /// Before this function is used the RetrieveGateway needs to be set
        /// </remarks>
        public XdsRetrieveResponse CrossGatewayRetrieve(XdsRetrieveRequest Retrieve)
        {
            // Uses the gateway directly and calls the RetrieveDocuments_2007 path instead of the
            // one RetrieveDocumentSet uses.
            return Retrieve.RetrieveDocuments_2007(RetrieveGateway, this);
        }
        
        /// <summary>
        /// Register Document Set
        /// </summary>
        /// <param name="SubmissionSet">SubmissionSet element for submitting</param>
        /// <returns></returns>
        public XdsRegistryResponse RegisterDocumentSet(XdsSubmissionSet SubmissionSet)
        {            
            // The patient ID comes from AssigningAuthority, so the PIX manager setting decides
            // whether it is rooted. The null and true arguments are passed as they stand to
            // ToSubmitObjectsRequest.
            SubmitObjectsRequest req = SubmissionSet.ToSubmitObjectsRequest(AssigningAuthority(this, SubmissionSet.PatientInfo), 
                null, true, this);
            // Sent to the registry, not the repository; the response wrapper also gets this
            // domain.
            return new XdsRegistryResponse(Registry.RegisterDocumentSet(req), this);
        }


        /// <summary>
        /// Registry On Demand Document Entry
        /// </summary>
        /// <param name="SubmissionSet">The XdsSubmissionSet that contains the patient information, documents, and associations to be submitted.</param>
        /// <returns></returns>
        public XdsRegistryResponse RegisterOnDemandDocumentEntry(XdsSubmissionSet SubmissionSet)
        {
            // Every document must be marked on-demand. The first one that is not stops the call
            // before any message is built or sent, and an empty document list passes.
            foreach (XdsDocument current in SubmissionSet.Documents)
            {
                if (!current.IsOnDemand)
                    throw new EntryPointNotFoundException("XdsDocument.IsOnDemand must be set to true for RegisterOnDemandDocumentEntry transaction");
            }

            // After the check, the request is built exactly as in RegisterDocumentSet; only the
            // registry operation differs.
            SubmitObjectsRequest req = SubmissionSet.ToSubmitObjectsRequest(AssigningAuthority(this, SubmissionSet.PatientInfo), 
                null, true, this);
            return new XdsRegistryResponse(Registry.RegisterOnDemandDocumentEntry(req), this);

        }

        /// <summary>
        /// Provide And Register Document Set
        /// </summary>
        /// <param name="SubmissionSet">SubmissionSet containing documents</param>
        /// <returns></returns>
        public XdsRegistryResponse ProvideAndRegisterDocumentSet(XdsSubmissionSet SubmissionSet)
        {
            // Unlike the registry calls, the submission set builds the request with only this
            // domain and no precomputed patient ID. It is sent to the repository client.
            ProvideAndRegisterDocumentSetRequest req = SubmissionSet.ToProvideAndRegisterRequest(this);
            return new XdsRegistryResponse(SubmissionRepository.ProvideAndRegisterDocumentSet(req), this);
        }

        /// <summary>
        /// Update Document Set
        /// </summary>
        /// <param name="SubmissionSet"></param>
        /// <returns></returns>
        public XdsRegistryResponse UpdateDocumentSet(XdsSubmissionSet SubmissionSet)
        {
            // Built the same way as RegisterDocumentSet and sent through the registry's update
            // operation.
            SubmitObjectsRequest req = SubmissionSet.ToSubmitObjectsRequest(AssigningAuthority(this, SubmissionSet.PatientInfo), null, true, this);
            return new XdsRegistryResponse(Registry.UpdateDocumentSet(req), this);
        }

        /// <summary>
        /// Deletes a DocumentSet from the registry.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public XdsRegistryResponse DeleteDocumentSet(XdsDeleteDocumentSetRequest request)
        {
            // Export takes no domain, so patient rooting and domain settings do not affect the
            // remove request.
            RemoveObjectsRequest req = request.Export();
            return new XdsRegistryResponse( Registry.DeleteDocumentSet(req), this );
        }

        /// <summary>
        /// Registry Stored Query.  IHE Stored Query
        /// </summary>
        /// <param name="query">Query Criteria</param>
        /// <returns>Query Response</returns>
        public XdsQueryResponse RegistryStoredQuery(XdsQueryRequest query)
        {
            // The false flag selects the single-patient form; the request object runs the query
            // against this domain.
            return query.ExecuteSourceQuery(this, false);
        }

        /// <summary>
        /// Multi Patient Stored Query. MPQ Stored Query
        /// </summary>
        /// <param name="query">Query criteria</param>
        /// <returns>Query Response</returns>
        public XdsQueryResponse MultiPatientStoredQuery(XdsQueryRequest query)
        {
            // The same path as RegistryStoredQuery with the flag set to true.
            return query.ExecuteSourceQuery(this, true);
        }

        public XdsQueryResponse CrossGatewayQuery(XdsQueryRequest query)
        {
            // Hands patient ID handling and execution to the request object, using this domain's
            // settings.
            return query.ManagePatientIdAndExecuteQuery(this);
        }

        /// <summary>
        /// Off by default; nothing in this class reads it.
        /// </summary>
        private bool _StructureIncomingSubmissionSet = false;
        /// <summary>
        /// Should the Incoming SubmissionSet data be added to the service model's collection
        /// </summary>
        public bool StructureIncomingSubmissionSet
        {
            get { return _StructureIncomingSubmissionSet; }
            set { _StructureIncomingSubmissionSet = value; }
        }

        /// <summary>
        /// The constructor replaces this default with XdsGlobal.TreatErrorsAsExceptions.
        /// </summary>
        private bool _TreatErrorsAsExceptions = false;
        /// <summary>
        /// Set and/or Get Treat Errors As Exceptions
        /// </summary>
        public bool TreatErrorsAsExceptions
        {
            get { return _TreatErrorsAsExceptions; }
            set { _TreatErrorsAsExceptions = value; }
        }

        /// <summary>
        /// The field starts false, but the constructor sets the property to true, so new instances
        /// validate unless the caller turns this off.
        /// </summary>
        private bool _ValidateOnSending = false;
        /// <summary>
        /// Set and/or Get Validate on Send flag
        /// </summary>
        /// <remarks>
        /// Default to True.  IHE recommened that validation data be trapped on the sending side rather
        /// than receiving side (Although logically both should be validated).
        /// </remarks>
        public bool ValidateOnSending
        {
            get { return _ValidateOnSending; }
            set { _ValidateOnSending = value; }
        }

        #region Audit Message Stuffs
        /// <summary>
        /// Returns how many repositories received the message without an exception. A null list or
        /// an empty list returns 0, and a failure for one target is logged and skipped. Example:
        /// with three repositories where the second refuses the connection, the result is 2.
        /// </summary>
        internal int LogAudit(AuditMessage message)
        {
            if (AuditRepositories == null)
                return 0;

            int totalCountOfLogsSent = 0;
            foreach (AuditEndpoint target in AuditRepositories)
            {
                try
                {
                    // The message is serialized again for each target inside the try, so a
                    // serialization error is logged once per repository and never escapes.
                    XmlSerializer ser = new XmlSerializer(typeof(AuditMessage));
                    Utf8StringWriter strWriter = new Utf8StringWriter();
                    ser.Serialize(strWriter, message);
                    string syslogMsg = strWriter.ToString();
                    // Fixed values passed to SyslogMessage.Build for every target.
                    int pri = 10;
                    int msgCode = 5;
                    // The protocol enum is tested as bit flags. Bit value 1 selects UDP, and bit
                    // value 8 adds TLS on the TCP path.
                    int pVers = (int)target.Protocol;
                    bool rcvUdp = ((pVers & 1) > 0);
                    bool sndTls = ((pVers & 8) > 0);
                    // The built bytes are both logged and sent, so the log shows exactly what went
                    // over the wire.
                    byte[] bMsg = SyslogMessage.Build(pri, msgCode, syslogMsg, target.Protocol, AuditSourceAddress);
                    XdsGlobal.Log("====================== Audit Logging ======================");
                    XdsGlobal.Log("Host - " + target.Host);
                    XdsGlobal.Log("Port - " + target.Port.ToString());
                    XdsGlobal.Log("Protocal - " + target.Protocol.ToString());
                    XdsGlobal.Log("Audit Message:");
                    XdsGlobal.Log(bMsg);

                    // UDP wins whenever bit 1 is set, even if bit 8 is also set, so TLS is never
                    // applied to UDP.
                    if (rcvUdp)
                    {
                        // Each send opens and closes its own socket; no connection is reused
                        // between messages or targets.
                        UdpClient client = new UdpClient(target.Host, target.Port);
                        client.Send(bMsg, bMsg.Length);
                        client.Close();
                        totalCountOfLogsSent++;
                    }
                    else
                    {
                        // TCP is used whenever the UDP bit is clear. The stream is replaced by a
                        // TLS stream from the target's security settings only when bit 8 is set.
                        TcpClient tcpClient = new TcpClient(target.Host, target.Port);
                        Stream stream = tcpClient.GetStream();
                        if (sndTls)
                            stream = target.Security.TlsStream(target.Host, stream);
                        stream.Write(bMsg, 0, bMsg.Length);
                        tcpClient.Close();
                        totalCountOfLogsSent++;
                    }
                }
                catch (Exception e)
                {
                    // Only the exception message is logged. The loop then moves on to the next
                    // repository, and this target is not counted.
                    Logger.Write(LogLevel.Errors, "Error during audit logging: " + e.Message);
                }
            }
            // The count lets callers tell whether any repository received the message.
            return totalCountOfLogsSent;
        }
        #endregion
    }
}
