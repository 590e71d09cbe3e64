using XdsObjects.XML_InnerObjects;
using System;

namespace XdsObjects {
    /// <summary>
    /// A code as defined in the Metadata Types
    /// </summary>
    public class XdsCode {
        private string codingScheme;
        private string codeValue;
        private XdsInternationalString codeMeaning;
        private Guid identifier;

        /// <summary>
        /// Initialize a new XdsCode
        /// </summary>
        public XdsCode() {
            CodingScheme = "";
            CodeValue = "";
            CodeMeaning = (XdsInternationalString)"";
            ID = Guid.NewGuid();
        }

        public override bool Equals(object obj) {
            XdsCode code = (XdsCode)obj;
            if (code == null)
                return false;
            return code.CodingScheme == CodingScheme && code.CodeValue == CodeValue && code.CodeMeaning.Equals((object)CodeMeaning);
        }

        public override int GetHashCode() {
            return ((string)CodeMeaning + CodeValue + CodeMeaning.ToString()).GetHashCode();
        }

        /// <summary>
        /// Initialize a new XdsCode with the given coding scheme, code value and code meaning
        /// </summary>
        public XdsCode(string CodingScheme, string CodeValue, XdsInternationalString CodeMeaning)
            : this() {
            this.CodingScheme = CodingScheme;
            this.CodeValue = CodeValue;
            this.CodeMeaning = CodeMeaning;
        }

        /// <summary>
        /// Get or set the coding scheme, see the metadata types
        /// </summary>
        public string CodingScheme {
            get { return codingScheme; }
            set { this.codingScheme = value; }
        }

        /// <summary>
        /// Get or set the code value, see the metadata types
        /// </summary>
        public string CodeValue {
            get { return codeValue; }
            set { this.codeValue = value; }
        }

        /// <summary>
        /// Get or set the code meaning, see the metadata types
        /// </summary>
        public XdsInternationalString CodeMeaning {
            get { return codeMeaning; }
            set { this.codeMeaning = value; }
        }

        public Guid ID {
            get { return identifier; }
            set { identifier = value; }
        }

        /// <summary>
        /// Override for returning a string in the format prefered when debugging (as the type is not important)
        /// </summary>
        public override string ToString() {
            return (string)CodeMeaning;
        }
    }
}
