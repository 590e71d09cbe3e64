/*
 * Maps repository identifiers to retrieval endpoints and fetches the imaging objects named in a
 * key object selection manifest or in an explicit request. Registration fills two tables: one from
 * AE title to repository OID, and one from OID to an endpoint handler, which is either a web
 * service or a DICOM C-MOVE link. A retrieval looks up the request's repository OID in the second
 * table and passes the request to that handler. The handler delivers each retrieved stream to a
 * callback, and a collector turns these into XdsDocument objects or DICOM datasets. Endpoints must
 * be registered before retrieval, or the lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Text;
using System.Security.Cryptography;
using DicomObjects;
using XdsObjects.Enums;
using XdsObjects.EventArguments;
using ValreTix.Security;


namespace XdsObjects 
{
	/// <summary>
	/// Imaging section of the API
	/// </summary>
	public class XdsImagingClient
	{
		/// <summary>
		/// Passed as the domain to every retrieval started through RetrieveImages.
		/// </summary>
		public XdsDomain XdsDomain { get; set; }

		/// <summary>
		/// Transfer syntax UIDs used for requests that name none; the setter replaces the list
		/// object, so later requests share the new list.
		/// </summary>
		public List<string> AcceptedTransferSyntaxes
		{
			get
			{
				return _AcceptedTransferSyntaxes;
			}
			set
			{
				_AcceptedTransferSyntaxes = value;
			}
		}

		/// <summary>
		/// AE title to repository OID; lets a manifest series that gives only a Retrieve AE Title
		/// be routed.
		/// </summary>
		Dictionary<string, string> _AETToOIDTable = new Dictionary<string, string>();
		/// <summary>
		/// Repository OID to the handler that performs the retrieval; GetRepositoryWithOID is the
		/// only reader.
		/// </summary>
		Dictionary<string, iEndpointHandler> _RepositoryToEndpointTable = new Dictionary<string, iEndpointHandler>();

		List<string> _AcceptedTransferSyntaxes = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="XdsImagingClient"/> class.
		/// </summary>
		public XdsImagingClient()
		{
			// Defaults are the DICOM Implicit VR Little Endian and JPEG Lossless (process 14, SV1)
			// transfer syntaxes.
			AcceptedTransferSyntaxes.Add("1.2.840.10008.1.2");
			AcceptedTransferSyntaxes.Add("1.2.840.10008.1.2.4.70");
			XdsDomain = new XdsDomain();
		}

		/// <summary>
		/// Registers a web endpoint under an OID, generating one when only an AET is given; a
		/// duplicate AET or OID makes Dictionary.Add throw, and the AET table may already have been
		/// updated by then.
		/// </summary>
		public void AddWebServiceEndpoint(string AET, string OID, string Endpoint, XdsIRetrievalMethod Method, ITlsClientSecurity Security, Func<string> GetSecurity = null)
		{
			if (!string.IsNullOrEmpty(AET) && string.IsNullOrEmpty(OID) == false)
				_AETToOIDTable.Add(AET, OID);
			else
			{
				// AET without OID: a fresh OID is generated so the endpoint can still be keyed and
				// reached by AET.
				if (!string.IsNullOrEmpty(AET) && string.IsNullOrEmpty(OID))
				{
					OID = XdsGlobal.NewOID();
					_AETToOIDTable.Add(AET, OID);
				}
				else
				{
					// Reached when AET is empty; a given OID alone is enough, and the endpoint is
					// then reachable only by that OID.
					if (string.IsNullOrEmpty(OID))
						throw new ArgumentException("Either AET or OID must be specified");
				}
			}
			// Security and the optional header delegate are stored in the handler and used on
			// every call to this endpoint.
			_RepositoryToEndpointTable.Add(OID, new iEndpointHandler_IMAGING_WEB(Endpoint, Security, Method, GetSecurity));

		}

		/// <summary>
		/// Registers a C-MOVE endpoint; unlike the web variant, the AET is always added to the AET
		/// table, so a duplicate AET throws.
		/// </summary>
		public void AddCMoveEndpoint(string AET, string OID, string Host, int Port, string LocalAET, string RemoteAET, ITlsClientSecurity Security)
		{
			if(string.IsNullOrEmpty(OID))
			{
				OID = XdsGlobal.NewOID();
			}

			var handler = new iEndpointHandler_CMove();
			handler.Host = Host;
			handler.Port = Port;
			handler.LocalAET = LocalAET;
			handler.RemoteAET = RemoteAET;
			handler.Security = Security;
			_AETToOIDTable.Add(AET, OID);
			_RepositoryToEndpointTable.Add(OID, handler);
		}

		/// <summary>
		/// Collects results as DICOM datasets; a C-MOVE repository never invokes the callback, so
		/// it adds nothing to the returned collection.
		/// </summary>
		public DicomDataSetCollection RetrieveImages(DicomDataSet KOS)
		{
			var handler = new iEndpointHandler_IMAGING2();
			this.RetrieveObjects(KOS, handler.Callback, XdsDomain);
			return handler._Retrieved;
		}

		public DicomDataSetCollection RetrieveImages(XdsImagingRetrieveRequest request)
		{
			var handler = new iEndpointHandler_IMAGING2();
			this.RetrieveObjects(request, handler.Callback, XdsDomain);
			return handler._Retrieved;
		}

		/// <summary>
		/// Results come back as XdsDocument objects, one per callback made by the repository
		/// handler.
		/// </summary>
		public List<XdsDocument> RetrieveObjects(XdsImagingRetrieveRequest Request, XdsDomain Domain)
		{
			var handler = new iEndpointHandler_IMAGING();
			// Assigns the client's own list object rather than a copy, so the request and the
			// client then share it.
			if(Request.TransferSyntaxes == null || Request.TransferSyntaxes.Count == 0)
			{
				Request.TransferSyntaxes = AcceptedTransferSyntaxes;
			}
			GetRepositoryWithOID(Request.RepositoryUniqueId).RetrieveObjects(Request, handler.Callback, Domain);
			return handler._Retrieved;
		}

		/// <summary>
		/// Skips the transfer syntax defaulting done by the public overload.
		/// </summary>
		internal void RetrieveObjects(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain)
		{
			GetRepositoryWithOID(request.RepositoryUniqueId).RetrieveObjects(request, callback, domain);
		}

		/// <summary>
		/// Throws unless the manifest carries the evidence sequence; each derived request is sent
		/// to its own repository in turn.
		/// </summary>
		internal void RetrieveObjects(DicomDataSet kos, HandleRetriveResult callback, XdsDomain domain)
		{
			// Check for Manifest (Current Requested Procedure Evidence Sequence)
			if (kos[0x0040, 0xA375].ExistsWithValue)
			{
				foreach (var element in CreateRequestsFromKOS(kos))
				{
					GetRepositoryWithOID(element.RepositoryUniqueId).RetrieveObjects(element, callback, domain);
				}
			}
			else
			{
				throw new Exception("No manifest found");
			}
		}

		/// <summary>
		/// Builds one request per referenced series, each holding a single study and a single
		/// series. Example: one study with two series in the same repository yields two requests,
		/// not one merged request.
		/// </summary>
		public List<XdsImagingRetrieveRequest> CreateRequestsFromKOS(DicomDataSet KOS)
		{
			var retRequests = new List<XdsImagingRetrieveRequest>();

			// studies (Current Requested Procedure Evidence Sequence)
			foreach (DicomDataSet studySeq in (DicomDataSetCollection)KOS[0x0040, 0xA375].Value)
			{
				// Study Instance UID
				string studyUID = studySeq[0x0020, 0x000D].Value.ToString();
				// series (Referenced Series Sequence)
				if (studySeq[0x0008, 0x1115].ExistsWithValue)
				{
					foreach (DicomDataSet seriesSeq in (DicomDataSetCollection)studySeq[0x0008, 0x1115].Value)
					{
						// Retrieve Location UID
						string repositoryUID = seriesSeq[0x0040, 0xE011].Value as string;
						// Retrieve Location UID missing: the first Retrieve AE Title is used and
						// mapped through the AET table.
						if (string.IsNullOrEmpty(repositoryUID))
						{
							// Retrieve AE Title
							string[] dataSetAETs = seriesSeq[0x0008, 0x0054].Value as string[];
							if (dataSetAETs == null || dataSetAETs.Length == 0 || dataSetAETs[0] == "")
								throw new Exception("Either AET or repository UID is needed!");
							// An AET that was never registered leaves the UID empty, which the
							// check below turns into an exception.
							if (_AETToOIDTable.ContainsKey(dataSetAETs[0]))
								repositoryUID = GetRepositoryOIDWithAET(dataSetAETs[0]);
						}
						if (string.IsNullOrEmpty(repositoryUID))
							throw new Exception("Need either AET or RepositoryOID");

						// Despite its name, this is a new request for this series alone.
						var existingRequest = new XdsImagingRetrieveRequest();
						existingRequest.Studies.Add(new DicomStudy(studyUID));
						DicomStudy study = existingRequest.Studies[existingRequest.Studies.Count - 1];
						existingRequest.RepositoryUniqueId = repositoryUID;
						// Series Instance UID
						string seriesID = seriesSeq[0x0020, 0x000E].Value.ToString();
						study.Series.Add(new DicomSeries(seriesID));
						DicomSeries series = study.Series[study.Series.Count - 1];
						// Referenced SOP Sequence
						if (seriesSeq[0x0008, 0x1199].ExistsWithValue)
						{
							DicomDataSetCollection dataSets = (DicomDataSetCollection)seriesSeq[0x0008, 0x1199].Value;
							if (dataSets.Count > 0)
							{
								foreach (DicomDataSet item in dataSets)
								{
									// Referenced SOP Instance UID
									series.DocumentUniqueIds.Add(item[0x0008, 0x1155].Value.ToString());
								}
							}
						}
						retRequests.Add(existingRequest);
						// Every generated request shares the client's transfer syntax list.
						existingRequest.TransferSyntaxes = AcceptedTransferSyntaxes;
					}
				}
			}
			return retRequests;
		}

		/// <summary>
		/// Clears both tables together, so no OID keeps an endpoint whose AET mapping is gone.
		/// </summary>
		public void ClearAETs()
		{
			_AETToOIDTable.Clear();
			_RepositoryToEndpointTable.Clear();
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown AET; the manifest path checks ContainsKey
		/// first.
		/// </summary>
		internal string GetRepositoryOIDWithAET(string aet)
		{
			return _AETToOIDTable[aet];
		}

		/// <summary>
		/// Single resolution point; an unregistered OID fails here before any network activity.
		/// </summary>
		iEndpointHandler GetRepositoryWithOID(string oid)
		{
			if (!_RepositoryToEndpointTable.ContainsKey(oid))
				throw new Exception("Unknown Repository Unique ID");
			return _RepositoryToEndpointTable[oid];
		}

		/// <summary>
		/// Issues an HTTP GET and returns the open response stream, which the caller must close.
		/// </summary>
		static System.IO.Stream OpenStream(string url, ITlsClientSecurity security, out string contentType)
		{
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

			request.Accept = "*/*";

			// A client certificate is attached only for the Windows TLS type; other security
			// objects add nothing here.
			if (security is TlsClientWindows)
			{
				request.ClientCertificates.Add(((TlsClientWindows)security).Certificate);
			}

			// A non-success HTTP status makes GetResponse throw a WebException rather than return.
			System.Net.WebResponse response = request.GetResponse();

			contentType = response.ContentType;

			return response.GetResponseStream();
		}

		/// <summary>
		/// Retrieves by DICOM C-MOVE with this client's AE title as destination, so the objects
		/// arrive on a separate store link and not through the callback.
		/// </summary>
		internal class iEndpointHandler_CMove : iEndpointHandler
		{
			ITlsClientSecurity _Security;
			string _LocalAET;
			string _RemoteAET;
			string _Host;
			int _Port;

			public string Host 
			{ 
				get 
				{ 
					return _Host;
				} 
				set
				{
					_Host = value; 
				}
			}

			public string LocalAET
			{
				get
				{
					return _LocalAET;
				}
				set
				{
					_LocalAET = value;
				}
			}

			public string RemoteAET
			{
				get
				{
					return _RemoteAET;
				}
				set
				{
					_RemoteAET = value;
				}
			}

			public int Port 
			{ 
				get 
				{ 
					return _Port;
				} 
				set
				{
					_Port = value; 
				}
			}

			public ITlsClientSecurity Security
			{
				get
				{
					return _Security;
				}
				set
				{
					_Security = value;
				}
			}

			/// <summary>
			/// The callback and domain are ignored; only the request's UIDs are used.
			/// </summary>
			public void RetrieveObjects(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain)
			{
				DoIT(request);
			}

			void DoIT(XdsImagingRetrieveRequest request)
			{
				using (var assoc = new DicomObjects.DicomAssociation())
				{
					// Study Root Query/Retrieve Information Model - MOVE
					assoc.RequestedContexts.Add("1.2.840.10008.5.1.4.1.2.2.2");
					// With security set, the association runs over the stream the security object
					// opens instead of a plain socket.
					if (Security != null)
					{
						System.IO.Stream stream = Security.OpenStream(this.Host, this.Port);
						assoc.Open((System.Net.Sockets.Socket)null, stream, LocalAET, RemoteAET);
					}
					else
					{
						assoc.Open(this.Host, this.Port, LocalAET, RemoteAET);
					}
					foreach (var study in request.Studies)
					{
						foreach (var series in study.Series)
						{
							DicomDataSet ds;

							// Instance UIDs are joined with a backslash, the DICOM multi-value
							// delimiter; for example, "1.2" and "1.3" become "1.2\1.3".
							var uids = "";
							foreach (var docUid in series.DocumentUniqueIds)
							{
								if(uids == "")
								{
									uids = docUid;
								}
								else
								{
									uids += "\\" + docUid;
								}
							}
							ds = new DicomDataSet();
							// Validation is switched off for this identifier, which may hold a
							// multi-valued instance UID.
							ds.ValidationTypes = DicomObjects.Enums.ValidationTypes.None;
							ds.StudyUID = study.StudyInstanceUID;
							ds.SeriesUID = series.SeriesInstanceUID;
							ds.InstanceUID = uids;
							// Query/Retrieve Level
							ds.Add(0x0008, 0x0052, "IMAGE");
							// One C-MOVE is sent per series, and every series in the request goes
							// over this one association.
							assoc.Move(DicomObjects.Enums.QueryRoot.Study, LocalAET, ds);
						}
					}

					assoc.Close();
				}
			}
		}

		/// <summary>
		/// Chooses the web retrieval protocol from the method set at registration.
		/// </summary>
		internal class iEndpointHandler_IMAGING_WEB : WebServiceEndpoint, iEndpointHandler
		{
			Func<string> _GetSecurity;
			XdsObjects.Enums.XdsIRetrievalMethod _Method;

			public XdsObjects.Enums.XdsIRetrievalMethod GetMethod() { return _Method; }
			public void SetMethod(XdsObjects.Enums.XdsIRetrievalMethod method) { _Method = method; }

			public iEndpointHandler_IMAGING_WEB(string endpoint, XdsObjects.Enums.XdsIRetrievalMethod method) : base(endpoint) { SetMethod(method); }

			public iEndpointHandler_IMAGING_WEB(string endpoint, ITlsClientSecurity security, XdsObjects.Enums.XdsIRetrievalMethod method) : base(endpoint) { SetMethod(method); Security = security; }

			public iEndpointHandler_IMAGING_WEB(string endpoint, ITlsClientSecurity security, XdsObjects.Enums.XdsIRetrievalMethod method, Func<string> getSecurity) : base(endpoint) { SetMethod(method); Security = security; _GetSecurity = getSecurity; }

			public void RetrieveObjects(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain) 
			{
				g.f();

				// A method value without a case falls through, and nothing is retrieved.
				switch (GetMethod())
				{
					case XdsIRetrievalMethod.Rad75:
						DoRad75(request, callback, domain);
						break;

					case XdsIRetrievalMethod.Rad69:
						DoIHE(request, callback, domain);
						break;

					case XdsIRetrievalMethod.Wado_Dicom:
						DoWadoDicom(request, true, callback);
						break;

					case XdsIRetrievalMethod.Wado_Jpg:
						DoWadoDicom(request, false, callback);
						break;
				}
			}

			void DoIHE(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain)
			{
				var result = request.a(new global::e(this, true, domain), domain);

				foreach (var item in result.Documents)
				{
					// The document object is passed along, so the XdsDocument collector stores it
					// as it is.
					callback(new System.IO.MemoryStream(item.Data), item, item.MimeType, item.UniqueID);
				}
			}

			void DoRad75(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain)
			{
				var result = request.b(new global::e(this, true, domain), domain);

				foreach (var item in result.Documents)
				{
					callback(new System.IO.MemoryStream(item.Data), item, item.MimeType, item.UniqueID);
				}
			}

			/// <summary>
			/// Sends one WADO GET per instance UID, asking for either DICOM or JPEG content.
			/// </summary>
			void DoWadoDicom(XdsImagingRetrieveRequest request, bool asDicom, HandleRetriveResult callback)
			{
				foreach (var study in request.Studies)
				{
					foreach (var series in study.Series)
					{
						foreach (var uid in series.DocumentUniqueIds)
						{
							// The UIDs are appended without URL escaping.
							var uri = new System.Text.StringBuilder(Uri.OriginalString);
							uri.Append("?requestType=WADO");

							uri.Append("&studyUID=" + study.StudyInstanceUID);
							uri.Append("&seriesUID=" + series.SeriesInstanceUID);
							uri.Append("&objectUID=" + uid);
							if (asDicom)
								uri.Append("&contentType=application/dicom");
							else
								uri.Append("&contentType=image/jpeg");

							string mime;
							var response = XdsImagingClient.OpenStream(uri.ToString(), this.Security, out mime);
							// No document object is passed, so collectors build results from the
							// stream and the response MIME type.
							callback(response, null, mime, uid);
							// The stream is closed as soon as the callback returns, so callbacks
							// must read it synchronously.
							response.Close();
						}
					}
				}
			}

			/// <summary>
			/// Adds an XUA header built from the delegate when one was registered.
			/// </summary>
			public override void ModifyHeaders(ModifyHeadersArgs args)
			{
				base.ModifyHeaders(args);
				if (_GetSecurity != null)
				{
					args.Message.Headers.Add(new XuaMessageHeader(_GetSecurity));
				}
			}
		}

		/// <summary>
		/// Collects callback results as XdsDocument objects.
		/// </summary>
		class iEndpointHandler_IMAGING
		{
			internal List<XdsDocument> _Retrieved =new List<XdsDocument>();
			
			internal  void Callback(System.IO.Stream stream, object obj, string mimeType, string uid)
			{
				// Rad69 and Rad75 results already arrive as documents; WADO results need wrapping.
				if (obj is XdsDocument)
				{
					_Retrieved.Add(obj as XdsDocument);
				}
				else
				{
					var x = new XdsDocument(stream);
					x.MimeType = mimeType;
					x.UniqueID = uid;
					_Retrieved.Add(x);
					
				}
			}
		} 

		/// <summary>
		/// Converts each callback result into a DICOM dataset according to its MIME type.
		/// </summary>
		class iEndpointHandler_IMAGING2
		{
			internal DicomDataSetCollection _Retrieved =  new DicomDataSetCollection();
			
			internal void Callback(System.IO.Stream stream, object obj, string mimeType, string uid)
			{
				// Matching is case-insensitive but exact, so a content type carrying parameters
				// goes on to the later checks.
				mimeType = mimeType.ToLower();
				if (mimeType == "application/dicom")
				{
					_Retrieved.Add(new DicomDataSet(stream));
					return;
				}
				// Any image type is decoded as a bitmap and wrapped in a new DICOM image dataset.
				if (mimeType.StartsWith("image"))
				{
					var image = new DicomImage(new System.Drawing.Bitmap(stream));
					_Retrieved.Add(image.DataSet);
					return;
				}
				throw new Exception("unexpected data type: "+mimeType);
			}
		}

		/// <summary>
		/// Receives the content stream, an optional already-built object, the MIME type and the
		/// object's UID.
		/// </summary>
		internal delegate void HandleRetriveResult(System.IO.Stream stream, object obj, string mimeType, string uid);

		/// <summary>
		/// Common contract for the web and C-MOVE handlers held in the repository table.
		/// </summary>
		internal interface iEndpointHandler
		{
			void RetrieveObjects(XdsImagingRetrieveRequest request, HandleRetriveResult callback, XdsDomain domain);
		}
	}
}
