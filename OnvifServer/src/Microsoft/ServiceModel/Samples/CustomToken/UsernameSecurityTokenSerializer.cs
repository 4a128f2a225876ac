/*
 * Reads and writes WS-Security UsernameToken elements and passes every other token to
 * WSSecurityTokenSerializer. On reading, it loads the whole element, takes the username, password,
 * nonce and creation time, and marks the token as digest only when the password's Type attribute
 * equals the digest URI. On writing, it emits those elements again and adds Nonce and Created only
 * when the token has them.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.ServiceModel.Security;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.ServiceModel.Samples.CustomToken
{
    /// <summary>
    /// Reads and writes wsse:UsernameToken elements (text or digest password); everything else is
    /// left to WSSecurityTokenSerializer.
    /// </summary>
    public class UsernameSecurityTokenSerializer : WSSecurityTokenSerializer
    {
        public const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        public const string PasswordDigest = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";
        public const string PasswordText = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";
        public const string Base64Binary = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";

        public UsernameSecurityTokenSerializer() : base() { }

        protected override bool CanReadTokenCore(XmlReader reader)
        {
            // Checks for UsernameToken first, so such elements are claimed here before the base
            // serializer is asked.
            return reader.IsStartElement("UsernameToken", WsseNamespace) || base.CanReadTokenCore(reader);
        }

        protected override SecurityToken ReadTokenCore(XmlReader reader, SecurityTokenResolver tokenResolver)
        {
            if (!reader.IsStartElement("UsernameToken", WsseNamespace))
            {
                return base.ReadTokenCore(reader, tokenResolver);
            }
            // XNode.ReadFrom consumes the whole element and leaves the reader positioned after its
            // end tag.
            XElement token = (XElement)XNode.ReadFrom(reader);
            XNamespace wsse = WsseNamespace;
            XNamespace wsu = WsuNamespace;
            XElement password = token.Element(wsse + "Password");
            XElement nonce = token.Element(wsse + "Nonce");
            XElement created = token.Element(wsu + "Created");
            // A Password with no Type attribute, or with any other Type, is taken as plain text; a
            // missing Password gives a null password and a non-digest token.
            bool isDigest = password != null && (string)password.Attribute("Type") == PasswordDigest;
            // A missing wsu:Id becomes the empty string. The Nonce text is trimmed and
            // base64-decoded, which throws FormatException for text that isn't base64. Created
            // stays as the raw string, because the digest is computed over its exact characters.
            return new UsernameToken(
                (string)token.Attribute(wsu + "Id") ?? "",
                new UsernameInfo((string)token.Element(wsse + "Username"), (string)password),
                isDigest,
                nonce == null ? null : Convert.FromBase64String(nonce.Value.Trim()),
                (string)created);
        }

        protected override bool CanWriteTokenCore(SecurityToken token)
        {
            return token is UsernameToken || base.CanWriteTokenCore(token);
        }

        protected override void WriteTokenCore(XmlWriter writer, SecurityToken token)
        {
            UsernameToken usernameToken = token as UsernameToken;
            if (usernameToken == null)
            {
                base.WriteTokenCore(writer, token);
                return;
            }
            writer.WriteStartElement("wsse", "UsernameToken", WsseNamespace);
            // Writes the Id even when it is the empty string that a read without wsu:Id produced.
            writer.WriteAttributeString("wsu", "Id", WsuNamespace, token.Id);
            writer.WriteElementString("wsse", "Username", WsseNamespace, usernameToken.UsernameInfo.Username);
            writer.WriteStartElement("wsse", "Password", WsseNamespace);
            // The Type attribute is written without a namespace, which matches how ReadTokenCore
            // looks it up.
            writer.WriteAttributeString("Type", usernameToken.IsDigest ? PasswordDigest : PasswordText);
            // For a digest token this is already the base64 digest kept in UsernameInfo.Password,
            // not the clear password.
            writer.WriteString(usernameToken.UsernameInfo.Password);
            writer.WriteEndElement();
            if (usernameToken.Nonce != null)
            {
                writer.WriteStartElement("wsse", "Nonce", WsseNamespace);
                writer.WriteAttributeString("EncodingType", Base64Binary);
                writer.WriteString(Convert.ToBase64String(usernameToken.Nonce));
                writer.WriteEndElement();
            }
            if (usernameToken.Created != null)
            {
                writer.WriteElementString("wsu", "Created", WsuNamespace, usernameToken.Created);
            }
            writer.WriteEndElement();
        }
    }
}
