using System.IdentityModel.Tokens;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace XdsObjects
{
    /// <summary>
    /// Opens a client channel that carries an issued (SAML) token, for WebServicesClient.GetChannel.
    /// Mono's ChannelFactory&lt;T&gt; has no CreateChannelWithIssuedToken: a method that names it fails to compile
    /// on Mono's JIT as a whole (MissingMethodException), so the call stands here, where it is only compiled
    /// when a token is given.
    /// </summary>
    internal static class IssuedTokenChannel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static T Create<T>(ChannelFactory<T> factory, SecurityToken token)
        {
            return factory.CreateChannelWithIssuedToken(token);
        }
    }
}
