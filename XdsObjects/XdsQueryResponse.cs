/*
 * Holds the outcome of a registry query as five lists (documents, folders, associations,
 * submission sets, object references) plus extra slots, on top of the status and errors kept by
 * XdsRegistryResponse. The internal constructor fills the lists from an incoming
 * AdhocQueryResponse through Utilities.LoadXdsDocuments, and ToAdhocQueryResponse rebuilds a
 * response of that type from them. Combine merges another response's lists into these and folds
 * the two statuses together, and SetHomeCommunityID stamps a community id on the returned items.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
  public class XdsQueryResponse : XdsRegistryResponse
  {
    /// <summary>
    /// The field initializer runs before every constructor body, so ExtraSlots is never null, even
    /// in the constructors that do not assign it.
    /// </summary>
    private List<XdsSlot> extraSlots = new List<XdsSlot>();
    private List<XdsDocument> returnedDocuments;
    private List<XdsFolder> returnedFolders;
    private List<XdsAssociation> returnedAssociations;
    private List<XdsSubmissionSet> returnedSubmissionSets;
    private List<XdsObjectRef> returnedObjectRefs;

    public XdsQueryResponse()
      : base()
    {
      returnedDocuments = new List<XdsDocument>();
      returnedFolders = new List<XdsFolder>();
      returnedAssociations = new List<XdsAssociation>();
      returnedSubmissionSets = new List<XdsSubmissionSet>();
      returnedObjectRefs = new List<XdsObjectRef>();
      this.extraSlots = new List<XdsSlot>();
    }

    /// <summary>
    /// The error constructors still create empty lists, so callers can read and merge every list
    /// without null checks.
    /// </summary>
    public XdsQueryResponse(Exception e, XdsErrorCode ErrorCode)
      : base(e, ErrorCode)
    {
      returnedDocuments = new List<XdsDocument>();
      returnedFolders = new List<XdsFolder>();
      returnedAssociations = new List<XdsAssociation>();
      returnedSubmissionSets = new List<XdsSubmissionSet>();
      returnedObjectRefs = new List<XdsObjectRef>();
    }

    public XdsQueryResponse(XdsErrorCode ErrorCode, string Location, string CodeContext)
      : base(ErrorCode, Location, CodeContext)
    {
      returnedDocuments = new List<XdsDocument>();
      returnedFolders = new List<XdsFolder>();
      returnedAssociations = new List<XdsAssociation>();
      returnedSubmissionSets = new List<XdsSubmissionSet>();
      returnedObjectRefs = new List<XdsObjectRef>();
    }

    /// <summary>
    /// Delegates with an empty Location.
    /// </summary>
    public XdsQueryResponse(XdsErrorCode ErrorCode, string CodeContext)
      : this(ErrorCode, string.Empty, CodeContext)
    {
    }

    internal XdsQueryResponse(AdhocQueryResponse response, bool structured, XdsDomain domain)
      : base(response, domain)
    {
      returnedDocuments = new List<XdsDocument>();
      returnedFolders = new List<XdsFolder>();
      returnedAssociations = new List<XdsAssociation>();
      returnedSubmissionSets = new List<XdsSubmissionSet>();
      returnedObjectRefs = new List<XdsObjectRef>();
      // The property lists are filled in place by the loader. The fourth argument is a new list
      // that is not stored anywhere, so whatever the loader puts there is dropped.
      Utilities.LoadXdsDocuments(response.RegistryObjList, structured, ReturnedSubmissionSets, new List<XdsDocument>(), ReturnedDocuments, ReturnedFolders, ReturnedAssociations, ReturnedObjectRefs);
    }

    public List<XdsDocument> ReturnedDocuments
    {
      get
      {
        return this.returnedDocuments;
      }
    }

    public List<XdsFolder> ReturnedFolders
    {
      get
      {
        return this.returnedFolders;
      }
    }

    public List<XdsAssociation> ReturnedAssociations
    {
      get
      {
        return this.returnedAssociations;
      }
    }

    public List<XdsSubmissionSet> ReturnedSubmissionSets
    {
      get
      {
        return this.returnedSubmissionSets;
      }
    }

    /// <summary>
    /// Unlike the other lists, this one can be replaced. It must not be set to null, because
    /// ToAdhocQueryResponse, Combine and SetHomeCommunityID iterate it without a check.
    /// </summary>
    public List<XdsObjectRef> ReturnedObjectRefs
    {
      get
      {
        return this.returnedObjectRefs;
      }
      set
      {
        this.returnedObjectRefs = value;
      }
    }

    public List<XdsSlot> ExtraSlots
    {
      get
      {
        return this.extraSlots;
      }
    }

    internal AdhocQueryResponse ToAdhocQueryResponse()
    {
      AdhocQueryResponse adhocQueryResponse = new AdhocQueryResponse();
      // Appends the enum name to the status URN prefix. For example, Success gives
      // "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success".
      adhocQueryResponse.Status = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:" + Status.ToString();
      // Copies the error list before any registry objects are added.
      this.FillErrorList(adhocQueryResponse);
      foreach (XdsDocument returnedDocument in ReturnedDocuments)
      {
        // Patient details are handed over only when the document has a non-empty PatientID;
        // otherwise null is passed.
        DocumentEntry documentEntry = returnedDocument.documentEntryFor(string.IsNullOrEmpty(returnedDocument.PatientID) ? null : returnedDocument.PatientInfo, true, null);
        adhocQueryResponse.RegistryObjList.ExtrinsicObjects.Add(documentEntry);
      }
      foreach (XdsFolder returnedFolder in ReturnedFolders)
      {
        RegistryPackage registryPackage = returnedFolder.ToRegistryPackageObject(returnedFolder.PatientInfo, null);
        adhocQueryResponse.RegistryObjList.RegistryPackages.Add(registryPackage);
      }
      foreach (XdsSubmissionSet returnedSubmissionSet in ReturnedSubmissionSets)
      {
        RegistryPackage registryPackage = returnedSubmissionSet.ToRegistryPackage(returnedSubmissionSet.PatientID, null, true);
        adhocQueryResponse.RegistryObjList.RegistryPackages.Add(registryPackage);
      }
      foreach (XdsAssociation returnedAssociation in ReturnedAssociations)
      {
        // A fresh matcher per association holds the candidate, so its Matches method can serve as
        // the predicate for Any.
        XdsQueryResponse.AssociationMatcher matcher = new XdsQueryResponse.AssociationMatcher();
        matcher.Candidate = new Association(returnedAssociation);
        // When there is a relationship, the association type comes from the description of
        // DocumentRelation and a classification is added. The candidate is then skipped if an
        // association with the same source, target and type is already in the list. Associations
        // without a relationship are always appended, with no duplicate check.
        if (returnedAssociation.XdsRelationship != null)
        {
          matcher.Candidate.associationType = EnumDescriptionExtensions.GetDescription(returnedAssociation.XdsRelationship.DocumentRelation);
          matcher.Candidate.AddClassification(returnedAssociation.XdsRelationship.Description, returnedAssociation.XdsRelationship.Reason);
          if (!adhocQueryResponse.RegistryObjList.Associations.Any<Association>(new Func<Association, bool>(matcher.Matches)))
            adhocQueryResponse.RegistryObjList.Associations.Add(matcher.Candidate);
        }
        else
          adhocQueryResponse.RegistryObjList.Associations.Add(matcher.Candidate);
      }
      foreach (XdsObjectRef returnedObjectRef in ReturnedObjectRefs)
      {
        ObjectRef objectRef = returnedObjectRef.AsObjectRef();
        adhocQueryResponse.RegistryObjList.ObjectRefs.Add(objectRef);
      }
      return adhocQueryResponse;
    }

    public void Combine(XdsQueryResponse RemoteResponse)
    {
      // Items are taken only from a Success or PartialSuccess response; the lists of a failed
      // remote response are ignored, though its status is still folded in below.
      if (RemoteResponse.Status == RegistryResponseStatus.Success || RemoteResponse.Status == RegistryResponseStatus.PartialSuccess)
      {
        ReturnedSubmissionSets.AddRange(RemoteResponse.ReturnedSubmissionSets);
        ReturnedDocuments.AddRange(RemoteResponse.ReturnedDocuments);
        ReturnedFolders.AddRange(RemoteResponse.ReturnedFolders);
        ReturnedAssociations.AddRange(RemoteResponse.ReturnedAssociations);
        ReturnedObjectRefs.AddRange(RemoteResponse.ReturnedObjectRefs);
      }
      // An Unknown local status simply adopts the remote one, whatever it is.
      if (Status == RegistryResponseStatus.Unknown)
      {
        Status = RemoteResponse.Status;
        return;
      }
      // PartialSuccess on either side wins. For example, Failure combined with PartialSuccess
      // gives PartialSuccess.
      if (Status == RegistryResponseStatus.PartialSuccess || RemoteResponse.Status == RegistryResponseStatus.PartialSuccess)
      {
        Status = RegistryResponseStatus.PartialSuccess;
        return;
      }
      // Mixed Success and Failure (in either order) becomes PartialSuccess, while matching
      // statuses stay as they are. For example, Failure plus Failure remains Failure.
      if (Status == RegistryResponseStatus.Success)
      {
        if (RemoteResponse.Status == RegistryResponseStatus.Failure)
          Status = RegistryResponseStatus.PartialSuccess;
      }
      else if (Status == RegistryResponseStatus.Failure && RemoteResponse.Status == RegistryResponseStatus.Success)
      {
        Status = RegistryResponseStatus.PartialSuccess;
      }
    }

    /// <summary>
    /// Only documents, folders, submission sets and object references are stamped; associations
    /// keep their own value.
    /// </summary>
    public void SetHomeCommunityID(string HomeCommunityID)
    {
      foreach (XdsDocument returnedDocument in ReturnedDocuments)
        returnedDocument.HomeCommunityID = HomeCommunityID;
      foreach (XdsFolder returnedFolder in ReturnedFolders)
        returnedFolder.HomeCommunityID = HomeCommunityID;
      foreach (XdsSubmissionSet returnedSubmissionSet in ReturnedSubmissionSets)
        returnedSubmissionSet.HomeCommunityID = HomeCommunityID;
      foreach (XdsObjectRef returnedObjectRef in ReturnedObjectRefs)
        returnedObjectRef.HomeCommunityID = HomeCommunityID;
    }

    /// <summary>
    /// Match test for deduplicating outgoing associations by source, target and type, each compared
    /// with ==.
    /// </summary>
    private sealed class AssociationMatcher
    {
      public Association Candidate;

      public AssociationMatcher()
      {
      }

      internal bool Matches(Association other)
      {
        return other.sourceObject == this.Candidate.sourceObject
          && other.targetObject == this.Candidate.targetObject
          && other.associationType == this.Candidate.associationType;
      }
    }
  }
}
