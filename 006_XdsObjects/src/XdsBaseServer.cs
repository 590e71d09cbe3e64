/*
 * WebServiceServer answers WCF calls for each IWebServices operation, each of which takes and
 * returns a raw Message. Every handler follows the same path: it builds an XdsRequestInfo from the
 * incoming message and pulls out the typed body with XdsBaseClient.GetBodyContents, passing the
 * expected SOAP action and the domain. It converts the body into a library request object and
 * hands it to the SOAP or MTOM server given at construction. It then converts the result back and
 * wraps it with CreateBodyContents under the matching response action. Most handlers turn any
 * exception into an error response carrying an XdsErrorCode, so the caller still gets a
 * well-formed reply. The subscription handlers log the exception and send a null body,
 * NotifyRequest logs and rethrows, and the four X1, X2, RAD-68 and RAD-69 operations throw
 * NotSupportedException.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using XdsObjects.Dsub;
using XdsObjects.BaseClasses;

namespace XdsObjects
{
	/// <summary>
	/// Defines the base class for Web Services Servers
	/// </summary>
	public class XdsBaseServer
	{
		#region Fields 
		internal WebServiceServer webServerServer;
		/// <summary>
		/// Backing field for StructureIncomingSubmissionSet; as a plain bool it is false until a
		/// caller sets the property.
		/// </summary>
		private bool m_structureIncomingSubmissionSet;
		#endregion

		#region Properties
		/// <summary>
		/// Indicated if the Submission Set sent via Provide and Register should be structured
		/// or if the parameters should just be passed as is
		/// </summary>
		public bool StructureIncomingSubmissionSet
		{
			get { return m_structureIncomingSubmissionSet; }
			set { m_structureIncomingSubmissionSet = value; }
		}
		#endregion
	}

	/// <summary>
	/// Serves both as the WCF service contract implementation and as the dispatcher to the user's
	/// server objects; each public method handles exactly one SOAP action.
	/// </summary>
	internal class WebServiceServer : WebServiceBase<IWebServices>, IWebServices
	{

		#region Fields
		/// <summary>
		/// Only one of soapSever and mtomSever is assigned, depending on the constructor used; the
		/// other stays null for the life of the instance because both are readonly.
		/// </summary>
		private readonly XdsSoapServer soapSever;
		private readonly XdsMtomServer mtomSever;
		/// <summary>
		/// Passed to every GetBodyContents and CreateBodyContents call, so reading and writing
		/// message bodies depend on the same domain settings.
		/// </summary>
		private readonly XdsDomain domain;
		#endregion

		#region Constructors
		/// <summary>
		/// An instance built here can serve the handlers that call soapSever;
		/// ProvideAndRegisterDocumentSet, RetrieveDocumentSet and CrossGatewayRetrieve call
		/// mtomSever and need the other constructor.
		/// </summary>
		internal WebServiceServer(XdsSoapServer soapSever, XdsDomain domain)
		{
			this.soapSever = soapSever;
			this.domain = domain;
		}
		internal WebServiceServer(XdsMtomServer mtomSever, XdsDomain domain)
		{
			this.mtomSever = mtomSever;
			this.domain = domain;
		}
		#endregion
		#region Methods

		#region PreImplemented Methods
		public System.ServiceModel.Channels.Message SubscriptionRequest(System.ServiceModel.Channels.Message request)
		{

			// Created before the try block, so an exception while building the request info is
			// neither logged nor caught here and goes back to WCF.
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			XdsObjects.XML_InnerObjects.SubscribeResponse t_return = null;
			try
			{
				// The action string tells GetBodyContents which SOAP action the body is read
				// under; the response below uses the matching response action.
				var oSubscribe = XdsBaseClient.GetBodyContents<XML_InnerObjects.Subscribe>(
					request,
					"http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest",
					domain);

				var t_subscriptionRequest = oSubscribe.ToXdsSubscriptionRequest();

				t_return = soapSever.SubscriptionRequest(t_subscriptionRequest, info).ToSubscribeResponse();
			}
			catch (System.Exception ex)
			{
				// Any failure in reading, converting or handling is logged with its message and
				// stack trace, and the reply is then built with a null response body.
				XdsGlobal.Log("Exception occured at SubscriptionRequest handler - " + ex.Message);
				XdsGlobal.Log(ex.StackTrace);
				t_return = null;
			}
			// Runs on both the success and the failure path, so the caller always receives a
			// SubscribeResponse message, empty when t_return is null.
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.SubscribeResponse>(
				null, null,
				t_return,
				"http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeResponse",
				domain);
		}

		public System.ServiceModel.Channels.Message UnsubscriptionRequest(System.ServiceModel.Channels.Message request)
		{

			XdsObjects.XML_InnerObjects.UnsubscribeResponse t_return = null;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oUnsubscribe = XdsBaseClient.GetBodyContents<XML_InnerObjects.Unsubscribe>(
					request,
					"http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest",
					domain);

				// The converted request is completed from the message headers before it reaches
				// the user's handler.
				var t_unsubscribeRequest = oUnsubscribe.ToXdsUnsubscriptionRequest();
				// The subscription being cancelled is taken from the To header of the incoming
				// message, overwriting whatever the body conversion put in SubscriptionId.
				t_unsubscribeRequest.SubscriptionId = request.Headers.To;
				t_return = soapSever.UnsubscriptionRequest(t_unsubscribeRequest, info).ToUnsubscribeResponse();
			}
			catch (Exception ex)
			{
				XdsGlobal.Log("Exception occured at UnsubscriptionRequest handler - " + ex.Message);
				XdsGlobal.Log(ex.StackTrace);
				t_return = null;
			}
			// As with SubscriptionRequest, a failure yields a reply whose UnsubscribeResponse body
			// is null rather than a fault.
			return XdsBaseClient.CreateBodyContents<XML_InnerObjects.UnsubscribeResponse>(
				null, null,
				t_return,
				"http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeResponse",
				domain);
		}

		/// <summary>
		/// Returns nothing, so unlike the other handlers there is no reply message to carry an
		/// error.
		/// </summary>
		public void NotifyRequest(System.ServiceModel.Channels.Message request)
		{
			try
			{
				XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
				var oNotify = XdsBaseClient.GetBodyContents<XML_InnerObjects.Notify>(
					request,
					"http://docs.oasis-open.org/wsn/bw-2/NotificationConsumer/Notify",
					domain);
				var t_notifyRequest = oNotify.ToXdsNotifyRequest();
				soapSever.NotifyRequest(t_notifyRequest, info);
			}
			catch (Exception ex)
			{
				XdsGlobal.Log("Exception occured at NotifyRequest - " + ex.Message);
				XdsGlobal.Log(ex.StackTrace);
				// Rethrows the original exception after logging so that the failure still reaches
				// WCF.
				throw;
			}
		}

		public System.ServiceModel.Channels.Message CreatePullPointRequest(System.ServiceModel.Channels.Message request)
		{

			XdsObjects.XML_InnerObjects.CreatePullPointResponse t_return = null;
			try
			{
				// Here the request info is built inside the try, so a failure while creating it is
				// logged and answered like any other error.
				XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
				var oCreate = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.CreatePullPoint>(
					request,
					"http://docs.oasis-open.org/wsn/bw2/PullPoint/CreatePullPointRequest",
					domain);

				var t_createPullPointRequest = oCreate.ToXdsCreatePullPointRequest();

				t_return = soapSever.CreatePullPointRequest(t_createPullPointRequest, info).ToCreatePullPointResponse();
			}
			catch (Exception ex)
			{
				XdsGlobal.Log("Exception occured at CreatePullPointRequest handler - " + ex.Message);
				XdsGlobal.Log(ex.StackTrace);
				// A failure gives a CreatePullPointResponse message with a null body, the same
				// pattern as the subscription handlers.
				t_return = null;
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.CreatePullPointResponse>(
				null, null,
				t_return,
				"http://docs.oasis-open.org/wsn/bw-2/PullPoint/CreatePullPointResponse",
				domain);
		}
		#endregion

		/// <summary>
		/// I0
		/// ProvideAndRegisterDocumentSetRequest
		/// </summary>
		public System.ServiceModel.Channels.Message ProvideAndRegisterDocumentSet(System.ServiceModel.Channels.Message request)
		{
			// Assigned on both the success and the catch path, so the return statement always has
			// a RegistryResponse to wrap.
			XdsObjects.XML_InnerObjects.RegistryResponse response;
			XdsRequestInfo info = new XdsRequestInfo(request);
			//
			// First, let's extract our message into more structured format
			//
			try
			{
				var oProvide = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.ProvideAndRegisterDocumentSetRequest>(
					request,
					"urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b",
					domain);

				// The submission set is built from the inner SubmitObjectsRequest together with
				// the whole provide request, and the MTOM server's StructureIncomingSubmissionSet
				// decides whether it is structured.
				var t_submissionSet = XdsObjects.XdsSubmissionSet.FromXml(
					oProvide.SubmitObjectsRequest,
					oProvide,
					false, mtomSever.StructureIncomingSubmissionSet);

				// The user's MTOM server handles the submission and its result is converted back
				// into an ebXML RegistryResponse.
				response = mtomSever.ProvideAndRegisterDocumentSet(t_submissionSet, info).ToRegistryResponse();
			}
			catch (Exception ex)
			{
				// The exception is wrapped in an XdsQueryResponse with GeneralException and turned
				// into a RegistryResponse, so the client gets a failure status rather than a SOAP
				// fault.
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				response = oResponse.ToRegistryResponse();
			}

			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RegistryResponse>(
				null, null,
				response,
				"urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-bResponse",
				domain);
		}
		/// <summary>
		/// I1
		/// RetrieveDocumentSetRequest
		/// </summary>
		public System.ServiceModel.Channels.Message RetrieveDocumentSet(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oRetrieve = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.RetrieveDocumentSetRequest>(
					request,
					"urn:ihe:iti:2007:RetrieveDocumentSet",
					domain);

				var t_retrieveRequest = oRetrieve.ToXdsRetrieveRequest();

				// Retrieval goes to the MTOM server because the response carries document content.
				http_response = mtomSever.RetrieveDocumentSet(t_retrieveRequest, info).ToRetrieveDocumentSetResponse();
			}
			catch (Exception ex)
			{
				// On failure a new, empty RetrieveDocumentSetResponse is returned that holds only
				// the error RegistryResponse and no documents.
				http_response = new RetrieveDocumentSetResponse();
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response.RegistryResponse = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2007:RetrieveDocumentSetResponse",
				domain);
		}
		/// <summary>
		/// I2
		/// AdhocQueryRequest
		/// </summary>
		public System.ServiceModel.Channels.Message MultiPatientStoredQuery(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.AdhocQueryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);

			try
			{
				var oQuery = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryRequest>(
					request,
					"urn:ihe:iti:2009:MultiPatientStoredQuery",
					domain);

				var t_xdsQueryRequest = oQuery.ToXdsQueryRequest();

				// Queries go to the SOAP server; only ProvideAndRegisterDocumentSet,
				// RetrieveDocumentSet and CrossGatewayRetrieve use the MTOM server.
				http_response = soapSever.MultiPatientStoredQuery(t_xdsQueryRequest, info).ToAdhocQueryResponse();
			}
			catch (Exception ex)
			{
				// The query handlers report failures with XDSRegistryError, whereas the register,
				// update, delete and retrieve handlers use GeneralException.
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);

				http_response = oResponse.ToAdhocQueryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2009:MultiPatientStoredQueryResponse",
				domain);
		}

		/// <summary>
		/// I3
		/// AdhocQueryRequest
		/// </summary>
		public System.ServiceModel.Channels.Message RegistryStoredQuery(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.AdhocQueryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);

			try
			{
				// Same flow as MultiPatientStoredQuery: only the expected action, the server
				// method and the response action differ.
				var oQuery = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryRequest>(
					request,
					"urn:ihe:iti:2007:RegistryStoredQuery",
					domain);

				var t_xdsQueryRequest = oQuery.ToXdsQueryRequest();

				http_response = soapSever.RegistryStoredQuery(t_xdsQueryRequest, info).ToAdhocQueryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);

				http_response = oResponse.ToAdhocQueryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2007:RegistryStoredQueryResponse",
				domain);
		}
		/// <summary>
		/// I4
		/// SubmitObjectsRequest
		/// </summary>
		public System.ServiceModel.Channels.Message RegisterDocumentSet(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RegistryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);

			try
			{
				var oRegister = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.SubmitObjectsRequest>(
					request,
					"urn:ihe:iti:2007:RegisterDocumentSet-b",
					domain);

				// The two-argument FromXml overload is used because the body is a bare
				// SubmitObjectsRequest with no enclosing provide request.
				var t_submissionSet = XdsObjects.XdsSubmissionSet.FromXml(
					oRegister,
					soapSever.StructureIncomingSubmissionSet);

				http_response = soapSever.RegisterDocumentSet(t_submissionSet, info).ToRegistryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RegistryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2007:RegisterDocumentSet-bResponse",
				domain);
		}
		/// <summary>
		/// I5
		/// SubmitObjectsRequest
		/// </summary>
		public System.ServiceModel.Channels.Message RegisterOnDemandDocumentEntry(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RegistryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oRegister = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.SubmitObjectsRequest>(
					request,
					"urn:ihe:iti:2010:RegisterOnDemandDocumentEntry",
					domain);

				// On-demand entries arrive as an ordinary SubmitObjectsRequest and are parsed into
				// a submission set the same way as RegisterDocumentSet.
				var t_submission = XdsSubmissionSet.FromXml(
					oRegister,
					soapSever.StructureIncomingSubmissionSet);

				http_response = soapSever.RegisterOnDemandDocumentEntry(t_submission, info).ToRegistryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RegistryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2010:RegisterOnDemandDocumentResponse",
				domain);
		}
		/// <summary>
		/// I6
		/// SubmitObjectsRequest
		/// </summary>
		public System.ServiceModel.Channels.Message UpdateDocumentSet(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RegistryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);

			try
			{
				var oUpdate = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.SubmitObjectsRequest>(
					request,
					"urn:ihe:iti:2010:UpdateDocumentSet",
					domain);

				// Updates are parsed from a SubmitObjectsRequest, like a registration, and the
				// SOAP server's StructureIncomingSubmissionSet setting applies here too.
				var t_submisssion = XdsObjects.XdsSubmissionSet.FromXml(oUpdate, soapSever.StructureIncomingSubmissionSet);

				http_response = soapSever.UpdateDocumentSet(t_submisssion, info).ToRegistryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RegistryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2010:UpdateDocumentSetResponse",
				domain);
		}
		/// <summary>
		/// I8
		/// RemoveObjectsRequest
		/// </summary>
		public System.ServiceModel.Channels.Message DeleteDocumentSet(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RegistryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oDelete = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.RemoveObjectsRequest>(
					request,
					"urn:ihe:iti:2010:DeleteDocumentSet",
					domain);

				// The RemoveObjectsRequest is passed to the server as read from the body, with no
				// conversion into a library request type.
				http_response = soapSever.DeleteDocumentSet(oDelete, info).ToRegistryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RegistryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2010:DeleteDocumentSetResponse",
				domain);
		}

		/// <summary>
		/// I9
		/// AdhocQueryRequest
		/// </summary>
		public System.ServiceModel.Channels.Message CrossGatewayQuery(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.AdhocQueryResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oQuery = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryRequest>(
					request,
					"urn:ihe:iti:2007:CrossGatewayQuery",
					domain);

				// Cross-gateway queries use the same AdhocQueryRequest conversion and
				// XDSRegistryError handling as the stored-query handlers.
				var t_xdsQueryRequest = oQuery.ToXdsQueryRequest();

				http_response = soapSever.CrossGatewayQuery(t_xdsQueryRequest, info).ToAdhocQueryResponse();
			}
			catch (Exception ex)
			{
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.XDSRegistryError);

				http_response = oResponse.ToAdhocQueryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.AdhocQueryResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2007:CrossGatewayQueryResponse",
				domain);
		}

		/// <summary>
		/// I10
		/// RetrieveDocumentSetRequest
		/// </summary>
		public System.ServiceModel.Channels.Message CrossGatewayRetrieve(System.ServiceModel.Channels.Message request)
		{
			XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse http_response;
			XdsObjects.XdsRequestInfo info = new XdsRequestInfo(request);
			try
			{
				var oRetrieve = XdsBaseClient.GetBodyContents<XdsObjects.XML_InnerObjects.RetrieveDocumentSetRequest>(
					request,
					"urn:ihe:iti:2007:CrossGatewayRetrieve",
					domain);

				// The retrieve request is built through the XdsRetrieveRequest constructor rather
				// than through ToXdsRetrieveRequest, which RetrieveDocumentSet uses.
				var t_xdsRetrieveRequest = new XdsObjects.XdsRetrieveRequest(oRetrieve);

				// Like RetrieveDocumentSet, this needs an instance built with the MTOM server
				// constructor.
				http_response = mtomSever.CrossGatewayRetrieve(t_xdsRetrieveRequest, info).ToRetrieveDocumentSetResponse();
			}
			catch (Exception ex)
			{
				// A failure produces the same shape as in RetrieveDocumentSet: an empty response
				// whose RegistryResponse carries the error.
				http_response = new RetrieveDocumentSetResponse();
				XdsObjects.XdsQueryResponse oResponse = new XdsObjects.XdsQueryResponse(
							ex, XdsObjects.Enums.XdsErrorCode.GeneralException);

				http_response.RegistryResponse = oResponse.ToRegistryResponse();
			}
			return XdsBaseClient.CreateBodyContents<XdsObjects.XML_InnerObjects.RetrieveDocumentSetResponse>(
				null, null,
				http_response,
				"urn:ihe:iti:2007:CrossGatewayRetrieveResponse",
				domain);
		}

		/// <summary>
		/// X1
		/// </summary>
		public System.ServiceModel.Channels.Message PRPA_IN201309UV02(System.ServiceModel.Channels.Message request)
		{
			// There is no try block, so this exception goes straight back to WCF instead of being
			// turned into an error response.
			throw new NotSupportedException();
		}

		/// <summary>
		/// X2
		/// </summary>
		public System.ServiceModel.Channels.Message PRPA_IN201301UV02(System.ServiceModel.Channels.Message request)
		{
			// Also thrown without a try block, so the caller gets the WCF failure instead of a
			// response message.
			throw new NotSupportedException();
		}

		/// <summary>
		/// RAD-68
		/// RetrieveImagingDocumentSetRequest
		/// </summary>
		public System.ServiceModel.Channels.Message RetrieveImagingDocumentSet(System.ServiceModel.Channels.Message request)
		{
			// No imaging retrieve is handled here; every call ends in this exception.
			throw new NotSupportedException();
		}

		/// <summary>
		/// RAD-69
		/// RetrieveImagingDocumentSetRequest
		/// </summary>
		public System.ServiceModel.Channels.Message CrossGatewayRetrieveImagingDocumentSet(System.ServiceModel.Channels.Message request)
		{
			// Like the other unsupported operations, it neither logs nor builds a response
			// message.
			throw new NotSupportedException();
		}

		#endregion

	}
}
