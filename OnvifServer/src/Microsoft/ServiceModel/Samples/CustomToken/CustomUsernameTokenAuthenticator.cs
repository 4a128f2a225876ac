using System.IdentityModel.Tokens;
using OnvifServer.Authentication;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    /// <summary>
    /// Checks a UsernameToken against the password the provider holds for its user name.
    /// </summary>
    public class CustomUsernameTokenAuthenticator
    {
        private UsernamePasswordProvider provider;

        public CustomUsernameTokenAuthenticator(UsernamePasswordProvider provider)
        {
            this.provider = provider;
        }

        public bool CanValidateTokenCore(SecurityToken token)
        {
            return token is UsernameToken;
        }

        /// <summary>
        /// Throws the ONVIF NotAuthorized fault when the user is unknown or the password does not
        /// match.
        /// </summary>
        public void ValidateTokenCore(SecurityToken token)
        {
            UsernameToken usernameToken = (UsernameToken)token;
            if (!usernameToken.Matches(provider.RetrievePassword(usernameToken.UsernameInfo.Username)))
            {
                Faulter.IncorrectUserPass();
            }
        }

        /// <summary>
        /// Anonymous access holds when the given credentials are the configured ones.
        /// </summary>
        public bool ValidateAnonymous(UsernameInfo usernameInfo)
        {
            return provider.RetrievePassword(usernameInfo.Username) == usernameInfo.Password;
        }
    }
}
