/*
 * Describes a supporting token that only authenticates the client: no derived keys, no asymmetric
 * key and no server authentication. Its requirements are stamped with the UsernameToken type URI
 * that the client token manager matches on.
 */
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security.Tokens;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    /// <summary>
    /// Supporting token parameters that ask the client credentials for a UsernameToken.
    /// </summary>
    public class UsernameTokenParameters : SecurityTokenParameters
    {
        public const string UsernameTokenType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#UsernameToken";

        public UsernameTokenParameters()
        {
            RequireDerivedKeys = false;
        }

        /// <summary>
        /// CloneCore relies on this constructor, so any state added to this class has to be copied
        /// here to survive cloning.
        /// </summary>
        protected UsernameTokenParameters(UsernameTokenParameters other) : base(other) { }

        protected override SecurityTokenParameters CloneCore()
        {
            return new UsernameTokenParameters(this);
        }

        protected override bool HasAsymmetricKey { get { return false; } }
        protected override bool SupportsClientAuthentication { get { return true; } }
        protected override bool SupportsClientWindowsIdentity { get { return false; } }
        protected override bool SupportsServerAuthentication { get { return false; } }

        protected override SecurityKeyIdentifierClause CreateKeyIdentifierClause(SecurityToken token, SecurityTokenReferenceStyle referenceStyle)
        {
            // Refers to the token by its Id within the same message.
            return new LocalIdKeyIdentifierClause(token.Id, token.GetType());
        }

        protected override void InitializeSecurityTokenRequirement(SecurityTokenRequirement requirement)
        {
            requirement.TokenType = UsernameTokenType;
            // The token carries no key, so the requirement does not ask for a cryptographic one.
            requirement.RequireCryptographicToken = false;
        }
    }
}
