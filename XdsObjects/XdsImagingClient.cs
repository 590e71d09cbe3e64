/*
 * Retrieves imaging objects for a DICOM key object selection (KOS) manifest or an explicit request
 * by sending each request to a transport registered under a repository OID. Endpoints are
 * registered first: AE titles map to OIDs, and OIDs map to transports. Retrieval then picks the
 * transport by each request's RepositoryUniqueId. Web service transports fetch per-instance WADO
 * URLs or make a RAD-69 call, and they push each result through a RetrieveCallback into a
 * collector that builds DICOM data sets or XdsDocuments. The C-MOVE transport sends one move per
 * series and never invokes the callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

using DicomObjects;

namespace XdsObjects {
	public class XdsImagingClient {
		private XdsDomain xdsDomain;
		public XdsDomain XdsDomain {
			get { return xdsDomain; }
			set { xdsDomain = value; }
		}

		/// <summary>
		/// Maps an AE title to a repository OID. Dictionary.Add throws if the same AE title is
		/// registered twice.
		/// </summary>
		private Dictionary<string, string> aetToOid = new Dictionary<string, string>();
		/// <summary>
		/// Keyed by repository OID. A duplicate OID throws on Add, and the lookup in GetTransport
		/// is exact and case-sensitive.
		/// </summary>
		private Dictionary<string, IRetrievalTransport> transports = new Dictionary<string, IRetrievalTransport>();
		private List<string> acceptedTransferSyntaxes = new List<string>();
		public List<string> AcceptedTransferSyntaxes {
			get { return acceptedTransferSyntaxes; }
			set { acceptedTransferSyntaxes = value; }
		}
		/// <summary>
		/// Starts with two transfer syntax UIDs. Requests built from a KOS share this same list
		/// object rather than a copy.
		/// </summary>
		public XdsImagingClient() {
			AcceptedTransferSyntaxes.Add("1.2.840.10008.1.2");
			AcceptedTransferSyntaxes.Add("1.2.840.10008.1.2.4.70");
			XdsDomain = new XdsDomain();
		}

		/// <summary>
		/// At least one of AET and OID must be given. When OID is empty a new one is generated, so
		/// the endpoint can then only be reached through its AE title mapping.
		/// </summary>
		public void AddWebServiceEndpoint(string AET, string OID, string Endpoint, Enums.XdsIRetrievalMethod Method, ValreTix.Security.ITlsClientSecurity Security) {
			if (string.IsNullOrEmpty(AET) && string.IsNullOrEmpty(OID))
				throw new ArgumentException("Either AET or OID must be specified");
			if (string.IsNullOrEmpty(OID))
				OID = XdsGlobal.NewOID();

			if (!string.IsNullOrEmpty(AET))
				aetToOid.Add(AET, OID);
			transports.Add(OID, new WebServiceTransport(Endpoint, Security, Method));
		}
		/// <summary>
		/// Unlike the web service variant, AET is not checked, and it is always added to aetToOid.
		/// </summary>
		public void AddCMoveEndpoint(string AET, string OID, string Host, int Port, string LocalAET, string RemoteAET, ValreTix.Security.ITlsClientSecurity Security) {
			if (string.IsNullOrEmpty(OID))
				OID = XdsGlobal.NewOID();
			CMoveTransport transport = new CMoveTransport();
			transport.Host = Host;
			transport.Port = Port;
			transport.LocalAET = LocalAET;
			transport.RemoteAET = RemoteAET;
			transport.Security = Security;

			aetToOid.Add(AET, OID);
			transports.Add(OID, transport);
		}

		#region Client API
		/// <summary>
		/// Uses the client's own XdsDomain and gathers every callback result into one
		/// DicomDataSetCollection.
		/// </summary>
		public DicomObjects.DicomDataSetCollection RetrieveImages(DicomObjects.DicomDataSet KOS) {
			DataSetCollector collector = new DataSetCollector();

			RetrieveFromKOS(KOS,
				new RetrieveCallback(collector.Add),
				XdsDomain);
			return collector.DataSets;
		}

		/// <summary>
		/// A null or empty TransferSyntaxes list on the caller's request is replaced by the client
		/// defaults, which changes the request itself. Only the single transport for
		/// Request.RepositoryUniqueId is used.
		/// </summary>
		public List<XdsDocument> RetrieveObjects(XdsImagingRetrieveRequest Request, XdsDomain Domain) {
			DocumentCollector collector = new DocumentCollector();

			if (Request.TransferSyntaxes == null)
				Request.TransferSyntaxes = AcceptedTransferSyntaxes;
			if (Request.TransferSyntaxes.Count == 0)
				Request.TransferSyntaxes = AcceptedTransferSyntaxes;

			IRetrievalTransport transport = GetTransport(Request.RepositoryUniqueId);
			transport.Retrieve(Request,
				new RetrieveCallback(collector.Add),
				Domain);

			return collector.Documents;
		}

		/// <summary>
		/// Requests run one after another, so an exception from any transport or callback stops the
		/// rest.
		/// </summary>
		internal void RetrieveFromKOS(DicomObjects.DicomDataSet kos, RetrieveCallback callback, XdsDomain domain) {
			// Current Requested Procedure Evidence Sequence
			if (kos[0x0040, 0xA375].ExistsWithValue) {
				List<XdsImagingRetrieveRequest> requests = CreateRequestsFromKOS(kos);
				foreach (XdsImagingRetrieveRequest request in requests) {
					IRetrievalTransport transport = GetTransport(request.RepositoryUniqueId);
					transport.Retrieve(request, callback, domain);
				}
			} else
				throw new Exception("No manifest found");
		}

		/// <summary>
		/// Builds one request per referenced series, each holding a single study and a single
		/// series. For example, a KOS with one study and two series yields two requests that both
		/// carry the same StudyUID.
		/// </summary>
		public List<XdsImagingRetrieveRequest> CreateRequestsFromKOS(DicomObjects.DicomDataSet KOS) {
			List<XdsImagingRetrieveRequest> ret = new List<XdsImagingRetrieveRequest>();
			// Current Requested Procedure Evidence Sequence
			DicomObjects.DicomDataSetCollection Studies = (DicomObjects.DicomDataSetCollection)KOS[0x0040, 0xA375].Value;
			foreach (DicomObjects.DicomDataSet Study in Studies) {
				// Study Instance UID
				string StudyUID = Study[0x0020, 0x000D].Value.ToString();
				// Referenced Series Sequence
				if (Study[0x0008, 0x1115].ExistsWithValue) {
					DicomObjects.DicomDataSetCollection Series = (DicomObjects.DicomDataSetCollection)Study[0x0008, 0x1115].Value;
					foreach (DicomObjects.DicomDataSet Serie in Series) {
						// Retrieve Location UID
						string repositoryOID = Serie[0x0040, 0xE011].Value as string;

						// Resolution order: the Retrieve Location UID on the series wins, and only
						// if it is empty is the first Retrieve AE Title looked up in aetToOid.
						if (string.IsNullOrEmpty(repositoryOID)) {
							// Retrieve AE Title
							string[] AETs = Serie[0x0008, 0x0054].Value as string[];
							if (AETs == null || AETs.Length == 0 || AETs[0] == "")
								throw new Exception("Either AET or repository UID is needed!");
							// An AE title that was never registered leaves repositoryOID empty,
							// which reaches the exception below.
							if (aetToOid.ContainsKey(AETs[0]))
								repositoryOID = GetOIDForAET(AETs[0]);
						}

						if (string.IsNullOrEmpty(repositoryOID)) {
							throw new Exception("Need either AET or RepositoryOID");
						}

						XdsImagingRetrieveRequest request = new XdsImagingRetrieveRequest();
						request.Studies.Add(new DicomStudy(StudyUID));
						// The study is read back from the list so that series are added to the
						// instance the request holds.
						DicomStudy study = request.Studies[request.Studies.Count - 1];
						request.RepositoryUniqueId = repositoryOID;
						// Series Instance UID
						string SerieUID = Serie[0x0020, 0x000E].Value.ToString();
						study.Series.Add(new DicomSeries(SerieUID));
						DicomSeries serie = study.Series[study.Series.Count - 1];
						// Referenced SOP Sequence
						if (Serie[0x0008, 0x1199].ExistsWithValue) {
							DicomDataSetCollection SOPs = (DicomDataSetCollection)Serie[0x0008, 0x1199].Value;
							foreach (DicomDataSet SOP in SOPs) {
								// Referenced SOP Instance UID
								string SOPUID = SOP[0x0008, 0x1155].Value.ToString();
								serie.DocumentUniqueIds.Add(SOPUID);
							}
						}
						ret.Add(request);
						// Assigns the shared default list, so later changes to
						// AcceptedTransferSyntaxes affect these requests too.
						request.TransferSyntaxes = AcceptedTransferSyntaxes;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Clears both maps, so every registered transport is dropped along with the AE title
		/// mappings.
		/// </summary>
		public void ClearAETs() {
			aetToOid.Clear();
			transports.Clear();
		}

		internal string GetOIDForAET(string aet) {
			return aetToOid[aet];
		}

		/// <summary>
		/// Throws for any OID not registered, including one produced from an AE title whose
		/// transport was never added.
		/// </summary>
		private IRetrievalTransport GetTransport(string repositoryUniqueId) {
			if (transports.ContainsKey(repositoryUniqueId))
				return transports[repositoryUniqueId];
			else
				throw new Exception("Unknown Repository Unique ID");
		}

		/// <summary>
		/// A client certificate is attached only when the security object is a TlsClientWindows.
		/// The content type returned is the one from the response header, not the one asked for in
		/// the URL. The caller owns the returned stream.
		/// </summary>
		private static System.IO.Stream OpenHttpStream(string url, ValreTix.Security.ITlsClientSecurity security, out string contentType) {

			HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);

			wr.Accept = "*/*";
			if (security is ValreTix.Security.TlsClientWindows)
				wr.ClientCertificates.Add((security as ValreTix.Security.TlsClientWindows).Certificate);

			WebResponse res = wr.GetResponse();
			contentType = res.ContentType;
			return res.GetResponseStream();
		}

		/// <summary>
		/// The document is non-null when the transport already holds an XdsDocument (RAD-69). It is
		/// null for WADO, where only the stream and headers are available.
		/// </summary>
		internal delegate void RetrieveCallback(System.IO.Stream stream, object document, string contentType, string uniqueId);
		private class DocumentCollector {
			internal List<XdsDocument> Documents = new List<XdsDocument>();

			/// <summary>
			/// A ready XdsDocument is kept as is. Otherwise a new one is built from the stream and
			/// tagged with the response content type and the SOP Instance UID.
			/// </summary>
			internal void Add(System.IO.Stream stream, object document, string contentType, string uniqueId) {
				if (document is XdsDocument)
					Documents.Add(document as XdsDocument);
				else {
					XdsDocument doc = new XdsDocument(stream);
					doc.MimeType = contentType;
					doc.UniqueID = uniqueId;
					Documents.Add(doc);
				}
			}
		}
		private class DataSetCollector {
			internal DicomObjects.DicomDataSetCollection DataSets = new DicomDataSetCollection();

			internal void Add(System.IO.Stream stream, object document, string contentType, string uniqueId) {
				// The content type is compared in lower case. "application/dicom" is parsed
				// directly, and any "image..." type is decoded as a Bitmap and wrapped as a
				// DicomImage. Any other type throws, which aborts the remaining retrievals.
				contentType = contentType.ToLower();
				if (contentType == "application/dicom") {
					DataSets.Add(new DicomObjects.DicomDataSet(stream));
				} else {
					if (contentType.StartsWith("image")) {
						DicomImage img = new DicomImage(new Bitmap(stream));
						DataSets.Add(img.DataSet);
					} else {
						throw new Exception("unexpected data type: " + contentType);
					}
				}
			}
		}
		#endregion

		#region Transports
		internal class CMoveTransport : IRetrievalTransport {
			private ValreTix.Security.ITlsClientSecurity security;
			private string host;
			private string localAET;
			private string remoteAET;
			private int port;
			public string Host { get { return host; } set { host = value; } }
			public string LocalAET { get { return localAET; } set { localAET = value; } }
			public string RemoteAET { get { return remoteAET; } set { remoteAET = value; } }
			public int Port { get { return port; } set { port = value; } }
			public ValreTix.Security.ITlsClientSecurity Security { get { return security; } set { security = value; } }
			/// <summary>
			/// The callback and domain are not used, and nothing is passed back to the caller.
			/// </summary>
			public void Retrieve(XdsImagingRetrieveRequest request, RetrieveCallback callback, XdsDomain domain) {
				MoveInstances(request);
			}
			private void MoveInstances(XdsImagingRetrieveRequest request) {
				using (DicomAssociation association = new DicomAssociation()) {
					association.RequestedContexts.Add("1.2.840.10008.5.1.4.1.2.2.2");
					// With no Security the association opens a plain connection to Host:Port.
					// Otherwise Security opens the stream and the association runs over it.
					if (Security == null) {
						association.Open(Host, Port, LocalAET, RemoteAET);
					} else {
						System.IO.Stream ds = Security.OpenStream(Host, Port);
						association.Open(null, ds, LocalAET, RemoteAET);
					}

					foreach (DicomStudy study in request.Studies) {
						foreach (DicomSeries serie in study.Series) {
							// Joins the instance UIDs with a backslash, the DICOM multi-value
							// separator. For example, "1.2.3" and "1.2.4" become "1.2.3\1.2.4",
							// and an empty list leaves InstanceUID empty.
							string instanceId = "";
							foreach (string document in serie.DocumentUniqueIds) {
								if (instanceId == "")
									instanceId = document;
								else
									instanceId = instanceId + @"\" + document;
							}

							DicomObjects.DicomDataSet pattern = new DicomObjects.DicomDataSet();
							pattern.ValidationTypes = DicomObjects.Enums.ValidationTypes.None;
							pattern.StudyUID = study.StudyInstanceUID;
							pattern.SeriesUID = serie.SeriesInstanceUID;
							pattern.InstanceUID = instanceId;
							// Query/Retrieve Level
							pattern.Add(0x0008, 0x0052, "IMAGE");

							// One study-root move is sent per series, with LocalAET as the move
							// destination.
							association.Move(DicomObjects.Enums.QueryRoot.Study, LocalAET, pattern);
						}
					}

					association.Close();
				}
			}
		}
		internal class WebServiceTransport : WebServiceEndpoint, IRetrievalTransport {
			private Enums.XdsIRetrievalMethod retrievalMethod;

			public Enums.XdsIRetrievalMethod RetrievalMethod {
				get { return retrievalMethod; }
				set { retrievalMethod = value; }
			}

			public WebServiceTransport(string endpoint, Enums.XdsIRetrievalMethod method)
				: base(endpoint) {
				RetrievalMethod = method;
			}
			public WebServiceTransport(string endpoint, ValreTix.Security.ITlsClientSecurity security, Enums.XdsIRetrievalMethod method)
				: base(endpoint) {
				RetrievalMethod = method;
				this.Security = security;
			}
			/// <summary>
			/// The license check runs before every retrieval. A RetrievalMethod not listed in the
			/// switch does nothing and raises no error.
			/// </summary>
			public void Retrieve(XdsImagingRetrieveRequest request, RetrieveCallback callback, XdsDomain domain) {
				LicenseGuard.CheckImageConsumer();
				switch (RetrievalMethod) {
					case Enums.XdsIRetrievalMethod.Wado_Dicom:
						RetrieveWado(request, true, callback);
						break;
					case Enums.XdsIRetrievalMethod.Rad69:
						RetrieveRad69(request, callback, domain);
						break;
					case Enums.XdsIRetrievalMethod.Wado_Jpg:
						RetrieveWado(request, false, callback);
						break;
					default:
						break;
				}
			}
			private void RetrieveRad69(XdsImagingRetrieveRequest request, RetrieveCallback callback, XdsDomain domain) {
				// The whole request goes out in one RAD-69 call, and each returned document's
				// bytes are wrapped in a MemoryStream for the callback.
				XdsRetrieveResponse response = request.GetImagingDocumentSet(new WebServicesClient(this, true, domain), domain);
				foreach (XdsDocument document in response.Documents) {
					callback(new MemoryStream(document.Data), document, document.MimeType, document.UniqueID);
				}
			}
			private void RetrieveWado(XdsImagingRetrieveRequest request, bool asDicom, RetrieveCallback callback) {
				foreach (DicomStudy StudyRef in request.Studies) {
					foreach (DicomSeries SeriesRef in StudyRef.Series) {
						foreach (string SopUID in SeriesRef.DocumentUniqueIds) {
							string contentType;
							System.Text.StringBuilder sb = new System.Text.StringBuilder(Uri.OriginalString);
							sb.Append("?requestType=WADO");
							sb.Append("&studyUID=" + StudyRef.StudyInstanceUID);
							sb.Append("&seriesUID=" + SeriesRef.SeriesInstanceUID);
							sb.Append("&objectUID=" + SopUID);
							if (asDicom)
								sb.Append("&contentType=application/dicom");
							else
								sb.Append("&contentType=image/jpeg");
							System.IO.Stream file = XdsImagingClient.OpenHttpStream(sb.ToString(), this.Security, out contentType);
							// The stream is closed right after the callback returns, so the
							// callback must finish reading it before returning.
							callback(file, null, contentType, SopUID);
							file.Close();
						}
					}
				}
			}
		}
		/// <summary>
		/// The common contract for both transports: each one receives a whole request and reports
		/// any retrieved objects through the callback.
		/// </summary>
		internal interface IRetrievalTransport {
			void Retrieve(XdsImagingRetrieveRequest request, RetrieveCallback callback, XdsDomain domain);
		}
		#endregion
	}
}
