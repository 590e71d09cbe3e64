/*
 * Carries a coded audit-source type as XML attributes, so that an XmlSerializer can write it as an
 * element of an audit message. Every value sits in a private field behind a plain property, with
 * no checks. The parameterized constructor fills only the code-system name, display name and code,
 * and leaves CodeSystem and OriginalText null. XmlSerializer then omits those two attributes,
 * while the enum-typed code attribute is always written.
 */
using System.Xml.Serialization;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects {
    public class CodedValueAuditSourceType {
        #region private class variable
        private string _CodeSystem;
        private string _CodeSystemName;
        private string _DisplayName;
        private string _OriginalText;
        private AuditSourceTypeCode _Code;
        #endregion
        #region public properties
        [XmlAttribute("codeSystem")]
        public string CodeSystem {
            get { return _CodeSystem; }
            set { _CodeSystem = value; }
        }

        [XmlAttribute("codeSystemName")]
        public string CodeSystemName {
            get { return _CodeSystemName; }
            set { _CodeSystemName = value; }
        }

        [XmlAttribute("displayName")]
        public string DisplayName {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        [XmlAttribute("originalText")]
        public string OriginalText {
            get { return _OriginalText; }
            set { _OriginalText = value; }
        }

        [XmlAttribute("code")]
        public AuditSourceTypeCode Code {
            get { return _Code; }
            set { _Code = value; }
        }
        #endregion

        public CodedValueAuditSourceType() { }

        /// <summary>
        /// Parameters share the property names, so only the underscore fields distinguish the
        /// targets; CodeSystem and OriginalText stay null.
        /// </summary>
        public CodedValueAuditSourceType(string CodeSystemName,string DisplayName,AuditSourceTypeCode Code) {
            _CodeSystemName = CodeSystemName;
            _DisplayName = DisplayName;
            _Code = Code;
        }

       
    }
}
