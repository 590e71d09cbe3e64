using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
	/// <summary>
	/// Represents a relationship between two XdsDocument objects.
	/// Becomes part of an XdsRelationshipCollection.
	/// </summary>
	public class XdsRelationship
	{
		private string _UUID;
		private string _ParentUuid;
		private XdsObjects.Enums.AssociationType _DocumentRelation;
		private XdsCode _Reason;
		private string _Description;

		/// <summary>
		/// Create new relationship
		/// </summary>
		public XdsRelationship() { }

		/// <summary>
		/// Create new relationship based on a parent document
		/// </summary>
		public XdsRelationship(XdsDocument ParentDocument, AssociationType DocumentRelation)
		{
			// Only the parent's UUID is copied at this moment, so a later change to the parent's
			// UUID is not reflected here. A null ParentDocument throws. UUID, Reason and
			// Description stay null until they are set.
			this.ParentUuid = ParentDocument.UUID;
			this.DocumentRelation = DocumentRelation;
		}

		/// <summary>Relationship ID</summary>
		public string UUID
		{
			get { return _UUID; }
			set { _UUID = value; }
		}
		/// <summary>Parent document ID</summary>
		public string ParentUuid
		{
			get { return _ParentUuid; }
			set { _ParentUuid = value; }
		}
		/// <summary>Relation type between this and the parent document</summary>
		public AssociationType DocumentRelation
		{
			get { return _DocumentRelation; }
			set { _DocumentRelation = value; }
		}
		/// <summary>Textual reason for relation</summary>
		public XdsCode Reason
		{
			get { return _Reason; }
			set { _Reason = value; }
		}
		/// <summary>Description of relationship</summary>
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
	}
}
