/*
 * Exposes an imaging document-set retrieve over WCF messages. InternalImagingServer parses the
 * incoming SOAP request into a retrieve request, hands it to the owning XdsImagingServer, and
 * builds a SOAP reply from whatever response comes back. Errors in that path are turned into an
 * error response rather than thrown to the caller.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using System.ServiceModel.Description;

using System.ServiceModel.Dispatcher;

using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;

namespace XdsObjects
{
  internal class InternalImagingServer : GenericDomainClass<XdsObjects.BaseClasses.ImagingInterface>, XdsObjects.BaseClasses.ImagingInterface
  {
    XdsImagingServer Gparent;
    XdsDomain m_Domain;

    public XdsDomain Domain
    {
      get { return m_Domain; }
      set { m_Domain = value; }
    }

    public InternalImagingServer(XdsImagingServer parent)
    {
      Domain = new XdsDomain();
      Gparent = parent;
      Domain = new XdsDomain();
      XdsValidation.OnCreate();
    }

    /// <summary>
    /// Parse failures and errors raised while converting the response land in the catch. Errors
    /// from the parent's handler are already turned into responses inside OnRetrieveRequest. Either
    /// branch produces a result that is built into the reply.
    /// </summary>
    public Message RetrieveImagingDocumentSet(Message request)
    {
      XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse l_Result;
      XdsRequestInfo l_Info = new XdsRequestInfo(request);
      try
      {
        RetrieveImagingDocumentSetRequest l_WRequest = SoapMessageHelper.Parse<XdsObjects.XML_InnerObjects.RetrieveImagingDocumentSetRequest>(request, "urn:ihe:iti:2007:RetrieveDocumentSetRequest", Domain);

        XdsImagingRetrieveRequest l_Request = new XdsImagingRetrieveRequest(l_WRequest);

        XdsRetrieveResponse l_Response = Gparent.OnRetrieveRequest(l_Request, l_Info);

        l_Result = l_Response.ToInnerResponse();
      }
      catch(Exception e)
      {
        XdsRetrieveResponse l_Response = new XdsRetrieveResponse(e, XdsErrorCode.GeneralException);
        l_Result = l_Response.ToInnerResponse();
      }

      return SoapMessageHelper.Build<XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse>(null,null,l_Result, "urn:ihe:iti:2007:RetrieveDocumentSetResponse", Domain);
    }
  }
}
