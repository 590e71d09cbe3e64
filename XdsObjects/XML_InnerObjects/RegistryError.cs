/*
 * Holds one registry error as four string XML attributes: codeContext, errorCode, severity and
 * location. Each is backed by a private field with no validation or default value, so any
 * attribute missing from the XML stays null after deserialization.
 */
namespace XdsObjects.XML_InnerObjects
{
    public class RegistryError
    {
        string _CodeContext;
        string _ErrorCode;
        string _Severity;
        string _Location;

        [System.Xml.Serialization.XmlAttribute("codeContext")]
        public string CodeContext
        {
            get { return _CodeContext; }
            set { _CodeContext = value; }
        }

        [System.Xml.Serialization.XmlAttribute("errorCode")]
        public string ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        [System.Xml.Serialization.XmlAttribute("severity")]
        public string Severity
        {
            get { return _Severity; }
            set { _Severity = value; }
        }

        [System.Xml.Serialization.XmlAttribute("location")]
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
    }
}
