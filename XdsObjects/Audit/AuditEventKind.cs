namespace XdsObjects
{
    /// <summary>
    /// The kinds of audit event the domain keeps a message template for
    /// (<see cref="XdsDomain.AuditTemplates"/>, filled by <c>XdsDomain.setAuditCodes</c>).
    /// "Sent" is the record of the side that starts the transaction, "Received" the record of the side that answers it.
    /// </summary>
    internal enum AuditEventKind
    {
        /// <summary>Application Activity (DCM 110100) / Application Start (110120)</summary>
        ApplicationStart,
        /// <summary>Application Activity (DCM 110100) / Application Stop (110121)</summary>
        ApplicationStop,
        /// <summary>Begin Transferring DICOM Instances (DCM 110102)</summary>
        BeginTransferringInstances,
        /// <summary>DICOM Instances Transferred (DCM 110104), read by the sender</summary>
        InstancesSent,
        /// <summary>DICOM Instances Transferred (DCM 110104)</summary>
        InstancesTransferred,
        /// <summary>Security Alert (DCM 110113)</summary>
        SecurityAlert,
        /// <summary>Patient Record (DCM 110110), create</summary>
        PatientRecordCreate,
        /// <summary>Patient Record (DCM 110110), read</summary>
        PatientRecordRead,
        /// <summary>Patient Record (DCM 110110), update</summary>
        PatientRecordUpdate,
        /// <summary>Patient Record (DCM 110110), delete</summary>
        PatientRecordDelete,
        /// <summary>Export (DCM 110106) to media</summary>
        Export,
        /// <summary>Import (DCM 110107) from media</summary>
        Import,
        /// <summary>Security Alert (DCM 110113) / Hardware Configuration (110130)</summary>
        HardwareConfigurationAlert,
        /// <summary>DICOM Query (DCM 110112)</summary>
        Query,
        /// <summary>Registry Stored Query (ITI-18), document consumer</summary>
        RegistryStoredQuerySent,
        /// <summary>Registry Stored Query (ITI-18), document registry</summary>
        RegistryStoredQueryReceived,
        /// <summary>PIX Query (ITI-45)</summary>
        PixQuery,
        /// <summary>Provide and Register Document Set-b (ITI-41), document source</summary>
        ProvideAndRegisterSent,
        /// <summary>Provide and Register Document Set-b (ITI-41), document repository</summary>
        ProvideAndRegisterReceived,
        /// <summary>Register Document Set-b (ITI-42), document repository</summary>
        RegisterSent,
        /// <summary>Register Document Set-b (ITI-42), document registry</summary>
        RegisterReceived,
        /// <summary>Update Document Set (ITI-57), document source</summary>
        UpdateDocumentSetSent,
        /// <summary>Update Document Set (ITI-57), document registry</summary>
        UpdateDocumentSetReceived,
        /// <summary>Retrieve Document Set (ITI-43), document consumer (Import)</summary>
        RetrieveReceived,
        /// <summary>Retrieve Document Set (ITI-43), document repository (Export)</summary>
        RetrieveSent,
        /// <summary>User Authentication (DCM 110114) / Login (110122)</summary>
        Login,
        /// <summary>User Authentication (DCM 110114) / Logout (110123)</summary>
        Logout
    }
}
