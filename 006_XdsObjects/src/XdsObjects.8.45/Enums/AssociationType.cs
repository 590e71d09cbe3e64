/*
 * Pairs each kind of link between document entries with a fixed URN string held in its Description
 * attribute; the numeric values run from 1 to 9 with no zero member.
 */
using System.ComponentModel;

namespace XdsObjects.Enums {
	/// <summary>
	/// Types of associations between DocumentEntry objects
	/// </summary>
	public enum AssociationType {
		/// <summary>
		/// Only this member takes its URN from the ebXML registry namespace; the others use IHE
		/// namespaces.
		/// </summary>
		[Description("urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember")]
		HasMember = 1,
		[Description("urn:ihe:iti:2007:AssociationType:RPLC")]
		Replace = 2,
		[Description("urn:ihe:iti:2007:AssociationType:XFRM")]
		Transform = 3,
		[Description("urn:ihe:iti:2007:AssociationType:APND")]
		Append = 4,
		[Description("urn:ihe:iti:2007:AssociationType:XFRM_RPLC")]
		TransformAndReplace = 5,
		[Description("urn:ihe:iti:2007:AssociationType:signs")]
		Signs = 6,
		/// <summary>
		/// From here on the URNs carry the 2010 prefix instead of 2007.
		/// </summary>
		[Description("urn:ihe:iti:2010:AssociationType:IsSnapshotOf")]
		IsSnapshotOf=7,
		[Description("urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus")]
		UpdateAvailabilityStatus=8,
		[Description("urn:ihe:iti:2010:AssociationType:SubmitAssociation")]
		SubmitAssociation=9
	}
}
