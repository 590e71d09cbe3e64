/*
 * Accepts every security token and turns a SAML 2 token into a read-only collection of
 * authorization policies. ValidateTokenCore casts the token, calls ValidateAssertion, walks the
 * assertion's statements and returns the list it built, which the shown loop leaves empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Claims;
using System.IdentityModel.Policy;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace XdsObjects
{
    internal class SamlTokenAuthenticator : SecurityTokenAuthenticator
    {
        /// <summary>
        /// Claims every token type, so this authenticator is offered any token and
        /// ValidateTokenCore must handle it.
        /// </summary>
        protected override bool CanValidateTokenCore(SecurityToken token)
        {
            return true;
        }

        protected override ReadOnlyCollection<IAuthorizationPolicy> ValidateTokenCore(SecurityToken token)
        {
            // The `as` cast yields null for any other token type, and the later Assertion access
            // then throws.
            Saml2SecurityToken samlToken = token as Saml2SecurityToken;
            this.ValidateAssertion(samlToken);
            ClaimSet issuer = ClaimSet.System;
            List<IAuthorizationPolicy> policies = new List<IAuthorizationPolicy>();
            for (int i = 0; i < samlToken.Assertion.Statements.Count; i++)
            {
            }
            return policies.AsReadOnly();
        }

        private bool ValidateAssertion(Saml2SecurityToken token)
        {
            return true;
        }
    }
}
