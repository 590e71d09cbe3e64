/*
 * Exposes an XDS SOAP endpoint that hands each incoming request to a subscriber event and returns
 * that event's answer. The constructor builds a WebServiceServer from this object and a new
 * XdsDomain, and the Listen overloads and UnListenAll pass straight through to it. The internal
 * On* methods each check that their event has a handler and invoke it. All but OnNotify turn any
 * exception, including a missing handler, into an error response carrying XDSRegistryError.
 * Handlers should therefore be attached before requests arrive, or callers receive that error
 * response.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml.Serialization;

namespace XdsObjects
{
  /// <summary>
  /// Holds no request state of its own; all behaviour comes from the events attached by the host
  /// application.
  /// </summary>
  public class XdsSoapServer: XdsBaseServer    
  {
    /// <summary>
    /// The response returned by this handler is what OnCreatePullPoint sends back; if the handler
    /// throws, OnCreatePullPoint replaces the response with an error response.
    /// </summary>
    public delegate Dsub.XdsCreatePullPointResponse CreatePullPointRequestHandler(Dsub.XdsCreatePullPointRequest Request, XdsRequestInfo RequestInfo);
    public event CreatePullPointRequestHandler CreatePullPointRequestReceived;

    /// <summary>
    /// Notify carries no response, so this handler returns nothing, and exceptions it throws are
    /// not caught by OnNotify.
    /// </summary>
    public delegate void NotifyRequestHandler(Dsub.XdsNotifyRequest Request, XdsRequestInfo RequestInfo);
    public event NotifyRequestHandler NotifyRequestReceived;

    public delegate Dsub.XdsSubscriptionResponse SubscriptionRequestHandler(Dsub.XdsSubscriptionRequest Request, XdsRequestInfo RequestInfo);
    public event SubscriptionRequestHandler SubscriptionRequestReceived;

    public delegate Dsub.XdsUnsubscriptionResponse UnsubscriptionRequestHandler(Dsub.XdsUnsubscriptionRequest Request, XdsRequestInfo RequestInfo);
    public event UnsubscriptionRequestHandler UnsubscriptionRequestReceived;

    /// <summary>
    /// Handlers of this event receive a request whose QueryID has already been overwritten from the
    /// SOAP message id.
    /// </summary>
    public event StoredQueryHandler                 RegistryStoredQueryReceived;
    public event MultiPatientStoredQueryHandler     RegistryMultiPatientQueryReceived;

    /// <summary>
    /// This event shares the StoredQueryHandler signature with RegistryStoredQueryReceived but is
    /// raised separately, and OnCrossGatewayQuery does not set the QueryID.
    /// </summary>
    public event StoredQueryHandler                 CrossGatewayQueryReceived;
    public event RegisterDocumentSetHandler         RegisterReceived;
    public event RegisterOnDemandDocumentSetHandler RegisterOnDemandReceived;
    public event UpdateDocumentSetHandler           UpdateReceived;
    public event DeleteDocumentSetHandler           DeleteReceived;

    public XdsSoapServer()
    {
      // Server is not declared here, so it comes from the base class; every Listen and UnListenAll
      // call goes through this one instance.
      Server = new WebServiceServer(this, new XdsDomain());
    }

    public void Listen(string Address) 
    {
      Server.Listen(Address, false);
    }

    public void Listen(string Address, Binding Binding) 
    {
      // The cast on null picks the WebServiceServer overload that takes a setup action, which a
      // bare null could not select unambiguously.
      Server.Listen(Address, Binding, (Action<ServiceHost>)null);
    }

    /// <summary>
    /// A call with only Address and Binding binds to the two-parameter overload, because C# prefers
    /// a candidate that needs no omitted optional argument; this one is chosen only when Setup is
    /// passed.
    /// </summary>
    public void Listen(string Address, Binding Binding, Action<ServiceHost> Setup = null)
    {
      Server.Listen(Address, Binding, Setup);
    }

    public void UnListenAll()
    {
      Server.UnListenAll();
    }
    
    #region Internal
    #region Register
    internal XdsRegistryResponse OnRegister(XdsSubmissionSet Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        // The check throws inside the try, so a missing handler reaches the client as an
        // XDSRegistryError response, not as a fault.
        if (RegisterReceived == null)
          throw new Exception("No handler for RegisterReceived request");

        return RegisterReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsRegistryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region RegisterOnDemand
    internal XdsRegistryResponse OnRegisterOnDemand(XdsSubmissionSet Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (RegisterOnDemandReceived == null)
          throw new Exception("No handler for RegisterReceived request");

        return RegisterOnDemandReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsRegistryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Update
    internal XdsRegistryResponse OnUpdate(XdsSubmissionSet Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (UpdateReceived == null)
          throw new Exception("No handler for UpdateReceived request");

        return UpdateReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsRegistryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Delete
    internal XdsRegistryResponse OnDelete(XML_InnerObjects.RemoveObjectsRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (DeleteReceived == null)
          throw new Exception("No handler for DeleteReceived request");

        // The conversion by ToDeleteRequest runs inside the try, so a failure to convert also
        // comes back as an error response.
        return DeleteReceived (Request.ToDeleteRequest (), RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsRegistryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Cross-Gateway Query
    internal XdsQueryResponse OnCrossGatewayQuery(XdsQueryRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (CrossGatewayQueryReceived == null)
          throw new Exception("No handler for CrossGatewayQueryReceived request");

        return CrossGatewayQueryReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsQueryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Registry Stored Query
    internal XdsQueryResponse OnRegistryStoredQuery(XdsQueryRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        // The handler check comes before QueryID is assigned, so the request is left unchanged
        // when no handler is attached.
        if (RegistryStoredQueryReceived == null)
          throw new Exception("No handler for RegistryStoredQueryReceived request");

        // Set the Query ID
        Request.QueryID = RequestInfo.Message.Headers.MessageId.ToString();

        // The message id is read inside the try, so any failure while reading it also becomes an
        // error response.
        return RegistryStoredQueryReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsQueryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Registry Multi Patient Query
    internal XdsQueryResponse OnMultiPatientQuery(XdsQueryRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (RegistryMultiPatientQueryReceived == null)
          throw new Exception("No handler for RegistryMultiPatientQueryReceived request");

        return RegistryMultiPatientQueryReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new XdsQueryResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Notify
    /// <summary>
    /// Unlike the other entry points, this one has no try/catch: a missing handler or an exception
    /// from the handler propagates to whatever invoked OnNotify.
    /// </summary>
    internal void OnNotify(Dsub.XdsNotifyRequest Request, XdsRequestInfo RequestInfo)
    {
      if (NotifyRequestReceived == null)
        throw new Exception("No handler for NotifyRequestReceived request");

      NotifyRequestReceived(Request, RequestInfo);
    }
    #endregion
    #region Subscribe
    internal XdsObjects.Dsub.XdsSubscriptionResponse OnSubscribe(Dsub.XdsSubscriptionRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (SubscriptionRequestReceived == null)
          throw new Exception("No handler for SubscriptionRequestReceived request");

        return SubscriptionRequestReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        // Subscription failures use the same XDSRegistryError code as the registry operations.
        return new Dsub.XdsSubscriptionResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    #endregion
    #region Unsubscribe and Pull Point
    internal Dsub.XdsUnsubscriptionResponse OnUnsubscribe(Dsub.XdsUnsubscriptionRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {

        if (UnsubscriptionRequestReceived == null)
          throw new Exception("No handler for UnsubscriptionRequestReceived request");

        return UnsubscriptionRequestReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        return new Dsub.XdsUnsubscriptionResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }
    internal Dsub.XdsCreatePullPointResponse OnCreatePullPoint(Dsub.XdsCreatePullPointRequest Request, XdsRequestInfo RequestInfo)
    {
      try
      {
        if (CreatePullPointRequestReceived == null)
          throw new Exception("No handler for CreatePullPointRequestReceived");

        return CreatePullPointRequestReceived(Request, RequestInfo);
      }
      catch(Exception Ex)
      {
        // Whatever the exception, the returned response uses XDSRegistryError; the exception
        // itself is passed to the response constructor.
        return new Dsub.XdsCreatePullPointResponse(Ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);
      }
    }

    #endregion
    #endregion
  }
}
