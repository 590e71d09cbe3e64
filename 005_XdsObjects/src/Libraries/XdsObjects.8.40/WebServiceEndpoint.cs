/*
 * Wraps an endpoint address together with a TLS client security object, picked in the constructors
 * from a provider value or a certificate, or passed in directly. ModifyHeaders does nothing here
 * and can be overridden by subclasses.
 */
using ValreTix.Security.Enums;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.EventArguments;

namespace XdsObjects
{
  public class WebServiceEndpoint : EndpointAddress
  {
    #region Constructors

    public WebServiceEndpoint(string Address) : base(Address) 
    { }

    public WebServiceEndpoint(string Address, HttpProvider HttpProvider) : base(Address)
    {
      // BouncyCastle and MicrosoftHTTP each get their own client; any other provider value falls
      // back to TlsClientNone.
      if (HttpProvider == HttpProvider.BouncyCastle)
        Security = new ValreTix.Security.TlsClientBouncyCastle();
      else if (HttpProvider == HttpProvider.MicrosoftHTTP)
        Security = new ValreTix.Security.TlsClientWindows() { HttpProvider = HttpProvider };
      else
        Security = new ValreTix.Security.TlsClientNone() { HttpProvider = HttpProvider };
    }

    public WebServiceEndpoint(string Address, System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate) : base(Address)
    {
      Security = new ValreTix.Security.TlsClientWindows(Certificate);
    }

    public WebServiceEndpoint(string Address, ValreTix.Security.ITlsClientSecurity Security) : base(Address)
    {
      // A null argument leaves Security null, as the address-only constructor does.
      if (Security != null) this.Security = Security;
    }

    public ValreTix.Security.ITlsClientSecurity Security { get; set; }

    public virtual void ModifyHeaders(ModifyHeadersArgs args)
    {
      // Here for inheritenc only
    }

    #endregion
  }
}
