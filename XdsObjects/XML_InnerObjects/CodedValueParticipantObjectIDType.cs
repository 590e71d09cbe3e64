/*
 * Holds a coded participant-object ID type for XML serialization. The schema-aware constructor
 * decides which attribute carries the text and which carries the code. The two nullable code
 * fields and their ShouldSerialize methods let XmlSerializer write only the code attribute that
 * was actually set.
 */
using System.Windows.Forms;
using System.Management;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Xml;
using XdsObjects.XML_InnerObjects.Enums;


using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class CodedValueParticipantObjectIDType
    {
        public CodedValueParticipantObjectIDType()
        {

        }

        public CodedValueParticipantObjectIDType(string CodeSystemName, string DisplayName, ParticipantObjectIDTypeCode Code, XdsDomain.AuditSchemaType schemaType)
        {
            this.CodeSystemName = CodeSystemName;

            // Only the IHEYr5 schema puts the text in displayName; every other schema puts it in
            // originalText.
            if (schemaType == XdsDomain.AuditSchemaType.IHEYr5)
                this.DisplayName = DisplayName;
            else
                this.OriginalText = DisplayName;

            // DICOM writes the code under "csd-code" rather than "code". Nulling the other field
            // makes its ShouldSerialize method return false, so exactly one code attribute is
            // emitted.
            if (schemaType == XdsDomain.AuditSchemaType.DICOM)
            {
                this.CSDCode = Code;
                this.code = null;
            }
            else
            {
                this.code = Code;
                this.csdCode = null;
            }
        }

        string codeSystem;

        [XmlAttribute("codeSystem")]
        public string CodeSystem
        {
            get { return codeSystem; }
            set { codeSystem = value; }
        }

        string codeSystemName;

        [XmlAttribute("codeSystemName")]
        public string CodeSystemName
        {
            get { return codeSystemName; }
            set { codeSystemName = value; }
        }

        string displayName;

        [XmlAttribute("displayName")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        string originalText;

        [XmlAttribute("originalText")]
        public string OriginalText
        {
            get { return originalText; }
            set { originalText = value; }
        }

        /// <summary>
        /// Nullable so an unset code can be detected. The getter's .Value throws
        /// InvalidOperationException while this is null, so read Code only when ShouldSerializeCode
        /// is true.
        /// </summary>
        ParticipantObjectIDTypeCode? code;

        [XmlAttribute("code")]
        public ParticipantObjectIDTypeCode Code
        {
            get { return code.Value; }
            set { code = value; }
        }

        /// <summary>
        /// XmlSerializer recognizes the ShouldSerialize{Property} naming pattern; returning false
        /// omits the "code" attribute.
        /// </summary>
        public bool ShouldSerializeCode()
        {
            return (this.code != null);
        }


        ParticipantObjectIDTypeCode? csdCode;

        [XmlAttribute("csd-code")]
        public ParticipantObjectIDTypeCode CSDCode
        {
            get { return csdCode.Value; }
            set { csdCode = value; }
        }

        public bool ShouldSerializeCSDCode()
        {
            return (this.csdCode != null);
        }
    }


}
