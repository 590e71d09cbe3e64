using System;
using XdsObjects.Request;
using XdsObjects.Response;
using XdsObjects.Soap;

namespace XdsObjects;

/// <summary>
/// This class implements XDS.b ITI-41/43 Document handling
/// </summary>
public class XdsMtomServer : XdsBaseServer
	{
	public event RetrieveHandler RetrieveRequestReceived;
	public event RetrieveHandler CrossGatewayRetrieveReceived;
	public event RegisterDocumentSetHandler ProvideAndRegisterRequestReceived;

	public XdsMtomServer()
		{
		a = new WebServiceServer(this, new XdsDomain());
		}

	/// <summary>
	/// Instructs the server to listen for incoming XDS.b queries and requests. The method will return immediately, while
	/// the server continues to listen in the background.
	/// The server can be made to listen for MTOM requests through multiple adresses, if wanted.
	/// </summary>
	/// <param name="Address">Address to listen on</param>
	public void Listen(string Address)
		{
		a.a(Address, true);
		}

	/// <summary>
	/// Stop listening on all adresses. Sending XDS.b MTOM requests will no longer be possible.
	/// </summary>
	public void UnListenAll()
		{
		a.a();
		}

	/// <summary>
	/// Internal handlers for managing raise of the RetrieveRequestReceived event. Is called form the low-level
	/// service framework, when receiving network information.
	/// <param name="request">Retrieve request object</param>
	/// <param name="info">Header info</param>
	/// <returns>XdsObjects XdsRetrieveResponse response object</returns>
	internal XdsRetrieveResponse OnRetrieveRequest(XdsRetrieveRequest request, XdsRequestInfo info)
		{
		XdsRetrieveResponse XdsRetrieveResponse;
		try
			{
			g.d();
			if (RetrieveRequestReceived == null)
				throw new Exception("No handler for RetrieveRequestReceived request");

			XdsRetrieveResponse = RetrieveRequestReceived(request, info);
			}
		catch (Exception ex)
			{
			XdsRetrieveResponse = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
			}
		return XdsRetrieveResponse;
		}
	/// <summary>
	/// Internal handlers for managing raise of the CrossGatewayRetrieveReceived event. Is called form the low-level
	/// service framework, when receiving network information.
	/// <param name="request">Retrieve request object</param>
	/// <param name="info">Header info</param>
	/// <returns>XdsObjects XdsRetrieveResponse response object</returns>
	internal XdsRetrieveResponse OnCrossGatewayRetrieve(XdsRetrieveRequest request, XdsRequestInfo info)
		{
		XdsRetrieveResponse XdsRetrieveResponse;
		try
			{
			g.j();
			if (CrossGatewayRetrieveReceived == null)
				throw new Exception("No handler for CrossGatewayRetrieveReceived request");

			XdsRetrieveResponse = CrossGatewayRetrieveReceived(request, info);
			}
		catch (Exception ex)
			{
			XdsRetrieveResponse = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
			}
		return XdsRetrieveResponse;
		}
	/// <summary>
	/// Internal handlers for managing raise of the ProvideAndRegisterRequestReceived event. Is called form the low-level
	/// service framework, when receiving network information.
	/// <param name="submissionSet">Provide and register document set request object</param>
	/// <param name="info">Header info</param>
	/// <returns>XdsObjects XdsRegistryResponse response object</returns>
	internal XdsRegistryResponse OnProvideAndRegister(XdsSubmissionSet submissionSet, XdsRequestInfo info)
		{
		XdsRegistryResponse XdsRegistryResponse;
		try
			{
			g.k();
			if (ProvideAndRegisterRequestReceived == null)
				throw new Exception("No handler for ProvideAndRegisterRequestReceived request");
			XdsRegistryResponse = ProvideAndRegisterRequestReceived(submissionSet, info);
			}
		catch (Exception ex)
			{
			XdsRegistryResponse = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
			}
		return XdsRegistryResponse;
		}

	}
