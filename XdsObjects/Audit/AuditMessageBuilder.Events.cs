using System.Collections.Generic;
using XdsObjects;
using XdsObjects.XML_InnerObjects;
using XdsObjects.XML_InnerObjects.Enums;

partial class AuditMessageBuilder
{
    /// <summary>
    /// Alert description (Security Alert)
    /// </summary>
    private string alertDescription;

    /// <summary>
    /// Serialized registry response of a query
    /// </summary>
    private string queryResponse;

    /// <summary>
    /// Alert description, added to the alert subject of a Security Alert
    /// </summary>
    public string AlertDescription
    {
        get { return alertDescription; }
        set { alertDescription = value; }
    }

    /// <summary>
    /// Serialized registry response of a query, added to the query object
    /// </summary>
    public string QueryResponse
    {
        get { return queryResponse; }
        set { queryResponse = value; }
    }

    /// <summary>
    /// Builds the message of one kind of event from the domain's template for it and sends it
    /// to the domain's audit repositories.
    /// </summary>
    /// <param name="kind">Kind of event</param>
    /// <returns>Number of audit repositories the message was sent to</returns>
    internal int LogEvent(AuditEventKind kind)
    {
        LogKind = kind;
        auditMessage.EventIdentification.EventOutcomeIndicator = EventOutcome;

        foreach (AuditTask task in domain.AuditTemplates[LogKind].Tasks)
            task.Apply(this);

        // RFC 3881 requires the audit source in every message; some templates leave it out
        if (auditMessage.AuditSourceIdentification == null)
            new AuditSourceTask().Apply(this);

        if (!string.IsNullOrEmpty(AlertDescription))
            AddDetail(ParticipantObjectTypeCodeRole.Security_Resource, "Alert Description", AlertDescription);

        if (!string.IsNullOrEmpty(QueryResponse))
            AddDetail(ParticipantObjectTypeCodeRole.Query, "QueryResponse", QueryResponse);

        return domain.ValidateAuditRecord(auditMessage) ? domain.LogAudit(auditMessage) : 0;
    }

    /// <summary>
    /// Adds a detail to the participant objects of one role
    /// </summary>
    private void AddDetail(ParticipantObjectTypeCodeRole role, string type, string value)
    {
        foreach (ParticipantObjectIdentification identification in auditMessage.ParticipantObjectIdentification)
        {
            if (identification.ParticipantObjectTypeCodeRole != role)
                continue;
            if (identification.ParticipantObjectDetail == null)
                identification.ParticipantObjectDetail = new List<TypeValuePair>();
            identification.ParticipantObjectDetail.Add(new TypeValuePair(type, value));
        }
    }
}
