/*
 * Carries a coded participant-object ID type as XML attributes, with the enum code held in one of
 * two nullable slots. The plain "code" attribute and the "csd-code" attribute are each written
 * only when their slot has a value, through the ShouldSerialize methods that XmlSerializer looks
 * for by name. The four-argument constructor uses the audit schema type to choose both the text
 * slot and the code slot. Reading Code or CSDCode before that slot is set throws, because the
 * getters read Nullable.Value directly.
 */
using System;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects.Enums;
using XdsDomain;

namespace XdsObjects.XML_InnerObjects {
    public class CodedValueParticipantObjectIDType {
        #region private class variables
        private string _CodeSystem;
        private string _CodeSystemName;
        private string _DisplayName;
        private string _OriginalText;
        /// <summary>
        /// These are nullable so that a missing code can be told apart from the enum's default
        /// member, which lets serialization skip it.
        /// </summary>
        private Nullable<ParticipantObjectIDTypeCode> _Code;
        private Nullable<ParticipantObjectIDTypeCode> _CSDCode;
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
        public ParticipantObjectIDTypeCode Code {
            // This throws InvalidOperationException when _Code is empty, for example on an
            // instance built for the DICOM schema.
            get { return _Code.Value; }
            set {
                _Code = new Nullable<ParticipantObjectIDTypeCode>(value);
            }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention, so the "code" attribute is left out
        /// whenever _Code is null.
        /// </summary>
        public bool ShouldSerializeCode() {
            return _Code.HasValue;
        }

        [XmlAttribute("csd-code")]
        public ParticipantObjectIDTypeCode CSDCode {
            get { return _CSDCode.Value; }
            set {
                _CSDCode = new Nullable<ParticipantObjectIDTypeCode>(value);
            }
        }

        public bool ShouldSerializeCSDCode() {
            return _CSDCode.HasValue;
        }
        #endregion

        public CodedValueParticipantObjectIDType() {
        }

        /// <summary>
        /// For DICOM, the text goes to OriginalText and the code to CSDCode, so only "csd-code" is
        /// serialized. For CSD, the text goes to DisplayName and the code to Code. For any other
        /// schema, the text goes to OriginalText and the code to Code.
        /// </summary>
        public CodedValueParticipantObjectIDType(string CodeSystemName, string DisplayName, ParticipantObjectIDTypeCode Code, AuditSchemaType schemaType) {
            _CodeSystemName = CodeSystemName;
            if (schemaType == AuditSchemaType.CSD) {
                _DisplayName = DisplayName;
            } else {
                _OriginalText = DisplayName;
            }
            if (schemaType == AuditSchemaType.DICOM) {
                _CSDCode = new Nullable<ParticipantObjectIDTypeCode>(Code);
                _Code = null;
            } else {
                _Code = new Nullable<ParticipantObjectIDTypeCode>(Code);
                _CSDCode = null;
            }
        }

       
    }
}
