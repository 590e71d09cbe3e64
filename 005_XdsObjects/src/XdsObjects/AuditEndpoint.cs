using System;
using XdsObjects.Enums;
using ValreTix.Security;

namespace XdsObjects
{

    /// <summary>
    /// Defines a remote endpoint where we have to send audit messages to.
    /// Only TCP and TLS protocols are supported.
    /// </summary>
    [Serializable]
    public class AuditEndpoint
    {
        //-------------------------------------------------------------------------------------------------
        // Members
        private AuditProtocol m_Protocol;
        private String m_Host;
        private Int32 m_Port;
        private String m_SystemName;
        private ITlsClientSecurity m_Security;
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Constructor.
        /// </summary>
        public AuditEndpoint()
        {
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// The name of audit sink.
        /// </summary>
        public String SystemName
        {
            get { return m_SystemName; }
            set { m_SystemName = value; }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Security Object for secure connections.
        /// </summary>
        public ITlsClientSecurity Security
        {
            get { return m_Security as ITlsClientSecurity; }
            set { m_Security = value; }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// The protocol to be used when sending the audits to the host.
        /// </summary>
        public AuditProtocol Protocol
        {
            get { return m_Protocol; }
            set { m_Protocol = value; }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// The host where the audit messages are sent.
        /// </summary>
        public String Host
        {
            get { return m_Host; }
            set { m_Host = value.Trim(); }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// The port where the host is waiting the host.
        /// </summary>
        public Int32 Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// String representation of this object.
        /// </summary>
        /// <returns>Th friendly name.</returns>
        public override String ToString()
        {
            return SystemName;
        }
    }

}
