using System;
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects;

// Reference to SubmissionSet

namespace XdsObjects;

/// <summary>
/// Reference from a SubmissionSet to documents and registery objects included in the submission.
/// </summary>
public class XdsObjectRef
	{
	public XdsObjectRef()
		{
		}

	/// <summary>
	/// Reference from a SubmissionSet to documents and registery objects included in the submission. The UUID for the
	/// object in this instance is the UUID of an XdsDocument or XdsRegistryPackage
	/// instance.
	/// </summary>
	/// <param name="Uuid">UUID for the document or registry object being referenced</param>
	/// <param name="HomeCommunityID">The OID of the remote community owning the UUID. Used by with "cross-gateway retrieve" requests.</param>
	public XdsObjectRef(string Uuid, string HomeCommunityID)
		{
		UUID = Uuid;
		this.HomeCommunityID = HomeCommunityID;
		}

	/// <summary>
	/// Reference from a SubmissionSet to documents and registery objects included in the submission. The UUID for the
	/// object in this instance is the UUID of an XdsDocument or XdsRegistryPackage
	/// instance.
	/// </summary>
	/// <param name="Uuid">UUID for the document or registry object being referenced</param>
	public XdsObjectRef(string Uuid)
		{
		UUID = Uuid;
		}

	/// <summary>
	/// Gets or sets the document ID
	/// </summary>
	public string UUID
		{
		get => uUID;
		set => uUID = value;
		}

	/// <summary>
	/// Community OID
	/// </summary>
	public string HomeCommunityID
		{
		get => homeCommunityID;
		set => homeCommunityID = value;
		}

	internal ObjectRef ToObjectRef()
		{
		return new ObjectRef { id = UUID, home = HomeCommunityID };
		}

	private string uUID;

	private string homeCommunityID;
	}
/// <summary>
/// A collection of references to documents and registry objects
/// </summary>
public class XdsObjectRefList : List<XdsObjectRef>
	{
	/// <summary>
	/// Add a UUID string
	/// </summary>
	/// <param name="UUID"></param>
	public void Add(string UUID)
		{
		base.Add(new XdsObjectRef(UUID));
		}

	/// <summary>
	/// Add a IEnumerable list of strings
	/// </summary>
	/// <param name="List"></param>
	public void Add(IEnumerable<string> List)
		{
		foreach (string s in List)
			base.Add(new XdsObjectRef(s));
		}

	/// <summary>
	/// Return a list of all references - set as a list of strings
	/// </summary>
	/// <returns></returns>
	public List<string> StringList()
		{
		List<string> o = new List<string>();
		foreach (XdsObjectRef ro in this)
			o.Add(ro.UUID.ToUpper());
		return o;
		}

	/// <summary>
	/// Return a list of all references - set as a list of Guids.
	/// XDS user the term "Guid", when they really mean UUIDs OIDs, since the urn:uuid prefix is still present.
	/// This method gives you a list of proper Guids
	/// </summary>
	/// <returns></returns>
	public List<Guid> GuidList()
		{
		List<Guid> o = new List<Guid>();
		foreach (XdsObjectRef ro in this)
			if (!string.IsNullOrEmpty(ro.UUID))
				if (ro.UUID.StartsWith("urn:uuid:"))
					o.Add(new Guid(ro.UUID.Replace("urn:uuid:", "")));
		return o;
		}
	}
