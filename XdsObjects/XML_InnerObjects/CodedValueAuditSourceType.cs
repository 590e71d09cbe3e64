#if XDS_NETFRAMEWORKx
using System.Windows.Forms;
#endif
using System.Management;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Xml;

using System.Xml.Serialization;

using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class CodedValueAuditSourceType
    {
        public CodedValueAuditSourceType()
        {

        }

        public CodedValueAuditSourceType(string CodeSystemName, string DisplayName, AuditSourceTypeCode Code)
        {
            this.CodeSystemName = CodeSystemName;
            this.DisplayName = DisplayName;
            this.Code = Code;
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

        AuditSourceTypeCode code;

        [XmlAttribute("code")]
        public AuditSourceTypeCode Code
        {
            get { return code; }
            set { code = value; }
        }

    }
}
