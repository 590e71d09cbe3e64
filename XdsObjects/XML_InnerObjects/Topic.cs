/*
 * Topic expression whose Dialect attribute defaults to the WS-Topics simple dialect and whose Type
 * becomes the element text.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class Topic
    {
        [XmlAttribute]
        public string Dialect = "http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple";
        [XmlText]
        public string Type;

        public Topic()
        {
            
        }
    }
}
