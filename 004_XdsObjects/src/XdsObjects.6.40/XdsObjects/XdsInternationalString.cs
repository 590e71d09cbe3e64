using System;
using System.Collections.Generic;
using System.Text;
using XdsObjects.XML;
using XdsObjects.XML_InnerObjects;
using System.Linq;
using System.Text.RegularExpressions;

namespace XdsObjects
{
    /// <summary>
    /// This class is the internal representation of the multi language text fields in Xds. They are just used for the publish src dataset but can also be used for the other functionalities if you need to add addtional language.
    /// 
    /// Example:
    /// 
    /// XdsDataset SourceDataset = ...
    /// 
    /// SourceDataset.Publish.Title.AddAdditionalLanguage("de","Mammographie");
    /// </summary>
    public class XdsInternationalString
    {
        /// <summary>
        /// Keys are language codes, with one value per language. Enumeration order sets the
        /// fallback in the string conversion and the order used by Equals and GetHashCode.
        /// </summary>
        Dictionary<string, string> LocalizedStrings = new Dictionary<string, string>();
        
        /// <summary>
        /// This ctor is internal and intended for the object to lazy load.
        /// </summary>
        [Obsolete("This is only intended for internal use")]
        public XdsInternationalString() { }
        /// <summary>
        /// This is the normal ctor for an internatinal string.
        /// 
        /// Example
        /// 
        /// XdsDataset SourceDataset = ...
        /// SourceDataset.Publish.Title = new XdsInternationalString("Mammo")
        /// 
        /// Which is usually shortened to:
        /// 
        /// SourceDataset.Publish.Title = "Mammo";
        /// </summary>
        /// <param name="s"></param>
        public XdsInternationalString(string s)
        {
            // The given text, which may be null, is stored under XdsGlobal.DefaultLanguage.
            LocalizedStrings.Add(XdsGlobal.DefaultLanguage, s);
        }
        internal XdsInternationalString(InternationalString i)
        {
            if (i != null && i.LocalizedStrings != null)
                foreach (LocalizedString l in i.LocalizedStrings)
                {
                    // Entries without a language are filed under the default language.
                    string lang = l.lang ?? XdsGlobal.DefaultLanguage;
                    // Repeated languages are joined with a space, so "Mammo" and "Left" in "de"
                    // become "Mammo Left".
                    if (LocalizedStrings.ContainsKey(lang))
                        LocalizedStrings[lang] = LocalizedStrings[lang] + " " + l.value;
                    else
                        LocalizedStrings.Add(lang, l.value);
                }
        }
        public static implicit operator XdsInternationalString(string String)
        {
            return new XdsInternationalString(String);
        }
        /// <summary>
        /// A null instance or an empty dictionary converts to null.
        /// </summary>
        public static implicit operator string(XdsInternationalString InternationalString)
        {
            if (InternationalString == null) return null; //if no value return null
            if (InternationalString.LocalizedStrings.ContainsKey("")) return InternationalString.LocalizedStrings[""]; //if strings without language are defined use these
            if (InternationalString.LocalizedStrings.ContainsKey(XdsGlobal.DefaultLanguage)) return InternationalString.LocalizedStrings[XdsGlobal.DefaultLanguage]; //if strings with default language are defined use these
            if (InternationalString.LocalizedStrings.Count > 0) return InternationalString.LocalizedStrings.Values.ToArray()[0]; //else if one is defined use these

            return null;
        }

        /// <summary>
        /// The text alternates language and value lines, for example "en", "Mammo", "de",
        /// "Mammographie", each followed by Environment.NewLine.
        /// </summary>
        public string AllValues
        {
            get
            {
                var sb = new StringBuilder();

                foreach (var item in LocalizedStrings)
                {
                    sb.AppendLine(item.Key);
                    sb.AppendLine(item.Value);
                }

                return sb.ToString();
            }
            set
            {
                // Splitting accepts CRLF, CR or LF. Keys and values must be single-line for the
                // pairs to line up again.
                var entries = Regex.Split(value, "\r\n|\r|\n");
                // The trailing newline from the getter leaves a last empty entry, which is
                // skipped, as is any unpaired last line. Existing languages not named in the text
                // are kept.
                for (int i = 0; i < entries.Length - 1; i += 2)
                    LocalizedStrings[entries[i]] = entries[i + 1];
            }
        }

        /// <summary>
        /// This function returns the default value, so it is a redirect to the implicit operator (string)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This goes through the implicit string conversion, so an empty instance returns null.
            return this;
        }
        /// <summary>
        /// This function compares all available entries.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var other = (XdsInternationalString)obj;
            if (other == null) return false;
            if (LocalizedStrings.Count != other.LocalizedStrings.Count)
                return false;
            else
            {
                /* Check all keys */
                for (int i = 0; i < LocalizedStrings.Count; i++)
                    if (LocalizedStrings.Keys.ToArray()[i] != other.LocalizedStrings.Keys.ToArray()[i]) return false;
                /* Check all text values */
                for (int i = 0; i < LocalizedStrings.Count; i++)
                    if (LocalizedStrings.Values.ToArray()[i] != other.LocalizedStrings.Values.ToArray()[i]) return false;
                return true;
            }
        }
        /// <summary>
        /// The hash joins key and value text in enumeration order, the same order Equals compares
        /// in.
        /// </summary>
        public override int GetHashCode()
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> item in LocalizedStrings)
            {
                sb.Append(item.Key + item.Value);
            }

            return sb.ToString().GetHashCode();
        }
        /// <summary>
        /// This function can be used to add additional language to the string.
        /// </summary>
        /// <param name="Language">The ISO language code. Example: DE, EN, ...</param>
        /// <param name="Value">A string in that language.</param>
        public void AddAdditionalLanguage(string Language, string Value)
        {
            // This overwrites any value already set for that language. A null Language throws
            // ArgumentNullException.
            LocalizedStrings[Language] = Value;
        }
        internal InternationalString ToStruct()
        {
            // An instance with no entries maps to null, not to an empty InternationalString.
            if (LocalizedStrings.Count == 0)
                return null;

            InternationalString res = new InternationalString();
            foreach (var kvp in LocalizedStrings)
            {
                LocalizedString loc = new LocalizedString(kvp.Key, kvp.Value);
                res.LocalizedStrings.Add(loc);
            }
            return res;
        }
    }
}
