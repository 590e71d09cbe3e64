/*
 * Represents a document author as a person name, four multi-valued attributes (institution, role,
 * specialty, telecommunication) and a Guid identity. Public code creates instances from ready
 * XdsMultiString values. Internal code creates them from inner Slot objects, or from a
 * Classification whose named author slots are passed through the Slot-based constructor. Equality
 * and hashing combine the name with the four attributes. HasRequiredValue tells whether enough of
 * them is filled in.
 */
using System;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsAuthor
    {
        private string this_authorPerson;
        private XdsMultiString this_authorInstitution;
        private XdsMultiString this_authorRole;
        private XdsMultiString this_authorSpecialty;
        private XdsMultiString this_authorTelecommunication;
        private Guid this_ID;

        /// <summary>
        /// Every other constructor chains here, so each author gets a fresh random ID. The ID plays
        /// no part in Equals or GetHashCode.
        /// </summary>
        public XdsAuthor()
        {
            ID = Guid.NewGuid();
        }
        /// <summary>
        /// Initialize a new instance of the <see cref="XdsAuthor"/> class. Initial values are set. 
        /// </summary>
        /// <param name="i_authorPerson">Full name of the authorPerson.</param>
        /// <param name="i_authorInstitution">Institution of the author.</param>
        /// <param name="i_authorRole">Authors Role.</param>
        /// <param name="i_authorSpecialty">Specialty if the author.</param>
        /// <param name="i_authorTeleconnection">Authors telephone number</param>
        internal XdsAuthor(string i_authorPerson, Slot i_authorInstitution, Slot i_authorRole, Slot i_authorSpecialty, Slot i_authorTeleconnection)
            : this()
        {
            this.Name = i_authorPerson;
            // A null slot leaves the matching attribute null, and SameValues, AllValues and
            // HasRequiredValue all treat a null attribute as absent.
            if (i_authorInstitution != null)
                this.Institution = i_authorInstitution.ValueList;
            if (i_authorRole != null)
                this.Role = i_authorRole.ValueList;
            if (i_authorSpecialty != null)
                this.Speciality = i_authorSpecialty.ValueList;
            if (i_authorTeleconnection != null)
                this.Telecommunication = i_authorTeleconnection.ValueList;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="XdsAuthor"/> class. Initial values are set.
        /// </summary>
        /// <param name="Name">Full name of the authorPerson.</param>
        /// <param name="Institution">Institution of the author.</param>
        /// <param name="Role">Authors Role.</param>
        /// <param name="Speciality">Specialty if the author.</param>
        /// <param name="Telecommunication">Authors telephone number</param>
        public XdsAuthor(string Name,
            XdsMultiString Institution,
            XdsMultiString Role,
            XdsMultiString Speciality,
            XdsMultiString Telecommunication)
            : this()
        {
            // Any argument may be null. A null attribute is treated as absent by the comparison
            // and value members below.
            this.Name = Name;
            this.Institution = Institution;
            this.Role = Role;
            this.Speciality = Speciality;
            this.Telecommunication = Telecommunication;
        }
        public string AllValues
        {
            get
            {
                // Returns the AllValues text of only the first attribute, in the order
                // Institution, Role, Speciality, Telecommunication, whose ToString result is
                // non-null. Name is never included, and an author whose four attributes are all
                // null gives an empty string.
                if (Institution?.ToString() != null)
                    return Institution?.AllValues;
                if (Role?.ToString() != null)
                    return Role?.AllValues;
                if (Speciality?.ToString() != null)
                    return Speciality?.AllValues;
                if (Telecommunication?.ToString() != null)
                    return Telecommunication?.AllValues;
                else
                    return "";
            }
        }
        
        public bool HasRequiredValue()
        {
            // True when a name, an institution value or a telecommunication value is present. Role
            // and Speciality alone do not count, so an author with only a role set returns false.
            if (!string.IsNullOrEmpty(Name))
                return true;
            else if (Institution != null && !string.IsNullOrEmpty(Institution.AllValues))
                return true;
            else if(Telecommunication!= null && !string.IsNullOrEmpty(Telecommunication.AllValues))
                return true;
            else
                return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            XdsAuthor i_xdsAuthor = (XdsAuthor)obj;
            // Compares the name by string equality and each attribute through SameValues. ID is
            // ignored, so two separately created authors with the same data are equal.
            return (Name == i_xdsAuthor.Name) && SameValues(Institution, i_xdsAuthor.Institution)
                && SameValues(Role, i_xdsAuthor.Role) && SameValues(Speciality, i_xdsAuthor.Speciality)
                && SameValues(Telecommunication, i_xdsAuthor.Telecommunication);
            
        }

        private static bool SameValues(XdsMultiString a, XdsMultiString b)
        {
            // Two nulls match, and a null against a value does not. Otherwise two attributes match
            // when their AllValues texts are equal, even if they are different instances.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            return a.AllValues == b.AllValues;
        }

        public override int GetHashCode()
        {
            // Concatenates the name with each attribute's ToString result, with a null attribute
            // adding nothing, and hashes the combined string. ID is left out, as it is in Equals.
            return ((Name + Institution?.ToString()
                    + Role?.ToString() + Speciality?.ToString()
                    + Telecommunication?.ToString())).GetHashCode();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="XdsAuthor"/> class. Values are pre-defined by i_classification. 
        /// </summary>
        internal XdsAuthor(XdsObjects.XML_InnerObjects.Classification i_classification) :
            this(i_classification.Slots["authorPerson"] != null && i_classification.Slots["authorPerson"].ValueList.Count > 0 ? i_classification.Slots["authorPerson"].ValueList[0] : "",
            i_classification.Slots["authorInstitution"] , 
            i_classification.Slots["authorRole"] , 
            i_classification.Slots["authorSpecialty"] , 
            i_classification.Slots["authorTelecommunication"] )
        {

        }

        /// <summary>
        /// The Classification-based constructor sets this to the first value of the authorPerson
        /// slot. It uses an empty string when that slot lookup gives null or the slot has no
        /// values.
        /// </summary>
        public string Name
        {
            get
            {
                return this_authorPerson;
            }
            set
            {
                this_authorPerson = value;
            }
        }

        public XdsMultiString Institution
        {
            get
            {
                return this_authorInstitution;
            }
            set
            {
                this_authorInstitution = value;
            }
        }

        public XdsMultiString Role
        {
            get
            {
                return this_authorRole;
            }
            set
            {
                this_authorRole = value;
            }
        }

        public XdsMultiString Speciality
        {
            get
            {
                return this_authorSpecialty;
            }
            set
            {
                this_authorSpecialty = value;
            }
        }

        public XdsMultiString Telecommunication
        {
            get
            {
                return this_authorTelecommunication;
            }
            set
            {
                this_authorTelecommunication = value;
            }
        }

        /// <summary>
        /// Assigned at construction and replaceable through the setter. It does not affect
        /// equality.
        /// </summary>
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

    } //XdsAuthor
} //XdsObjects
