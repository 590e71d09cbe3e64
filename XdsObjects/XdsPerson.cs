/*
 * Holds a person's name parts, identifier parts, birth date, sex and phone number in plain get/set
 * properties, and builds formatted strings from them. CompositeName joins the non-empty name parts
 * with spaces. StructuredNameDicom and StructuredNameHl7 join all five name parts with carets, in
 * two different orders. CompositeId both builds and parses an identifier string of the form
 * extension^^^domain&root&ISO, with an optional ^type at the end.
 */
using System;
using System.ComponentModel;

namespace XdsObjects
{
    public class XdsPerson
    {
        /// <summary>
        /// Backs SingleName, not any of the ID_ properties.
        /// </summary>
        private string pID;
        private string pGivenName;
        private string pFamilyName;
        private string pMiddleName;
        private string pPrefix;
        private string pSuffix;
        private string pRootId;
        private string pRootName;
        private string pExtension;
        private string pDomain;
        private string pType;

        private DateTime? pDOB;
        private string pSex;
        private string pPhoneNumber;

        public XdsPerson() { }

        public XdsPerson(string Name)
        {
            // CompositeName returns this whole name only when all five name parts are null or
            // empty.
            SingleName = Name;
        }

        public string SingleName
        {
            get { return pID; }
            set { pID = value; }
        }

        public string GivenName
        {
            get { return pGivenName; }
            set { pGivenName = value; }
        }
        public string FamilyName
        {
            get { return pFamilyName; }
            set { pFamilyName = value; }
        }
        public string MiddleName
        {
            get { return pMiddleName; }
            set { pMiddleName = value; }
        }
        public string Prefix
        {
            get { return pPrefix; }
            set { pPrefix = value; }
        }
        public string Suffix
        {
            get { return pSuffix; }
            set { pSuffix = value; }
        }

        public string ID_Root
        {
            get { return pRootId; }
            set { pRootId = value; }
        }

        public string ID_Root_Name
        {
            get { return pRootName; }
            set { pRootName = value; }
        }

        public string ID_Extension
        {
            get { return pExtension; }
            set { pExtension = value; }
        }

        public string ID_Domain
        {
            get { return pDomain; }
            set { pDomain = value; }
        }

        public string ID_Type
        {
            get { return pType; }
            set { pType = value; }
        }

        /// <summary>
        /// Create a name in the format PREFIX GIVEN MIDDLE FAMILY SUFFIX, or SingleName if no parts are set
        /// </summary>
        public string CompositeName
        {
            get
            {
                // Starting from "" lets append decide whether a separator is needed. Example:
                // Prefix "Dr", GivenName "Ann" and the rest null gives "Dr Ann".
                string s = "";
                append(ref s, Prefix);
                append(ref s, GivenName);
                append(ref s, MiddleName);
                append(ref s, FamilyName);
                append(ref s, Suffix);
                if (s == "")
                    return SingleName;
                return s;
            }
        }

        /// <summary>
        /// Skips null or empty pieces and adds a space only when sum already has text, so missing
        /// parts leave no extra spaces. A piece that holds only whitespace is still appended.
        /// </summary>
        private void append(ref string sum, string newPiece)
        {
            if (string.IsNullOrEmpty(newPiece))
                return;
            if (sum != "")
                sum += " ";
            sum += newPiece;
        }

        /// <summary>
        /// Create a name in the format FAMILY^GIVEN^MIDDLE^PRE^SUFIX
        /// </summary>
        public string StructuredNameDicom
        {
            get
            {
                // Null parts concatenate as empty, so all four carets are always present. For
                // example, FamilyName "Smith" alone gives "Smith^^^^".
                return FamilyName + "^" + GivenName + "^" + MiddleName + "^" + Prefix + "^" + Suffix;
            }
        }

        /// <summary>
        /// Create a name in the format FAMILY^GIVEN^MIDDLE^SUFIX^PRE
        /// </summary>
        public string StructuredNameHl7
        {
            get
            {
                // Same as the DICOM form except that Suffix comes before Prefix.
                return FamilyName + "^" + GivenName + "^" + MiddleName + "^" + Suffix + "^" + Prefix;
            }
        }

        /// <summary>
        /// DICOM and HL7 differ in their ordering - please use StructuredNameDicom or StructuredNameHl7 instead
        /// </summary>
        [Obsolete("DICOM and HL7 differ in their ordering - please use StructuredNameDicom or StructuredNameHl7 instead")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string StructuredName
        {
            get
            {
                // Returns the DICOM ordering.
                return StructuredNameDicom;
            }
        }

        public string CompositeId
        {
            get
            {
                // When there is no type, the trailing ^type component is left off. For example,
                // extension "123", domain "DIR" and root "1.2.3" give "123^^^DIR&1.2.3&ISO".
                if (string.IsNullOrEmpty(ID_Type))
                {
                    //assume ISO
                    return ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO";
                }
                else
                {
                    return ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO^" + ID_Type;
                }
            }
            set
            {
                // e.g. 1.2.388.1.2^^^DIR&1.2.3.4.10&ISO^VISITID
                if (value == null) return;
                // The '&' split separates "extension^^^domain", the root, and "ISO^type".
                string[] all = value.Split('&');
                // A value with no '&' is taken whole as the extension and the root is cleared.
                // ID_Domain and ID_Type keep their previous values.
                if (all.Length <= 1)
                {
                    ID_Extension = value;
                    ID_Root = "";
                    return;
                }

                // The domain is taken only when exactly four caret-separated pieces exist.
                // Otherwise ID_Domain is left unchanged.
                string[] feet = all[0].Split('^');
                ID_Extension = feet[0];
                ID_Root = all[1];
                if (feet.Length == 4)
                    ID_Domain = feet[3];

                // With only two '&' pieces there is no type piece, so ID_Type keeps its previous
                // value after the warning.
                if (all.Length == 2)
                {
                    XdsGlobal.Log("WARNING: Possible Invalid Id: " + value);
                    return;
                }

                // For the example above, all[2] is "ISO^VISITID" and ID_Type becomes "VISITID".
                // The "ISO" text itself is not checked. If there is no '^', ID_Type is left
                // unchanged.
                string[] typeSplit = all[2].Split('^');
                if (typeSplit.Length > 1)
                    ID_Type = typeSplit[1];
            }
        }

        /// <summary>
        /// May be null when no birth date has been set.
        /// </summary>
        public DateTime? DOB
        {
            get { return pDOB; }
            set { pDOB = value; }
        }

        public string Sex
        {
            get { return pSex; }
            set { pSex = value; }
        }

        public string PhoneNumber
        {
            get { return pPhoneNumber; }
            set { pPhoneNumber = value; }
        }
    }
}
