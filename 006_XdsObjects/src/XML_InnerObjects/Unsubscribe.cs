/*
 * Represents the body of an unsubscribe message, with its root element in the wsn/b-2 namespace
 * for XmlSerializer, and converts it into an XdsUnsubscriptionRequest that carries the same
 * subscription identifier; the constructor fills the namespace prefixes.
 */
#region

using System;
using System.ServiceModel;
using System.Xml.Serialization;
using XdsObjects.Dsub;

#endregion

namespace XdsObjects.XML_InnerObjects
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    public class Unsubscribe
    {
        /// <summary>
        /// XmlSerializer reads this field through XmlNamespaceDeclarations, so the prefixes added
        /// in the constructor are written on the root element.
        /// </summary>
        [XmlNamespaceDeclarations] public XmlSerializerNamespaces xmlns;

        public Unsubscribe()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            xmlns.Add("ihe", "urn:ihe:iti:dsub:2009");
        }

        #region Private members

        #endregion

        #region External Properties

        /// <summary>
        ///     Gets or sets the identifier of the subscription to cancel.
        /// </summary>
        internal Uri SubscriptionId { get; set; }

        #endregion

        #region Conversion Methods

        /// <summary>
        ///     To the unsubscription request.
        /// </summary>
        /// <returns></returns>
        internal XdsUnsubscriptionRequest ToUnsubscriptionRequest()
        {
            // The Uri reference is copied as is, so a null SubscriptionId gives a request with a
            // null identifier.
            return new XdsUnsubscriptionRequest
                   {
                       SubscriptionId = SubscriptionId
                   };
        }

        #endregion
    }
}
