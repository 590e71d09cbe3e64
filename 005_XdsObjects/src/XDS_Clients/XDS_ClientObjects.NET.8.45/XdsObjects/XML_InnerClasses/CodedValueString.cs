/*
 * Holds a coded value whose properties XmlSerializer writes as XML attributes. The typed
 * constructor picks which attribute receives the display text and which receives the code,
 * according to the audit schema type.
 */
using System.Windows.Forms;
using System.Management;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Xml;


using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class CodedValueString
    {
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances when deserializing.
        /// </summary>
        public CodedValueString()
        {
        }

        public CodedValueString(string CodeSystemName, string DisplayName, string Code, XdsDomain.AuditSchemaType schemaType)
        {
            this.CodeSystemName = CodeSystemName;

            // Only IHEYr5 puts the display text in displayName; every other schema, DICOM
            // included, writes it as originalText.
            if (schemaType == XdsDomain.AuditSchemaType.IHEYr5)
                this.DisplayName = DisplayName;
            else
                this.OriginalText = DisplayName;

            // For DICOM the code goes under csd-code, so Code stays null and CSDCode is filled.
            if (schemaType == XdsDomain.AuditSchemaType.DICOM)
                this.CSDCode = Code;
            else
                this.Code = Code;
        }

        string codeSystem;

        /// <summary>
        /// The typed constructor never sets this, so it stays null unless assigned, and
        /// XmlSerializer then omits the attribute.
        /// </summary>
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

        string cSDCode;

        [XmlAttribute("csd-code")]
        public string CSDCode
        {
            get { return cSDCode; }
            set { cSDCode = value; }
        }

        string code;

        [XmlAttribute("code")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
    }
}
