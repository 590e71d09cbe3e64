using System;


namespace XdsObjects 
{
    /// <summary>
    /// Wrapper Class around a XdsMtom Server
    /// </summary>
    public class XdsMtomServer : XdsBaseServer
    {
        /// <summary>
        /// Triggered whenever a retrieve request is received
        /// </summary>
        public event RetrieveHandler RetrieveRequestReceived;

        /// <summary>
        /// Triggered when a cross gateway retrieve is received
        /// </summary>
        public event RetrieveHandler CrossGatewayRetrieveReceived;

        /// <summary>
        /// Triggered whenever a provide and register request is received
        /// </summary>
        public event RegisterDocumentSetHandler ProvideAndRegisterRequestReceived;
        /// <summary>
        /// Creates an Xds MTOM Server
        /// </summary>
        public XdsMtomServer()
        {

            Dispatcher = new WebServiceServer(this, new XdsDomain());

        }
        /// <summary>
        /// Activates the MTOM service listening on the provided address
        /// </summary>
        /// <param name="Address">The HTTP address that the service will listen on for external requests.</param>
        public void Listen(string Address)
        {
            Dispatcher.Listen(Address, true); 
        }
        /// <summary>
        /// Stops the MTOM Server
        /// </summary>
        public void UnListenAll()
        {
            Dispatcher.StopAll();
        }

        internal XdsRetrieveResponse DoRetrieveRequestReceived(XdsRetrieveRequest Request, XdsRequestInfo Info)
        {

            XdsRetrieveResponse Response;
            try
            {
                                PHT.Run("Ad9G7I2oAtaGaIoCjyN+/sz6w6U=");

                if (RetrieveRequestReceived != null)
                    Response = RetrieveRequestReceived(Request, Info);
                else
                    throw new Exception("No handler for RetrieveRequestReceived request");
            }
            catch (Exception ex)
            {
                Response = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
            }

            return Response; 
        }

        internal XdsRetrieveResponse DoCrossGatewayRetrieveRecieved(XdsRetrieveRequest Request, XdsRequestInfo Info)
        {

            XdsRetrieveResponse Response;
            try
            {
                                PHT.Run("Ad9G7I2oAtaGaIoCjyN+/sz6w6U=");

                if (CrossGatewayRetrieveReceived != null)
                    Response = CrossGatewayRetrieveReceived(Request, Info);
                else
                    throw new Exception("No handler for CrossGatewayRetrieveReceived request");
            }
            catch (Exception ex)
            {
                Response = new XdsRetrieveResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
            }
            return Response;
        }
        internal XdsRegistryResponse DoRegisterDocumentSetReceived(XdsSubmissionSet SubmissionSet, XdsRequestInfo Info)
        {
            XdsRegistryResponse Response;
            try
            {
                                PHT.Run("Ad9G7I2oAtaGaIoCjyN+/sz6w6U=");

                if (ProvideAndRegisterRequestReceived != null)
                    Response = ProvideAndRegisterRequestReceived(SubmissionSet, Info);
                else
                    throw new Exception("No handler for ProvideAndRegisterRequestReceived request");
            }
            catch (Exception ex)
            {
                Response = new XdsQueryResponse(ex, XdsObjects.Enums.XdsErrorCode.XDSRepositoryError);
            }

            return Response;
        }
    }
}
