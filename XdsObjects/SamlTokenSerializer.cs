/*
 * Reads a SAML token from WS-Security XML and keeps only its issuer. ReadTokenCore loads the
 * reader's current node into a DOM node and finds its Issuer child in the SAML 2.0 assertion
 * namespace. It then reads that child's Format attribute and builds a Saml2SecurityToken whose
 * assertion holds just a name identifier: the issuer text, with Format as its URI. A missing
 * element or attribute throws MessageSecurityException. Any failure is logged through
 * XdsGlobal.Log and rethrown unchanged.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security;
using System.Xml;

namespace XdsObjects
{
    internal class SamlTokenSerializer : WSSecurityTokenSerializer
    {
        protected override SecurityToken ReadTokenCore(XmlReader reader, SecurityTokenResolver tokenResolver)
        {
            try
            {
                // ReadNode consumes the current element and its subtree from the reader.
                // PreserveWhitespace keeps whitespace text nodes as they appear in the message.
                XmlNode node = new XmlDocument { PreserveWhitespace = true }.ReadNode(reader);
                XmlNode issuer = this.GetSamlElement(node, "Issuer");
                XmlAttribute format = this.GetAttribute(issuer, "Format");
                // new Uri throws UriFormatException when Format is not an absolute URI; that
                // exception is also logged and rethrown.
                return this.CreateToken(issuer.InnerText, new Uri(format.Value));
            }
            catch (Exception ex)
            {
                XdsGlobal.Log("Error reading Token - " + ex.Message);
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }

        // apart from ReadTokenCore: Mono's System.IdentityModel has no Saml2 types, and a method naming them fails as a whole
        private SecurityToken CreateToken(string issuer, Uri format)
        {
            return new Saml2SecurityToken(new Saml2Assertion(new Saml2NameIdentifier(issuer, format)));
        }

        private XmlNode GetSamlElement(XmlNode node, string name)
        {
            // Issuer must be a direct child of the token element and in this exact namespace, or
            // GetElement throws.
            return this.GetElement(node, name, "urn:oasis:names:tc:SAML:2.0:assertion");
        }

        private XmlAttribute GetAttribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                throw new MessageSecurityException(string.Format("Missing attribute {0} on element {1}", name, node.Name));
            }
            return attribute;
        }

        public XmlNode GetElement(XmlNode node, string name, string namespaceUri)
        {
            // The two-argument indexer searches only immediate child elements by local name and
            // namespace, and returns the first match.
            XmlElement element = node[name, namespaceUri];
            if (element == null)
            {
                throw new MessageSecurityException("XML element " + name + " could not be found");
            }
            return element;
        }
    }
}
