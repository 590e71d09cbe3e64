using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
	/// <summary>
	/// Represents a response to a retrieve document set request
	/// </summary>
	public class XdsRetrieveResponse : XdsRegistryResponse
	{
		/// <summary>
		/// Create new XdsRetrieveResponse object
		/// </summary>
		public XdsRetrieveResponse() : base() { }
		/// <summary>
		/// Create new XdsRetrieveResponse object
		/// </summary>
		/// <param name="e"></param>
		/// <param name="ErrorCode"></param>
		public XdsRetrieveResponse(Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode) { }
		/// <summary>
		/// Create new XdsRetrieveResponse object
		/// </summary>
		/// <param name="ErrorCode"></param>
		/// <param name="Location"></param>
		/// <param name="CodeContext"></param>
		public XdsRetrieveResponse(XdsErrorCode ErrorCode, string Location, string CodeContext) : base(ErrorCode, Location, CodeContext) { }
		
		/// <summary>
		/// Builds the response from its wire form. Each DocumentResponse becomes one XdsDocument,
		/// in list order, with its data, mime type and identifiers copied across.
		/// </summary>
		internal XdsRetrieveResponse(RetrieveDocumentSetResponse I, XdsDomain Domain)
			: base(I.RegistryResponse, Domain)
		{
			foreach (DocumentResponse D in I.DocumentResponseList)
			{
				XdsDocument X = new XdsDocument();
				X.Data = D.DocumentData;
				X.MimeType = D.MimeType;
				X.UniqueID = D.DocumentUniqueID;
				X.RepositoryUniqueId = D.RepositoryUniqueID;
                X.HomeCommunityID = D.HomeCommunityID;

				this.Documents.Add(X);
			}
		}

		private List<XdsDocument> _Documents = new List<XdsDocument>();
		/// <summary>
		/// List of retrieved documents
		/// </summary>
		public List<XdsDocument> Documents { get { return _Documents; } set { _Documents = value; } }

		/// <summary>
		/// Combine responses from multiple systems
		/// </summary>
		/// <param name="RemoteResponse">Document entries, errors, etc from another response</param>
		public void Combine(XdsRetrieveResponse RemoteResponse)
		{
			// Appends both lists without checking for duplicates. Status is not recomputed here,
			// so a status that was already set is kept.
			this.Documents.AddRange(RemoteResponse.Documents);

			Errors.ErrorList.AddRange(RemoteResponse.Errors.ErrorList);
		}

		internal void UpdateStatus()
		{
			// A status is derived only while it is still Unknown, so an explicitly set status is
			// never overridden. With errors, it is PartialSuccess if any document exists,
			// otherwise Failure. With no errors it is Success, even when there are no documents.
			if (Status == RegistryResponseStatus.Unknown)
			{
				if (Errors.ErrorList.Count > 0)
				{
					if (Documents.Count > 0)
					{
						Status = RegistryResponseStatus.PartialSuccess;
					}
					else
					{
						Status = RegistryResponseStatus.Failure;
					}
				}
				else
				{
					Status = RegistryResponseStatus.Success;
				}
			}
		}

		internal RetrieveDocumentSetResponse ToXml()
		{
			RetrieveDocumentSetResponse Result = new RetrieveDocumentSetResponse();

			// Must run before Status is read below, so an Unknown status is resolved before it is
			// written to the XML.
			UpdateStatus();

			foreach (XdsDocument I in this.Documents)
			{
				DocumentResponse Rsp = new DocumentResponse();
				Rsp.DocumentData = I.Data;
				Rsp.DocumentUniqueID = I.UniqueID;
				Rsp.MimeType = I.MimeType;
				Rsp.RepositoryUniqueID = I.RepositoryUniqueId;
				Rsp.HomeCommunityID = I.HomeCommunityID;

				Result.DocumentResponseList.Add(Rsp);
			}
			
			XML_InnerObjects.RegistryResponse RR = new RegistryResponse();
			RR.Status = XML_ENUM_Values.InterpretResponseStatus(Status);
			ToXmlImplementation(RR);
			Result.RegistryResponse = RR;

			return Result;
		}
	}
}
