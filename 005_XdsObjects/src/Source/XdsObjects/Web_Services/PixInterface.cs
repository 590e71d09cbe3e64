/*
 * Declares the WCF contract for a PIX query exchanging raw Messages, bound through the
 * configuration name Pix.
 */
namespace XdsObjects.BaseClasses
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:hl7-org:v3", ConfigurationName="Pix")]
    internal interface IPixInterface
    {

        [OperationContract(Action="urn:hl7-org:v3:PRPA_IN201309UV02", ReplyAction="urn:hl7-org:v3:PRPA_TE201310UV02")]
        Message PRPA_IN201309UV02(Message request);
    }
}
