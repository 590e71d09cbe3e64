/*
 * Holds the results of a registry query as five lists (documents, folders, submission sets,
 * associations and object references) and moves them between this object model and the
 * AdhocQueryResponse XML form. The internal constructor fills the lists from a received response
 * through RegistryQuery.PopulateSearchResults. ToAdHocQueryResponse walks the same lists to build
 * an outgoing response. Combine merges another response's lists into this one and folds in its
 * status, so results from several endpoints can be gathered into one object. SetHomeCommunityID
 * then stamps a community ID on most of the gathered items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
namespace XdsObjects
{
    /// <summary />
    public class XdsQueryResponse : XdsRegistryResponse
    {
        /// <summary>
        /// Each list starts empty and is handed out directly by its Returned property, so callers
        /// read and add to the same instance; only ReturnedObjectRefs can be swapped for another
        /// list.
        /// </summary>
        List<XdsDocument> Documents = new List<XdsDocument>();
        List<XdsFolder> Folders = new List<XdsFolder>();
        List<XdsSubmissionSet> Submissions = new List<XdsSubmissionSet>();
        List<XdsObjectRef> ObjectRefs = new List<XdsObjectRef>();
        List<XdsAssociation> Associations = new List<XdsAssociation>();

        /// <summary />
        public XdsQueryResponse()
        {
        }

        /// <summary>
        /// </summary>
        public XdsQueryResponse(System.Exception e, XdsObjects.Enums.XdsErrorCode ErrorCode)
            : base(e, ErrorCode)
        {
        }
        /// <summary>
        /// </summary>
        public XdsQueryResponse(XdsObjects.Enums.XdsErrorCode ErrorCode, string Location, string CodeContext)
            : base(ErrorCode, Location, CodeContext)
        {
        }
        /// <summary>
        /// </summary>
        public XdsQueryResponse(XdsObjects.Enums.XdsErrorCode ErrorCode, string CodeContext)
            : base(ErrorCode, "", CodeContext)
        {
        }

        /// <summary />
        internal XdsQueryResponse(XdsObjects.XML_InnerObjects.AdhocQueryResponse Response, bool LeafClass, XdsDomain domain)
            : base(Response, domain)
        {
            // The Returned lists are passed in and filled in place; the new empty document list in
            // the fourth position is not kept after the call, so anything put there is dropped.
            RegistryQuery.PopulateSearchResults(Response.RegistryObjList, LeafClass, ReturnedSubmissionSets, new List<XdsDocument> { }, ReturnedDocuments, ReturnedFolders, ReturnedAssociations, ReturnedObjectRefs);
        }
        /// <summary />
        public List<XdsDocument> ReturnedDocuments
        {
            get
            {
                return Documents;
            }
        }
        /// <summary />
        public List<XdsFolder> ReturnedFolders
        {
            get
            {
                return Folders;
            }
        }
        /// <summary />
        public List<XdsAssociation> ReturnedAssociations
        {
            get
            {
                return Associations;
            }
        }
        /// <summary />
        public List<XdsSubmissionSet> ReturnedSubmissionSets
        {
            get
            {

                return Submissions;
            }
        }
        /// <summary />
        public List<XdsObjectRef> ReturnedObjectRefs
        {
            get
            {

                return ObjectRefs;
            }
            set
            {

                // After a replacement, a list reference a caller obtained earlier no longer
                // belongs to this response.
                ObjectRefs = value;
            }
        }

        /// <summary />
        internal AdhocQueryResponse ToAdHocQueryResponse()
        {
            AdhocQueryResponse Response = new AdhocQueryResponse();
            // The status enum name is appended to the ebXML status URN prefix, so Success becomes
            // "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success".
            Response.Status = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:" + Status.ToString();
            base.SetExtension(Response);
            foreach (XdsDocument d in ReturnedDocuments)
            {
                DocumentEntry e = d.ToRemoteDocumentEntry(null, true, null);
                // A patient ID entry is added only when the document has one; an empty or null ID
                // adds nothing.
                if (!string.IsNullOrEmpty(d.PatientID))
                {
                    e.AddPatientID(d.PatientID);
                }
                Response.RegistryObjList.ExtrinsicObjects.Add(e);
            }
            foreach (XdsFolder f in ReturnedFolders)
            {
                RegistryPackage pack = f.ToRemoteRegistryPackage(f.PatientInfo, null);
                Response.RegistryObjList.RegistryPackages.Add(pack);
            }
            foreach (XdsSubmissionSet ss in ReturnedSubmissionSets)
            {
                RegistryPackage pack = ss.ToRemoteRegistryPackage(ss.PatientID, null, true);
                Response.RegistryObjList.RegistryPackages.Add(pack);
            }
            foreach (XdsAssociation a in ReturnedAssociations)
            {
                XML_InnerObjects.Association assoc = new XdsObjects.XML_InnerObjects.Association(a);
                Response.RegistryObjList.Associations.Add(assoc);
            }
            foreach (XdsObjectRef o in ReturnedObjectRefs)
            {
                ObjectRef r = o.ToXMLNode();
                Response.RegistryObjList.ObjectRefs.Add(r);
            }
            return Response;
        }


        /// <summary>
        /// Adds another query response to this query response. This function is useful when combining replies from multiple endpoints
        /// </summary>
        /// <param name="RemoteResponse"></param>
        public void Combine(XdsQueryResponse RemoteResponse)
        {
            // Items are copied only from a Success or PartialSuccess remote response; a Failure or
            // Unknown remote adds no items and affects only the status below.
            if (RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Success || RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.PartialSuccess)
            {
                this.ReturnedSubmissionSets.AddRange(RemoteResponse.ReturnedSubmissionSets);
                this.ReturnedAssociations.AddRange(RemoteResponse.ReturnedAssociations);
                this.ReturnedDocuments.AddRange(RemoteResponse.ReturnedDocuments);
                this.ReturnedFolders.AddRange(RemoteResponse.ReturnedFolders);
                this.ReturnedObjectRefs.AddRange(RemoteResponse.ReturnedObjectRefs);
            }
            // An Unknown local status takes the remote status as it is. Otherwise Success mixed
            // with Failure in either order gives PartialSuccess, and so does any PartialSuccess
            // from the remote. For example, Success then Failure gives PartialSuccess, while
            // Failure with Failure, Success with Success, or any remote Unknown leaves the status
            // unchanged.
            if (this.Status == XdsObjects.Enums.RegistryResponseStatus.Unknown)
            {
                this.Status = RemoteResponse.Status;
            }
            else if (this.Status == XdsObjects.Enums.RegistryResponseStatus.Success && RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Failure)
            {
                this.Status = XdsObjects.Enums.RegistryResponseStatus.PartialSuccess;
            }
            else if (RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.PartialSuccess)
            {
                this.Status = XdsObjects.Enums.RegistryResponseStatus.PartialSuccess;
            }
            else if (this.Status == XdsObjects.Enums.RegistryResponseStatus.Failure && RemoteResponse.Status == XdsObjects.Enums.RegistryResponseStatus.Success)
            {
                this.Status = XdsObjects.Enums.RegistryResponseStatus.PartialSuccess;
            }
        }

        /// <summary />
        public void SetHomeCommunityID(string HomeCommunityID)
        {
            // Associations are left untouched; only documents, submission sets, object references
            // and folders receive the ID.
            foreach (XdsDocument c in ReturnedDocuments)
            {
                c.HomeCommunityID = HomeCommunityID;
            }
            foreach (XdsSubmissionSet e in ReturnedSubmissionSets)
            {
                e.HomeCommunityID = HomeCommunityID;
            }
            foreach (XdsObjectRef e in ReturnedObjectRefs)
            {
                e.HomeCommunityID = HomeCommunityID;
            }
            foreach (XdsFolder e in ReturnedFolders)
            {
                e.HomeCommunityID = HomeCommunityID;
            }
        }
    }
}
