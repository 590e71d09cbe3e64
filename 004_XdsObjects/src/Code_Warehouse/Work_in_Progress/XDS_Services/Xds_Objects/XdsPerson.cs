/*
 * Holds a person's name parts, identifier parts, birth date, sex and phone number, and builds
 * combined strings from them. CompositeName joins the name parts with spaces and falls back to
 * SingleName when all are empty. StructuredNameDicom and StructuredNameHl7 join the same five
 * parts with carets, in two different orders. CompositeId both formats and parses one caret and
 * ampersand string made of extension, domain, root and an optional type. The properties are plain
 * get/set over private fields, with no checks.
 */
using System;

namespace XdsObjects
{
    public class XdsPerson
    {
        public XdsPerson()
        {
        }

        public XdsPerson(string Name)
        {
            SingleName = Name;
        }

        private string _SingleName;

        public string SingleName { set { _SingleName = value; } get { return (_SingleName); } }

        private string _GivenName;

        public string GivenName { set { _GivenName = value; } get { return (_GivenName); } }

        private string _FamilyName;

        public string FamilyName { set { _FamilyName = value; } get { return (_FamilyName); } }

        private string _MiddleName;

        public string MiddleName { set { _MiddleName = value; } get { return (_MiddleName); } }

        private string _Prefix;

        public string Prefix { set { _Prefix = value; } get { return (_Prefix); } }

        private string _Suffix;

        public string Suffix { set { _Suffix = value; } get { return (_Suffix); } }

        private string _ID_Root;

        public string ID_Root { set { _ID_Root = value; } get { return (_ID_Root); } }

        private string _ID_Root_Name;

        public string ID_Root_Name { set { _ID_Root_Name = value; } get { return (_ID_Root_Name); } }

        private string _ID_Extension;

        public string ID_Extension { set { _ID_Extension = value; } get { return (_ID_Extension); } }

        private string _ID_Domain;

        public string ID_Domain { set { _ID_Domain = value; } get { return (_ID_Domain); } }

        private string _ID_Type;
        public string ID_Type { set { _ID_Type = value; } get { return (_ID_Type); } }

        /// <summary>
        /// Appends S to R, adding a space first only once R already has text. Null or empty pieces
        /// are skipped, so missing parts never leave doubled spaces.
        /// </summary>
        private void AddNamePiece(ref string R, string S)
        {
            if (string.IsNullOrEmpty(S) == false)
            {
                if (R != "") 
                    R += " ";
                R += S;
            }
        }

        public string CompositeName
        {
            get
            {
                // Example: Prefix "Dr", GivenName "Ann" and FamilyName "Lee" give "Dr Ann Lee". If
                // all five parts are empty, SingleName is returned instead, and it may be null.
                string Result;

                Result = "";
                AddNamePiece(ref Result, Prefix);
                AddNamePiece(ref Result, GivenName);
                AddNamePiece(ref Result, MiddleName);
                AddNamePiece(ref Result, FamilyName);
                AddNamePiece(ref Result, Suffix);
                if (Result == "")
                    return (SingleName);
                return (Result);
            }
        }

        /// <summary>
        /// Null parts become empty text between the carets, so a person with no name parts gives
        /// "^^^^".
        /// </summary>
        public string StructuredNameDicom { get { return(FamilyName + "^" + GivenName + "^" + MiddleName + "^" + Prefix + "^" + Suffix); } }

        /// <summary>
        /// Same parts as the DICOM form, except Suffix comes before Prefix here.
        /// </summary>
        public string StructuredNameHl7 { get { return (FamilyName + "^" + GivenName + "^" + MiddleName + "^" + Suffix + "^" + Prefix); } }

        [Obsolete("DICOM and HL7 differ in their ordering - please use StructuredNameDicom or StructuredNameHl7 instead", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string StructuredName { get { return (StructuredNameDicom); } }

        public string CompositeId
        {
            get 
            {
                // Example: extension "123", domain "D" and root "1.2" give "123^^^D&1.2&ISO". An
                // ID_Type of "T" appends "^T".
                if (string.IsNullOrEmpty(ID_Type))
                {
                    return (ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO");
                }
                else
                { 
                    return(ID_Extension + "^^^" + ID_Domain + "&" + ID_Root + "&ISO^" + ID_Type);
                }
            }
            set 
            {
                // A null value leaves every ID field unchanged.
                if (value != null)
                {
                    string[] S;

                    S = value.Split('&');
                    // Split always returns at least one element, so this branch means the value
                    // had no '&'. The domain and type keep their earlier values.
                    if (S.Length <= 1)
                    {
                        ID_Extension = value;
                        ID_Root = "";
                    }
                    else
                    {
                        string[] S2;

                        string [] S3;
                        
                        // Example: "123^^^D&1.2&ISO^T" splits into "123^^^D", "1.2" and "ISO^T",
                        // giving extension "123", root "1.2", domain "D" and type "T".
                        S2 = S[0].Split('^');
                        ID_Extension = S2[0];
                        ID_Root = S[1];
                        // The domain is taken only when the first segment has exactly three
                        // carets. Otherwise the earlier domain is kept.
                        if (S2.Length == 4)
                            ID_Domain = S2[3];
                        if (S.Length > 2)
                        {
                            S3 = S[2].Split('^');
                            // With no caret after the third segment, ID_Type keeps its earlier
                            // value rather than being cleared.
                            if (S3.Length > 1)
                                ID_Type = S3[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nullable, so a person can have no birth date set.
        /// </summary>
        private DateTime? _DOB;

        public DateTime? DOB { set { _DOB = value; } get { return (_DOB); } }

        private string _Sex;

        public string Sex { set { _Sex = value; } get { return (_Sex); } }

        private string _PhoneNumber;

        public string PhoneNumber { set { _PhoneNumber = value; } get { return (_PhoneNumber); } }
    }
}
