using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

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
                Logger.Write(LogLevel.Errors, "Audit message without event identification not sent");
                return false;
            }

            return !OnAuditMessageGenerated(message);
        }

        #endregion
    }
}
