using System.Text;
using System.ServiceModel;
using ValreTix.Security;

namespace XdsObjects
{
    /// <summary>
    /// A ServiceModel Endpoint constructed to accept ValreTix security models.
    /// </summary>
    public class WebServiceEndpoint : System.ServiceModel.EndpointAddress
    {
        #region Global Definitions

        /// <summary>
        /// Stays null until a constructor or the setter assigns it. The address-only constructor
        /// never does.
        /// </summary>
        private ValreTix.Security.ITlsClientSecurity security;
        #endregion

        #region Global properties

        /// <summary>
        /// Sets the TLS/SSL Client Authentication to be used while calling a web service.
        /// </summary>
        public ITlsClientSecurity Security
        {
            get { return security; }
            set { security = value; }
        }

        #endregion
        #region Global Constructors
        /// <summary>
        /// Creates a new instance of the WebService
        /// </summary>
        /// <param name="Address">URL of the service</param>
        public WebServiceEndpoint(string Address) : base(Address)
		{
            
        }

        /// <summary>
        /// Creates a new instance of the WebService
        /// </summary>
        /// <param name="Address">URL of the service</param>
        /// <param name="HttpProvider">External HttpProvider</param>
        public WebServiceEndpoint(string Address, ValreTix.Security.Enums.HttpProvider HttpProvider) : base(Address)
        {
            // The provider picks the security model. WinHTTP gets a Windows model that carries the
            // provider, BouncyCastle gets its own model with no provider assigned, and every other
            // value falls through to a no-TLS model that still records the provider.
            if (HttpProvider == ValreTix.Security.Enums.HttpProvider.WindowsWinHTTP)
                   Security = new TlsClientWindows { HttpProvider = HttpProvider };

            else if (HttpProvider == ValreTix.Security.Enums.HttpProvider.BouncyCastle)
                Security = new TlsClientBouncyCastle();

            else
                Security = new TlsClientNone() { HttpProvider = HttpProvider };

        }

        /// <summary>
        /// Creates a new instance of the WebService
        /// </summary>
        /// <param name="Address">URL of the service</param>
        /// <param name="Certificate">Certificate to use for TLS/SSL Client authentication</param>
        /// <remarks>To create a Software Based Security Model to be used with TLS/SSL, the following code can be used:
        /// X509Certificate2 Cert = new X509Certificate2(new X509Certificate(Encoding.Default.GetBytes(parameter))); // Parameter being the text version of the certificate
        /// WebServiceEndpoint WebEP = new WebServiceEndpoint(Address, Certificate);
        /// </remarks>
        public WebServiceEndpoint(string Address, System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate) : base(Address)
        {
             // A certificate always selects the Windows model, whatever the caller's provider
             // would be.
             Security = new TlsClientWindows(Certificate);
            
        }

        /// <summary>
        /// Creates a new instance of the WebService
        /// </summary>
        /// <param name="Address">URL of the service</param>
        /// <param name="Security">Storage for Client Authentication</param>
        public WebServiceEndpoint(string Address, ITlsClientSecurity Security) : base(Address)
        {
            // A null argument leaves Security null, as with the address-only constructor. The
            // parameter hides the property, so this.Security is needed.
            if (Security != null)
                this.Security = Security;
        }
        #endregion

        #region Global Functions
        /// <summary>
        /// Does nothing here. Overriding it is the only way to act on the arguments.
        /// </summary>
        public virtual void ModifyHeaders(XdsObjects.EventArguments.ModifyHeadersArgs args)
        {
        }
        #endregion
    }

    
}
