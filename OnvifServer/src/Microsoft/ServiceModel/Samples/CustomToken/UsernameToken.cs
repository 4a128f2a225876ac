/*
 * Holds a username token's parts and creates and checks WS-Security password digests. The client
 * constructor draws a 16-byte random nonce and a UTC timestamp, then stores the digest in place of
 * the password. Matches recomputes that digest from the stored nonce and Created text to compare
 * with a candidate password, or compares plain text for non-digest tokens.
 */
using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    /// <summary>
    /// A WS-Security UsernameToken. With a digest, Password holds
    /// Base64(SHA1(Nonce + Created + password)); without one it holds the password itself.
    /// </summary>
    public class UsernameToken : SecurityToken
    {
        private string id;
        /// <summary>
        /// Set when the object is built, so ValidFrom reflects creation of this instance, not the
        /// Created text.
        /// </summary>
        private System.DateTime effectiveTime = System.DateTime.UtcNow;

        public UsernameInfo UsernameInfo;
        public bool IsDigest;
        public byte[] Nonce;
        public string Created;

        public UsernameToken(string id, UsernameInfo usernameInfo, bool isDigest, byte[] nonce, string created)
        {
            this.id = id;
            UsernameInfo = usernameInfo;
            IsDigest = isDigest;
            Nonce = nonce;
            Created = created;
        }

        /// <summary>
        /// A digest token for the client side, with a fresh nonce and the current time.
        /// </summary>
        public UsernameToken(UsernameInfo usernameInfo)
        {
            id = "uuid-" + Guid.NewGuid().ToString();
            Nonce = new byte[16];
            new RNGCryptoServiceProvider().GetBytes(Nonce);
            // Created must travel exactly as formatted here, since the digest covers these
            // characters.
            Created = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            IsDigest = true;
            UsernameInfo = new UsernameInfo(usernameInfo.Username, Digest(Nonce, Created, usernameInfo.Password));
        }

        public static string Digest(byte[] nonce, string created, string password)
        {
            // Null parts count as empty, so a token without Nonce or Created digests only the
            // password.
            byte[] createdBytes = Encoding.UTF8.GetBytes(created ?? "");
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password ?? "");
            byte[] nonceBytes = nonce ?? new byte[0];
            // Example: a 16-byte nonce, a 24-character Created and a 5-byte password give a
            // 45-byte buffer, hashed in that order; SHA-1's 20 bytes become 28 base64 characters.
            byte[] all = new byte[nonceBytes.Length + createdBytes.Length + passwordBytes.Length];
            nonceBytes.CopyTo(all, 0);
            createdBytes.CopyTo(all, nonceBytes.Length);
            passwordBytes.CopyTo(all, nonceBytes.Length + createdBytes.Length);
            using (SHA1 sha = SHA1.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(all));
            }
        }

        /// <summary>
        /// Whether the token was made with this password.
        /// </summary>
        public bool Matches(string password)
        {
            if (password == null)
            {
                // A null password never matches, not even a token whose stored password is empty.
                return false;
            }
            return IsDigest ? Digest(Nonce, Created, password) == UsernameInfo.Password : password == UsernameInfo.Password;
        }

        public override string Id { get { return id; } }
        /// <summary>
        /// The token has no keys, so it can authenticate but cannot be used to sign or encrypt.
        /// </summary>
        public override ReadOnlyCollection<SecurityKey> SecurityKeys { get { return new ReadOnlyCollection<SecurityKey>(new SecurityKey[0]); } }
        public override System.DateTime ValidFrom { get { return effectiveTime; } }
        public override System.DateTime ValidTo { get { return System.DateTime.MaxValue; } }
    }
}
