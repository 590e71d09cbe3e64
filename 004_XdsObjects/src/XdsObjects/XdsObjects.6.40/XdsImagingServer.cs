/*
 * Public front for serving imaging retrieve requests. It owns an InternalImagingServer that
 * receives the messages and calls back into OnRetrieveRequest. That method passes each request to
 * the handlers subscribed to ImageRequestReceived. Listen and UnListenAll start and stop the inner
 * server.
 */
using System;
using System.Collections.Generic;
using XdsObjects.Enums;

namespace XdsObjects
{
  public class XdsImagingServer
  {
    internal InternalImagingServer m_Server;
    ImagingRetrieveHandler m_RetrieveHandler;

    public XdsImagingServer()
    {
      m_Server = new InternalImagingServer(this);
    }

    public void Listen(string Address)
    {
      m_Server.StartListening(Address, true);
    }

    public void UnListenAll()
    {
      m_Server.StopListening();
    }

    /// <summary>
    /// Validation failures, a missing subscriber and handler exceptions all become a response
    /// carrying XDSRepositoryError instead of propagating. With several subscribers, the multicast
    /// invoke returns the last handler's result.
    /// </summary>
    internal XdsRetrieveResponse OnRetrieveRequest(XdsImagingRetrieveRequest request, XdsRequestInfo info)
    {
      XdsRetrieveResponse l_Result;
      
      try
      {
        XdsValidation.OnRequest();
        if (m_RetrieveHandler == null)
        {
          throw new Exception("No handler for RetrieveImagingDocumentSet request");
        }
        l_Result = m_RetrieveHandler.Invoke(request, info);
      }
      catch (Exception e)
      {
        l_Result = new XdsRetrieveResponse(e, XdsErrorCode.XDSRepositoryError);
      }

      return l_Result;
    }
    #region event

    /// <summary>
    /// Lock-free add and remove: the loop re-reads the field and retries whenever another thread
    /// swapped it between the read and the CompareExchange.
    /// </summary>
    public event ImagingRetrieveHandler ImageRequestReceived
    {
      add
      {
        ImagingRetrieveHandler l_Copy;
        ImagingRetrieveHandler l_Temp;

        do
        {
          l_Temp = m_RetrieveHandler;
          l_Copy = (ImagingRetrieveHandler)Delegate.Combine(l_Temp, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref m_RetrieveHandler,
               l_Copy, l_Temp) != l_Temp);
      }

      remove
      {
        ImagingRetrieveHandler l_Copy;
        ImagingRetrieveHandler l_Temp;

        do
        {
          l_Temp = m_RetrieveHandler;
          l_Copy = (ImagingRetrieveHandler)Delegate.Remove(l_Temp, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref m_RetrieveHandler,
               l_Copy, l_Temp) != l_Temp);
      }
    }

    #endregion
  }
}
