/*
 * Models the root AuditMessage XML document. It holds one source, one event and repeated
 * participant and object elements that are written in field order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
    [XmlRoot("AuditMessage")]
    public class AuditMessage {
        
        /// <summary>
        /// This has no initializer, so it stays null until set, and the element is then omitted.
        /// </summary>
        [XmlElement("AuditSourceIdentification")]
        public AuditSourceIdentification AuditSourceIdentification;
        
        [XmlElement("EventIdentification")]
        public EventIdentification EventIdentification = new EventIdentification();
        
        [XmlElement("ActiveParticipant")]
        public List<ActiveParticipant> ActiveParticipants = new List<ActiveParticipant>();
        
        [XmlElement("ParticipantObjectIdentification")]
        public List<ParticipantObjectIdentification> ParticipantObjectIdentification = new List<ParticipantObjectIdentification>();
    }
}
