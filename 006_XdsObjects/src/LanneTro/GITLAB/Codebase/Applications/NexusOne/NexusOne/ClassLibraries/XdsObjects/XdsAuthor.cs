/*
 * XdsAuthor holds an author's name, four multi-value attributes (institution, role, speciality,
 * telecommunication) and a Guid. It is built either from plain values or from the named slots of a
 * Classification, where each slot's value list is cast to XdsMultiString. A slot that is absent
 * leaves its property null, so every reader below checks for null first. Equality compares the
 * name and the text of each attribute, and leaves ID out.
 */
using System;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects {
    public class XdsAuthor {
        #region Fields
        private string name;
        private XdsMultiString institution;
        private XdsMultiString role;
        private XdsMultiString speciality;
        private XdsMultiString telecommunication;
        private Guid identifier;
        #endregion

        #region Constructors
        public XdsAuthor() {
            // Each instance gets a fresh Guid, and Equals ignores it, so two equal authors
            // normally have different IDs.
            ID = Guid.NewGuid();
        }

        internal XdsAuthor(string authorPerson, Slot authorInstitution, Slot authorRole, Slot authorSpecialty, Slot authorTelecommunications)
            : this() { 

            Name = authorPerson;
            // A null slot leaves the matching property null rather than empty, and AllValues,
            // HasRequiredValue and SameValues all allow for that.
            if (authorInstitution != null) Institution = (XdsMultiString)authorInstitution.ValueList;
            if (authorRole != null) Role = (XdsMultiString)authorRole.ValueList;
            if (authorSpecialty != null) Speciality = (XdsMultiString)authorSpecialty.ValueList;
            if (authorTelecommunications != null) Telecommunication = (XdsMultiString)authorTelecommunications.ValueList;
        }

        public XdsAuthor(string Name, XdsMultiString Institution, XdsMultiString Role, XdsMultiString Speciality, XdsMultiString Telecommunication)
            : this() { 
            this.Name = Name;
            this.Institution = Institution;
            this.Role = Role;
            this.Speciality = Speciality;
            this.Telecommunication = Telecommunication;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the values of only the first non-null attribute, checked in the order
        /// Institution, Role, Speciality, Telecommunication. For example, with Institution null and
        /// Role set, the result is Role.AllValues. The result is "" when all four are null.
        /// </summary>
        public string AllValues {
            get {
                if (Institution != null)
                    return Institution.AllValues;
                if (Role != null)
                    return Role.AllValues;
                if (Speciality != null)
                    return Speciality.AllValues;
                if (Telecommunication != null)
                    return Telecommunication.AllValues;
                return "";
            }
        }

        /// <summary>
        /// True when Name is non-empty, or else Telecommunication has text, or else Institution has
        /// text. Role and Speciality never satisfy the requirement.
        /// </summary>
        public bool HasRequiredValue() {
            if (!string.IsNullOrEmpty(Name))
                return true;
            if (Telecommunication != null && !string.IsNullOrEmpty(Telecommunication.AllValues))
                return true;
            if (Institution == null)
                return false;
            return !string.IsNullOrEmpty(Institution.AllValues);
        }

        public override bool Equals(object obj) {
            if (obj == null)
                return false;
            XdsAuthor author = (XdsAuthor)obj;
            return author.Name == Name && SameValues(author.Institution, Institution) && SameValues(author.Role, Role) && SameValues(author.Speciality, Speciality) && SameValues(author.Telecommunication, Telecommunication);
        }

        /// <summary>
        /// A null attribute equals only another null one. Otherwise the two are compared by their
        /// AllValues text, not by reference.
        /// </summary>
        private static bool SameValues(XdsMultiString a, XdsMultiString b) {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            return a.AllValues == b.AllValues;
        }

        public override int GetHashCode() {
            return (Name + Institution?.ToString() + Role?.ToString() + Speciality?.ToString() + Telecommunication?.ToString()).GetHashCode();
        }
        #endregion

        #region Wrappers
        /// <summary>
        /// The name is the first entry of the authorPerson slot, or "" when that slot is missing or
        /// empty, so Name is never null on this path. The other four slots are passed on as found,
        /// possibly null.
        /// </summary>
        internal XdsAuthor(Classification classification) : this(
            classification.Slots["authorPerson"] != null && classification.Slots["authorPerson"].ValueList.Count > 0 ? classification.Slots["authorPerson"].ValueList[0] : "", 
            classification.Slots["authorInstitution"],
            classification.Slots["authorRole"],
            classification.Slots["authorSpecialty"],
            classification.Slots["authorTelecommunication"]
        ) { }
        #endregion

        #region Properties
        public string Name {
            get { return name; }
            set { name = value; }
        }

        public XdsMultiString Institution {
            get { return institution; }
            set { institution = value; }
        }

        public XdsMultiString Role {
            get { return role; }
            set { role = value; }
        }

        public XdsMultiString Speciality {
            get { return speciality; }
            set { speciality = value; }
        }

        public XdsMultiString Telecommunication {
            get { return telecommunication; }
            set { telecommunication = value; }
        }

        public Guid ID {
            get { return identifier; }
            set { identifier = value; }
        }
        #endregion
    }
}
