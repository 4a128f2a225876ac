/*
 * Makes 32 random bytes from the system's cryptographic generator and computes a Base64
 * HMAC-SHA256 of data under a given key; the two static methods share no state.
 */
using System;
using System.Security.Cryptography;

namespace BelraRo
{
    static class CryptoHelper
    {
        public static byte[] CreateRandom()
        {
            var random = new byte[32];
            using ( var rng = new RNGCryptoServiceProvider() )
            {
                rng.GetBytes( random );
            }
            return random;
        }

        public static string CreateHash( byte[] key, byte[] data )
        {
            using ( var hmac = new HMACSHA256( key ) )
            {
                return Convert.ToBase64String( hmac.ComputeHash( data ) );
            }
        }
    }
}
