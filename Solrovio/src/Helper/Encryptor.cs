/*
 * Encrypts and decrypts text with AES under one fixed base64 key and a caller-given IV, and builds
 * an encrypted MD5 checksum of a string. Encrypt turns text into base64 ciphertext, Decrypt
 * reverses it given the same IV, and GetChecksum runs the hash through Encrypt. GetBytes and
 * GetString are plain base64 conversions, so an IV can be stored as text and turned back into
 * bytes.
 */
using NLog;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

namespace Solrovio.Helper {
    public static class Encryptor {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Decoded afresh on every Encrypt and Decrypt call; its decoded byte length sets the AES
        /// key size.
        /// </summary>
        private static string key = "0IkN7ghWzNG+alfit6s3iSjTPBfbpCGU9l9d6qEbXwM=";

        public static string Encrypt(string plainText, byte[] ivBytes) {
            byte[] keyBytes = Convert.FromBase64String(key);

            try {
                // AesManaged defaults to CBC with PKCS7 padding and needs a 16-byte IV; a wrong
                // key or IV length throws here and ends in the catch below.
                using (AesManaged crypto = new AesManaged()) {
                    using (ICryptoTransform encryptor = crypto.CreateEncryptor(keyBytes, ivBytes)) {
                        using (MemoryStream mOut = new MemoryStream()) {
                            using (CryptoStream encrypt = new CryptoStream(mOut, encryptor,
                                CryptoStreamMode.Write)) {
                                using (StreamWriter swEncrypt = new StreamWriter(encrypt)) {
                                    //Write all data to the stream.
                                    swEncrypt.Write(plainText);
                                }
                            }

                            // Read only after the CryptoStream is disposed, because disposing
                            // writes the final padded block; the StreamWriter encodes the text as
                            // UTF-8.
                            byte[] buffer = mOut.ToArray();

                            return Convert.ToBase64String(buffer);
                        }
                    }
                }
            } catch (Exception) {
                // Any failure yields an empty string rather than an exception, so callers have to
                // test for empty.
                return "";
            }
        }

        public static string Decrypt(string ciphertext, byte[] ivBytes) {
            // Check arguments.
            if (string.IsNullOrEmpty(ciphertext)) {
                throw new ArgumentNullException("cipherText");
            }

            // Unlike Encrypt, failures here throw: bad base64, a wrong key or IV length, or
            // padding that does not check out.
            byte[] cipherBuffer = Convert.FromBase64String(ciphertext);
            byte[] keyBytes = Convert.FromBase64String(key);

            using (AesManaged crypto = new AesManaged()) {
                using (ICryptoTransform decryptor = crypto.CreateDecryptor(keyBytes, ivBytes)) {
                    using (MemoryStream mIn = new MemoryStream(cipherBuffer)) {
                        using (CryptoStream decrypt = new CryptoStream(mIn, decryptor,
                            CryptoStreamMode.Read)) {
                            //Read the decrypted bytes from the decrypting stream
                            //and place them in a string.

                            using (StreamReader swDecrypt = new StreamReader(decrypt)) {
                                return swDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }

        public static byte[] GetBytes(string str) {
            return Convert.FromBase64String(str);
        }

        public static string GetString(byte[] bytes) {
            return Convert.ToBase64String(bytes);
        }

        public static string GetChecksum(string documentStr, byte[] ivBytes) {
            using (MD5 md5 = MD5.Create()) {
                byte[] input = Encoding.UTF8.GetBytes(documentStr);
                string b64UnecryptedChecksum = Convert.ToBase64String(md5.ComputeHash(input));
                // The same text and IV always give the same checksum string, so a check recomputes
                // it with the stored IV and compares the strings.
                return Encrypt(b64UnecryptedChecksum, ivBytes);
            }
        }
    }
}
