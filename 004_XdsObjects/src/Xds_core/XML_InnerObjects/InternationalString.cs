/*
 * Holds a list of localized strings, written as repeated LocalizedString elements; a plain string
 * converts implicitly into a one-entry list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class InternationalString
    {
        [XmlElement("LocalizedString")]
        public List<LocalizedString> LocalizedStrings = new List<LocalizedString>();

        public InternationalString() {}

        public InternationalString(string name)
        {
            LocalizedStrings.Add(new LocalizedString(name));
        }

        public static implicit operator InternationalString(String val)
        {
            // A null string maps to null rather than to an empty list, so the serializer leaves
            // the element out.
            if (val == null) return null;
            InternationalString strfake = new InternationalString(val);
            return strfake;
        }
    }
}
