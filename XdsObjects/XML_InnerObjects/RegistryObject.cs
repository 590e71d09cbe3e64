/*
 * Supplies the parts that registry objects share, namely name, description, classifications and
 * external identifiers, along with the helpers that create the last two. Each helper builds the
 * child, points it at this object's current id, appends it to the matching list and returns it.
 * Commit walks the tree before sending: classifications first, which recurse because
 * Classification is itself a RegistryObject, then this object's slot lengths, then external
 * identifiers. Classification and the plain Document type are also defined here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects;

namespace XdsObjects.XML_InnerObjects
{
    public class RegistryObject : Identifiable
    {
        [XmlElement("Name")]
        public InternationalString Name;
        [XmlElement("Description")]
        public InternationalString Description;
        [XmlElement("Classification", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Classification> Classifications = new List<Classification>();
        [XmlElement("ExternalIdentifier", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<ExternalIdentifier> ExternalIdentifiers = new List<ExternalIdentifier>();

        /// <summary>
        /// The scheme and display name both come from the target, so one target describes one kind
        /// of identifier.
        /// </summary>
        internal ExternalIdentifier xIdent(WsTarget Target, string Value)
        {
            ExternalIdentifier Result;
            Result = new ExternalIdentifier();
            Result.identificationScheme = Target.Scheme;
            Result.registryObject = id;
            Result.Name = (InternationalString)Target.Name;
            Result.value = Value;
            ExternalIdentifiers.Add(Result);
            return Result;
        }
        internal Classification Cls(WsTarget Target, XdsAuthor Author)
        {
            Classification Result;
            Result = new Classification();
            Result.id = XdsInternal.newUUID();
            Result.classificationScheme = Target.Scheme;
            Result.classifiedObject = id;
            Result.nodeRepresentation = "";
            // The four author slots are added even when a value is null; the telecommunication
            // slot is added only when present.
            Result.Slots.Add(new Slot("authorPerson", Author.Name));
            Result.Slots.Add(new Slot("authorInstitution", Author.Institution));
            Result.Slots.Add(new Slot("authorRole", Author.Role));
            Result.Slots.Add(new Slot("authorSpecialty", Author.Speciality));
            if (Author.Telecommunication != null)
                Result.Slots.Add(new Slot("authorTelecommunication", Author.Telecommunication));
            Classifications.Add(Result);
            return Result;
        }
        internal Classification Cls(WsTarget Target, XdsCode Code)
        {
            Classification Result;
            Result = new Classification();
            Result.id = XdsInternal.newUUID();
            Result.classificationScheme = Target.Scheme;
            Result.classifiedObject = id;
            // Example: a code with value X, scheme S and meaning M gives nodeRepresentation X, a
            // codingScheme slot holding S and the name M.
            Result.nodeRepresentation = Code.CodeValue;
            Result.Slots.Add(new Slot("codingScheme", Code.CodingScheme));
            Result.Name = XdsInternationalString.ToXml(Code.CodeMeaning);
            Classifications.Add(Result);
            return Result;
        }
        internal void Commit()
        {
            foreach (Classification C in Classifications)
                C.Commit();
            foreach (XdsObjects.XML_InnerObjects.Slot S in Slots)
                S.checkValueLengths();
            foreach (ExternalIdentifier E in ExternalIdentifiers)
                E.Commit();
        }
    }
    public class Classification : RegistryObject
    {
        [XmlAttribute]
        public string classificationScheme;
        [XmlAttribute]
        public string classifiedObject;
        [XmlAttribute]
        public string nodeRepresentation;
        [XmlAttribute]
        public string classificationNode;
        /// <summary>
        /// Assigns a fresh UUID so each classification has its own id, distinct from the object it
        /// classifies.
        /// </summary>
        public Classification()
        {
            id = XdsInternal.newUUID();
        }
        public Classification(string ClassificationScheme, string ClassifiedObject, string NodeRepresentation, string ClassificationNode)
        {
            id = XdsInternal.newUUID();
            classificationScheme = ClassificationScheme;
            classifiedObject = ClassifiedObject;
            nodeRepresentation = NodeRepresentation;
            classificationNode = ClassificationNode;
        }
    }
    public class Document
    {
        [XmlAttribute]
        public string id;
        /// <summary>
        /// Serialized as the element's text content, which XmlSerializer writes in base64.
        /// </summary>
        [XmlText]
        public byte[] data;
    }
}
