using System;

namespace XdsObjects
{
	/// <summary>
	/// Class used to hold information about RAD-4 and RAD-15 destinations
	/// for auditing
	/// </summary>
	[Serializable()]
	public class AuditEndpoint
	{
		private Enums.AuditProtocol	m_Protocol;
		private string	m_Host;
		private int	m_Port;
		private ValreTix.Security.ITlsClientSecurity		m_Security;
		private string					m_SystemName;
		public		string				SystemName
		{
			get
			{
				return this.m_SystemName;
			}
			set
			{
				this.m_SystemName = value;
			}
		}

		public		ValreTix.Security.ITlsClientSecurity				Security
		{
			get
			{
				return this.m_Security;
			}
			set
			{
				this.m_Security = value;
			}
		}
		/// <summary>
		/// The protocol that should be used for auditing
		/// </summary>
		public Enums.AuditProtocol Protocol
		{
			get 
			{
				return this.m_Protocol;
			}
			set
			{
				this.m_Protocol = value;
			}
		}
		/// <summary>
		/// The host name that "hosts" the audit destination.
		/// </summary>
		public string Host
		{
			get 
			{
				return this.m_Host;
			}
			set
			{
				this.m_Host = value.Trim ();
			}
		}
		/// <summary>
		/// The host port
		/// </summary>
		public int Port
		{
			get 
			{
				return this.m_Port;
			}
			set
			{
				this.m_Port = value;
			}

		}
		public override string ToString()
		{
			return SystemName;
		}
	}
}
