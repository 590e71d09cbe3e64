/*
 * Holds a coded value made of a coding scheme, a code value and an international-string meaning,
 * plus a GUID ID. An instance can be built empty, from the three parts, or from a Classification.
 * Equality compares the three parts and ignores the ID.
 */
using System;

namespace XdsObjects
{
	public class XdsCode
	{
		/// <summary>
		/// Fills every part with an empty value rather than null and gives the instance a fresh ID.
		/// The other constructors run this first through this().
		/// </summary>
		public XdsCode()
		{
			CodingScheme = "";
			CodeValue = "";
			CodeMeaning = (XdsInternationalString)"";
			ID = Guid.NewGuid();
		}

		/// <summary>
		/// Two codes with different IDs are still equal when scheme, value and meaning match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ( ! ( obj is XdsCode ) ) return false;

			XdsCode other = (XdsCode)obj;
			if ( ! ( other.CodingScheme == CodingScheme ) ) return false;
			if ( ! ( other.CodeValue == CodeValue ) ) return false;

			return other.CodeMeaning.Equals(CodeMeaning);
		}

		public override int GetHashCode()
		{
			string hashString = (string)CodeMeaning + CodeValue + CodeMeaning.ToString();
			return hashString.GetHashCode();
		}

        public XdsCode(string CodingScheme, string CodeValue, XdsInternationalString CodeMeaning)
            : this()
        {
            this.CodingScheme = CodingScheme;
            this.CodeValue = CodeValue;
            this.CodeMeaning = CodeMeaning;
        }

        /// <summary>
        /// Takes the first value of the "codingScheme" slot as the scheme, nodeRepresentation as
        /// the code value and Name as the meaning.
        /// </summary>
        internal XdsCode(XML_InnerObjects.Classification clsf)
            : this(clsf.Slots["codingScheme"].ValueList[0], clsf.nodeRepresentation, new XdsInternationalString(clsf.Name))
        {
        }

		private string _CodingScheme;
		public string CodingScheme
		{
			get { return _CodingScheme; }
			set { _CodingScheme = value; }
		}

		private string _CodeValue;
		public string CodeValue
		{
			get { return _CodeValue; }
			set { _CodeValue = value; }
		}

		private XdsInternationalString _CodeMeaning;
		public XdsInternationalString CodeMeaning
		{
			get { return _CodeMeaning; }
			set { _CodeMeaning = value; }
		}

		private Guid _ID;
		public Guid ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		public override string ToString()
		{
			return (string)CodeMeaning;
		}
	}
}
