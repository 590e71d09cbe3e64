/*
 * Converts between a tree of DICOM studies, series and document UIDs and the XML imaging retrieve
 * request object, in both directions. createRequest checks the tree, then rebuilds it as nested
 * study, series and document requests and attaches the transfer syntaxes. SendRequest and
 * SendImagingRequest both build that request, pass it to the sender and wrap the reply with the
 * domain in an XdsRetrieveResponse. The internal constructor maps a received request back into the
 * same properties.
 */
namespace XdsObjects
{
    public class XdsImagingRetrieveRequest
    {
        /// <summary>
        /// Creates a new XdsImagingRetrieveRequest object
        /// </summary>
        public XdsImagingRetrieveRequest()
        {
        }

        public string RepositoryUniqueId { get; set; }

        public string RepositoryURL { get; set; }

        public string HomeCommunityId { get; set; }

        public System.Collections.Generic.List<string> TransferSyntaxes
        {
            get { return _transferSyntaxes; }
            set { _transferSyntaxes = value; }
        }
        /// <summary>
        /// Both lists start empty, so the internal constructor can add to them directly without
        /// allocating first.
        /// </summary>
        private System.Collections.Generic.List<string> _transferSyntaxes =
            new System.Collections.Generic.List<string>();

        public System.Collections.Generic.List<DicomStudy> Studies
        {
            get { return _studies; }
            set { _studies = value; }
        }
        private System.Collections.Generic.List<DicomStudy> _studies =
            new System.Collections.Generic.List<DicomStudy>();

        /// <summary>
        /// Builds the same request as SendImagingRequest; the two differ only in which sender
        /// method receives it.
        /// </summary>
        internal XdsRetrieveResponse SendRequest(XdsRequest sender, XdsDomain domain)
        {
            var retrieveRequest = createRequest();

            return new XdsRetrieveResponse(sender.SendRetrieve(retrieveRequest), domain);
        }

        internal XdsRetrieveResponse SendImagingRequest(XdsRequest sender, XdsDomain domain)
        {
            var retrieveRequest = createRequest();

            return new XdsRetrieveResponse(sender.SendImagingRetrieve(retrieveRequest), domain);
        }

        private XML_InnerObjects.RetrieveImagingDocumentSetRequest createRequest()
        {
            XML_InnerObjects.RetrieveImagingDocumentSetRequest request;

            // Checks run before anything is built, and a failure anywhere in the tree aborts the
            // whole request. An empty Studies list passes and yields a request holding only
            // transfer syntaxes.
            if (string.IsNullOrEmpty(this.RepositoryUniqueId))
                throw new System.Exception("RepositoryUniqueId cannot be null");
            if (this.TransferSyntaxes == null || this.TransferSyntaxes.Count == 0)
                throw new System.Exception("Must have at least one Transfer Syntax");

            request = new XML_InnerObjects.RetrieveImagingDocumentSetRequest();

            foreach (var study in Studies)
            {
                if (string.IsNullOrEmpty(study.StudyInstanceUID))
                    throw new System.Exception("StudyInstanceUID cannot be null");

                request.StudyRequests.Add(new XML_InnerObjects.StudyRequest(study.StudyInstanceUID));
                // Takes the element just appended so that its series can be added under it; this
                // relies on Add placing it at the end.
                var studyRequest = request.StudyRequests[request.StudyRequests.Count - 1];

                foreach (var series in study.Series)
                {
                    if (string.IsNullOrEmpty(series.SeriesInstanceUID))
                        throw new System.Exception("SeriesInstanceUID cannot be null");

                    studyRequest.SeriesRequests.Add(new XML_InnerObjects.SeriesRequest(series.SeriesInstanceUID));
                    var seriesRequest = studyRequest.SeriesRequests[studyRequest.SeriesRequests.Count - 1];

                    foreach (var documentUid in series.DocumentUniqueIds)
                    {
                        if (string.IsNullOrEmpty(documentUid))
                            throw new System.Exception("DocumentUniqueId cannot be null");

                        // An empty HomeCommunityId is treated like null, so the community argument
                        // is passed only when it has a value.
                        if (string.IsNullOrEmpty(HomeCommunityId))
                        {
                            seriesRequest.DocumentRequests.Add(new XML_InnerObjects.DocumentRequest(
                                                     RepositoryUniqueId, documentUid));
                        }
                        else
                        {
                            seriesRequest.DocumentRequests.Add(new XML_InnerObjects.DocumentRequest(
                                                     RepositoryUniqueId, documentUid, HomeCommunityId));
                        }
                    }
                }
            }

            // Transfer syntaxes are copied in list order after the study tree is complete.
            foreach (var transferSyntax in TransferSyntaxes)
            {
                request.TransferSyntaxUIDList.TransferSyntax.Add(transferSyntax);
            }

            return request;
        }

        /// <summary>
        /// Rebuilds the tree from a received request; unlike createRequest it checks none of the
        /// UIDs for null or empty.
        /// </summary>
        internal XdsImagingRetrieveRequest(XML_InnerObjects.RetrieveImagingDocumentSetRequest source)
        {
            TransferSyntaxes.AddRange(source.TransferSyntaxUIDList.TransferSyntax);

            foreach (var studyRequest in source.StudyRequests)
            {
                Studies.Add(new DicomStudy(studyRequest.StudyInstanceUID));
                var study = Studies[Studies.Count - 1];

                foreach (var seriesRequest in studyRequest.SeriesRequests)
                {
                    study.Series.Add(new DicomSeries(seriesRequest.SeriesInstanceUID));
                    var series = study.Series[study.Series.Count - 1];

                    foreach (var documentRequest in seriesRequest.DocumentRequests)
                    {
                        series.DocumentUniqueIds.Add(documentRequest.DocumentUniqueID);
                        // Repository and community are kept once for the whole object, so each
                        // document overwrites them. If the first document names repository A and
                        // the last names B, B remains. If there are no documents, both properties
                        // stay null.
                        RepositoryUniqueId = documentRequest.RepositoryUniqueID;
                        HomeCommunityId = documentRequest.HomeCommunityID;
                    }
                }
            }
        }
    }
}
