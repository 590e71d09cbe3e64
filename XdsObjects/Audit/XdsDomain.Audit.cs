using System.Collections.Generic;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using XdsObjects.XML_InnerObjects.Enums;
using EventActionCode = XdsObjects.XML_InnerObjects.Enums.EventActionCode;
using ParticipantObjectIDTypeCode = XdsObjects.XML_InnerObjects.Enums.ParticipantObjectIDTypeCode;
using Maker = XdsObjects.AuditMessageMaker;
using UserIDSource = XdsObjects.AuditMessageMaker.UserParticipantPart.UserIDSource;

namespace XdsObjects
{
    public partial class XdsDomain
    {
        #region Audit Message Stuffs

        /// <summary>
        /// Checks an audit message before it is sent to the audit repositories (<see cref="LogAudit"/>).
        /// The message must name its event. The host sees every message first through
        /// <see cref="AuditMessageGenerated"/>: a handler that returns true has dealt with the message itself,
        /// and the message is then not sent.
        /// </summary>
        /// <param name="message">RFC 3881 / DICOM audit message</param>
        /// <returns>True if the message is to be sent</returns>
        internal bool ValidateAuditRecord(XML_InnerObjects.AuditMessage message)
        {
            if (message == null || message.EventIdentification == null || message.EventIdentification.EventID == null)
            {
                global::Logger.Log(LogLevel.Errors, "Audit message without event identification not sent");
                return false;
            }

            return !OnAuditMessageGenerated(message);
        }

        private Dictionary<AuditLoggingOptions, Maker.AuditDefinition> _ActorDefinitions;
        private AuditSchemaType _ActorDefinitionsSchema;

        /// <summary>
        /// The parts of the audit message of each kind of event, for <see cref="AuditMessageMaker"/>.
        /// Null until <see cref="Actors"/> has built them for the current <see cref="AuditSchema"/>.
        /// </summary>
        internal Dictionary<AuditLoggingOptions, Maker.AuditDefinition> ActorDefinitions
        {
            get { return (_ActorDefinitions != null && _ActorDefinitionsSchema == AuditSchema) ? _ActorDefinitions : null; }
        }

        /// <summary>
        /// Builds <see cref="ActorDefinitions"/>: the DICOM (PS3.15 A.5) / IHE ITI audit message of each
        /// kind of event, coded for the current <see cref="AuditSchema"/>.
        /// </summary>
        internal void Actors()
        {
            AuditSchemaType schema = AuditSchema;
            Dictionary<AuditLoggingOptions, Maker.AuditDefinition> definitions = new Dictionary<AuditLoggingOptions, Maker.AuditDefinition>();

            CodedValueString application = new CodedValueString("DCM", "Application", "110150", schema);
            CodedValueString registryStoredQuery = new CodedValueString("IHE Transactions", "Registry Stored Query", "ITI-18", schema);
            CodedValueString retrieveDocumentSet = new CodedValueString("IHE Transactions", "Retrieve Document Set", "ITI-43", schema);

            definitions.Add(AuditLoggingOptions.ApplicationStart, Definition(
                new Maker.EventIdentificationPart(Dcm("Application Activity", "110100", schema), EventActionCode.E, Dcm("Application Start", "110120", schema)),
                new Maker.UserParticipantPart(UserIDSource.ProcessSPN, false, application),
                new Maker.UserParticipantPart(UserIDSource.EnvironmentUser, true, Dcm("Application Launcher", "110151", schema)),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.ApplicationStop, Definition(
                new Maker.EventIdentificationPart(Dcm("Application Activity", "110100", schema), EventActionCode.E, Dcm("Application Stop", "110121", schema)),
                new Maker.UserParticipantPart(UserIDSource.ProcessSPN, false, application),
                new Maker.UserParticipantPart(UserIDSource.EnvironmentUser, true, Dcm("Application Launcher", "110151", schema)),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.UserLogin, Definition(
                new Maker.EventIdentificationPart(Dcm("User Authentication", "110114", schema), EventActionCode.E, Dcm("Login", "110122", schema)),
                new Maker.UserParticipantPart(UserIDSource.ProcessSPN, true, application),
                new Maker.LocalUserPart(),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.UserLogout, Definition(
                new Maker.EventIdentificationPart(Dcm("User Authentication", "110114", schema), EventActionCode.E, Dcm("Logout", "110123", schema)),
                new Maker.UserParticipantPart(UserIDSource.ProcessSPN, true, application),
                new Maker.LocalUserPart(),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.SecurityAlert, Definition(
                new Maker.EventIdentificationPart(Dcm("Security Alert", "110113", schema), EventActionCode.E, null),
                new Maker.LocalUserPart(),
                new Maker.NodeAuthenticationPart(),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.NodeAuthentication, Definition(
                new Maker.EventIdentificationPart(Dcm("Security Alert", "110113", schema), EventActionCode.E, Dcm("Node Authentication", "110126", schema)),
                new Maker.NodeAuthenticationPart(),
                new Maker.AuditSourcePart()));

            definitions.Add(AuditLoggingOptions.StudyDeleted, Definition(
                new Maker.EventIdentificationPart(Dcm("DICOM Study Deleted", "110105", schema), EventActionCode.D, null),
                new Maker.LocalUserPart(),
                new Maker.AuditSourcePart(),
                new Maker.StudyUIDsPart(),
                new Maker.PatientPart()));

            definitions.Add(AuditLoggingOptions.BeginStoring, Definition(
                new Maker.EventIdentificationPart(Dcm("Begin Transferring DICOM Instances", "110102", schema), EventActionCode.E, null),
                new Maker.AuditSourcePart(),
                new Maker.SourceSystemPart(),
                new Maker.DestinationSystemPart(),
                new Maker.StudiesPart(),
                new Maker.PatientPart()));

            definitions.Add(AuditLoggingOptions.InstancesTransferred, Definition(
                new Maker.EventIdentificationPart(Dcm("DICOM Instances Transferred", "110104", schema), EventActionCode.E, null),
                new Maker.AuditSourcePart(),
                new Maker.SourceSystemPart(),
                new Maker.DestinationSystemPart(),
                new Maker.StudiesPart(),
                new Maker.PatientPart()));

            definitions.Add(AuditLoggingOptions.InstanceAvailable, Definition(
                new Maker.EventIdentificationPart(Dcm("DICOM Instances Accessed", "110103", schema), EventActionCode.R, null),
                new Maker.LocalUserPart(),
                new Maker.AuditSourcePart(),
                new Maker.StudiesPart(),
                new Maker.PatientPart()));

            definitions.Add(AuditLoggingOptions.AuditLogUsed, Definition(
                new Maker.EventIdentificationPart(Dcm("Audit Log Used", "110101", schema), EventActionCode.R, null),
                new Maker.LocalUserPart(),
                new Maker.AuditSourcePart()));

            foreach (bool requestor in new bool[] { true, false })
            {
                definitions.Add(requestor ? AuditLoggingOptions.Import_Requestor : AuditLoggingOptions.Import_Responder, Definition(requestor,
                    new Maker.EventIdentificationPart(Dcm("Import", "110107", schema), EventActionCode.C, null),
                    new Maker.AuditSourcePart(),
                    new Maker.DestinationSystemPart(),
                    new Maker.SourceSystemPart(),
                    new Maker.SourceMediaPart(requestor),
                    new Maker.StudyUIDsPart(),
                    new Maker.PatientPart()));

                definitions.Add(requestor ? AuditLoggingOptions.Export_Requestor : AuditLoggingOptions.Export_Responder, Definition(requestor,
                    new Maker.EventIdentificationPart(Dcm("Export", "110106", schema), EventActionCode.R, null),
                    new Maker.UserParticipantPart(UserIDSource.ProcessSPN, requestor, Dcm("Source Role ID", "110153", schema)),
                    new Maker.AuditSourcePart(),
                    new Maker.SourceSystemPart(),
                    new Maker.DestinationMediaPart(false),
                    new Maker.StudyUIDsPart(),
                    new Maker.PatientPart()));

                definitions.Add(requestor ? AuditLoggingOptions.Query_Requestor : AuditLoggingOptions.Query_Responder, Definition(requestor,
                    new Maker.EventIdentificationPart(Dcm("Query", "110112", schema), EventActionCode.E, registryStoredQuery),
                    new Maker.SourceSystemPart(),
                    new Maker.DestinationSystemPart(),
                    new Maker.AuditSourcePart(),
                    new Maker.PatientPart(),
                    new Maker.QueryPart(new CodedValueParticipantObjectIDType("IHE Transactions", "Registry Stored Query", ParticipantObjectIDTypeCode.ITI_18, schema))));

                // The requestor of a retrieve imports the documents, the responder exports them
                definitions.Add(requestor ? AuditLoggingOptions.Retrieve_Requestor : AuditLoggingOptions.Retrieve_Responder, Definition(requestor,
                    requestor
                        ? new Maker.EventIdentificationPart(Dcm("Import", "110107", schema), EventActionCode.C, retrieveDocumentSet)
                        : new Maker.EventIdentificationPart(Dcm("Export", "110106", schema), EventActionCode.R, retrieveDocumentSet),
                    new Maker.SourceSystemPart(),
                    new Maker.DestinationSystemPart(),
                    new Maker.AuditSourcePart(),
                    new Maker.PatientPart(),
                    new Maker.DocumentsPart()));

                definitions.Add(requestor ? AuditLoggingOptions.PatientRecord_Requestor : AuditLoggingOptions.PatientRecord_Responder, Definition(requestor,
                    new Maker.EventIdentificationPart(Dcm("Patient Record", "110110", schema), EventActionCode.U, null),
                    new Maker.SourceSystemPart(),
                    new Maker.DestinationSystemPart(),
                    new Maker.AuditSourcePart(),
                    new Maker.PatientPart()));
            }

            _ActorDefinitions = definitions;
            _ActorDefinitionsSchema = schema;
        }

        private static CodedValueString Dcm(string displayName, string code, AuditSchemaType schema)
        {
            return new CodedValueString("DCM", displayName, code, schema);
        }

        private static Maker.AuditDefinition Definition(params Maker.AuditPart[] parts)
        {
            return new Maker.AuditDefinition(parts);
        }

        /// <summary>
        /// Definition of a transaction seen from one side: the requestor's record names the local user
        /// as the human requestor as well.
        /// </summary>
        private static Maker.AuditDefinition Definition(bool requestor, params Maker.AuditPart[] parts)
        {
            List<Maker.AuditPart> all = new List<Maker.AuditPart>(parts);
            if (requestor)
                all.Add(new Maker.LocalUserPart());
            return new Maker.AuditDefinition(all);
        }

        #endregion
    }
}
