/*
 * Declares the WCF contract for an imaging document source, under the configuration name
 * XDSImagingDocumentSource. Both operations exchange raw Message objects, so the SOAP bodies are
 * built and parsed by the caller.
 */
namespace XdsObjects.BaseClasses
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:ihe:iti:xds-b:2007", ConfigurationName="XDSImagingDocumentSource")]
    internal interface IImagingInterface
    {

        /// <summary>
        /// The reply action reuses the plain document-set retrieve response action.
        /// </summary>
        [OperationContract(Action="urn:ihe:rad:2009:RetrieveImagingDocumentSet", ReplyAction="urn:ihe:iti:2007:RetrieveDocumentSetResponse")]
        Message RetrieveImagingDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", ReplyAction="urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse")]
        Message CrossGatewayRetrieveImagingDocumentSet(Message request);
    }
}
