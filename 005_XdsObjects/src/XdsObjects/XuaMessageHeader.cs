/*
 * Adds a WS-Security header to outgoing WCF messages by writing a wsse:Security element whose
 * inner XML comes from a caller-supplied delegate at write time.
 */
using System;
using System.ServiceModel.Channels;
using System.Xml;

namespace XdsObjects
{
    public class XuaMessageHeader : MessageHeader
    {
        private Func<string> _Security;
        public XuaMessageHeader(Func<string> Security)
        {
            _Security = Security;
        }

        public override string Name
        {
            get 
            {
                return "Security";
            }
        }

        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // The delegate runs each time the header is written, and WriteRaw inserts its string
            // unescaped, so it must be XML markup.
            writer.WriteRaw(_Security());
        }

        protected override void OnWriteStartHeader(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // Writes the element with the wsse prefix, using the Name and Namespace properties.
            writer.WriteStartElement("wsse", Name, Namespace);
        }

        public override string Namespace
        {
            get
            {
                return "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
            }
        }
    }
}
