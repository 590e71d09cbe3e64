/*
 * Holds an unsubscribe outcome as a registry response, built empty or from an exception and error
 * code; it maps to an empty UnsubscribeResponse.
 */
using System;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
    public class XdsUnsubscriptionResponse : XdsRegistryResponse
    {
        public XdsUnsubscriptionResponse() { }

        public XdsUnsubscriptionResponse(Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode) { }

        internal UnsubscribeResponse ToUnsubscribeResponseTransaction()
        {
            return new UnsubscribeResponse();
        }
    }

}
