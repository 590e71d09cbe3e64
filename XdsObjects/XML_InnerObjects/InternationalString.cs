using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class InternationalString
    {
        /// <summary>
        /// Liste des langues
        /// </summary>
        [XmlElement("LocalizedString")]
        public List<LocalizedString> LocalizedStrings = new List<LocalizedString>();

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public InternationalString() { }

        /// <summary>
        /// Constructeur avec un nom
        /// </summary>
        /// <param name="name">Chaine de caractère</param>
        public InternationalString(string name)
        {
            LocalizedStrings.Add(new LocalizedString(name));
        }

        /// <summary>
        /// Implicit 
        /// </summary>
        public static implicit operator InternationalString(string val)
        {
            // A null string gives a null InternationalString, not one holding a null value, so the
            // element is left out when serialized.
            return val == null ? null : new InternationalString(val);
        }
    }

    /// <summary>
    /// Chaine de caractère localisée 
    /// </summary>
    public class LocalizedString
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string value;

        [System.Xml.Serialization.XmlAttribute("xml:lang")]
        public string lang;

        [System.Xml.Serialization.XmlAttribute()]
        public string charset;

        /// <summary>
        /// Constructeur par défaut 
        /// </summary>
        public LocalizedString() { }

        /// <summary>
        /// Constructeur avec une valeur
        /// </summary>
        public LocalizedString(string Value)
        {
            value = Value;
            setLanguage(XdsGlobal.DefaultLanguage);
        }

        /// <summary>
        /// Constructeur par langue et valeur
        /// </summary>
        public LocalizedString(string Language, string Value)
        {
            setLanguage(Language);
            value = Value;
        }

        /// <summary>
        /// Implicit 
        /// </summary>
        public static implicit operator LocalizedString(string val)
        {
            // Unlike the InternationalString conversion, null still yields an object, with a null
            // value and the default language.
            return new LocalizedString(val);
        }

        #region Internal Methods

        /// <summary>
        /// Définit la langue 
        /// </summary>
        private void setLanguage(string setLanguage)
        {
            // An empty language becomes null so the xml:lang attribute is omitted rather than
            // written empty.
            lang = (string.IsNullOrEmpty(setLanguage)) ? null : setLanguage;
        }
        #endregion
    }
}
