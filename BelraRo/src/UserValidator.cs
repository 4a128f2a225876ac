/*
 * Checks WCF user name and password credentials against a fixed in-memory list. It returns quietly
 * when both values match one entry exactly and throws SecurityTokenValidationException otherwise.
 */
using System;
using System.Linq;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace BelraRo
{
    public class UserValidator : UserNamePasswordValidator
    {
        private readonly Tuple<string, string>[] users = {
            new Tuple<string, string>( "admin", "PASSWORD_PLACEHOLDER" )
        };

        public override void Validate( string userName, string password )
        {
            if ( users.Any( (userPwTuple) => userPwTuple.Item1 == userName && userPwTuple.Item2 == password ) )
                return;

            throw new SecurityTokenValidationException( "Unknown user or wrong password." );
        }

    }
}
