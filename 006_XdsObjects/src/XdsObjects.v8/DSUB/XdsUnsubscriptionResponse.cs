/*
 * Carries the result of an unsubscribe request, using the registry response's error handling and
 * converting to an UnsubscribeResponse.
 */
namespace XdsObjects.Dsub
{
    using Enums;
    using System;
    using System.Runtime.CompilerServices;
    using XDSResponse_InnerObjects;
    using XML_InnerObjects;

    public class XdsUnsubscriptionResponse : XdsRegistryResponse
    {
        public XdsUnsubscriptionResponse()
        {
        }

        /// <summary>
        /// Hands the exception and error code to the base registry response.
        /// </summary>
        public XdsUnsubscriptionResponse(Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode)
        {
        }

        internal UnsubscribeResponse ToUnsubscribeResponse()
        {
            // Nothing from this object is passed in, so any stored errors are left out.
            return new UnsubscribeResponse();
        }
    }
}
