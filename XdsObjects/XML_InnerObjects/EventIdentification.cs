/*
 * Describes the audited event as XML: action, time and outcome as attributes, and the event ID and
 * type codes as child elements.
 */
using System;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
    public class EventIdentification {
        
        [XmlAttribute("EventActionCode")]
        public XdsObjects.XML_InnerObjects.Enums.EventActionCode EventActionCode;
        
        [XmlAttribute("EventDateTime")]
        public DateTime EventDateTime;
        
        [XmlAttribute("EventOutcomeIndicator")]
        public XdsObjects.Enums.EventOutcomeIndicator EventOutcomeIndicator;
        
        /// <summary>
        /// Both coded values start null and are omitted from the output until assigned.
        /// </summary>
        [XmlElement("EventID")]
        public CodedValueString EventID;
        
        [XmlElement("EventTypeCode")]
        public CodedValueString EventTypeCode;
    }
}
