/*
 * Represents one text value with an optional language and charset, all written as XML attributes;
 * each constructor that sets a language sends it through SetLanguage.
 */
using System;
using System.Xml.Serialization;
using XdsObjects;

namespace XdsObjects.XML_InnerObjects
{
    public class LocalizedString
    {
        [XmlAttribute]
        public string value;
        [XmlAttribute("xml:lang")]
        public string lang;
        [XmlAttribute]
        public string charset;

        public LocalizedString() {}
        public LocalizedString(string Value)
        {
            value = Value;
            // Text given without a language takes XdsGlobal.DefaultLanguage, and the implicit
            // conversion below uses this path too.
            SetLanguage(XdsGlobal.DefaultLanguage);
        }
        public LocalizedString(string Language, string Value)
        {
            SetLanguage(Language);
            value = Value;
        }

        public static implicit operator LocalizedString(String val)
        {
            LocalizedString fakeloc = new LocalizedString(val);
            return fakeloc;
        }

        /// <summary>
        /// A null or empty language becomes null, so the serializer omits xml:lang instead of
        /// writing an empty attribute.
        /// </summary>
        private void SetLanguage(string lang)
        {
            if (string.IsNullOrEmpty(lang))
                this.lang = null;
            else
                this.lang = lang;
        }
    } 
}
