/*
 * Declares one service contract that answers registry, repository, imaging, cross-gateway, patient
 * identity and notification requests on a single endpoint. WCF dispatches each incoming Message to
 * a method by its SOAP Action, so every Action string here must match the sender exactly. All
 * operations work on raw Message objects, leaving parsing and response building to the
 * implementing class. Several actions repeat those in the registry, imaging and PIX contracts, so
 * this one service can play any of those roles.
 */
namespace XdsObjects.BaseClasses
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// No Namespace or ConfigurationName is given, so the WCF defaults apply.
    /// </summary>
    [ServiceContract()]
    internal interface IWebServices
    {

        [OperationContract(Action="urn:ihe:iti:2007:RegistryStoredQuery", ReplyAction="urn:ihe:iti:2007:RegistryStoredQueryResponse")]
        Message RegistryStoredQuery(Message request);

        [OperationContract(Action="urn:ihe:iti:2009:MultiPatientStoredQuery", ReplyAction="urn:ihe:iti:2009:MultiPatientStoredQueryResponse")]
        Message MultiPatientStoredQuery(Message request);

        [OperationContract(Action="urn:ihe:iti:2007:RegisterDocumentSet-b", ReplyAction="urn:ihe:iti:2007:RegisterDocumentSet-bResponse")]
        Message RegisterDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2010:RegisterOnDemandDocumentEntry", ReplyAction="urn:ihe:iti:2010:RegisterOnDemandDocumentResponse")]
        Message RegisterOnDemandDocumentEntry(Message request);

        [OperationContract(Action="urn:ihe:iti:2010:UpdateDocumentSet", ReplyAction="urn:ihe:iti:2010:UpdateDocumentSetResponse")]
        Message UpdateDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2010:DeleteDocumentSet", ReplyAction="urn:ihe:iti:2010:DeleteDocumentSetResponse")]
        Message DeleteDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", ReplyAction="urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-bResponse")]
        Message ProvideAndRegisterDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2007:RetrieveDocumentSet", ReplyAction="urn:ihe:iti:2007:RetrieveDocumentSetResponse")]
        Message RetrieveDocumentSet(Message request);

        /// <summary>
        /// Same query Action as the PIX client contract, served from this endpoint.
        /// </summary>
        [OperationContract(Action="urn:hl7-org:v3:PRPA_IN201309UV02", ReplyAction="urn:hl7-org:v3:PRPA_IN201310UV02")]
        Message PRPA_IN201309UV02(Message request);

        /// <summary>
        /// A patient identity feed answered with a general acknowledgement action instead of a
        /// matching response.
        /// </summary>
        [OperationContract(Action="urn:hl7-org:v3:PRPA_IN201301UV02", ReplyAction="urn:hl7-org:v3:MCCI_IN000002UV01")]
        Message PRPA_IN201301UV02(Message request);

        [OperationContract(Action="urn:ihe:rad:2009:RetrieveImagingDocumentSet", ReplyAction="urn:ihe:iti:2007:RetrieveDocumentSetResponse")]
        Message RetrieveImagingDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSet", ReplyAction="urn:ihe:rad:2011:CrossGatewayRetrieveImagingDocumentSetResponse")]
        Message CrossGatewayRetrieveImagingDocumentSet(Message request);

        [OperationContract(Action="urn:ihe:iti:2007:CrossGatewayQuery", ReplyAction="urn:ihe:iti:2007:CrossGatewayQueryResponse")]
        Message CrossGatewayQuery(Message request);

        [OperationContract(Action="urn:ihe:iti:2007:CrossGatewayRetrieve", ReplyAction="urn:ihe:iti:2007:CrossGatewayRetrieveResponse")]
        Message CrossGatewayRetrieve(Message request);

        /// <summary>
        /// The three WS-Notification operations that follow cover subscribe, unsubscribe and
        /// notify, beside the IHE transactions.
        /// </summary>
        [OperationContract(Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", ReplyAction="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeResponse")]
        Message SubscriptionRequest(Message request);

        [OperationContract(Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeResponse")]
        Message UnsubscriptionRequest(Message request);

        /// <summary>
        /// One-way, so it returns void and the sender gets no reply message.
        /// </summary>
        [OperationContract(Action="http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify", IsOneWay=true)]
        void NotifyRequest(Message request);

        /// <summary>
        /// The Action string must match the sender's byte for byte, because dispatch compares it
        /// exactly.
        /// </summary>
        [OperationContract(Action="http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest", ReplyAction="http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse")]
        Message CreatePullPointRequest(Message request);
    }
}
