/*
 * Supplies WCF client credentials that carry one fixed user name and password, and holds a single
 * name/password pair that can be asked for a password by name. UsernameClientCredentials keeps a
 * UsernameInfo, gives the same one to each clone, and passes itself to the security token manager
 * it creates. UsernamePasswordProvider answers a lookup only for the one name it was built with.
 */
using System;
using System.ServiceModel.Description;
using System.IdentityModel.Selectors;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    public class UsernameClientCredentials : ClientCredentials
    {
        private UsernameInfo   _usernameInfo;

        /// <summary>
        /// A null info is rejected here, so the UsernameInfo property never returns null.
        /// </summary>
        public UsernameClientCredentials(UsernameInfo usernameInfo) 
        {
            if (usernameInfo == null)
            {
                throw new ArgumentNullException("usernameInfo");
            }

            _usernameInfo = usernameInfo;
        }

        public UsernameInfo UsernameInfo
        {
            get
            {
                return _usernameInfo;
            }
        }

        /// <summary>
        /// Clones share the one UsernameInfo instance, so every copy reports the same name and
        /// password.
        /// </summary>
        protected override ClientCredentials CloneCore()
        {
            return new UsernameClientCredentials(_usernameInfo);
        }

        public override SecurityTokenManager CreateSecurityTokenManager()
        {
            return new UsernameClientCredentialsSecurityTokenManager(this);
        }
    }

    public class UsernameInfo
    {
        private string _userName;
        private string _password;
        
        /// <summary>
        /// Either value may be null; nothing here checks them.
        /// </summary>
        public UsernameInfo(string userName, string password)
        {
            _userName  = userName; 
            _password  = password;
        }

        public string Username
        {
            get
            {
                return _userName;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
        }
    } 

    public class UsernamePasswordProvider
    {
        private string username;
        private string password;

        public UsernamePasswordProvider(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        /// <summary>
        /// Case-sensitive ordinal match against the stored name: for a provider built with
        /// ("admin", "x"), RetrievePassword("admin") gives "x" and RetrievePassword("Admin") gives
        /// null.
        /// </summary>
        public string RetrievePassword(string username)
        {
            if (username == this.username)
            {
                return password;
            }
            else
            {
                return null;
            }
        }
    }
}
