/*
 * Declares a WCF service contract whose single operation takes and returns a raw Message for
 * imaging document set retrieval.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace XdsObjects.BaseClasses
{
    [ServiceContract(Namespace = "urn:ihe:iti:xds-b:2007",
                     ConfigurationName = "XDSImagingDocumentSource")]
    interface ImagingInterface
    {
        /// <summary>
        /// Requests come in under the RAD imaging action, but replies carry the ITI document set
        /// retrieve response action.
        /// </summary>
        [OperationContract(Action = "urn:ihe:rad:2009:RetrieveImagingDocumentSet",
                           ReplyAction = "urn:ihe:iti:2007:RetrieveDocumentSetResponse")]
        Message RetrieveImagingDocumentSet(Message request);
    }

}
