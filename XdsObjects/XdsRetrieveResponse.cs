using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
  /// <summary>
  /// XDS Retrieve Documents Set Document Response
  /// </summary>
  public class XdsRetrieveResponse : XdsRegistryResponse
  {
    #region Initialize

    /// <summary>
    /// Default Object
    /// </summary>
    public XdsRetrieveResponse()
    {
      Status = RegistryResponseStatus.Unknown;
    }

    /// <summary>
    /// Builds the error
    /// </summary>
    /// <param name="e">Error</param>
    /// <param name="ErrorCode">Error Code</param>
    public XdsRetrieveResponse(Exception e, XdsErrorCode ErrorCode)
      : base(e, ErrorCode)
    {
    }

    /// <summary>
    /// Builds the error
    /// </summary>
    /// <param name="ErrorCode">Error Code</param>
    /// <param name="Location">Error Location</param>
    /// <param name="CodeContext">Error Code Context</param>
    public XdsRetrieveResponse(XdsErrorCode ErrorCode, string Location, string CodeContext)
      : base(ErrorCode, Location, CodeContext)
    {
    }

    #endregion Initialize

    #region Responses

    /// <summary>
    /// Retrieves the list of documents
    /// </summary>
    public List<XdsDocument> Documents
    {
      get
      {
        return documents;
      }
      set
      {
        documents = value;
      }
    }
    List<XdsDocument> documents = new List<XdsDocument>();

    #endregion Responses
    #region Methods

    /// <summary>
    /// Combines these results with the remote results
    /// </summary>
    /// <param name="RemoteResponse">Remote Response</param>
    public void Combine(XdsRetrieveResponse RemoteResponse)
    {
      Documents.AddRange(RemoteResponse.Documents);
      Errors.ErrorList.AddRange(RemoteResponse.Errors.ErrorList);
    }

    #endregion Methods

    #region Translator

    /// <summary>
    /// Loads from the retrieve response
    /// </summary>
    internal XdsRetrieveResponse(RetrieveDocumentSetResponse Response, XdsDomain Domain)
      : base(Response.RegistryResponse, Domain)
    {
      //Load the responses
      foreach (DocumentResponse DocReq in Response.DocumentResponseList)
      {
        //Build the document
        XdsDocument Doc = new XdsDocument();

        //Load the data types
        Doc.Data               = DocReq.DocumentData;
        Doc.MimeType           = DocReq.MimeType;
        Doc.UniqueID           = DocReq.DocumentUniqueID;
        Doc.RepositoryUniqueId = DocReq.RepositoryUniqueID;
        Doc.HomeCommunityID    = DocReq.HomeCommunityID;

        //Load the document
        Documents.Add(Doc);
      }
    }

    /// <summary>
    /// Translator Method
    /// </summary>
    internal void getStatus()
    {
      //Only set the status when it has not been set yet
      if (Status != RegistryResponseStatus.Unknown)
        return;

      //Check to see if its success or partial success or failure
      if (Errors.ErrorList.Count > 0)
        Status = Documents.Count > 0 ? RegistryResponseStatus.PartialSuccess : RegistryResponseStatus.Failure;
      else
        Status = RegistryResponseStatus.Success;
    }

    /// <summary>
    /// The status of the response, worked out from the documents and errors when not set yet
    /// </summary>
    internal override RegistryResponseStatus GetStatus()
    {
      getStatus();
      return Status;
    }

    /// <summary>
    /// Translator Method
    /// </summary>
    internal RetrieveDocumentSetResponse ToRetrieveDocumentSetResponse()
    {
      //Load the Objects
      RetrieveDocumentSetResponse Response = new RetrieveDocumentSetResponse();

      //Load the Registry Response
      getStatus();

      //Load the data
      foreach (XdsDocument DR in Documents)
      {
        //Build the document
        DocumentResponse DocR = new DocumentResponse();

        //Load the data
        DocR.DocumentData         = DR.Data;
        DocR.DocumentUniqueID     = DR.UniqueID;
        DocR.MimeType             = DR.MimeType;
        DocR.RepositoryUniqueID   = DR.RepositoryUniqueId;
        DocR.HomeCommunityID      = DR.HomeCommunityID;

        //Load to the outer object
        Response.DocumentResponseList.Add(DocR);
      }

      //Load the registry response
      RegistryResponse Registry = new RegistryResponse();

      //Load the status
      Registry.Status = Utilities.BuildResponseStatusString(this.Status);

      //Invoke the Load
      base.FillErrorList(Registry);

      //Load to the main object
      Response.RegistryResponse = Registry;

      //Return the response
      return Response;
    }

    #endregion Translator
  }
}
