/*
 * Holds a person's name parts, identifier parts, birth date, sex and phone number, and builds text
 * forms from them. A display name joins the non-empty name parts with spaces and falls back to the
 * single name. Two caret-delimited name forms differ only in where prefix and suffix go. The
 * composite identifier property both builds a caret/ampersand string from the identifier parts and
 * parses such a string back into them.
 */
using System;
using System.ComponentModel;

namespace XdsObjects
{
	public class XdsPerson
	{
        public XdsPerson()
        {
        }
        /// <summary>
        /// Sets only SingleName; the structured parts stay null, so CompositeName returns this
        /// value until any part is set.
        /// </summary>
        public XdsPerson(string Name)
        {
            this.SingleName = Name;
        }
        string singleName = null;
        public string SingleName
        {
            get { return singleName; }
            set {singleName = value; }
        }

        string givenName = null;
        public string GivenName
        {
            get { return givenName; }
            set { givenName = value; }
        }

        string familyName = null;
        public string FamilyName
        {
            get { return familyName; }
            set { familyName = value; }
        }

        string middleName = null;
        public string MiddleName
        {
            get { return middleName; }
            set { middleName = value; }
        }

        string prefix = null;
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        string suffix = null;
        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        string idRoot = null;
        public string ID_Root
        {
            get { return idRoot; }
            set { idRoot = value; }
        }
        string idRootName = null;
        public string ID_Root_Name
        {
            get { return idRootName; }
            set { idRootName = value; }
        }

        string idExtension = null;
        public string ID_Extension
        {
            get { return idExtension; }
            set { idExtension = value; }
        }

        string idDomain = null;
        public string ID_Domain
        {
            get { return idDomain; }
            set { idDomain = value; }
        }

        string idType = null;
        public string ID_Type
        {
            get { return idType; }
            set { idType = value; }
        }
		
        /// <summary>
        /// Joins Prefix, GivenName, MiddleName, FamilyName and Suffix in that order, skipping null
        /// or empty parts. For example, Prefix "Dr", GivenName "Ann" and FamilyName "Lee" give "Dr
        /// Ann Lee". If every part is empty, it returns SingleName, which may be null.
        /// </summary>
        public string CompositeName
        {
            get {
                string H = "";
                AddName(ref H, this.Prefix);
                AddName(ref H, this.GivenName);
                AddName(ref H, this.MiddleName);
                AddName(ref H, this.FamilyName);
                AddName(ref H, this.Suffix);
                if (H == "")
                    return this.SingleName;
                else
                    return H;
            }
        }

		/// <summary>
		/// Appends B to L, putting a single space in front only when L already has text, so there
		/// are no leading or doubled spaces.
		/// </summary>
		private void AddName(ref string L, string B)
		{
			if (string.IsNullOrEmpty(B))
				return;
			if (L != "")
				L = L + " ";
			L = L + B;
		}
		
        /// <summary>
        /// Null parts concatenate as empty text, so the result always has four carets. FamilyName
        /// "Lee" and GivenName "Ann" give "Lee^Ann^^^".
        /// </summary>
        public string StructuredNameDicom
        {
            get
            {
                return this.FamilyName + "^" + this.GivenName + "^" + this.MiddleName + "^" + this.Prefix + "^" + this.Suffix;
            }
        }

        /// <summary>
        /// Same as the DICOM form except the last two components are Suffix then Prefix.
        /// </summary>
        public string StructuredNameHl7
        {
            get
            {
                return this.FamilyName + "^" + this.GivenName + "^" + this.MiddleName + "^" + this.Suffix + "^" + this.Prefix;
            }
        }

        /// <summary>
        /// Hidden from editors and marked obsolete; it returns the DICOM ordering.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)][Obsolete("DICOM and HL7 differ in their ordering - please use StructuredNameDicom or StructuredNameHl7 instead")]
        public string StructuredName
        {
            get
            {
                return this.StructuredNameDicom;
            }
        }

        public string CompositeId
        {
            get
            {
                // With Extension "123", Domain "D", Root "1.2" and no type, this yields
                // "123^^^D&1.2&ISO".
                if (string.IsNullOrEmpty(this.ID_Type))
                    return ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO";
                else
                    return ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO^" + this.ID_Type;
            }
            // Parsing "123^^^D&1.2&ISO^PI" splits on '&' into three pieces. It sets Extension
            // "123" and Domain "D" (fourth caret field), Root "1.2" and Type "PI". Parts not found
            // in the value keep their earlier values.
            set
            {
                if (value == null)
                    return;
                string[] A = value.Split(new Char[] {'&'});
                // A value with no '&' is taken whole as the extension, and the root is cleared.
                if (A.Length <= 1)
                {
                    ID_Extension = value;
                    ID_Root = "";
                    return;
                }
                string[] B = A[0].Split(new Char[] {'^'});
                ID_Extension = B[0];
                ID_Root = A[1];
                if (B.Length == 4)
                    ID_Domain = B[3];
                // With only two '&' pieces there is no type section; the value is logged as a
                // warning and Type is left unchanged.
                if (A.Length == 2)
                {
                    XdsGlobal.Log("WARNING: Possible Invalid Id: " + value);
                    return;
                }
                string[] T = A[2].Split(new Char[] {'^'});
                if (T.Length > 1)
                    ID_Type = T[1];
            }
        }

        DateTime? dob = null;
        public DateTime? DOB
        {
            get
            {
                return this.dob;
            }
            set
            {
                this.dob = value;
            }
        }

        string sex = null;
        public string Sex
        {
            get
            {
                return this.sex;
            }
            set
            {
                this.sex = value;
            }
        }

        string phoneNumber = null;
        public string PhoneNumber
        {
            get { return this.phoneNumber; }
            set
            {
                this.phoneNumber = value;
            }
        }
    }
}
