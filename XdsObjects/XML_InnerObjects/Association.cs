/*
 * Builds ebXML registry Association elements that link a source object id to a target object id,
 * plus a small holder for coded values. Every constructor runs the Identifiable base constructor
 * first, so an Association starts with a freshly generated id that only the internal constructor
 * replaces. Serialization writes the link ends, the association type and the object type as
 * attributes, and any classifications as rim Classification elements. AddClassification copies the
 * association's current id, so that id should be final before classifications are added.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using XdsObjects;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    public class Association : Identifiable
    {
        [XmlAttribute]
        public string sourceObject;
        [XmlAttribute]
        public string targetObject;
        /// <summary>
        /// Defaults to the HasMember association type; only the internal constructor replaces it,
        /// with the description of the given type enum value.
        /// </summary>
        [XmlAttribute]
        public string associationType = "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember";
        [XmlAttribute]
        public string objectType = "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association";
        /// <summary>
        /// Stays null until AddClassification adds the first entry, so a plain association
        /// serializes with no Classification elements.
        /// </summary>
        [XmlElement("Classification", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Classification> Classifications;
        public Association()
        { }
        internal Association(XdsAssociation ObjAssociation)
        {
            sourceObject = ObjAssociation.SourceUUID;
            targetObject = ObjAssociation.TargetUUID;
            id = ObjAssociation.UUID;
            associationType = EnumDescriptionExtensions.GetDescription(ObjAssociation.Type);

            // The SubmissionSetStatus slot is added only when a status value is present; the extra
            // slots are appended after it.
            Slots.AddIfNotNull("SubmissionSetStatus", ObjAssociation.SubmissionSetStatus);

            Slots.Add(ObjAssociation.ExtraSlots);
        }
        /// <summary>
        /// Copies both ids as they are now; changing either object's id later does not update the
        /// association.
        /// </summary>
        public Association(Identifiable source, Identifiable target)
        {
            sourceObject = source.id;
            targetObject = target.id;
        }
        public Association(Identifiable source, string target)
        {
            sourceObject = source.id;
            targetObject = target;
        }
        public Association(string sourceID, string targetID)
        {
            sourceObject = sourceID;
            targetObject = targetID;
        }
        /// <summary>
        /// A null code is ignored and leaves the list untouched; otherwise one classification under
        /// the association-document scheme is appended, pointing at this association's id, with the
        /// code value as node representation, the coding scheme in a slot and the meaning as its
        /// name.
        /// </summary>
        public void AddClassification(string description, XdsCode c)
        {
            if (c == null)
                return;
            if (Classifications == null)
                Classifications = new List<Classification>();

            Classification cls = new Classification();

            //AssociationDocument
            cls.id = XdsInternal.newUUID();
            cls.classificationScheme = XdsInternal.wsAssociationDocument.Scheme;
            cls.classifiedObject = id;
            cls.nodeRepresentation = c.CodeValue;
            cls.Slots.Add(new Slot("codingScheme", c.CodingScheme));
            cls.Name = XdsInternationalString.ToXml(c.CodeMeaning);
            Classifications.Add(cls);
        }
    }
    public class Code
    {
        string m_CodingScheme, m_CodeValue, m_CodeMeaning;
        public string CodingScheme
        {
            get
            {
                return m_CodingScheme;
            }
            set
            {
                m_CodingScheme = value;
            }
        }
        public string CodeValue
        {
            get
            {
                return m_CodeValue;
            }
            set
            {
                m_CodeValue = value;
            }
        }
        public string CodeMeaning
        {
            get
            {
                return m_CodeMeaning;
            }
            set
            {
                m_CodeMeaning = value;
            }
        }
        /// <summary>
        /// Starts every part as an empty string, whereas the three-argument constructor stores its
        /// arguments unchanged, null included.
        /// </summary>
        public Code()
        {
            m_CodingScheme = "";
            m_CodeValue = "";
            m_CodeMeaning = "";
        }
        public Code(string CodingScheme, string CodeValue, string CodeMeaning)
        {
            m_CodingScheme = CodingScheme;
            m_CodeValue = CodeValue;
            m_CodeMeaning = CodeMeaning;
        }
    }
}
