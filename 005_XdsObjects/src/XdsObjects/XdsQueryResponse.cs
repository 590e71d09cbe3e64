/*
 * Holds the result of a registry query as separate lists of documents, folders, submission sets,
 * object references and associations. The lists are filled from a parsed AdhocQueryResponse
 * through XdsLogic.MapQueryResponseData, or by callers. ConvertToInnerObject turns the lists back
 * into an AdhocQueryResponse with a status URN. Combine merges another response's lists and status
 * into this one. SetHomeCommunityID stamps an id only onto objects already in the lists when it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Codes;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Attributes;

namespace XdsObjects
{
   public class XdsQueryResponse : XdsRegistryResponse
   {
      public XdsQueryResponse()
      {
         ExtraSlots_Field = new List<XdsSlot>();
      }

      public XdsQueryResponse(System.Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode)
      { }
      public XdsQueryResponse(XdsErrorCode ErrorCode, string Location, string CodeContext)
         : base(ErrorCode, Location, CodeContext)
      {
      }
      /// <summary>
      /// Passes an empty string as the location to the base constructor.
      /// </summary>
      public XdsQueryResponse(XdsErrorCode ErrorCode, string CodeContext)
         : base(ErrorCode, "", CodeContext)
      {
      }
      internal XdsQueryResponse(AdhocQueryResponse Response,bool IgnoreWarningsInResult, XdsDomain PassedDomain) :
         base(Response,PassedDomain)
      {
         // The second list argument is a fresh list that is not stored on this object, so only the
         // five Returned lists keep the mapped results.
         XdsLogic.MapQueryResponseData(Response.RegistryObjList, IgnoreWarningsInResult, this.ReturnedSubmissionSets, new List<XdsDocument>(), this.ReturnedDocuments, this.ReturnedFolders, this.ReturnedAssociations, this.ReturnedObjectRefs);
      }
      private List<XdsDocument> ReturnedDocuments_Field = new List<XdsDocument>();
      public List<XdsDocument> ReturnedDocuments
      {
         get
         {
            return ReturnedDocuments_Field;
         }
      }
      private List<XdsFolder> ReturnedFolders_Field = new List<XdsFolder>();
      public List<XdsFolder> ReturnedFolders
      {
         get
         {
            return ReturnedFolders_Field;
         }
      }
      private List<XdsAssociation> ReturnedAssociations_Field = new List<XdsAssociation>();
      public List<XdsAssociation> ReturnedAssociations
      {
         get
         {
            return ReturnedAssociations_Field;
         }
      }
      private List<XdsSubmissionSet> ReturnedSubmissionSets_Field = new List<XdsSubmissionSet>();
      public List<XdsSubmissionSet> ReturnedSubmissionSets
      {
         get
         {
            return ReturnedSubmissionSets_Field;
         }
      }
      private List<XdsObjectRef> ReturnedObjectRefs_Field = new List<XdsObjectRef>();
      /// <summary>
      /// This is the only list with a setter; assigning it replaces the list that Combine,
      /// ConvertToInnerObject and SetHomeCommunityID later use.
      /// </summary>
      public List<XdsObjectRef> ReturnedObjectRefs
      {
         get
         {
            return ReturnedObjectRefs_Field;
         }
         set
         {
            ReturnedObjectRefs_Field = value;
         }
      }
      private readonly List<XdsSlot> ExtraSlots_Field = new List<XdsSlot>();
      public List<XdsSlot> ExtraSlots
      {
         get
         {
            return ExtraSlots_Field;
         }
      }
      internal AdhocQueryResponse ConvertToInnerObject()
      {
         AdhocQueryResponse ReturnValue = new AdhocQueryResponse();
         // The enum name is appended to the URN prefix, so Success gives a status ending in
         // "ResponseStatusType:Success".
         ReturnValue.Status = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:" + Status.ToString();

         // Hands ReturnValue to the base-class conversion before any registry objects are
         // appended.
         ConvertToResponseObject(ReturnValue);


         foreach (XdsDocument ThisDocument in this.ReturnedDocuments)
            ReturnValue.RegistryObjList.ExtrinsicObjects.Add(ThisDocument.ConvertToInnerObject(true, null));
         // Folders and submission sets both go into RegistryPackages, with all folders first.
         foreach(XdsFolder ThisFolder in ReturnedFolders)
            ReturnValue.RegistryObjList.RegistryPackages.Add(ThisFolder.ConvertToInnerObject(null));
         foreach (XdsSubmissionSet ThisSubmissionSet in ReturnedSubmissionSets)
            ReturnValue.RegistryObjList.RegistryPackages.Add(ThisSubmissionSet.ConvertToInnerObject(ThisSubmissionSet.PatientID, null, true));
         foreach (XdsObjectRef ThisObjectRef in ReturnedObjectRefs)
            ReturnValue.RegistryObjList.ObjectRefs.Add(ThisObjectRef.ConvertToInnerObject());
         foreach (XdsAssociation ThisAssociation in ReturnedAssociations)
         {
            Association NewAssociation = new Association(ThisAssociation);
            // Associations without a relationship are added as they are, with no duplicate check.
            if (ThisAssociation.XdsRelationship == null)
            {
               ReturnValue.RegistryObjList.Associations.Add(NewAssociation);
            }
            else
            {
               // For relationship associations, the type comes from DocumentRelation and the
               // reason is added as a classification before the duplicate test.
               NewAssociation.associationType=Helpers.ConvertEnumValue<AssociationType>(ThisAssociation.XdsRelationship.DocumentRelation);
               NewAssociation.AddClassification(ThisAssociation.XdsRelationship.Reason);
               // The test compares against every association already added, including plain ones.
               // For example, two relationships with the same source, target and type produce only
               // one entry.
               if (!ReturnValue.RegistryObjList.Associations.Any(v => v.targetObject == NewAssociation.targetObject && v.sourceObject==NewAssociation.sourceObject && v.associationType==NewAssociation.associationType))
                  ReturnValue.RegistryObjList.Associations.Add(NewAssociation);
            }
         }

         return ReturnValue;

      }
      /// <summary>
      /// Objects are copied only when the remote status is Success. Remote PartialSuccess or
      /// Failure adds no objects but still affects the merged status.
      /// </summary>
      public void Combine(XdsQueryResponse RemoteResponse)
      {
         if (RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Success)
         {
            ReturnedSubmissionSets.AddRange(RemoteResponse.ReturnedSubmissionSets);
            ReturnedDocuments.AddRange(RemoteResponse.ReturnedDocuments);
            ReturnedFolders.AddRange(RemoteResponse.ReturnedFolders);
            ReturnedObjectRefs.AddRange(RemoteResponse.ReturnedObjectRefs);
            ReturnedAssociations.AddRange(RemoteResponse.ReturnedAssociations);
         }
         // A response still at Unknown simply adopts the remote status, whatever it is.
         if (Status == XdsObjects.Enums.RegistryResponseStatus.Unknown)
         {
            Status = RemoteResponse.Status;
            return;
         }
         // Once either side is PartialSuccess, the merged status stays PartialSuccess.
         if (Status == XdsObjects.Enums.RegistryResponseStatus.PartialSuccess || RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.PartialSuccess)
         {
            Status = XdsObjects.Enums.RegistryResponseStatus.PartialSuccess;
            return;
         }
         // A Success and Failure mix in either order becomes PartialSuccess. Any other pair, such
         // as Success with Success or Failure with Failure, leaves Status unchanged.
         if ((Status == XdsObjects.Enums.RegistryResponseStatus.Success && RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Failure)
            || (Status == XdsObjects.Enums.RegistryResponseStatus.Failure && RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Success))
         {
            Status = XdsObjects.Enums.RegistryResponseStatus.PartialSuccess;
         }
      }
      /// <summary>
      /// Associations are not touched, and objects added after this call keep their own
      /// HomeCommunityID.
      /// </summary>
      public void SetHomeCommunityID(string HomeCommunityID)
      {
         foreach (XdsDocument ThisDocument in ReturnedDocuments)
            ThisDocument.HomeCommunityID = HomeCommunityID;
         foreach (XdsSubmissionSet ThisSubmissionSet in ReturnedSubmissionSets)
            ThisSubmissionSet.HomeCommunityID = HomeCommunityID;
         foreach (XdsObjectRef ThisObjectRef in ReturnedObjectRefs)
            ThisObjectRef.HomeCommunityID = HomeCommunityID;
         foreach (XdsFolder ThisFolder in ReturnedFolders)
            ThisFolder.HomeCommunityID = HomeCommunityID;
      }
   }
}
