/*
 * Represents the reply to an unsubscribe message, with its root element in the wsn/b-2 namespace
 * for XmlSerializer, and maps it to an XdsUnsubscriptionResponse.
 */
#region

using System.Net.Security;
using System.ServiceModel;
using System.Xml.Serialization;
using XdsObjects.Dsub;

#endregion

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class UnsubscribeResponse
    {
        [XmlNamespaceDeclarations] public XmlSerializerNamespaces xmlns;

        public UnsubscribeResponse()
        {
            // Registers the same wsnt and ihe prefixes as Unsubscribe, so replies and requests are
            // written with matching prefixes.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        #region Private members

        #endregion

        #region Conversion Members

        /// <summary>
        ///     To the unsubscription response.
        /// </summary>
        /// <returns></returns>
        public XdsUnsubscriptionResponse ToXdsUnsubscriptionResponse()
        {
            // The reply holds no data, so each call returns a new, empty response object.
            return new XdsUnsubscriptionResponse();
        }

        #endregion
    }
}
