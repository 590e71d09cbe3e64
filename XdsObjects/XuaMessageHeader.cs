using System;
using System.ServiceModel.Channels;
using System.Xml;

namespace XdsObjects
{
    /// <summary>
    /// Represents a XUA MessageHeader
    /// </summary>
    public class XuaMessageHeader : MessageHeader
    {
        #region Internals
        private Func<string> _security;
        #endregion

        #region ctor
        /// <summary>
        /// Create a Message header
        /// </summary>
        /// <param name="Security">Method to invoke to get the XML data</param>
        public XuaMessageHeader(Func<string> Security)
        {
            // Stored, not invoked here, so a null delegate fails only when the header is written.
            _security = Security;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Name of the security header
        /// </summary>
        public override string Name
        {
            get
            {
                return "Security";
            }
        }

        /// <summary>
        /// Write the xml body of the header
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="messageVersion">Version of the message</param>
        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // WriteRaw inserts the text unescaped, so Security must return well-formed XML. It
            // runs each time the header is written.
            writer.WriteRaw(_security());
        }

        /// <summary>
        /// Write the start element of the security element
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="messageVersion"></param>
        protected override void OnWriteStartHeader(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // Forces the "wsse" prefix on the element named by Name in Namespace.
            writer.WriteStartElement("wsse", Name, Namespace);
        }

        /// <summary>
        /// Namespace of the security element
        /// </summary>
        public override string Namespace
        {
            get
            {
                return "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
            }
        }
        #endregion
    }
}
