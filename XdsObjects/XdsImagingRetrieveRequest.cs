/*
 * Converts between a caller-facing imaging retrieve request (repository and community ids,
 * transfer syntaxes, and a study, series and document-id tree) and the inner request object sent
 * by the web-service proxy. Build checks the caller's values and copies them into the inner
 * request. The two internal send methods each call Build, pass the result to a different proxy
 * operation and wrap the reply with the domain. The internal constructor runs the opposite
 * mapping, rebuilding the tree from an inner request.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;
using XdsObjects;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Runtime.CompilerServices;

namespace XdsObjects
{
    public class XdsImagingRetrieveRequest
    {
        private string _RepositoryUniqueId;
        private string _RepositoryURL;
        private string _HomeCommunityId;
        /// <summary>
        /// Both lists start empty rather than null, so the internal constructor can add to them
        /// straight away.
        /// </summary>
        private List<string> _TransferSyntaxes = new List<string>();
        private List<DicomStudy> _Studies = new List<DicomStudy>();
      
        public XdsImagingRetrieveRequest() {}

        public string RepositoryUniqueId
        {
            get { return _RepositoryUniqueId; }
            set { _RepositoryUniqueId = value; }
        }
        public string RepositoryURL
        {
            get { return _RepositoryURL; }
            set { _RepositoryURL = value; }
        }
        public string HomeCommunityId
        {
            get { return _HomeCommunityId; }
            set { _HomeCommunityId = value; }
        }
        public List<string> TransferSyntaxes
        {
            get { return _TransferSyntaxes; }
            set { _TransferSyntaxes = value; }
        }
     
        public List<DicomStudy> Studies
        {
            get { return _Studies; }
            set { _Studies = value; }
        }

        /// <summary>
        /// Build runs before the proxy call, so a missing id or transfer syntax raises an exception
        /// before anything is sent.
        /// </summary>
        internal XdsRetrieveResponse GetImagingDocumentSet(WebServicesClient proxy, XdsDomain objDomain)
        {
            var innerRequest = Build();
            return new XdsRetrieveResponse(proxy.RetrieveImagingDocumentSet(innerRequest), objDomain);
        }

        /// <summary>
        /// Same as the method above, except the request goes to the cross-gateway proxy operation.
        /// </summary>
        internal XdsRetrieveResponse GetImagingDocumentSetSecureToken(WebServicesClient proxy, XdsDomain objDomain)
        {
            var innerRequest = Build();
            return new XdsRetrieveResponse(proxy.CrossGatewayRetrieveImagingDocumentSet(innerRequest), objDomain);
        }

        /// <summary>
        /// Checks run in order: repository id, then transfer syntaxes, then each study, series and
        /// document id while the tree is copied. A failure partway through throws a plain
        /// Exception, and the half-built local request is dropped. An empty Studies list still
        /// gives a request that carries only transfer syntaxes.
        /// </summary>
        private RetrieveImagingDocumentSetRequest Build()
        {
            if (string.IsNullOrEmpty(RepositoryUniqueId))
                throw new Exception("RepositoryUniqueId cannot be null");

            if (TransferSyntaxes == null)
                throw new Exception("Must have at least one Transfer Syntax");

            if (TransferSyntaxes.Count == 0)
                throw new Exception("Must have at least one Transfer Syntax");

            RetrieveImagingDocumentSetRequest innerRequest = new RetrieveImagingDocumentSetRequest();

            foreach (DicomStudy X in Studies)
            {
                if (string.IsNullOrEmpty(X.StudyInstanceUID))
                    throw new Exception("StudyInstanceUID cannot be null");

                innerRequest.StudyRequests.Add(new global::XdsObjects.XML_InnerObjects.StudyRequest(X.StudyInstanceUID));

                // Takes back the study request just added by its last index, so its series can be
                // attached to it.
                StudyRequest Requestedstudy = innerRequest.StudyRequests[innerRequest.StudyRequests.Count - 1];

                foreach (DicomSeries Y in X.Series)
                {
                    if (string.IsNullOrEmpty(Y.SeriesInstanceUID))
                        throw new Exception("SeriesInstanceUID cannot be null");

                    Requestedstudy.SeriesRequests.Add(new global::XdsObjects.XML_InnerObjects.SeriesRequest(Y.SeriesInstanceUID));

                    SeriesRequest RequestedSeries = Requestedstudy.SeriesRequests[Requestedstudy.SeriesRequests.Count - 1];

                    foreach (string Z in Y.DocumentUniqueIds)
                    {
                        if (string.IsNullOrEmpty(Z))
                            throw new Exception("DocumentUniqueId cannot be null");
                        // Chosen per document: with HomeCommunityId null or empty the two-argument
                        // DocumentRequest is used, otherwise the id is passed as a third argument.
                        if (string.IsNullOrEmpty(this.HomeCommunityId))
                            RequestedSeries.DocumentRequests.Add(new DocumentRequest(RepositoryUniqueId, Z));
                        else
                            RequestedSeries.DocumentRequests.Add(new DocumentRequest(RepositoryUniqueId, Z, this.HomeCommunityId));
                    }
                }
            }

            // Syntaxes are copied in list order after the study tree, and their values are not
            // checked.
            foreach(string Y in TransferSyntaxes)
                innerRequest.TransferSyntaxUIDList.TransferSyntax.Add(Y);

            return innerRequest;
        }

        /// <summary>
        /// Rebuilds studies, series and document ids in the same order as the inner request.
        /// RepositoryURL is not set here.
        /// </summary>
        internal XdsImagingRetrieveRequest(RetrieveImagingDocumentSetRequest innerRequest)
        {
            foreach (string X in innerRequest.TransferSyntaxUIDList.TransferSyntax)
                TransferSyntaxes.Add(X);

            foreach (var X in innerRequest.StudyRequests)
            {
                Studies.Add(new DicomStudy(X.StudyInstanceUID));

                DicomStudy Study = Studies[Studies.Count - 1];

                foreach (var Y in X.SeriesRequests)
                {
                    Study.Series.Add(new DicomSeries(Y.SeriesInstanceUID));

                    DicomSeries Series = Study.Series[Study.Series.Count - 1];

                    foreach (var Z in Y.DocumentRequests)
                    {
                        Series.DocumentUniqueIds.Add(Z.DocumentUniqueID);
                        // Both ids are overwritten for each document, so they end up holding the
                        // last document's values. For example, documents from repositories A then
                        // B leave B. With no documents they stay null.
                        this.RepositoryUniqueId = Z.RepositoryUniqueID;
                        this.HomeCommunityId = Z.HomeCommunityID;
                    }
                }
            }
        }
    }
}
