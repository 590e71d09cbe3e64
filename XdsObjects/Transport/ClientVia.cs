using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace XdsObjects
{
    /// <summary>
    /// The framework's ClientViaBehavior (messages addressed to one endpoint, sent to another), as the
    /// DSUB Unsubscribe uses it: on Mono, ClientViaBehavior's AddBindingParameters throws
    /// NotImplementedException, so that a channel factory holding it never opens. The via itself is
    /// applied by the base class (ApplyClientBehavior sets ClientRuntime.Via), on .NET and Mono alike.
    /// </summary>
    internal class ClientVia : ClientViaBehavior, IEndpointBehavior
    {
        internal ClientVia(Uri via) : base(via) { }

        // as on .NET: the via needs no binding parameter
        void IEndpointBehavior.AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters) { }
    }
}
