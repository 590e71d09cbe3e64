/*
 * Declares the WCF client contract for a document registry under the configuration name
 * XDSRegistry. Every operation takes and returns a raw Message, and WCF matches each call to its
 * SOAP Action, so the method names need not match the wire names.
 */
namespace XdsObjects.BaseClasses
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:ihe:iti:xds-b:2007", ConfigurationName="XDSRegistry")]
    internal interface IRegistryInterface
    {

        [OperationContract(Action="urn:ihe:iti:2007:RegistryStoredQuery", ReplyAction="urn:ihe:iti:2007:RegistryStoredQueryResponse")]
        Message RegistryStoredQuery(Message request);

        /// <summary>
        /// The method name SubmitObjectsRequest differs from its Action, which is
        /// RegisterDocumentSet-b.
        /// </summary>
        [OperationContract(Action="urn:ihe:iti:2007:RegisterDocumentSet-b", ReplyAction="urn:ihe:iti:2007:RegisterDocumentSet-bResponse")]
        Message SubmitObjectsRequest(Message request);

        /// <summary>
        /// On-demand registration uses its own Action, so it gets a separate method.
        /// </summary>
        [OperationContract(Action="urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", ReplyAction="urn:ihe:iti:2010:RegisterOnDemandDocumentResponse")]
        Message SubmitObjectsRequestOd(Message request);

        [OperationContract(Action="urn:ihe:iti:2010:UpdateDocumentSet", ReplyAction="urn:ihe:iti:2010:UpdateDocumentSetResponse")]
        Message UpdateDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2010:DeleteDocumentSet", ReplyAction="urn:ihe:iti:2010:DeleteDocumentSetResponse")]
        Message DeleteDocumentSet(Message request);
    }
}
