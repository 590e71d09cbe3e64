/*
 * An Identifiable reference that adds the createReplica attribute. XmlSerializer writes
 * createReplica only when createReplicaSpecified is true, and it never writes the flag itself.
 */
using System.Xml.Serialization;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class ObjectRef : Identifiable
    {
        [XmlAttribute()]
        public bool createReplica;
        [XmlIgnore]
        public bool createReplicaSpecified;

        public ObjectRef(string id) : base(id)
        {
        }
        public ObjectRef() : base()
        {
        }
    }
}
