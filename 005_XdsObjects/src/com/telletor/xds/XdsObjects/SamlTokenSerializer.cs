using System.IdentityModel.Tokens;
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
                XmlNode node = new XmlDocument { PreserveWhitespace = true }.ReadNode(reader);
                return new Saml2SecurityToken(new Saml2Assertion(this.GetIssuer(node)));
            }
            catch (Exception ex)
            {
                XdsGlobal.Log("Error reading Token - " + ex.Message);
                throw;
            }
        }

        private Saml2NameIdentifier GetIssuer(XmlNode node)
        {
            XmlNode issuer = this.GetSamlElement(node, "Issuer");
            XmlAttribute format = this.GetAttribute(issuer, "Format");
            return new Saml2NameIdentifier(issuer.InnerText, new Uri(format.Value));
        }

        private XmlNode GetSamlElement(XmlNode node, string name)
        {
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
            XmlElement element = node[name, namespaceUri];
            if (element == null)
            {
                throw new MessageSecurityException("XML element " + name + " could not be found");
            }
            return element;
        }
    }
}
