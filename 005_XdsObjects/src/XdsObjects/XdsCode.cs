/*
 * Represents a coded value as a coding scheme, a code value and an international-string meaning,
 * plus a Guid identity; equality and hashing are based on the coded content, not on the ID.
 */
using System;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsCode
    {
        private string this_CodingScheme;
        private string this_CodeValue;
        private XdsInternationalString this_CodeMeaning;
        private Guid this_ID;

        /// <summary>
        /// Starts with an empty scheme and value, the empty string converted to an
        /// XdsInternationalString for CodeMeaning, and a fresh Guid for ID.
        /// </summary>
        public XdsCode()
        {
            this.CodingScheme = "";
            this.CodeValue = "";
            this.CodeMeaning = "";
            this.ID = Guid.NewGuid();
        }
        /// <summary>
        /// Two codes match when scheme, value and meaning all match; ID is ignored, so codes with
        /// different Guids can be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            XdsCode code = ((XdsCode)obj);
            if (code.CodingScheme != this.CodingScheme) return false;
            if (code.CodeValue != this.CodeValue) return false;
            return code.CodeMeaning.Equals(this.CodeMeaning);
        }

        public override int GetHashCode()
        {
            // Builds the hash from the concatenation of the meaning cast to string, the code value
            // and the meaning's ToString text.
            return (((string)this.CodeMeaning + this.CodeValue + this.CodeMeaning.ToString())).GetHashCode();
        }
        /// <summary>
        /// Chaining to the default constructor gives each instance a new ID before the three given
        /// values replace the defaults.
        /// </summary>
        public XdsCode(string CodingScheme, string CodeValue, XdsInternationalString CodeMeaning)
            : this()
        {
            this.CodingScheme = CodingScheme;
            this.CodeValue = CodeValue;
            this.CodeMeaning = CodeMeaning;
        }

        public string CodingScheme
        {
            get
            {
                return this_CodingScheme;
            }
            set
            {
                this_CodingScheme = value;
            }
        }

        public string CodeValue
        {
            get
            {
                return this_CodeValue;
            }
            set
            {
                this_CodeValue = value;
            }
        }

        public XdsInternationalString CodeMeaning
        {
            get
            {
                return this_CodeMeaning;
            }
            set
            {
                this_CodeMeaning = value;
            }
        }

        public Guid ID
        {
            get
            {
                return this_ID;
            }
            set
            {
                this_ID = value;
            }
        }

        public override string ToString()
        {
            // Uses the XdsInternationalString-to-string conversion, so the display text is the
            // meaning alone.
            return (string)CodeMeaning;
        }
    } //XdsCode
} //XdsObjects
