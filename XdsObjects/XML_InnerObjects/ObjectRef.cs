namespace XdsObjects.XML_InnerObjects
{
    /// <summary>
    /// Objet permettant le lien à un document déjà existant. Attribut obligatoire: id. Encapsule les éléments ObjectRef du document ITI-41
    /// </summary>
    public class ObjectRef : Identifiable
    {
        [System.Xml.Serialization.XmlAttribute()]
        public bool createReplica;

        /// <summary>
        /// XmlSerializer writes createReplica only when this flag is true; both default to false,
        /// so the attribute is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool createReplicaSpecified;

        public ObjectRef(string id)
            : base(id)
        {

        }

        public ObjectRef()
        {

        }
    }
}
