using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using ValreTix.Security;
using ValreTix.Security.Enums;
using XdsObjects.EventArguments;

namespace XdsObjects
{
    /// <summary>
    /// The address is kept by the base EndpointAddress, which parses it as a URI in its
    /// constructor.
    /// </summary>
    public class WebServiceEndpoint : EndpointAddress
    {
        #region Properties
        /// <summary>
        /// Security stays null after the address-only constructor, or when the security constructor
        /// gets null.
        /// </summary>
        ITlsClientSecurity security;

        /// <summary>
        /// Represents the security information to connect to this end point.
        /// </summary>
        public ITlsClientSecurity Security
        {
            get
            {
                return security;
            }
            set
            {
                security = value;
            }
        }
        #endregion
        #region Ctors
        /// <summary>
        /// Creates a new WebServiceEndpoint with the given address.
        /// This ctor will use 'None' security for the Http connection. 
        /// </summary>
        /// <param name="Address"></param>
        public WebServiceEndpoint(string Address) : base(Address) { }

        /// <summary>
        /// Creates a new WebServiceEndpoint with the given address and security information.
        /// http will be used if HttpProvider is HttpProvider.None, https otherwise.
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="HttpProvider"></param>
        public WebServiceEndpoint(string Address, HttpProvider HttpProvider) : base(Address) 
        {
            // No certificate is used here, and the HttpProvider decides between http and https.
            Security = new TlsClientNone { HttpProvider = HttpProvider } ;
        }
        /// <summary>
        /// Creates a new WebServiceEndpoint with the given address and security information.
        /// https will be used for the connection. 
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Certificate"></param>
        public WebServiceEndpoint(string Address, X509Certificate2 Certificate) : base(Address) 
        {
            // The connection uses https, with the given certificate handled by TlsClientWindows.
            Security = new TlsClientWindows(Certificate);
        }
        /// <summary>
        /// Creates a new WebServiceEndpoint with the given address and security information.
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Security"></param>
        public WebServiceEndpoint(string Address, ITlsClientSecurity Security) : base(Address)
        {
            // Passing null leaves Security unset rather than replacing it with a default.
            if (Security != null)
                this.Security = Security;
        }
        #endregion

        /// <summary>
        /// By default this does nothing. Subclasses override it to change the outgoing headers.
        /// </summary>
        public virtual void ModifyHeaders(ModifyHeadersArgs args)
        {
            // Do noting
        }
    }
}
