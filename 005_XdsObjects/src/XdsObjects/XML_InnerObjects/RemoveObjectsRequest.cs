/*
 * Models an ebXML RemoveObjectsRequest and turns it into an XdsDeleteDocumentSetRequest by
 * collecting the id of each ObjectRef in list order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class RemoveObjectsRequest
    {
        public XmlSerializerNamespaces xmlns;
        /// <summary>
        /// XmlArrayItem makes the list serialize as an ObjectRefList wrapper element with ObjectRef
        /// children in the rim namespace.
        /// </summary>
        [XmlArrayItem("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<ObjectRef> ObjectRefList = new List<ObjectRef>();

        public RemoveObjectsRequest()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("lcm", "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");
        }

        /// <summary>
        /// An empty ObjectRefList yields a request built from an empty list.
        /// </summary>
        internal XdsDeleteDocumentSetRequest ToXdsRequest()
        {
            List<string> documentsUniqueId = new List<string>();
            foreach (var item in this.ObjectRefList)
            {
                documentsUniqueId.Add(item.id);
            }
            return new XdsDeleteDocumentSetRequest(documentsUniqueId);
        }

        public class ObjectRefsList
        {
            public List<ObjectRef> ObjectRefs = new List<ObjectRef>();
        }
    }
}
