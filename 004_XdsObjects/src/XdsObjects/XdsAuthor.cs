using System;
using System.Xml.Serialization;

namespace XdsObjects
{
	/// <summary>
	/// Author details of a document
	/// </summary>
	[Serializable]
    public class XdsAuthor
    {
		/// <summary>
		/// Create new XdsAuthor object
		/// </summary>
		public XdsAuthor() : base() { this.ID = Guid.NewGuid(); }

		internal XdsAuthor(string Name, XML_InnerObjects.Slot Institution, XML_InnerObjects.Slot Role, XML_InnerObjects.Slot Speciality)
            : this()
        {
            this.Name = Name;
            if (Institution != null)
            {
                this.Institution = Institution.ValueList;
            }
            if (Role != null)
            {
                this.Role = Role.ValueList;
            }
            if (Speciality != null)
            {
                this.Speciality = Speciality.ValueList;
            }
        }

        /// <summary>
        /// Create new XdsAuthor object
        /// </summary>
        public XdsAuthor(string Name, XdsMultiString Institution, XdsMultiString Role, XdsMultiString Speciality)
            : this()
        {
            this.Name = Name;
            this.Institution = Institution;
            this.Role = Role;
            this.Speciality = Speciality;
        }


		/// <summary>
		/// Returns true if objects are equal
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns>true if values match</returns>
		public override bool Equals(object obj)
		{
			XdsAuthor other;

			if (obj == null)
			{
				return false;
			}

			other = (XdsAuthor)obj;
			if (other.Name != this.Name)
			{
				return false;
			}
			if (other.Institution != this.Institution)
			{
				return false;
			}
			if (other.Role != this.Role)
			{
				return false;
			}
			if (other.Speciality != this.Speciality)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a unique hash code for the author
		/// </summary>
		/// <returns>hash</returns>
		public override int GetHashCode()
		{
			return (Name + Institution + Role + Speciality).GetHashCode();
		}

        internal XdsAuthor(XML_InnerObjects.Classification A)
            : this(A.Slots["authorPerson"].ValueList[0],
            A.Slots["authorInstitution"],
            A.Slots["authorRole"],
            A.Slots["authorSpecialty"])
        { }

        private string _Name;
        private XdsMultiString _Institution;
        private XdsMultiString _Role;
        private XdsMultiString _Speciality;
		private Guid _ID;

        /// <summary>
        /// Full author name
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Institution/organization creating the document
        /// </summary>
        public XdsMultiString Institution
        {
            get { return _Institution; }
            set { _Institution = value; }
        }

        /// <summary>
        /// Role of the author in creating the document
        /// </summary>
        public XdsMultiString Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        /// <summary>
        /// Specialty of the author in creating the document
        /// </summary>
        public XdsMultiString Speciality
        {
            get { return _Speciality; }
            set { _Speciality = value; }
        }

		/// <summary>
		/// Unique author ID
		/// </summary>
		public Guid ID
		{
			get { return _ID; }
			set { _ID = value; }
		}
    }
}
