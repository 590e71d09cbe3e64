/*
 * Holds the transfer syntaxes, studies and identifiers for an imaging document retrieve, and
 * converts them to and from the inner XML request object. SendRetrieveRequest builds the XML
 * request through CreateInnerRetrieveRequest, passes it to the given client, and wraps the reply
 * together with the domain in an XdsRetrieveResponse. The internal constructor does the reverse,
 * rebuilding studies, series and document ids from a received request. RepositoryUniqueId and
 * HomeCommunityId are kept once for the whole request and applied to every document request.
 */
using System;
using System.Collections.Generic;

namespace XdsObjects
{
    /// <summary>  
    /// This Class is used to generate an Imaging Request to be sent to Retrieve Repository  
    /// </summary>
    public class XdsImagingRetrieveRequest
    {
        /// <summary>
        /// Both lists start empty, so the internal constructor can append to them directly; the
        /// setters can replace them with another list or with null.
        /// </summary>
        private List<string> _tranferSyntaxes = new List<string>();
        private List<DicomStudy> _studies = new List<DicomStudy>();
        /// <summary>
        /// List of Transfer Syntaxes that the Repository can use
        /// </summary>
        public List<string> TransferSyntaxes
        {
            get { return _tranferSyntaxes; }
            set { _tranferSyntaxes = value; }
        }
        /// <summary>
        /// List of Dicom Studies
        /// </summary>
        public List<DicomStudy> Studies
        {
            get { return _studies; }
            set { _studies = value; }
        }
        /// <summary>
        /// Repository UniqueId
        /// </summary>
        public string RepositoryUniqueId { get; set; }
        /// <summary>
        /// HomeCommunityId
        /// </summary>
        public string HomeCommunityId { get; set; }
        /// <summary>
        /// Creates a RetrieveImagingDocumentSet Request
        /// </summary>
        public XdsImagingRetrieveRequest()
        {

        }

        /// <summary>
        /// Send the Imaging Document Retrieve Request
        /// </summary>
        /// <param name="Client">The Document Retrieve Client</param>
        /// <returns>Retrieve Response</returns>
        internal XdsRetrieveResponse SendRetrieveRequest(DocumentRetrieveClient Client, XdsDomain _dom)
        {
            // Create the XML Request
            XML_InnerObjects.RetrieveImagingDocumentSetRequest XmlRequest = CreateInnerRetrieveRequest();
            // Send the Imaging Document Set Request
            XML_InnerObjects.RetrieveDocumentSetResponse Response = Client.SendRetrieveRequest(XmlRequest);
            // Return the Response
            return new XdsRetrieveResponse(Response, _dom);
        }

        /// <summary>
        /// Create the Inner's Object Imaging Document Retrieve Request
        /// </summary>
        /// <returns>Retrieve Imaging Document Set Request Object</returns>
        private XML_InnerObjects.RetrieveImagingDocumentSetRequest CreateInnerRetrieveRequest()
        {
            XML_InnerObjects.RetrieveImagingDocumentSetRequest XmlRequest;
            // All checks here run before the XML object is created, so missing ids or syntaxes
            // throw a plain Exception before the client is ever called.
            if (String.IsNullOrEmpty(RepositoryUniqueId))
                throw new Exception("RepositoryUniqueId cannot be null");
            // Check for Transfer Syntax List 
            if (TransferSyntaxes == null)
                throw new Exception("Must have at least one Transfer Syntax");
            // A null list and an empty list fail with the same message; an empty Studies list is
            // not checked and yields a request with no study entries.
            if (TransferSyntaxes.Count == 0)
                throw new Exception("Must have at least one Transfer Syntax");
            // Create Request
            XmlRequest = new XML_InnerObjects.RetrieveImagingDocumentSetRequest();
            foreach (string syntax in this.TransferSyntaxes)
            {
                XmlRequest.TransferSyntaxUIDList.TransferSyntax.Add(syntax);
            }
            // Add Studies
            foreach (DicomStudy study in Studies)
            {
                if (String.IsNullOrEmpty(study.StudyInstanceUID))
                    throw new Exception("StudyInstanceUID cannot be null");
                XmlRequest.StudyRequests.Add(new XML_InnerObjects.StudyRequest(study.StudyInstanceUID));
                // The study request just added is read back as the last element, so its series are
                // attached to that entry; the series and document loops below use the same
                // pattern.
                XML_InnerObjects.StudyRequest studyRequest = XmlRequest.StudyRequests[XmlRequest.StudyRequests.Count - 1];
                // Add Series
                foreach (DicomSeries series in study.Series)
                {
                    if (String.IsNullOrEmpty(series.SeriesInstanceUID))
                        throw new Exception("SeriesInstanceUID cannot be null");
                    studyRequest.SeriesRequests.Add(new XML_InnerObjects.SeriesRequest(series.SeriesInstanceUID));
                    XML_InnerObjects.SeriesRequest seriesRequest = studyRequest.SeriesRequests[studyRequest.SeriesRequests.Count - 1];
                    // Add Documents
                    foreach (string documentUniqueId in series.DocumentUniqueIds)
                    {
                        // The document id check runs inside the loop, so a series with no
                        // documents passes, while a single empty id stops the whole build.
                        if (String.IsNullOrEmpty(documentUniqueId))
                            throw new Exception("DocumentUniqueId cannot be null");
                        // The same RepositoryUniqueId goes into every document request; the
                        // community id is passed only when set. For example, with HomeCommunityId
                        // empty and two documents in a series, both requests use the two-argument
                        // constructor and carry no community id.
                        if (String.IsNullOrEmpty(HomeCommunityId))
                            seriesRequest.DocumentRequests.Add(new XML_InnerObjects.DocumentRequest(RepositoryUniqueId, documentUniqueId));
                        else
                            seriesRequest.DocumentRequests.Add(new XML_InnerObjects.DocumentRequest(RepositoryUniqueId, documentUniqueId, HomeCommunityId));
                    }
                }
            }
            return XmlRequest;
        }

        /// <summary>
        /// Field initializers have already created the empty lists that AddRange and Add fill here,
        /// keeping the order of the incoming request.
        /// </summary>
        internal XdsImagingRetrieveRequest(XML_InnerObjects.RetrieveImagingDocumentSetRequest Request)
        {
            TransferSyntaxes.AddRange(Request.TransferSyntaxUIDList.TransferSyntax);
            foreach (XML_InnerObjects.StudyRequest study in Request.StudyRequests)
            {
                Studies.Add(new DicomStudy(study.StudyInstanceUID));
                DicomStudy dicomStudy = Studies[Studies.Count - 1];
                foreach (XML_InnerObjects.SeriesRequest series in study.SeriesRequests)
                {
                    dicomStudy.Series.Add(new DicomSeries(series.SeriesInstanceUID));
                    DicomSeries dicomSeries = dicomStudy.Series[dicomStudy.Series.Count - 1];
                    foreach (XML_InnerObjects.DocumentRequest document in series.DocumentRequests)
                    {
                        dicomSeries.DocumentUniqueIds.Add(document.DocumentUniqueID);
                        // Each document overwrites both ids, so once the loops finish they hold
                        // the values from the last document read; if the request has no documents
                        // they stay null.
                        RepositoryUniqueId = document.RepositoryUniqueID;
                        HomeCommunityId = document.HomeCommunityID;
                    }
                }
            }
        }

    }
}
