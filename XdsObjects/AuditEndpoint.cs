using System;
using XdsObjects.Enums;
using ValreTix.Security;

namespace XdsObjects
{
    /// <summary>
    /// This class represents a connection to a server capable of processing ATNA audit messages. 
    /// </summary>
    [Serializable]
    public class AuditEndpoint
    {
        /// <summary>
        /// Host and SystemName start as null, Port as 0 and Protocol as its default enum value, so
        /// they must be set before use.
        /// </summary>
        public AuditEndpoint() { }

        AuditProtocol m_Protocol;
        string m_Host;
        int m_Port;
        string systemName;

        /// <summary>
        /// This value is sent along with every sent audit message and is intended to be a unique identifier for this system (e.g. Hostname:Port).
        /// </summary>
        public string SystemName
        {
            get
            {
                return systemName;
            }
            set
            {
                systemName = value;
            }
        }

        /// <summary>
        /// Security is null unless it is assigned.
        /// </summary>
        ITlsClientSecurity security;

        /// <summary>
        /// Represents the security information to connect to this end point.
        /// </summary>
        public ITlsClientSecurity Security
        {
            get
            {
                return security;
            }
            set
            {
                security = value;
            }
        }
        /// <summary>
        /// The protocol to use to send the audits.
        /// </summary>
        public AuditProtocol Protocol
        {
            get
            {
                return m_Protocol;
            }
            set
            {
                m_Protocol = value;
            }
        }
        /// <summary>
        /// The IP address of the Audit Repository.
        /// </summary>
        public string Host
        {
            get
            {
                return m_Host;
            }
            set
            {
                // Leading and trailing whitespace is removed before storing. Assigning null throws
                // NullReferenceException.
                m_Host = value.Trim();
            }
        }
        /// <summary>
        /// The port (UDP or TCP) to connect to the Audit Repository.
        /// </summary>
        public int Port
        {
            get
            {
                return m_Port;
            }
            set
            {
                m_Port = value;
            }
        }
        #region Functions
        /// <summary>
        /// Only for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null when SystemName has not been set.
            return SystemName;
        }
        #endregion
    }
}
