/*
 * On the client side, routes requests for the UsernameTokenParameters token type to a provider
 * that builds a new digest UsernameToken from the credentials' UsernameInfo, and leaves all other
 * token types to the base manager. It also hands out UsernameSecurityTokenSerializer for every
 * security token version.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.ServiceModel;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    /// <summary>
    /// Gives UsernameTokenParameters a digest UsernameToken made from the credentials' UsernameInfo.
    /// </summary>
    public class UsernameClientCredentialsSecurityTokenManager : ClientCredentialsSecurityTokenManager
    {
        private UsernameClientCredentials credentials;

        public UsernameClientCredentialsSecurityTokenManager(UsernameClientCredentials credentials) : base(credentials)
        {
            this.credentials = credentials;
        }

        public override SecurityTokenProvider CreateSecurityTokenProvider(SecurityTokenRequirement tokenRequirement)
        {
            // Matching is by the token type string that UsernameTokenParameters places in the
            // requirement it initializes.
            if (tokenRequirement.TokenType == UsernameTokenParameters.UsernameTokenType)
            {
                return new UsernameTokenProvider(credentials.UsernameInfo);
            }
            return base.CreateSecurityTokenProvider(tokenRequirement);
        }

        public override SecurityTokenSerializer CreateSecurityTokenSerializer(SecurityTokenVersion version)
        {
            return new UsernameSecurityTokenSerializer();
        }

        private class UsernameTokenProvider : SecurityTokenProvider
        {
            private UsernameInfo usernameInfo;

            public UsernameTokenProvider(UsernameInfo usernameInfo)
            {
                this.usernameInfo = usernameInfo;
            }

            protected override SecurityToken GetTokenCore(TimeSpan timeout)
            {
                // Each call goes through the UsernameToken constructor that draws a fresh nonce
                // and timestamp, so two tokens from one provider carry different digests.
                return new UsernameToken(usernameInfo);
            }
        }
    }
}
